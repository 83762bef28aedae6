using System;
using System.Text.RegularExpressions;
using Intuit.Applications.ProSeries.UtilsLog;

namespace Intuit.Applications.ProSeries.Utils.Compression
{
    /// <summary>
    /// Converts a 32-hex-digit GUID to a 22-character base-62 form and back. Each 16-hex-digit half
    /// is treated as one 64-bit number.
    /// </summary>
    public class GuidCompression
    {
        private static readonly ILogWrapper _Logger = new LogWrapper(typeof(GuidCompression).FullName);

        /// <summary>
        /// 11 base-62 digits per half suffice, because 62^11 is larger than 2^64.
        /// </summary>
        public const int CompressedGuidBase62Length = 22;
        public const int UncompressedGuidBase16Length = 32;
        private const int CompressedGuidBase62HalfLength = 11;
        private const int UncompressedGuidBase16HalfLength = 16;

        private static string charset62 = "0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";
        private static string charset16 = "0123456789ABCDEF";

        // Remove all non-alphanumeric char.
        public static string CleanGuid(string guid)
        {
            Regex rgx = new Regex("[^a-zA-Z0-9]");
            // Upper-casing is required because charset16 holds only upper-case letters, and digit
            // lookup is case-sensitive.
            return rgx.Replace(guid, "").ToUpper();
        }

        //
        // Breakup the inputed string 
        // Call function to convert each part
        // Concatinate the 2 converted parts
        //
        public static string UncompressGuidToBase16(string stringBase62)
        {
            try
            {
                _Logger.Info(stringBase62 ?? "");
                if (string.IsNullOrWhiteSpace(stringBase62))
                {
                    throw new ArgumentNullException("Argument is null or empty " + stringBase62);
                }
                if (stringBase62.Length != CompressedGuidBase62Length)
                {
                    throw new ArgumentException(String.Format("Required string length of {0} characters: {1}", CompressedGuidBase62Length, stringBase62));
                }
                // Trim strips the space padding added by CompressGuidToBase62: trailing spaces on
                // the first half, leading spaces on the second.
                string part62_1 = stringBase62.Substring(0, CompressedGuidBase62HalfLength).Trim();
                string part62_2 = stringBase62.Substring(CompressedGuidBase62HalfLength, CompressedGuidBase62HalfLength).Trim();

                string part16_1 = UncompressHalfToBase16(part62_1);
                string part16_2 = UncompressHalfToBase16(part62_2);

                // Leading zeros are lost in conversion, so each half is padded back to 16 hex
                // digits. For example, a half worth 255 becomes "FF" and then "00000000000000FF".
                return part16_1.PadLeft(UncompressedGuidBase16HalfLength, '0') + part16_2.PadLeft(UncompressedGuidBase16HalfLength, '0');
            }
            catch (Exception ex)
            {
                _Logger.Error(ex);
                throw;
            }
        }

        //
        // Breakup the inputed string 
        // Call function to convert each part
        // Concatinate the 2 converted parts
        //
        public static string CompressGuidToBase62(string guidStringBase16)
        {
            try
            {
                _Logger.Info(guidStringBase16 ?? "");
                if (string.IsNullOrWhiteSpace(guidStringBase16))
                {
                    throw new ArgumentNullException("Argument is null or empty " + guidStringBase16);
                }
                var guid16 = CleanGuid(guidStringBase16);
                if (guid16.Length != UncompressedGuidBase16Length)
                {
                    throw new ArgumentException(String.Format("Required string length of {0} characters: {1}", UncompressedGuidBase16Length, guidStringBase16));
                }
                if (!OnlyHexInString(guid16))
                {
                    throw new ArgumentException("Input string is not in hex value: " + guidStringBase16);
                }
                string part16_1 = guid16.Substring(0, UncompressedGuidBase16HalfLength);
                string part16_2 = guid16.Substring(UncompressedGuidBase16HalfLength, UncompressedGuidBase16HalfLength);

                string part62_1 = CompressHalfToBase62(part16_1);
                string part62_2 = CompressHalfToBase62(part16_2);
                // Each half is padded with spaces to exactly 11 characters, left-aligned first and
                // right-aligned second, so the result is always 22 characters. A half worth 0
                // gives "0" plus ten spaces.
                return String.Format("{0,-11}", part62_1) + String.Format("{0,11}", part62_2);
            }
            catch (Exception ex)
            {
                _Logger.Error(ex);
                throw;
            }
        }

        //
        // Test if string consists of Hexadecimal symbols
        //
        private static bool OnlyHexInString(string test)
        {
            // \A and \Z anchor the pattern to the whole string, so a single non-hex character
            // fails the test.
            return Regex.IsMatch(test, @"\A\b[0-9a-fA-F]+\b\Z");
        }

        //
        // Converts a base 62 half to its numeric value
        // Converts the numeric value to base 16
        //
        private static string UncompressHalfToBase16(string compressedString)
        {
            return IntToStringFast(StringToInt(compressedString, charset62), charset16);
        }

        //
        // Converts a base 16 half to its numeric value
        // Converts the numeric value to base 62
        //
        private static string CompressHalfToBase62(string uncompressedString)
        {
            return IntToStringFast(StringToInt(uncompressedString, charset16), charset62);
        }

        //
        // Writes a number in the base given by the charset
        //
        public static string IntToStringFast(ulong value, string charset)
        {
            // 32 chars are enough for a ulong in base 16 or higher
            int i = UncompressedGuidBase16Length;

            // Use local buffer to store char in reverse order
            char[] buffer = new char[i];
            var targetBase = (ulong)charset.Length;
            do
            {
                // do/while guarantees at least one digit, so a value of 0 yields "0" instead of an
                // empty string.
                buffer[--i] = charset[(int)(value % targetBase)];
                value /= targetBase;
            }
            while (value > 0);

            char[] formatedResult = new char[UncompressedGuidBase16Length - i];

            Array.Copy(buffer, i, formatedResult, 0, UncompressedGuidBase16Length - i);

            // Create new string
            return new string(formatedResult);
        }
        //
        // value of a digit within the charset
        //
        private static ulong GetDigitValue(char digit, string charset)
        {
            return (ulong)charset.IndexOf(digit);
        }

        //
        // reads a number written in the base given by the charset
        //        
        private static ulong StringToInt(string number, string charset)
        {
            var result = 0ul;

            foreach (var character in number)
            {
                var digitValue = GetDigitValue(character, charset);
                // Horner's rule, most significant digit first. For example, "1F" in base 16 gives
                // (0*16+1)*16+15 = 31.
                result = (result * (ulong)charset.Length) + digitValue;
            }
            return result;
        }
    }
}
