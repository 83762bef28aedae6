using System;
using CLSClientLibrary;
using CLSCLientLibrary.Interface;

namespace CLSCLientLibrary
{
    /// <summary>
    /// Creates the logging service: from a CLS library config file it posts through the API
    /// gateway with the client's key header; from a URL it posts there directly.
    /// </summary>
    public static class CloudLoggerServiceFactory
    {
        public static ICloudLoggingService GetLoggingService(string token, string appname, string appcontext, string configurationFilepath)
        {
            Configuration configuration = new Configuration(configurationFilepath);
            return new CloudLoggingService(token, appname, appcontext, configuration, new APIGatewayWebRequest(configuration), null);
        }

        public static ICloudLoggingService GetLoggingService(string token, string appname, string appcontext, ICLSLogger logger, string url)
        {
            Configuration configuration = new Configuration(new Uri(url));
            return new CloudLoggingService(token, appname, appcontext, configuration, new TernWebRequest(configuration), logger);
        }
    }
}
