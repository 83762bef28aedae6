using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Intuit.Applications.ProSeries.Utils.Encryption.Interfaces;
using System.Collections.Generic;

namespace Intuit.Applications.ProSeries.Utils.Encryption
{
    /// <summary>
    /// Password/salt methods derive a 32-byte AES key with PBKDF2. The key/iv string methods use
    /// the ASCII bytes of the strings directly. Data encrypted by one family cannot be decrypted by
    /// the other.
    /// </summary>
    public class CryptoUtil : ICryptoUtil
    {
        private const int kVersionByteLength = 8;
        private int _encryptCount;

        /// <summary>
        /// encryptCount is the PBKDF2 iteration count. Encryption and decryption must use the same
        /// count or they derive different keys.
        /// </summary>
        public CryptoUtil(int encryptCount)
        {
            _encryptCount = encryptCount;
        }

        public byte[] GenKey(string password, string salt)
        {
            // Rfc2898DeriveBytes requires at least 8 salt bytes, so a salt shorter than 8 UTF-8
            // bytes throws ArgumentException.
            byte[] rgSalt = Encoding.UTF8.GetBytes(salt);

            int iterations = _encryptCount;
            Rfc2898DeriveBytes lDerivedKey = new Rfc2898DeriveBytes(password, rgSalt, iterations);
            // 32 bytes selects AES-256. The same password, salt and count always produce the same
            // key.
            return lDerivedKey.GetBytes(32);
        }
        public string GenBase64Key(string password, string salt)
        {
            byte[] key = GenKey(password, salt);
            return Convert.ToBase64String(key);
        }

        public void encrypt(Stream inStream, Stream outStream, string password, string salt)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = GenKey(password, salt);
                // decrypt sets the IV the same way, so the two must change together.
                aes.IV = new byte[16];

                using (var msIn = new MemoryStream())
                using (var encryptor = new CryptoStream(msIn, aes.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    inStream.CopyTo(encryptor);
                    // FlushFinalBlock writes the last padded block. With the default PKCS7
                    // padding, 20 plaintext bytes become 32 ciphertext bytes.
                    encryptor.FlushFinalBlock();
                    // The whole ciphertext is held in memory before copying, and outStream is left
                    // positioned at its end.
                    msIn.Position = 0;
                    msIn.CopyTo(outStream);
                }
            }
        }

        /// <summary>
        /// Encrypt the stream 'rawstream' in Aes encryption using the given key and initialization vector (IV).
        /// IV is the initial seed or block. Using the same IV with same Key will yield same encrypted result.
        /// </summary>
        /// <param name="rawStream">Stream subject to encryption</param>
        /// <param name="key">Encryption key, 16, 24 or 32 bytes in length</param>
        /// <param name="iv">Encryption IV, 16 bytes in length</param>
        /// <returns>Encrypted memory stream</returns>
        public MemoryStream EncryptStream(MemoryStream rawStream, string key, string iv)
        {
            MemoryStream encryptedStream = new MemoryStream();
            using (Aes aes = Aes.Create())
            {
                // Key and IV are the ASCII bytes of the strings. The key must be 16, 24 or 32
                // characters and the IV exactly 16, or the setter throws CryptographicException.
                aes.Key = Encoding.ASCII.GetBytes(key);
                aes.IV = Encoding.ASCII.GetBytes(iv);

                // The CryptoStream is not disposed, because disposing it would also close
                // encryptedStream, which is returned.
                CryptoStream csEncrypt = new CryptoStream(encryptedStream, aes.CreateEncryptor(), CryptoStreamMode.Write);
                rawStream.CopyTo(csEncrypt);
                csEncrypt.FlushFinalBlock();
            }
            encryptedStream.Position = 0;
            return encryptedStream;
        }

        /// <summary>
        /// Decrypt the stream 'encryptedstream' in Aes encryption using the given key and initialization vector (IV).
        /// IV is the initial seed or block. Using the same IV with same Key will yield same encrypted result.
        /// </summary>
        /// <param name="encryptedStream">Encrypted stream subject to decryption</param>
        /// <param name="key">Encryption key, 16, 24 or 32 bytes in length</param>
        /// <param name="iv">Encryption IV, 16 bytes in length</param>
        /// <returns>Decrypted memory stream</returns>
        public MemoryStream DecryptStream(MemoryStream encryptedStream, string key, string iv)
        {
            MemoryStream decryptedStream = new MemoryStream();
            using (Aes aes = Aes.Create())
            {
                aes.Key = Encoding.ASCII.GetBytes(key);
                aes.IV = Encoding.ASCII.GetBytes(iv);

                // Read mode decrypts from encryptedStream's current position. Leaving the
                // CryptoStream undisposed keeps the caller's stream open.
                CryptoStream csDecrypt = new CryptoStream(encryptedStream, aes.CreateDecryptor(), CryptoStreamMode.Read);
                csDecrypt.CopyTo(decryptedStream);
            }
            decryptedStream.Position = 0;
            return decryptedStream;
        }

        public string encrypt(string textToEncrypt, string password, string salt)
        {
            using (var msIn = new MemoryStream(Encoding.UTF8.GetBytes(textToEncrypt)))
            using (var msOut = new MemoryStream())
            {
                encrypt(msIn, msOut, password, salt);
                msOut.Position = 0;
                // Base64 lets arbitrary ciphertext bytes travel as text. decrypt(string, ...)
                // expects exactly this form.
                return Convert.ToBase64String(msOut.ToArray());
            }
        }

        /// <summary>
        /// Encrypts tenforms cache file with stored long version of the encrypted string.
        /// </summary>
        /// <param name="cacheFilePath"></param>
        /// <param name="serializedCache"></param>
        /// <param name="version"></param>
        /// <param name="password"></param>
        /// <param name="salt"></param>
        public void encryptCacheFile(string cacheFilePath, string serializedCache, long version, string password,
            string salt)
        {
            // encrypt the cache data string before writing to file
            string encryptedCacheDataInfo = encrypt(serializedCache, password, salt);
            // convert encrypted cache information string to base 64 byte array
            byte[] encryptedCacheDataBytes = Convert.FromBase64String(encryptedCacheDataInfo);
            // convert cache version long to byte array
            byte[] versionBytes = BitConverter.GetBytes(version);
            // create byte array for the combined version long and encrypted cache data
            byte[] cacheFileContent = new byte[versionBytes.Length + encryptedCacheDataBytes.Length];
            // copy the versionbytes into the new array at the beginning
            Buffer.BlockCopy(versionBytes, 0, cacheFileContent, 0, versionBytes.Length);
            // copy the encryptedCacheData into the array at the end of the versionBytes
            Buffer.BlockCopy(encryptedCacheDataBytes, 0, cacheFileContent, versionBytes.Length,
                encryptedCacheDataBytes.Length);
            // write the entire contents of the byte array to disk
            File.WriteAllBytes(cacheFilePath, cacheFileContent);
        }

        /// <summary>
        /// FileMode.Create truncates an existing output file before any encryption happens.
        /// </summary>
        public void encryptFile(string inFilename, string outFilename, string password, string salt)
        {
            using (FileStream inFileStream = new FileStream(inFilename, FileMode.Open, FileAccess.Read))
            using (FileStream outFileStream = new FileStream(outFilename, FileMode.Create, FileAccess.Write))
            {
                encrypt(inFileStream, outFileStream, password, salt);
            }
        }

        /// <summary>
        /// Writes the encrypted string to a specified file
        /// </summary>
        /// <param name="filename">The file to write to</param>
        /// <param name="textToEncrypt">The string to encrypt</param>
        /// <param name="password">Encryption password</param>
        /// <param name="salt">Encryption salt</param>
        /// <param name="retryCount">The number of times to attempt writing to the file before failing</param>
        /// <param name="retrySleepSeconds">The number of seconds to wait between writes</param>
        /// <returns>False if unsuccessful</returns>
        public Boolean WriteEncryptedTextToFile(String filename, String textToEncrypt, String password, String salt, 
                                                uint retryCount, uint retrySleepSeconds)
        {
            Boolean success = false;
            Boolean doDeleteFile = false;
            // A retryCount of 0 makes no attempt and returns false. Only an IOException, such as a
            // file held by another process, leads to another try.
            for (uint retry = 0; retry < retryCount; retry++)
            {
                try
                {
                    // FileShare.None stops other processes from opening the file while it is being
                    // rewritten.
                    using (FileStream outStream = new FileStream(filename, FileMode.Create, FileAccess.Write, FileShare.None))
                    {
                        // The loop ends after the first successful open even if encryption failed.
                        // DoWriteEncryptedTextToFile catches its own errors, so those are never
                        // retried.
                        success = DoWriteEncryptedTextToFile(outStream, textToEncrypt, password, salt, out doDeleteFile);
                        break ;
                    }
                }
                catch (IOException)
                {
                    // The sleep also follows the final failed attempt, so the call can block for
                    // retryCount * retrySleepSeconds.
                    Thread.Sleep((int)retrySleepSeconds * 1000);
                }
                catch (Exception)
                {
                    // non-retryable exception
                    break;
                }
            }

            // Runs after the stream is disposed, so this process's own handle cannot block the
            // delete. It is set only when encryption failed after the file was truncated.
            if(doDeleteFile)
            {
                File.Delete(filename);
            }

            return success;
        }

        /// <summary>
        /// Implements the logic to write the encrypted string to a specified file
        /// </summary>
        /// <param name="outStream">An output file stream</param>
        /// <param name="textToEncrypt">The string to encrypt</param>
        /// <param name="password">Encryption password</param>
        /// <param name="salt">Encryption salt</param>
        /// <param name="doDeleteFile">Output variable indicating whether or not the calling procedure should delete the inStream file when done.</param>
        /// <returns>False if unsuccessful</returns>
        private Boolean DoWriteEncryptedTextToFile(FileStream outStream, String textToEncrypt, String password, String salt,
                                                   out Boolean doDeleteFile)
        {
            doDeleteFile = false;
            try
            {
                using (var msIn = new MemoryStream(Encoding.UTF8.GetBytes(textToEncrypt)))
                {
                    encrypt(msIn, outStream, password, salt);
                    doDeleteFile = false;
                    return true;
                }
            }
            catch (Exception) 
            {
                // The output may hold a partial ciphertext, so the caller is told to delete it.
                doDeleteFile = true;
            }

            return false;
        }

        public void decrypt(Stream inStream, Stream outStream, string password, string salt)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = GenKey(password, salt);
                // Must match the IV used by encrypt. A wrong password, salt or iteration count
                // normally throws CryptographicException at FlushFinalBlock because the padding is
                // invalid.
                aes.IV = new byte[16];

                using (var msIn = new MemoryStream())
                using (var encryptor = new CryptoStream(msIn, aes.CreateDecryptor(), CryptoStreamMode.Write))
                {
                    inStream.CopyTo(encryptor);
                    encryptor.FlushFinalBlock();
                    msIn.Position = 0;
                    msIn.CopyTo(outStream);
                }
            }
        }

        public string decrypt(string textToDecrypt, string password, string salt)
        {
            // Throws FormatException when the text is not valid Base64.
            using (var msIn = new MemoryStream(Convert.FromBase64String(textToDecrypt)))
            using (var msOut = new MemoryStream())
            {
                decrypt(msIn, msOut, password, salt);
                msOut.Position = 0;
                using (var reader = new StreamReader(msOut, Encoding.UTF8))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        public void decryptFile(string inFilename, string outFilename, string password, string salt)
        {
            using (FileStream inFileStream = new FileStream(inFilename, FileMode.Open, FileAccess.Read))
            using (FileStream outFileStream = new FileStream(outFilename, FileMode.Create, FileAccess.Write))
            {
                decrypt(inFileStream, outFileStream, password, salt);
            }
        }

        /// <summary>
        /// Reads the encrypted string from a specified file and decrypts it.
        /// </summary>
        /// <param name="filename">The file to read from</param>
        /// <param name="password">Encryption password</param>
        /// <param name="salt">Encryption salt</param>
        /// <param name="retryCount">The number of times to attempt reading from the file before failing</param>
        /// <param name="retrySleepSeconds">The number of seconds to wait between reads</param>
        /// <returns>The decrypted string</returns>
        public string ReadDecryptedTextFromFile(String filename, string password, string salt, 
                                                uint retryCount, uint retrySleepSeconds)
        {
            string textToReturn = null;
            Boolean doDeleteFile = false;
            // Returns null when retryCount is 0, when every open fails, or when decryption fails.
            for (uint retry = 0; retry < retryCount; retry++)
            {
                try
                {
                    using (FileStream inStream = new FileStream(filename, FileMode.Open, FileAccess.Read))
                    {
                        // The loop stops here even on a null result, because
                        // DoReadDecryptedTextFromFile handles its own failures. Only failures to
                        // open the file are retried.
                        textToReturn = DoReadDecryptedTextFromFile(inStream, password, salt, out doDeleteFile);
                        break;
                    }
                }
                catch (IOException)
                {
                    Thread.Sleep((int)retrySleepSeconds * 1000);
                }
                catch (Exception)
                {
                    // non-retryable exception
                    break;
                }
            }

            // A wrong password or salt is treated the same as a corrupt file, so the file is
            // deleted in that case too.
            if(doDeleteFile)
            {
                File.Delete(filename);
            }

            return textToReturn;
        }

        /// <summary>
        /// Reads the encrypted string from a specified file and decrypts it.
        /// Requires the same Key and IV to properly decrypt
        /// </summary>
        /// <param name="fileName">The file to read from</param>
        /// <param name="key">16, 24 or 32 byte private key used to decrypt</param>
        /// <param name="iv">16 byte initialization vector, initial seed value</param>
        /// <returns>The decrypted string</returns>
        public string DecryptFile(string fileName, string key, string iv)
        {
            string DecryptedDataFile = null;
            using (Aes aes = Aes.Create())
            {
                // Same ASCII key and IV length rules as EncryptStream.
                aes.Key = Encoding.ASCII.GetBytes(key);
                aes.IV = Encoding.ASCII.GetBytes(iv);

                using (FileStream encryptedFileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                using (MemoryStream decryptedMemoryStream = new MemoryStream())
                using (CryptoStream csDecrypt = new CryptoStream(decryptedMemoryStream, aes.CreateDecryptor(), CryptoStreamMode.Write))
                {
                    encryptedFileStream.CopyTo(csDecrypt);
                    // Removes the padding and throws CryptographicException if the key, the IV or
                    // the data does not match.
                    csDecrypt.FlushFinalBlock();
                    decryptedMemoryStream.Position = 0;

                    using (StreamReader reader = new StreamReader(decryptedMemoryStream, Encoding.UTF8))
                    {
                        DecryptedDataFile = reader.ReadToEnd();
                    }
                }
            }
            return DecryptedDataFile;
        }

        /// <summary>
        /// Implements the logic to read the encrypted string from a specified file and decrypt it.
        /// </summary>
        /// <param name="inStream">An input file stream</param>
        /// <param name="password">Encryption password</param>
        /// <param name="salt">Encryption salt</param>
        /// <param name="doDeleteFile">Output variable indicating if the calling procedure should delete the input/out stream file when done</param>
        /// <returns>The decrypted string</returns>
        private string DoReadDecryptedTextFromFile(FileStream inStream, string password, string salt, out Boolean doDeleteFile)
        {
            string decryptedMemoryStream = null;
            doDeleteFile = false;
            try
            {
                using (var msOut = new MemoryStream())
                {
                    decrypt(inStream, msOut, password, salt);
                    msOut.Position = 0;
                    using (var reader = new StreamReader(msOut, Encoding.UTF8))
                    {
                        decryptedMemoryStream = reader.ReadToEnd();
                    }
                    doDeleteFile = false;
                }
            }
            catch (OutOfMemoryException) 
            {
                doDeleteFile = false;
            }
            catch (Exception) 
            { 
                // this indicates a problem with the file, caller should clean it up
                doDeleteFile = true;
            }
            return decryptedMemoryStream;
        }
    }
}
