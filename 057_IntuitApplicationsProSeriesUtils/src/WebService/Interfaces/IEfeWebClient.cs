/*
 * Contract for posting a body to a URL, requesting an encrypted IP address for a tax GUID and
 * ReturnOpenType, and reading a timeout.
 */
using Intuit.Applications.ProSeries.Utils.WebService.Enums;

namespace Intuit.Applications.ProSeries.Utils.WebService.Interfaces
{
    public interface IEfeWebClient
    {
        string PostData(string efeUrl, string body);

        string GetEncryptedIPAddress(string taxGuid, string ten99Indicator, ReturnOpenType openType);

        int GetAuthKeyGenTimeOut();
    }
}
