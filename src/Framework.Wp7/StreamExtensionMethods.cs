/*
 * Converts streams to byte arrays or UTF-8 text and writes byte arrays to them, returning null or
 * doing nothing on null input.
 */
using System.IO;
using System.Linq;
namespace Framework.Wp7
{
    public static class StreamExtensionMethods
    {
        public static byte[] ToArray(this Stream a_Stream)
        {
            if (a_Stream == null) return null;
            // Seekable streams are rewound, so the whole content is copied whatever the current
            // position is. Other streams are copied from where they stand to their end.
            if (a_Stream.CanSeek) a_Stream.Seek(0, SeekOrigin.Begin);
            MemoryStream l_MemoryStream = new MemoryStream();
            a_Stream.CopyTo(l_MemoryStream);
            return l_MemoryStream.ToArray();
        }
        // ---
        public static void WriteArray(this Stream a_Stream, byte[] a_Bytes)
        {
            // Empty arrays are skipped as well as null ones, so no write call reaches the stream.
            if (a_Stream == null || a_Bytes == null || a_Bytes.Length == 0) return;
            a_Stream.Write(a_Bytes, 0, a_Bytes.Count());
        }
        // ---
        public static string ToStringUtf8(this Stream a_Stream)
        {
            if (a_Stream == null) return null;
            return a_Stream.ToArray().ToStringUtf8();
        }

    }
}
