/*
 * Thin wrappers over System.Convert Base64 conversion. The string overloads go through ASCII, so
 * characters outside that range become '?' when encoding, and bytes above 127 become '?' when
 * decoding.
 */
using System;
using System.Text;

namespace Intuit.QBDT.WebconnectorBridge.Decoder
{
    public class Base64CodecHelper
    {
        public static string DecodeBase64(string encodedString)
        {
            // Malformed Base64 input makes Convert throw FormatException, which is not caught
            // here.
            byte[] encodedDataAsBytes = System.Convert.FromBase64String(encodedString);
            return Encoding.ASCII.GetString(encodedDataAsBytes);
        }

        public static byte[] DecodeBase64Bytes(string encodedString)
        {
            return System.Convert.FromBase64String(encodedString);
        }

        public static string EncodeBase64(string normalString)
        {
            return System.Convert.ToBase64String(Encoding.ASCII.GetBytes(normalString));
        }

        public static string EncodeBase64(byte[] data)
        {
            return System.Convert.ToBase64String(data);
        }
    }
}
