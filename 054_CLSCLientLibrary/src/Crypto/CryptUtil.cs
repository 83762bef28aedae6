using System;
using System.IO;
using System.Security.Cryptography;

namespace CLSCLientLibrary.Crypto
{
    /// <summary>
    /// AES helper. Every call uses this instance's Key and IV, so DecryptData only reverses output
    /// produced with the same Key and IV.
    /// </summary>
    public class CryptUtil
    {

        /// <summary>
        /// 32 bytes selects AES-256, and the IV must match the 16-byte AES block size.
        /// </summary>
        private byte[] Key = new byte[32];
        private byte[] IV = new byte[16];
        

        /// <summary>
        /// Encrypt data
        /// </summary>
        /// <param name="data">Data to be encrypted</param>
        public byte[] EncryptData(Byte[] data)
        { 
            return EncryptData(data, Key, IV);
        }

        /// <summary>
        /// Decrypt data
        /// </summary>
        /// <param name="cipherText">Data to be decrypted</param>
        public byte[] DecryptData(byte[] cipherText)
        {
            return DecryptStringFromBytes(cipherText, Key, IV);
        }

        /// <summary>
        /// Decrypt data
        /// </summary>
        /// <param name="cipherText">Data to be decrypted</param>
        /// <param name="Key">Private key</param>
        /// <param name="IV">IV</param>
        private byte[] DecryptStringFromBytes(byte[] cipherText, byte[] Key, byte[] IV)
        {
            // Check arguments.
            if (cipherText == null || cipherText.Length <= 0)
                throw new ArgumentNullException("cipherText");
            if (Key == null || Key.Length <= 0)
                throw new ArgumentNullException("Key");
            if (IV == null || IV.Length <= 0)
                throw new ArgumentNullException("IV");

            // Declare the streams used 
            // to decrypt to an in memory 
            // array of bytes.
            byte[] decryptedBytes = new byte[] { };

            // Declare the AES object 
            // used to decrypt the data.
            using (AesCryptoServiceProvider aesAlg = new AesCryptoServiceProvider())
            {
                // Set the Key and IV.
                aesAlg.Key = Key;
                aesAlg.IV = IV;

                // Create a decrytor to perform the stream transform.
                ICryptoTransform decryptor = aesAlg.CreateDecryptor(aesAlg.Key, aesAlg.IV);

                // The plaintext length is not known in advance, so it is collected in a growing
                // stream.
                using (MemoryStream msDecrypt = new MemoryStream())
                {
                    using (MemoryStream msEncrypt = new MemoryStream(cipherText))
                    {
                        using (CryptoStream csDecrypt = new CryptoStream(msEncrypt, decryptor,
                                                          CryptoStreamMode.Read))
                        {
                            byte[] buffer = new byte[1024];
                            // Read may return fewer bytes than requested, so the loop runs until
                            // Read returns 0. Padding is stripped at the end, and a wrong Key or
                            // IV or corrupted input throws CryptographicException.
                            int readCount = csDecrypt.Read(buffer, 0, buffer.Length);
                            while (readCount > 0)
                            {
                                msDecrypt.Write(buffer, 0, readCount);
                                readCount = csDecrypt.Read(buffer, 0, buffer.Length);
                            } 
                            decryptedBytes = msDecrypt.ToArray();

                        }
                    }
                }

            }
            return decryptedBytes;

        }

        /// <summary>
        /// Encrypt data
        /// </summary>
        /// <param name="data">Data to be encrypted</param>
        /// <param name="Key">Private key</param>
        /// <param name="IV">IV</param>
        private byte[] EncryptData(byte[] data, byte[] Key, byte[] IV)
        { 
            // Check arguments.
            if (data == null || data.Length <= 0)
                throw new ArgumentNullException("data is null or empty");
            if (Key == null || Key.Length <= 0)
                throw new ArgumentNullException("Key");
            if (IV == null || IV.Length <= 0)
                throw new ArgumentNullException("Key");

            // The output is the input padded up to the next 16-byte multiple. For example, 20
            // bytes give 32, and 16 bytes also give 32 because a full padding block is added.
            byte[] encrypted; 

            // Create an AES object
            // with the specified key and IV.
            using (AesCryptoServiceProvider aesAlg = new AesCryptoServiceProvider())
            {
                aesAlg.Key = Key;
                aesAlg.IV = IV;

                // Create an encryptor to perform the stream transform.
                ICryptoTransform encryptor = aesAlg.CreateEncryptor(aesAlg.Key, aesAlg.IV);

                using (MemoryStream msEncrypt = new MemoryStream())
                {
                    using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                    {
                        using (BinaryWriter swEncrypt = new BinaryWriter(csEncrypt))
                        {
                            swEncrypt.Write(data, 0, data.Length);
                        }
                        // This must run after the BinaryWriter is disposed. Disposing it disposes
                        // the CryptoStream, which writes the final padded block, and ToArray still
                        // works on the closed MemoryStream.
                        encrypted = msEncrypt.ToArray();
                    }
                }
            }

            return encrypted;
        }
    }
}
