/*
 * Inverts every bit of a byte array, so applying BitsFlip twice restores the original; null or
 * empty input is returned unchanged.
 */
using System;
using System.Collections;


namespace Intuit.Applications.ProSeries.Utils.Encryption
{
    public class SimpleEncryption
    {
        public static byte[] BitsFlip(byte[] bytes)
        {
            if (bytes == null || bytes.Length == 0)
            {
                return bytes;
            }

            BitArray bitArray = new BitArray(bytes);
            for (int i = 0; i < bitArray.Length; i++)
                bitArray[i] = !bitArray[i];

            return BitArrayToByteArray(bitArray);
        }

        internal static byte[] BitArrayToByteArray(BitArray bits)
        {
            // (n-1)/8+1 rounds up to whole bytes: 16 bits give 2 bytes.
            byte[] bytes = new byte[(bits.Length - 1) / 8 + 1];
            bits.CopyTo(bytes, 0);
            return bytes;
        }
    }
}
