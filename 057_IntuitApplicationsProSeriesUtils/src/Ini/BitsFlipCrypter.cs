using System;
using System.Text;
using Intuit.Applications.ProSeries.Utils.Encryption;

namespace Intuit.Applications.ProSeries.Utils.Ini.Interfaces
{
    /// <summary>
    /// Obscures INI values with SimpleEncryption.BitsFlip over their UTF-8 bytes, kept as Base64 so the
    /// text stays valid in an INI file. An empty or null value stays as it is.
    /// </summary>
    internal class BitsFlipCrypter : ICrypter
    {
        public string EncryptValue(string strToEncrypt)
        {
            if (string.IsNullOrEmpty(strToEncrypt))
                return strToEncrypt;
            return Convert.ToBase64String(SimpleEncryption.BitsFlip(Encoding.UTF8.GetBytes(strToEncrypt)));
        }

        public string DecryptValue(string strToDecrypt)
        {
            if (string.IsNullOrEmpty(strToDecrypt))
                return strToDecrypt;
            return Encoding.UTF8.GetString(SimpleEncryption.BitsFlip(Convert.FromBase64String(strToDecrypt)));
        }
    }
}
