/*
 * Checks the Framework.Wp7 helpers against literal expected values: settings, JSON and XML
 * serialization, zip compression with and without a password, isolated-storage save and load,
 * phone information, sequence segmenting, time rounding and display, and the string, conversion,
 * stream and exception helpers. Settings, isolated storage and the device property tables are
 * shared static state. Every test therefore starts from TestState.Reset, and tests that read the
 * property tables clear or set them first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Runtime.Serialization;
using Framework.Wp7;
using Framework.Wp7.Serialize;
using Microsoft.Phone.Info;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Plain payload with one string and one int property for the JSON, XML and isolated-storage
    /// round trips.
    /// </summary>
    public class Take
    {
        public string Name { get; set; }
        public int Seconds { get; set; }
    }

    public class WithValue
    {
        public string Value { get; set; }
    }

    public class FrameworkTests
    {
        public FrameworkTests()
        {
            // xUnit builds a new instance for every test, so this runs before each one and clears
            // the settings and stored action log left behind by earlier tests.
            TestState.Reset();
        }
        // ---
        [Fact]
        public void Settings_DefaultIsStoredOnFirstReadAndSetReplacesIt()
        {
            // Reading a missing key gives default(int), 0, and the next line checks that the read
            // stored nothing.
            Assert.Equal(0, AppSetting.GetOrDefault<int>("Volume"));
            Assert.False(IsolatedStorageSettings.ApplicationSettings.Contains("Volume"));
            // The first GetOrSetDefault stores 7. The second finds the key and returns 7, ignoring
            // its default of 3, until Set replaces the value.
            Assert.Equal(7, AppSetting.GetOrSetDefault("Volume", 7));
            Assert.Equal(7, AppSetting.GetOrSetDefault("Volume", 3));
            AppSetting.Set("Volume", 9);
            Assert.Equal(9, AppSetting.GetOrDefault<int>("Volume"));
        }
        // ---
        [Fact]
        public void JsonAndXml_RoundTripInBothForms()
        {
            Take l_Take = new Take { Name = "intro", Seconds = 12 };
            byte[] l_Json = l_Take.SerializeJson().ToBytesUtf8();
            Assert.Equal("intro", l_Json.DeserializeJson<Take>().Name);
            Assert.Equal(12, ((Take)l_Json.DeserializeJson(typeof(Take))).Seconds);

            string l_Xml = l_Take.SerializeXml();
            Assert.Equal(12, l_Xml.XmlDeserialize<Take>().Seconds);
            Assert.Equal("intro", l_Xml.ToBytesUtf8().DeserializeXml<Take>().Name);
            Assert.Equal("intro", ((Take)l_Xml.ToBytesUtf8().DeserializeXml(typeof(Take))).Name);
            Assert.Equal(l_Xml, XmlSerializeHelper.Serialize(l_Take));
        }
        // ---
        [Fact]
        public void Serialization_NullAndEmptyMeanNothing()
        {
            // Serializing null gives null from both extensions, yet XmlSerializeHelper.Serialize
            // on the next line gives an empty string instead.
            Assert.Null(((object)null).SerializeJson());
            Assert.Null(((object)null).SerializeXml());
            Assert.Equal(string.Empty, XmlSerializeHelper.Serialize(null));
            // An empty XML string deserializes to the type's default, 0 for int, and a null string
            // with a type gives null rather than throwing.
            Assert.Equal(0, XmlSerializeHelper.Deserialize<int>(""));
            Assert.Null(XmlSerializeHelper.Deserialize(null, typeof(Take)));
            // Truncated JSON must raise SerializationException or a subclass, not return a
            // half-filled object.
            Assert.ThrowsAny<SerializationException>(() => "{\"Name\":".ToBytesUtf8().DeserializeJson<Take>());
        }
        // ---
        [Theory]
        [InlineData(null)]
        [InlineData("secret")]
        public void Zip_RoundTripsOneEntry(string a_Password)
        {
            // 5000 bytes cycling through 0 to 6 compress well, so the zip must come out shorter
            // than the input whether or not a password is set.
            byte[] l_Bytes = Enumerable.Range(0, 5000).Select(i => (byte)(i % 7)).ToArray();
            byte[] l_Zipped = Compress.Zip(l_Bytes, "take.raw", a_Password);
            Assert.True(l_Zipped.Length < l_Bytes.Length);
            Assert.Equal(l_Bytes, Compress.UnZipFirstFile(l_Zipped, a_Password));
        }
        // ---
        [Fact]
        public void Zip_WrongPasswordFails()
        {
            byte[] l_Zipped = Compress.Zip("abc".ToBytesUtf8(), "a", "secret");
            Assert.ThrowsAny<Exception>(() => Compress.UnZipFirstFile(l_Zipped, "other"));
        }
        // ---
        [Theory]
        [InlineData(null)]
        [InlineData("secret")]
        public void IsolatedStorage_CompressedRoundTrip(string a_Password)
        {
            List<string> l_Takes = new List<string> { "intro", "chorus" };
            l_Takes.SaveToIsolatedStorageCompressed("takes.zip", a_Password);
            // Load is called on a fresh instance and returns object, which is cast back to the
            // list and compared item by item with what was saved.
            Assert.Equal(l_Takes, (List<string>)new List<string>().LoadFromIsolatedStorageCompressed("takes.zip", a_Password));
        }
        // ---
        [Fact]
        public void IsolatedStorage_PlainRoundTripAndMissingFileGivesNull()
        {
            new Take { Name = "bridge", Seconds = 4 }.SaveToIsolatedStorage("take.json");
            Assert.Equal("bridge", ((Take)new Take().LoadFromIsolatedStorage("take.json")).Name);
            IsolatedStorageFile.GetUserStoreForApplication().DeleteFile("take.json");
            // Once the file is deleted, both the plain and the compressed load return null instead
            // of throwing.
            Assert.Null(new Take().LoadFromIsolatedStorage("take.json"));
            Assert.Null(new Take().LoadFromIsolatedStorageCompressed("take.json"));
        }
        // ---
        [Fact]
        public void PhoneInfo_ReadsTheDevice()
        {
            // The static property tables are emptied first. With nothing stored, the user id is an
            // empty string and the total memory is null.
            DeviceExtendedProperties.Properties.Clear();
            UserExtendedProperties.Properties.Clear();
            Assert.Equal(string.Empty, PhoneInfo.GetUserId());
            Assert.Null(PhoneInfo.GetDeviceTotalMemory());
            // The test expects the user id 1234, the text between A= and the ampersand.
            UserExtendedProperties.Properties["ANID"] = "A=1234&E=5";
            DeviceExtendedProperties.Properties["DeviceUniqueId"] = new byte[] { 1, 2, 3 };
            DeviceExtendedProperties.Properties["DeviceName"] = "Lumia";
            DeviceExtendedProperties.Properties["DeviceTotalMemory"] = 512L;
            DeviceExtendedProperties.Properties["ApplicationPeakMemoryUsage"] = 64L;
            Assert.Equal("1234", PhoneInfo.GetUserId());
            // The unique id bytes 1, 2, 3 come back Base64-encoded as AQID.
            Assert.Equal("AQID", PhoneInfo.GetDeviceUniqueId());
            Assert.Equal("Lumia", PhoneInfo.GetDeviceName());
            Assert.Equal(string.Empty, PhoneInfo.GetDeviceManufacturer());
            Assert.Equal(512, PhoneInfo.GetDeviceTotalMemory());
            Assert.Equal(64, PhoneInfo.GetApplicationPeakMemoryUsage());
        }
        // ---
        [Theory]
        [InlineData(10, 3, new[] { 4, 4, 2 })]
        [InlineData(2, 4, new[] { 1, 1, 0, 0 })]
        [InlineData(5, 1, new[] { 5 })]
        public void Segment_GivesNGroupsInOrder(int a_Items, int a_Segments, int[] a_Sizes)
        {
            string[] l_Items = Enumerable.Range(0, a_Items).Select(i => "t" + i).ToArray();
            // The rows fit this rule: group size is the item count divided by the segment count,
            // rounded up, and later groups take what is left. So 10 items in 3 segments give 4, 4,
            // 2, and 2 items in 4 give 1, 1, 0, 0, which means empty groups still appear. Keys run
            // from 1 to the segment count, and flattening gives the items back in their original
            // order.
            List<IGrouping<int, string>> l_Groups = l_Items.Segment(a_Segments).ToList();
            Assert.Equal(a_Sizes, l_Groups.Select(a_Group => a_Group.Count()));
            Assert.Equal(Enumerable.Range(1, a_Segments), l_Groups.Select(a_Group => a_Group.Key));
            Assert.Equal(l_Items, l_Groups.SelectMany(a_Group => a_Group));
        }
        // ---
        [Fact]
        public void Segment_ArgumentErrorsOnEnumeration()
        {
            // Segment with a null source returns without throwing. The ArgumentException comes
            // only when ToList enumerates the result, and the same holds for a segment count of 0.
            IEnumerable<IGrouping<int, string>> l_Segments = ((string[])null).Segment(2);
            Assert.Equal("Source collection is null!", Assert.Throws<ArgumentException>(() => l_Segments.ToList()).Message);
            Assert.Equal("Number of segments must be > 0 !", Assert.Throws<ArgumentException>(() => new[] { "a" }.Segment(0).ToList()).Message);
        }
        // ---
        [Theory]
        [InlineData(7, 40, 15, DateTimeExtensionMethods.Rounding.Up, 10, 15)]
        [InlineData(7, 40, 15, DateTimeExtensionMethods.Rounding.Down, 10, 0)]
        [InlineData(7, 40, 15, DateTimeExtensionMethods.Rounding.Exact, 10, 15)]
        [InlineData(7, 20, 15, DateTimeExtensionMethods.Rounding.Exact, 10, 0)]
        [InlineData(8, 0, 5, DateTimeExtensionMethods.Rounding.Exact, 10, 10)]
        [InlineData(59, 30, 5, DateTimeExtensionMethods.Rounding.Down, 11, 0)]
        [InlineData(7, 29, 1, DateTimeExtensionMethods.Rounding.Up, 10, 7)]
        public void RoundToMinutes_RoundsWithSecondsCarry(int a_Minute, int a_Second, int a_Step, DateTimeExtensionMethods.Rounding a_Rounding, int a_Hour, int a_ExpectedMinute)
        {
            // Every case starts at 10:MM:SS.500 and expects seconds and milliseconds cleared. The
            // rows fit seconds of 30 or more first carrying into the minute. So 7:40 becomes 8,
            // which Up takes to 15, Down to 0 and Exact to the nearer 15. 7:20 stays 7, which is
            // nearer 0. 59:30 becomes 60, so even Down gives 11:00. 7:29 stays 7 with step 1.
            DateTime l_Time = new DateTime(2026, 12, 14, 10, a_Minute, a_Second, 500);
            Assert.Equal(new DateTime(2026, 12, 14, a_Hour, a_ExpectedMinute, 0), l_Time.RoundToMinutes(a_Step, a_Rounding));
        }
        // ---
        [Fact]
        public void ShortDisplay_FourRanges()
        {
            // The rows show four forms. Under a minute, seconds with a decimal and s. At 65
            // seconds, minutes:seconds with m and no zero padding. At 30 h 15 min,
            // hours:minutes:seconds without folding into days. At 72 hours, TimeSpan's standard
            // d.hh:mm:ss.
            Assert.Equal("1.5s", TimeSpan.FromSeconds(1.5).ShortDisplay());
            Assert.Equal("1:5m", TimeSpan.FromSeconds(65).ShortDisplay());
            Assert.Equal("30:15:0", new TimeSpan(30, 15, 0).ShortDisplay());
            Assert.Equal("1:2:3", new TimeSpan(1, 2, 3).ShortDisplay());
            Assert.Equal("3.00:00:00", TimeSpan.FromHours(72).ShortDisplay());
        }
        // ---
        [Fact]
        public void StringHelpers()
        {
            Assert.Equal("c", "a.b.c".SubstringAfter('.'));
            Assert.True("me@example.com".IsValidEmailAddress());
            Assert.False("me@example".IsValidEmailAddress());
            Assert.True(" ".IsNullOrEmptyWithTrim());
            Assert.True(" ".IsNotEmpty() && " ".IsEmptyWithTrim());
            Assert.Equal("abc...", "abcdef".CutLengthWithOverflowMarker(3, "..."));
            Assert.Equal("abc", "abc".CutLength(5));
            Assert.Equal("&lt;b&gt;", "<b>".HtmlEncode());
            // A space becomes + and & becomes %26. A null string encodes to an empty string, not
            // null.
            Assert.Equal("a+b%26c", "a b&c".UrlEncode());
            Assert.Equal(string.Empty, ((string)null).UrlEncode());
            Assert.Equal("abc", new StreamReader("abc".ToStreamUtf8()).ReadToEnd());
            Assert.Equal("a,b", new[] { "", "a", "b" }.ToString(","));
            Assert.Equal(string.Empty, ((decimal?)null).FormatOrEmptyIfNull("0.00"));
            Assert.Equal("3", ((decimal?)3m).FormatOrEmptyIfNull("0"));
        }
        // ---
        [Fact]
        public void Conversions_ParseOrNameTheValue()
        {
            Assert.Equal(42, "42".ToInt32());
            Assert.Equal(42L, "42".ToInt64());
            Assert.Null("".ToIntOrNullIfEmpty());
            Assert.Null("".ToDecimalOrNullIfEmpty());
            // The messages quote the value and name the target type, spelled Int32 for ToInt32 but
            // int for ToIntOrNullIfEmpty.
            Assert.Equal("Could not convert string with value 'x' to Int32!", Assert.Throws<Exception>(() => "x".ToInt32()).Message);
            // A single space is not treated as empty here, so it fails to parse instead of giving
            // null.
            Assert.Equal("Could not convert string with value ' ' to int!", Assert.Throws<Exception>(() => " ".ToIntOrNullIfEmpty()).Message);
            Assert.Equal("Could not convert string with value 'x' to decimal!", Assert.Throws<Exception>(() => "x".ToDecimal()).Message);
            Assert.Equal("Name string exceeds maximum length of 2 characters.", Assert.Throws<Exception>(() => "abc".ThrowExceptionIfTooLong("Name", 2)).Message);
            Assert.Equal("empty", Assert.Throws<Exception>(() => "".ThrowExceptionIfNullOrEmpty("empty")).Message);
        }
        // ---
        [Fact]
        public void CollectionStreamAndObjectHelpers()
        {
            // é takes two bytes in UTF-8, so the array holds 6 bytes and index 3 is where llo
            // starts. SubArray from 0 returns the same array instance.
            byte[] l_Bytes = "héllo".ToBytesUtf8();
            Assert.Same(l_Bytes, l_Bytes.SubArray(0));
            Assert.Equal("llo", l_Bytes.SubArray(3).ToStringUtf8());
            Assert.Equal(2, new Dictionary<int, object> { { 1, "a" }, { 2, "b" } }.FindKey("b"));
            Assert.Null(new Dictionary<int, object> { { 1, "a" } }.FindKey("z"));
            Assert.Equal("a", new[] { "a", "b" }.FirstOrException("none"));
            Assert.Equal("none", Assert.Throws<Exception>(() => new string[0].FirstOrException("none")).Message);
            Assert.Equal("one", Assert.Throws<Exception>(() => new string[0].SingleOrException("one")).Message);
            // With two items SingleOrException does not use its message, and an
            // InvalidOperationException is expected instead.
            Assert.Throws<InvalidOperationException>(() => new[] { "a", "b" }.SingleOrException("one"));

            MemoryStream l_Stream = new MemoryStream();
            l_Stream.WriteArray(l_Bytes);
            l_Stream.WriteArray(null);
            Assert.Equal(l_Bytes, l_Stream.ToArray());
            Assert.Equal("héllo", l_Stream.ToStringUtf8());
            MemoryStream l_Gzipped = new MemoryStream();
            // The GZipStream leaves the memory stream open, so the stream can be rewound and read
            // after the compressor is disposed and flushed.
            using (GZipStream l_Gzip = new GZipStream(l_Gzipped, CompressionMode.Compress, true)) l_Gzip.WriteArray(l_Bytes);
            l_Gzipped.Position = 0;
            Assert.Equal(l_Bytes, new GZipStream(l_Gzipped, CompressionMode.Decompress).ToArray());

            Assert.Null(DBNull.Value.ToNullIfDbNull());
            Assert.Equal(string.Empty, DBNull.Value.ToEmptyStringIfDbNull());
            Assert.Equal(5, 5.ToEmptyStringIfDbNull());
            Assert.True(((object)null).IsNull());
            Assert.Equal(string.Empty, ((object)null).ToStringIfNotNullElseEmpty());
            Assert.Equal("v", new WithValue { Value = "v" }.GetValueIfNotNullElseEmpty());
            Assert.Equal(string.Empty, new WithValue().GetValueIfNotNullElseEmpty());
            Assert.Equal("gone", Assert.Throws<Exception>(() => ((object)null).ThrowExceptionIfNull("gone")).Message);
            Exception l_Exception = new InvalidOperationException("outer", new ArgumentException("inner"));
            // Each message in the inner-exception chain is prefixed with >>> and joined with no
            // separator. Passing true adds the stack trace section.
            Assert.Equal(">>> outer>>> inner", l_Exception.ToDeepLogString(false));
            Assert.Contains("||| StackTrace: |||", l_Exception.ToDeepLogString(true));
        }
    }
}
