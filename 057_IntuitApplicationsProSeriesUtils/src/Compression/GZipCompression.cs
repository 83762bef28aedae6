/*
 * Gzip helpers over in-memory streams and files. Compress and Decompress each copy from the
 * input's current position into a new MemoryStream and rewind it to zero before returning, so
 * callers must position the input first and own the result. DeCompressFile loads a whole file into
 * memory, inflates it and reads the result as text, logging and then rethrowing any failure.
 */
using System;
using System.IO;
using System.IO.Compression;
using Intuit.Applications.ProSeries.UtilsLog;

namespace Intuit.Applications.ProSeries.Utils.Compression
{
    public static class GZipCompression
    {
        private static readonly ILogWrapper _Logger = new LogWrapper(typeof(GZipCompression).FullName);

        /// <summary>
        /// Compress a memory stream
        /// </summary>
        /// <param name="uncompressedMemoryStream">A mem stream</param>
        /// <returns>output compressed memory stream</returns>
        public static MemoryStream Compress(MemoryStream uncompressedMemoryStream)
        {
            MemoryStream compressedMemoryStream = new MemoryStream();
            // leaveOpen true lets disposing the GZipStream write the gzip footer without closing
            // the returned stream; the footer is only written when the using block ends, so the
            // rewind must come after it.
            using (GZipStream gzips = new GZipStream(compressedMemoryStream, CompressionMode.Compress, true))
            {
                uncompressedMemoryStream.CopyTo(gzips);
            }
            compressedMemoryStream.Position = 0;
            return compressedMemoryStream;
        }

        /// <summary>
        /// Decompress a compressed memory stream to an uncompressed memory stream
        /// </summary>
        /// <param name="compressedMS">A compressed mem stream</param>
        /// <returns>output uncompressed memory stream</returns>
        public static MemoryStream Decompress(MemoryStream compressedMS)
        {
            MemoryStream uncompressedMS = new MemoryStream();
            // leaveOpen true keeps the caller's compressed stream open; reading starts at its
            // current position, so callers must rewind it first.
            using (GZipStream gzips = new GZipStream(compressedMS, CompressionMode.Decompress, true))
            {
                gzips.CopyTo(uncompressedMS);
            }
            uncompressedMS.Position = 0;
            return uncompressedMS;
        }

        /// <summary>
        /// Decompress a compressed file to string
        /// </summary>
        /// <param name="sFileName">A compressed file</param>
        /// <returns>output uncompressed content</returns>
        public static string DeCompressFile(string sFileName)
        {
            string sResult = "";
            string sLogline = "";
            sLogline = "DecompressFile: " + sFileName;
            try
            {
                _Logger.Info(sLogline);
                using (MemoryStream compressedInputStream = new MemoryStream())
                using (MemoryStream uncompressedOutputStream = new MemoryStream())
                using (FileStream oFs = new FileStream(sFileName, FileMode.Open, FileAccess.Read))
                {
                    oFs.CopyTo(compressedInputStream);
                    // Rewind after the file copy so the gzip reader starts at the header.
                    compressedInputStream.Position = 0;
                    using (GZipStream gzs = new GZipStream(compressedInputStream, CompressionMode.Decompress, true))
                    {
                        gzs.CopyTo(uncompressedOutputStream);
                    }
                    uncompressedOutputStream.Position = 0;
                    // StreamReader uses a byte-order mark if one is present and otherwise decodes
                    // as UTF-8.
                    StreamReader reader = new StreamReader(uncompressedOutputStream);
                    sResult = reader.ReadToEnd();
                    reader.Dispose();
                }
            }
            catch (Exception ex)
            {
                _Logger.Error(ex);
                throw;
            }
            return sResult;
        }
    }
}
