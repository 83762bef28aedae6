/*
 * Internal contract turning a string into an encrypted string and back.
 */
namespace Intuit.Applications.ProSeries.Utils.Ini.Interfaces
{
    internal interface ICrypter
    {
        string DecryptValue(string strToDecrypt);

        string EncryptValue(string strToEncrypt);
    }
}
