/*
 * String helpers for emptiness tests, parsing to numbers, UTF-8 conversion, HTML and URL encoding,
 * length limits, and XML deserialization through Serialize.XmlSerializeHelper. The parsing methods
 * throw a plain Exception naming the offending value instead of returning a flag. Several helpers
 * map null to an empty string so their results can be chained.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace Framework.Wp7
{
    public static class StringExtensionMethods
    {
        public static string SubstringAfter(this string a_String, char a_Char)
        {
            // LastIndexOf gives -1 when the character is missing, so the whole string is returned.
            // For example, "a/b/c" with '/' gives "c".
            return a_String.Substring(a_String.LastIndexOf(a_Char) + 1);
        }
        // ---
        // Validate string for e-mail address format.
        public static bool IsValidEmailAddress(this string a_String)
        {
            // A fresh Regex is built on each call. The pattern asks for one @, at least one
            // dot-terminated domain label after it, and a final label of 2 to 4 characters.
            // Regex.IsMatch throws ArgumentNullException for null input.
            Regex l_Regex = new Regex(@"^[\w-\.]+@([\w-]+\.)+[\w-]{2,4}$");
            return l_Regex.IsMatch(a_String);
        }
        // ---
        public static bool IsNullOrEmpty(this string a_String)
        {
            return string.IsNullOrEmpty(a_String);
        }
        // ---
        public static bool IsNotNullOrEmpty(this string a_String)
        {
            return !string.IsNullOrEmpty(a_String);
        }
        // ---
        public static bool IsNullOrEmptyWithTrim(this string a_String)
        {
            // Whitespace-only strings count as empty here, unlike in IsNullOrEmpty.
            return (a_String == null || a_String.Trim().Length == 0);
        }
        // ---
        public static bool IsEmpty(this string a_String)
        {
            // This test and the three after it dereference a_String, so a null string throws
            // NullReferenceException rather than counting as empty.
            return (a_String.Length == 0);
        }
        // ---
        public static bool IsNotEmpty(this string a_String)
        {
            return (a_String.Length > 0);
        }
        // ---
        public static bool IsEmptyWithTrim(this string a_String)
        {
            return (a_String.Trim().Length == 0);
        }
        // ---
        public static bool IsNotEmptyWithTrim(this string a_String)
        {
            return (a_String.Trim().Length > 0);
        }
        // ---
        public static T XmlDeserialize<T>(this string a_String)
        {
            return Serialize.XmlSerializeHelper.Deserialize<T>(a_String);
        }
        // ---
        public static string ToEmptyIfNull(this string a_String)
        {
            if (a_String == null) return string.Empty;
            return a_String;
        }
        // ---
        public static int ToInt32(this string a_String)
        {
            int l_Number;
            // TryParse without a culture argument uses the current culture. A failure is turned
            // into an exception that carries the input text.
            bool l_Result = Int32.TryParse(a_String, out l_Number);
            if (!l_Result)
                throw new Exception("Could not convert string with value '" + a_String + "' to Int32!");
            return l_Number;
        }
        // ---
        public static int? ToIntOrNullIfEmpty(this string a_String)
        {
            // Only null and "" give null. Whitespace such as " " still reaches TryParse and
            // throws.
            if (string.IsNullOrEmpty(a_String)) return null;
            int l_Number;
            bool l_Result = Int32.TryParse(a_String, out l_Number);
            if (!l_Result)
                throw new Exception("Could not convert string with value '" + a_String + "' to int!");
            return l_Number;
        }
        // ---
        public static long ToInt64(this string a_String)
        {
            long l_Number;
            bool l_Result = Int64.TryParse(a_String, out l_Number);
            if (!l_Result)
                throw new Exception("Could not convert string with value '" + a_String + "' to Int64!");
            return l_Number;
        }
        // ---
        public static byte[] ToBytesUtf8(this string a_String)
        {
            if (a_String == null) return null;
            return Encoding.UTF8.GetBytes(a_String);
        }
        // ---
        public static Stream ToStreamUtf8(this string a_String)
        {
            if (a_String == null) return null;
            // The returned MemoryStream is positioned at the start of the UTF-8 bytes, and the
            // caller owns it.
            return new MemoryStream(a_String.ToBytesUtf8());
        }
        // ---
        public static double ToDouble(this string a_String)
        {
            double l_Number;
            // Parsing uses the current culture's separators, so the same text, such as "1.5", can
            // parse differently or fail under another culture.
            bool l_Result = Double.TryParse(a_String, out l_Number);
            if (!l_Result)
                throw new Exception("Could not convert string with value '" + a_String + "' to double!");
            return l_Number;
        }
        // ---
        public static decimal ToDecimal(this string a_String)
        {
            decimal l_Number;
            bool l_Result = Decimal.TryParse(a_String, out l_Number);
            if (!l_Result)
                throw new Exception("Could not convert string with value '" + a_String + "' to decimal!");
            return l_Number;
        }
        // ---
        public static decimal? ToDecimalOrNullIfEmpty(this string a_String)
        {
            // Follows the same rules as ToIntOrNullIfEmpty, with decimal parsing in the current
            // culture.
            if (string.IsNullOrEmpty(a_String)) return null;
            decimal l_Number;
            bool l_Result = Decimal.TryParse(a_String, out l_Number);
            if (!l_Result)
                throw new Exception("Could not convert string with value '" + a_String + "' to decimal!");
            return l_Number;
        }
        // ---
        public static string ThrowExceptionIfNullOrEmpty(this string a_String, string a_ExceptionMessage)
        {
            if (string.IsNullOrEmpty(a_String)) throw new Exception(a_ExceptionMessage);
            return a_String;
        }
        // ---
        public static string HtmlEncode(this string a_String)
        {
            // Null and empty both give an empty string without calling HttpUtility.
            if (!string.IsNullOrEmpty(a_String)) return System.Net.HttpUtility.HtmlEncode(a_String);
            return string.Empty;
        }
        // ---
        public static string UrlEncode(this string a_String)
        {
            if (!string.IsNullOrEmpty(a_String)) return System.Net.HttpUtility.UrlEncode(a_String);
            return string.Empty;
        }
        // ---
        // Cut string to given length.
        public static string CutLength(this string a_String, int a_MaxLength)
        {
            // Null becomes an empty string, and "abcdef" with a_MaxLength 3 gives "abc". Strings
            // up to the limit are returned unchanged.
            if (a_String == null) return string.Empty;
            if (a_String.Length > a_MaxLength)
                return a_String.Substring(0, a_MaxLength);
            return a_String;
        }
        // ---
        // Cut string to given length and append overflow marker string.
        public static string CutLengthWithOverflowMarker(this string a_String, int a_MaxLength, string a_OverflowMarker)
        {
            if (a_String == null) return string.Empty;
            if (a_String.Length > a_MaxLength)
                return a_String.Substring(0, a_MaxLength) + a_OverflowMarker;
            return a_String;
        }
        // ---
        // Throw Exception if string length is longer than given max length.
        public static string ThrowExceptionIfTooLong(this string a_String, string a_Description, int a_MaxLength)
        {
            // Null passes as an empty string, and a string exactly a_MaxLength long is accepted.
            if (a_String == null) return string.Empty;
            if (a_String.Length > a_MaxLength)
                throw new Exception(a_Description + " string exceeds maximum length of " + a_MaxLength + " characters.");
            return a_String;
        }
    }
}
