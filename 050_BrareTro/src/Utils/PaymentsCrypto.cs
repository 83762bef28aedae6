using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace BrareTro.Utils
{
    /// <summary>
    /// The sealing of the data handed to the payments pages: a keyed hash (HMAC-SHA256, upper-case hex) and
    /// AES-256-CBC under the SHA-256 of the password, a random IV before the cipher text, Base64.
    /// </summary>
    public class PaymentsCrypto
    {
        public static string GetHash(byte[] data, byte[] key)
        {
            using (var hmac = new HMACSHA256(key))
            {
                return BitConverter.ToString(hmac.ComputeHash(data)).Replace("-", "");
            }
        }

        public string AESEncryptToBase64(byte[] plain, byte[] password)
        {
            using (Aes aes = NewAes(password))
            {
                aes.GenerateIV();
                using (var output = new MemoryStream())
                {
                    output.Write(aes.IV, 0, aes.IV.Length);
                    using (var crypto = new CryptoStream(output, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        crypto.Write(plain, 0, plain.Length);
                    }
                    return Convert.ToBase64String(output.ToArray());
                }
            }
        }

        internal static Aes NewAes(byte[] password)
        {
            Aes aes = Aes.Create();
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            using (var sha = SHA256.Create())
            {
                aes.Key = sha.ComputeHash(password);
            }
            return aes;
        }
    }

    /// <summary>Opens data the payments server sealed for this company (PaymentsCrypto's format, keyed by the company).</summary>
    public static class PaymentsCryptoDecodeFromServer
    {
        /// <summary>The company's key: the hex SHA-256 of its id and licence number.</summary>
        public static string GetKeyToDecodeOriginalData(string companyUid, string license)
        {
            using (var sha = SHA256.Create())
            {
                return BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(companyUid + "|" + license))).Replace("-", "");
            }
        }

        /// <summary>IV (16 bytes) then cipher text, as PaymentsCrypto.AESEncryptToBase64 writes it; the text is UTF-8.</summary>
        public static string AESDecrypt(byte[] sealedData, byte[] key)
        {
            using (Aes aes = PaymentsCrypto.NewAes(key))
            {
                byte[] iv = new byte[16];
                Array.Copy(sealedData, iv, iv.Length);
                aes.IV = iv;
                using (ICryptoTransform decryptor = aes.CreateDecryptor())
                {
                    byte[] plain = decryptor.TransformFinalBlock(sealedData, iv.Length, sealedData.Length - iv.Length);
                    return Encoding.UTF8.GetString(plain);
                }
            }
        }
    }
}
