/*
 * Byte-array helpers that slice an array, decode it as UTF-8 text, and turn it back into objects
 * with the DataContract JSON serializer or Serialize.XmlSerializeHelper. ObjectExtensionMethods
 * uses DeserializeJson(Type) to reload its isolated-storage files, and StreamExtensionMethods uses
 * ToStringUtf8 to decode stream contents.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;
namespace Framework.Wp7
{
    public static class ArrayExtensionMethods
    {
        /// <summary>
        /// Copies everything from a_Index to the end into a new array, so a 5-byte array with index
        /// 2 gives its last 3 bytes. Index 0 returns the same instance rather than a copy, and null
        /// gives null.
        /// </summary>
        public static byte[] SubArray(this byte[] a_Array, int a_Index)
        {
            if (a_Array == null) return null;
            if (a_Index == 0) return a_Array;
            byte[] l_Bytes = new byte[a_Array.Length - a_Index];
            Array.Copy(a_Array, a_Index, l_Bytes, 0, l_Bytes.Length);
            return l_Bytes;
        }
        // ---
        public static string ToStringUtf8(this byte[] a_Bytes)
        {
            // a_Bytes must not be null, because its Length is read before decoding.
            return Encoding.UTF8.GetString(a_Bytes, 0, a_Bytes.Length);
        }
        // ---
        public static T DeserializeJson<T>(this byte[] a_Bytes)
        {
            using (MemoryStream l_MemoryStream = new MemoryStream(a_Bytes))
            {
                // A new serializer is built for T on each call, and it reads straight from a
                // stream over a_Bytes.
                DataContractJsonSerializer l_Serializer = new DataContractJsonSerializer(typeof(T));
                return (T)l_Serializer.ReadObject(l_MemoryStream);
            }
        }
        // ---
        public static T DeserializeXml<T>(this byte[] a_Bytes)
        {
            // Both XML overloads first decode the bytes as UTF-8 and hand the resulting text to
            // the helper.
            string l_String = a_Bytes.ToStringUtf8();
            return Serialize.XmlSerializeHelper.Deserialize<T>(l_String);
        }
        // ---
        public static object DeserializeXml(this byte[] a_Bytes, Type a_Type)
        {
            string l_String = a_Bytes.ToStringUtf8();
            return Serialize.XmlSerializeHelper.Deserialize(l_String, a_Type);
        }
        // ---
        public static object DeserializeJson(this byte[] a_Bytes, Type a_Type)
        {
            using (MemoryStream l_MemoryStream = new MemoryStream(a_Bytes))
            {
                DataContractJsonSerializer l_Serializer = new DataContractJsonSerializer(a_Type);
                return l_Serializer.ReadObject(l_MemoryStream);
            }
        }

    }
}
