/*
 * Abstracts creation of a cloud logging client, which SplunkLogger obtains through
 * CloudLoggerFacade.
 */
using CLSCLientLibrary.Interface;

namespace Intuit.QBDT.Webconnector.Logger
{
    public interface ICloudLoggerFacade
    {
        ICloudLoggingService GetLoggingService(string token, string appname, string appcontext, string configurationFilepath);
    }
}
