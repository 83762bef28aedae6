/*
 * Compresses a string to GZip bytes through UTF-8 and reverses it, copying between memory streams
 * in 4096-byte chunks.
 */
using System.IO;
using System.IO.Compression;
using System.Text;

namespace Intuit.QBDT.Webconnector.BusinessModel.Core.Decoder
{
    public class Compressor
    {
        /// <summary>
        /// One static lock serializes every Zip and Unzip call across all threads, even though each
        /// call uses only its own streams.
        /// </summary>
        static object lockObject = new object();
        public static byte[] Zip(string str)
        {
            lock (lockObject)
            {
                var bytes = Encoding.UTF8.GetBytes(str);

                using (var msi = new MemoryStream(bytes))
                using (var mso = new MemoryStream())
                {
                    // The GZip stream must be disposed before mso.ToArray so it flushes its final
                    // block and footer; reading earlier would give truncated output.
                    using (var gs = new GZipStream(mso, CompressionMode.Compress))
                    {
                        CopyTo(msi, gs);
                    }
                    return mso.ToArray();
                }
            }
        }

        public static string Unzip(byte[] bytes)
        {
            lock (lockObject)
            {
                using (var msi = new MemoryStream(bytes))
                using (var mso = new MemoryStream())
                {
                    // Input that is not valid GZip data throws while copying, after the lock is
                    // released by the lock statement.
                    using (var gs = new GZipStream(msi, CompressionMode.Decompress))
                    {
                        CopyTo(gs, mso);
                    }
                    return Encoding.UTF8.GetString(mso.ToArray());
                }
            }
        }

        static void CopyTo(Stream src, Stream dest)
        {
            byte[] bytes = new byte[4096];

            int cnt;

            // Read returns 0 only at end of stream, which ends the loop; each pass writes just the
            // cnt bytes actually read.
            while ((cnt = src.Read(bytes, 0, bytes.Length)) != 0)
            {
                dest.Write(bytes, 0, cnt);
            }
        }
    }
}
