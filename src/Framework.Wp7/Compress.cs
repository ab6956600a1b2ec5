/*
 * Wraps SharpZipLib to pack a byte array into a zip archive with a single entry held in memory,
 * and to read the first entry back. Each direction applies a password only when one is given and
 * not empty. ObjectExtensionMethods pairs Zip with UnZipFirstFile for its compressed
 * isolated-storage files.
 */
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
namespace Framework.Wp7
{
    public class Compress
    {
        // ---
        public static byte[] Zip(byte[] a_Bytes, string a_Name, string a_Password)
        {
            using (MemoryStream l_MemoryStream = new MemoryStream())
            {
                using (ZipOutputStream l_ZipOutputStream = new ZipOutputStream(l_MemoryStream))
                {
                    if (a_Password.IsNotNullOrEmpty()) l_ZipOutputStream.Password = a_Password;
                    ZipEntry l_ZipEntry = new ZipEntry(ZipEntry.CleanName(a_Name));
                    l_ZipOutputStream.PutNextEntry(l_ZipEntry);
                    l_ZipOutputStream.Write(a_Bytes, 0, a_Bytes.Length);
                    l_ZipOutputStream.CloseEntry();
                }
                // The array is taken only after the inner using block has disposed the zip stream,
                // so the archive's closing records are already in the memory stream.
                return l_MemoryStream.ToArray();
            }
        }
        // ---
        public static byte[] UnZipFirstFile(byte[] a_Bytes, string a_Password)
        {
            using (MemoryStream l_MemoryStream = new MemoryStream(a_Bytes))
            {
                using (ZipInputStream l_ZipInputStream = new ZipInputStream(l_MemoryStream))
                {
                    if (a_Password.IsNotNullOrEmpty()) l_ZipInputStream.Password = a_Password;
                    ZipEntry l_ZipEntry = l_ZipInputStream.GetNextEntry();
                    // An archive that holds no entry gives null.
                    if (l_ZipEntry == null) return null;
                    // The buffer is sized from the entry's recorded size and filled from the
                    // decompressing stream. Any entries after the first are never read.
                    byte[] l_Bytes = new byte[l_ZipEntry.Size];
                    l_ZipInputStream.ReadExactly(l_Bytes, 0, l_Bytes.Length);
                    return l_Bytes;
                }
            }
        }
    }
}
