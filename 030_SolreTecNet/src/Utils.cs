/*
 * Converts between strings or files and the Base64 text carried in request XML. EncodeFile and
 * DecodeRaw form a pair. EncodeFile packs a file as a single entry in an in-memory zip archive and
 * Base64-encodes the archive. DecodeRaw reverses this by reading back the first entry's bytes, and
 * Decode turns those bytes into UTF-8 text. UnzipToFile does the same unpacking from a zip file on
 * disk, while EncodeToBase64 and EncodeFileToBase64 encode without compression. EncodeFile and
 * DecodeRaw report failure as an empty string or null, while DecodeBase64 and UnzipToFile let
 * exceptions through.
 */
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.IO;


namespace SolreTec.Net
{
    public static class Utils
    {
        /// <summary>
        /// Encodes string to Base64 (UTF8 string encoding)
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static string EncodeToBase64(String input)
        {
            if (string.IsNullOrEmpty(input))
            {
                return string.Empty;
            }
            byte[] byte_input = new byte[input.Length];
            byte_input = System.Text.Encoding.UTF8.GetBytes(input);

            return System.Convert.ToBase64String(byte_input);
        }

        /// <summary>
        /// Decodes a Base64 encoded string
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static string DecodeBase64(String input)
        {
            if (string.IsNullOrEmpty(input))
            {
                return string.Empty;
            }
            // Unlike DecodeRaw, this does not catch: text that is not valid Base64 throws
            // FormatException to the caller.
            byte[] decoded_bytes = System.Convert.FromBase64String(input);
            return System.Text.Encoding.UTF8.GetString(decoded_bytes);
        }

        /// <summary>
        /// Encodes the file to Base64 removing any overhead
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static string EncodeFile(string input)
        {
            if (string.IsNullOrEmpty(input))
            {
                return string.Empty;
            }
            // A missing file gives an empty string, as an empty path or any failure inside the try
            // does, so callers cannot tell these cases apart.
            if (!File.Exists(input))
            {
                return string.Empty;
            }

            try
            {
                FileInfo _fInfo = new FileInfo(input);
                FileStream _inStream = new FileStream(input, FileMode.Open, FileAccess.Read, FileShare.Read);
                MemoryStream _outStream = new MemoryStream();
                // The archive holds one entry named after the file, carrying its last write time
                // and length, and Zip64 extensions are switched off for it.
                ZipOutputStream _compressedStream = new ZipOutputStream(_outStream);
                ZipEntry _zEntry = new ZipEntry(Path.GetFileName(input));
                _zEntry.DateTime = _fInfo.LastWriteTime ;
                _zEntry.Size = _fInfo.Length;
                _compressedStream.UseZip64 = UseZip64.Off;
                _compressedStream.PutNextEntry(_zEntry);
                StreamUtils.Copy(_inStream, _compressedStream, new byte[4096]);
                _compressedStream.CloseEntry();
                // Clearing IsStreamOwner before Close lets closing the zip stream write the
                // archive's central directory while leaving _outStream open for reading.
                _compressedStream.IsStreamOwner = false;
                _compressedStream.Close();
                _inStream.Close();

                _outStream.Position = 0;
                // The result is Base64 of the whole archive, which is the form DecodeRaw expects.
                return System.Convert.ToBase64String(_outStream.ToArray());

            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Uncompress the zip file to destination folder
        /// </summary>
        /// <param name="szZipFile"></param>
        /// <param name="szDestination"></param>
        public static void UnzipToFile(string szZipFile, string szDestination)
        {
            ZipInputStream _zInput = null;
            try 
            {
                 _zInput = new ZipInputStream(new FileStream(szZipFile, FileMode.Open, FileAccess.Read, FileShare.Read));
                // Only the first entry is extracted, and File.Create replaces any existing
                // destination file; an archive with no entries leaves the destination untouched.
                // Exceptions are not caught here, and only the input stream is closed.
                if (_zInput.GetNextEntry() != null)
                {
                    byte[] _data = new byte[4096];
                    using (FileStream _outStream = File.Create(szDestination))
                    {
                        StreamUtils.Copy(_zInput, _outStream, _data);
                    }
                }
            }
            finally
            {
                if (_zInput != null)
                {
                    _zInput.Close();
                }
            }
        }

        /// <summary>
        /// Returns Base64 of the file's raw bytes with no zip wrapping, so DecodeRaw cannot read
        /// its output. A missing file gives an empty string, while read errors throw.
        /// </summary>
        public static string EncodeFileToBase64(string filePath)
        {
            if (!File.Exists(filePath))
            {
                return string.Empty;
            }
            byte[] bytes = File.ReadAllBytes(filePath);
            return Convert.ToBase64String(bytes);
        }
        /// <summary>
        /// Decodes string to byte array
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static byte[] DecodeRaw(string input)
        {
            if (string.IsNullOrEmpty(input))
            {
                return null;
            }

            try 
            {
                // Expects what EncodeFile produces, Base64 text of a zip archive, and reads only
                // the first entry. Invalid Base64, a damaged archive or an archive with no entries
                // all give null.
                ZipInputStream _unCompressedStream = 
                    new ZipInputStream(new MemoryStream(System.Convert.FromBase64String(input)));

                if (_unCompressedStream.GetNextEntry() != null)
                {
                    MemoryStream _fileStream = new MemoryStream();
                    StreamUtils.Copy(_unCompressedStream, _fileStream, new byte[4096]);
                    _fileStream.Position = 0;
                    return _fileStream.ToArray();
                }
                else
                {
                    return null;
                }
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Decodes the string to string (UTF8 encoding)
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static string Decode(string input)
        {
            // For example, Decode(EncodeFile(path)) yields the file's contents read as UTF-8 text;
            // every null from DecodeRaw becomes an empty string.
            byte[] decoded_bytes = DecodeRaw(input);
            if (decoded_bytes == null)
            {
                return string.Empty;
            }
            else
            {
                return System.Text.Encoding.UTF8.GetString(decoded_bytes);
            }
        }
         
    }
}
