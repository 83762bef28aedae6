/*
 * Encrypts and decrypts byte arrays with AES, using the Key and IV fields held by each instance.
 * The two public methods pass those fields to private helpers, which check their inputs, set up an
 * AesCryptoServiceProvider and run the bytes through a CryptoStream. Output from EncryptData can
 * be turned back by DecryptData only with the same Key and IV. The provider's defaults apply,
 * which are CBC mode with PKCS7 padding.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace Intuit.FenriVex.EventUploader.Utils
{
    public class CryptUtil
    {
        /// <summary>
        /// At 32 bytes this key selects AES-256 when assigned, and both public methods use it, so
        /// changing it leaves bytes encrypted earlier unreadable.
        /// </summary>
        private byte[] Key = new byte[32] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
                                            0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
                                            0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

        /// <summary>
        /// At 16 bytes this matches the AES block size, and the same IV is reused on every call.
        /// </summary>
        private byte[] IV = new byte[16] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
                                           0x00, 0x00, 0x00, 0x00, 0x00 };
        public byte[] EncryptData(byte[] data)
        {
            return this.EncryptData(data, this.Key, this.IV);
        }

        /// <summary>
        /// Returns the decrypted plaintext bytes, despite the helper's name.
        /// </summary>
        public byte[] DecryptData(byte[] cipherText)
        {
            return this.DecryptStringFromBytes(cipherText, this.Key, this.IV);
        }

        byte[] DecryptStringFromBytes(byte[] cipherText, byte[] Key, byte[] IV)
        {
            // An empty array fails here too, and it raises ArgumentNullException rather than
            // ArgumentException.
            if (cipherText == null || cipherText.Length <= 0)
                throw new ArgumentNullException("cipherText");

            if (Key == null || Key.Length <= 0)
                throw new ArgumentNullException("Key");

            if (IV == null || IV.Length <= 0)
                throw new ArgumentNullException("IV");

            // This value is replaced by the real plaintext once the streams finish.
            byte[] plainBuffer = new byte[1];

            // Declare the AES object
            // used to decrypt the data.
            using (AesCryptoServiceProvider aesAlg = new AesCryptoServiceProvider())
            {
                // Set key and IV
                aesAlg.Key = Key;
                aesAlg.IV = IV;

                // Create a decrytor to perform the stream transform.
                ICryptoTransform decryptor = aesAlg.CreateDecryptor(aesAlg.Key, aesAlg.IV);

                // Create the streams used for decryption.
                using (MemoryStream msDecrypt = new MemoryStream())
                {
                    using (MemoryStream msCipher = new MemoryStream(cipherText))
                    {
                        using (CryptoStream csDecrypt = new CryptoStream(msCipher, decryptor, CryptoStreamMode.Read))
                        {
                            // The stream is read in 1024-byte chunks until Read returns 0, and the
                            // CryptoStream removes the padding from the last block.
                            byte[] buffer = new byte[1024];
                            int read = csDecrypt.Read(buffer, 0, buffer.Length);
                            while (read > 0)
                            {
                                msDecrypt.Write(buffer, 0, read);
                                read = csDecrypt.Read(buffer, 0, buffer.Length);
                            }

                            plainBuffer = msDecrypt.ToArray();
                        }
                    }
                }
            }

            return plainBuffer;

        }

        private byte[] EncryptData(byte[] data, byte[] Key, byte[] IV)
        {
            // Empty input is rejected, so encryption never produces a block made only of padding.
            if (data == null || data.Length <= 0)
                throw new ArgumentNullException("data is null or empty");

            if (Key == null || Key.Length <= 0)
                throw new ArgumentNullException("Key");

            if (IV == null || IV.Length <= 0)
                throw new ArgumentNullException("Key");

            byte[] encrypted;
            using (AesCryptoServiceProvider aesAlg = new AesCryptoServiceProvider())
            {
                aesAlg.Key = Key;
                aesAlg.IV = IV;

                // Create an encryptor to perform the stream transform.
                ICryptoTransform encryptor = aesAlg.CreateEncryptor(aesAlg.Key, aesAlg.IV);

                // Create the streams used for encryption.
                using (MemoryStream msEncrypt = new MemoryStream())
                {
                    using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                    {
                        // Disposing the writer also disposes the CryptoStream, which writes the
                        // final padded block.
                        using (BinaryWriter swEncrypt = new BinaryWriter(csEncrypt))
                        {
                            //Write all data to the stream.
                            swEncrypt.Write(data, 0, data.Length);
                        }

                        // The array is read only after the writer is disposed so the final block
                        // is included. With PKCS7 padding, 20 input bytes give 32 bytes of
                        // ciphertext, and 16 bytes give 32 because a full block of padding is
                        // added.
                        encrypted = msEncrypt.ToArray();
                    }
                }
            }

            // Return the encrypted bytes from the memory stream.
            return encrypted;

        }


    }
}
