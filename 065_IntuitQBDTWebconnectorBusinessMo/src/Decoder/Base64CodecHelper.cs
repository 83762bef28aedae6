/*
 * Wraps Convert Base64 methods and ASCII encoding; the string overloads go through ASCII, so
 * characters outside ASCII become '?' when encoding, and decoded bytes above 127 also become '?'.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Intuit.QBDT.Webconnector.BusinessModel.Core.Decoder
{
    public class Base64CodecHelper
    {
        /// <summary>
        /// Base64 Decode
        /// </summary>
        /// <param name="encodedString">Base64 encoded string.</param>
        /// <returns>Un-encoded string.</returns>
        public static string DecodeBase64(string encodedString)
        {
            // Throws FormatException for input that is not valid Base64 and ArgumentNullException
            // for null.
            byte[] decodedBytes = Convert.FromBase64String(encodedString);
            return Encoding.ASCII.GetString(decodedBytes);
        }

        public static byte[] DecodeBase64Bytes(string encodedString)
        {
            return Convert.FromBase64String(encodedString);
        }

        /// <summary>
        /// Base64 Encode.
        /// </summary>
        /// <param name="normalString">The un-encoded string.</param>
        /// <returns>Base64 encoded string.</returns>
        public static string EncodeBase64(string normalString)
        {
            // Text is converted to ASCII bytes first, so "é" is encoded as the Base64 form of "?".
            return Convert.ToBase64String(Encoding.ASCII.GetBytes(normalString));
        }

        public static string EncodeBase64(byte[] data)
        {
            return Convert.ToBase64String(data);
        }

        public static byte[] GetASCIIBytes(string text)
        {
            return Encoding.ASCII.GetBytes(text);
        }

        public static string GetASCIIString(byte[] data)
        {
            return Encoding.ASCII.GetString(data);
        }
    }
}
