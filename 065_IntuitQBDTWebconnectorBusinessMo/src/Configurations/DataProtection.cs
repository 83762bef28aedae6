/*
 * Encrypts and decrypts strings with Windows DPAPI (ProtectedData) at machine scope, so any
 * account on the same machine can reverse the protection, and uses Base64CodecHelper for every
 * conversion. Protect expects Base64 input and returns Base64 ciphertext, while Unprotect takes
 * that ciphertext and returns the decoded ASCII text, so a round trip does not return the original
 * Base64 string. On any failure both methods log and return null.
 */
using Intuit.QBDT.Webconnector.BusinessModel.Core.Decoder;
using Intuit.QBDT.Webconnector.Logger;
using System;
using System.Security.Cryptography;

namespace Intuit.QBDT.Webconnector.BusinessModel.Core.Configurations
{
    /// <summary>
    /// Provides a wrapper for protecting the data.
    /// </summary>
    public class DataProtection
    {
        /// <summary>
        /// Protects the given data.
        /// </summary>
        /// <param name="data"></param>
        /// <returns>Encoded protected data</returns>
        public static string Protect(string data)
        {
            try
            {
                // Base64-decode the input to ASCII text, take its ASCII bytes, encrypt them with
                // the fixed entropy bytes, then Base64-encode the ciphertext; Unprotect must pass
                // the same entropy or decryption throws.
                return Base64CodecHelper.EncodeBase64(ProtectedData.Protect(Base64CodecHelper.GetASCIIBytes(Base64CodecHelper.DecodeBase64(data)), Base64CodecHelper.GetASCIIBytes("ENTROPY_PLACEHOLDER"), DataProtectionScope.LocalMachine));
            }
            catch (Exception ex)
            {
                Log.Error("Failed to Encrypt the data", ex);
            }
            return null;
        }

        /// <summary>
        /// Unprotects the given data.
        /// </summary>
        /// <param name="encryptedText"></param>
        /// <returns>Decoded un-protected data.</returns>
        public static string Unprotect(string encryptedText)
        {
            try
            {
                if (encryptedText == null) { throw new ArgumentNullException("encryptedText"); }
                return Base64CodecHelper.GetASCIIString(ProtectedData.Unprotect(Base64CodecHelper.DecodeBase64Bytes(encryptedText), Base64CodecHelper.GetASCIIBytes("ENTROPY_PLACEHOLDER"), DataProtectionScope.LocalMachine));
            }
            catch (Exception ex)
            {
                Log.Error("Failed to Decrypt the data", ex);
            }
            return null;
        }
    }
}
