using Intuit.QBDT.Webconnector.BusinessModel.RemoteService;
using Intuit.QBDT.Webconnector.qbxml;

namespace Intuit.QBDT.Webconnector.BusinessModel.Services.RemoteService
{
    /// <summary>
    /// Provides the encoding types applied to the message content
    /// </summary>
    public enum ContentEncoding
    {
         None = 0,
         Base64Encoding = 1,
         Gzip = 2,
         /// <summary>
         /// The value 3 equals Base64Encoding (1) combined with Gzip (2).
         /// </summary>
         GzipWithBase64Encoding = 3
    }
}
