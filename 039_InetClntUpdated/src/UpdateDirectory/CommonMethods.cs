/*
 * Small helpers that turn raw input into values without throwing: bytes read from a stream or an
 * array become ASCII strings, and text becomes an int. Each one catches its own exceptions and
 * reports failure as a QFError code, as -1 or as an empty string.
 */
using InetClntUpdated.Utils;
using System;
using System.Text;
using System.IO;
using static InetClntUpdated.UpdateDirectory.UpdateDirectoryEnumsAndConstants;
using System.Security.Cryptography;

#pragma warning disable IDE1006 // Naming Styles
namespace InetClntUpdated.UpdateDirectory
{
    public static class CommonMethods
    {
        public static CommonEnumAndConstants.QFError ReadFileData(FileStream file, int offset, int length, ref string fileData)
        {
            /* Read in the checksum data specified by length*/
            fileData = "";
            CommonEnumAndConstants.QFError status = CommonEnumAndConstants.QFError.ICNoError;
            byte[] bytesToRead = new byte[1000];
            try
            {
                // The offset indexes the 1000-byte buffer, not the file, so reading starts at the
                // stream's current position. If offset plus length is over 1000 the read throws
                // and the result is ICError. A short read gives QFFileReadErr.
                if (file.Read(bytesToRead, offset, length) != length)
                {
                    status = CommonEnumAndConstants.QFError.QFFileReadErr;
                    return status;
                }

                fileData = Encoding.ASCII.GetString(bytesToRead, offset, length);
                return status;
            }
            catch (Exception e)
            {
                return CommonEnumAndConstants.QFError.ICError;
            }
            finally { bytesToRead = null; }
        }

        public static int ConvertStringToInt(string stringToConvert)
        {
            try
            {
                int IntVal = 0;
                // Null, empty or whitespace text gives 0. Text that does not parse, or that
                // overflows Int32, gives -1, and so does the input "-1".
                if (!string.IsNullOrEmpty(stringToConvert) && !string.IsNullOrWhiteSpace(stringToConvert))
                {
                    IntVal = Convert.ToInt32(stringToConvert);
                }
                return IntVal;
            }
            catch (Exception e)
            {
                return -1;
            }
        }
        public static string BytesToString(byte[] byteArray, int count)
        {
            string stringVal = "";
            try
            {
                // A null array, or a count past the array's end, throws and gives an empty string.
                if (byteArray.Length != 0)
                {
                    stringVal = Encoding.ASCII.GetString(byteArray, 0, count);
                }
            }
            catch (Exception e) { return ""; }
            return stringVal;
        }

    }
}
