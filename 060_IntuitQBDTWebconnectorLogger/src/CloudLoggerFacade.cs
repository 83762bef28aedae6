/*
 * Default ICloudLoggerFacade: passes all four arguments unchanged to the library's static
 * CloudLoggerServiceFactory and returns the client it creates.
 */
using CLSCLientLibrary;
using CLSCLientLibrary.Interface;

namespace Intuit.QBDT.Webconnector.Logger
{
    public class CloudLoggerFacade : ICloudLoggerFacade
    {
        public ICloudLoggingService GetLoggingService(string token, string appname, string appcontext, string configurationFilepath)
        {
            return CloudLoggerServiceFactory.GetLoggingService(token, appname, appcontext, configurationFilepath);
        }
    }
}
