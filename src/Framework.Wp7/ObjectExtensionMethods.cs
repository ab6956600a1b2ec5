/*
 * Stores objects as UTF-8 JSON in the application's isolated storage, either plain or zipped
 * through Compress, and reloads them as the runtime type of the object the call is made on. Saving
 * runs SerializeJson, ToBytesUtf8 and, when compressing, Compress.Zip before WriteArray. Loading
 * reverses this with Stream.ToArray, Compress.UnZipFirstFile and byte-array DeserializeJson. The
 * rest are small null and DBNull helpers that return either a substitute or the value itself, so
 * calls can be chained.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Runtime.Serialization.Json;
using System.Xml.Serialization;
namespace Framework.Wp7
{
    public static class ObjectExtensionMethods
    {
        /// <summary>
        /// The zip holds one entry named "1", which UnZipFirstFile reads back without checking its
        /// name. Any password given here must also be passed to LoadFromIsolatedStorageCompressed.
        /// </summary>
        public static void SaveToIsolatedStorageCompressed(this object a_Object, string a_FileName, string a_Password = null)
        {
            string l_Json = a_Object.SerializeJson();
            IsolatedStorageFile l_IsolatedStorageFile = IsolatedStorageFile.GetUserStoreForApplication();
            if (l_IsolatedStorageFile.FileExists(a_FileName))
                l_IsolatedStorageFile.DeleteFile(a_FileName);
            using (IsolatedStorageFileStream l_IsolatedStorageFileStream = new IsolatedStorageFileStream(a_FileName, FileMode.Create, l_IsolatedStorageFile))
            {
                byte[] l_Bytes = l_Json.ToBytesUtf8();
                byte[] l_ZippedBytes = Compress.Zip(l_Bytes, "1", a_Password);
                l_IsolatedStorageFileStream.WriteArray(l_ZippedBytes);
            }
        }
        // ---
        public static void SaveToIsolatedStorage(this object a_Object, string a_FileName)
        {
            string l_Json = a_Object.SerializeJson();
            IsolatedStorageFile l_IsolatedStorageFile = IsolatedStorageFile.GetUserStoreForApplication();
            // FileMode.Create truncates an existing file, so no explicit delete is needed here.
            using (IsolatedStorageFileStream l_IsolatedStorageFileStream = new IsolatedStorageFileStream(a_FileName, FileMode.Create, l_IsolatedStorageFile))
            {
                byte[] l_Bytes = l_Json.ToBytesUtf8();
                l_IsolatedStorageFileStream.WriteArray(l_Bytes);
            }
        }
        // ---
        // Returns null if file was not found or holds no zip entry!
        public static object LoadFromIsolatedStorageCompressed(this object a_Object, string a_FileName, string a_Password = null)
        {
            IsolatedStorageFile l_IsolatedStorageFile = IsolatedStorageFile.GetUserStoreForApplication();
            if (!l_IsolatedStorageFile.FileExists(a_FileName)) return null;
            using (IsolatedStorageFileStream l_IsolatedStorageFileStream = new IsolatedStorageFileStream(a_FileName, FileMode.Open, l_IsolatedStorageFile))
            {
                byte[] l_ZippedBytes = l_IsolatedStorageFileStream.ToArray();
                byte[] l_Bytes = Compress.UnZipFirstFile(l_ZippedBytes, a_Password);
                if (l_Bytes == null) return null;
                return l_Bytes.DeserializeJson(a_Object.GetType());
            }
        }
        // ---
        // Returns null if file was not found!
        public static object LoadFromIsolatedStorage(this object a_Object, string a_FileName)
        {
            IsolatedStorageFile l_IsolatedStorageFile = IsolatedStorageFile.GetUserStoreForApplication();
            if (!l_IsolatedStorageFile.FileExists(a_FileName)) return null;
            using (IsolatedStorageFileStream l_IsolatedStorageFileStream = new IsolatedStorageFileStream(a_FileName, FileMode.Open, l_IsolatedStorageFile))
            {
                // ToArray seeks to the start first and copies the whole file.
                byte[] l_Bytes = l_IsolatedStorageFileStream.ToArray();
                return l_Bytes.DeserializeJson(a_Object.GetType());
            }
        }
        // ---
        public static bool IsNull(this object a_Object)
        {
            return (a_Object == null);
        }
        // ---
        public static bool IsNotNull(this object a_Object)
        {
            return (a_Object != null);
        }
        // ---
        public static string ToStringIfNotNullElseEmpty(this object a_Object)
        {
            if (a_Object == null) return string.Empty;
            return a_Object.ToString();
        }
        // ---
        public static string ToStringIfNotNull(this object a_Object)
        {
            if (a_Object == null) return null;
            return a_Object.ToString();
        }
        // ---
        // Mit Reflection eine Property Value der Klasse suchen und den
        // Wert zurückgeben.
        public static string GetValueIfNotNullElseEmpty(this object a_Object)
        {
            if (a_Object == null) return string.Empty;
            var l_Properties = a_Object.GetType().GetProperties();
            foreach (var l_Property in l_Properties)
            {
                // Property must be of type string and must have name Value !
                if (l_Property.Name == "Value")
                {
                    // The cast requires the Value property to hold a string, and any other
                    // property type throws InvalidCastException. Only the first property named
                    // Value is examined, because both branches leave the loop.
                    string l_Value = (string)l_Property.GetValue(a_Object, null);
                    // If property is null, then do not call ToStringIfNotNullElseEmpty on it which
                    // would return "" but instead simple give an empty string as result.
                    if (l_Value == null) break;
                    return l_Value;
                }
            }
            return string.Empty;
        }
        // ---
        public static object ToNullIfDbNull(this object a_Object)
        {
            if (a_Object == null) return null;
            if (a_Object is DBNull) return null;
            return a_Object;
        }
        // ---
        public static object ToEmptyStringIfDbNull(this object a_Object)
        {
            // Values that are neither null nor DBNull are returned as they are, not converted to
            // strings, so the result type varies with the input.
            if (a_Object == null) return string.Empty;
            if (a_Object is DBNull) return string.Empty;
            return a_Object;
        }
        // ---
        public static object ThrowExceptionIfNull(this object a_Object, string a_ExceptionMessage)
        {
            // Returns the same object for chaining, and the thrown exception is a plain
            // System.Exception carrying a_ExceptionMessage.
            if (a_Object == null) throw new Exception(a_ExceptionMessage);
            return a_Object;
        }
        // ---
        // Serialize standard object as Json string.
        public static string SerializeJson(this object a_Object)
        {
            if (a_Object != null)
            {
                // The serializer is created for the runtime type rather than the static type, so a
                // derived instance is written with its own data members.
                DataContractJsonSerializer l_DataContractJsonSerializer = new DataContractJsonSerializer(a_Object.GetType());
                using (MemoryStream l_MemoryStream = new MemoryStream())
                {
                    l_DataContractJsonSerializer.WriteObject(l_MemoryStream, a_Object);
                    // After WriteObject the stream position is at the end.
                    // StreamExtensionMethods.ToStringUtf8 seeks back to the start, which is why
                    // the whole JSON text is returned.
                    return l_MemoryStream.ToStringUtf8();
                }
            }
            else
                return null;
        }
        // ---
        public static string SerializeXml(this object a_Object)
        {
            if (a_Object != null)
                return Serialize.XmlSerializeHelper.Serialize(a_Object);
            return null;
        }

    }
}
