using FENRIZA.Selrirex.Telemetry.Interfaces;
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;

namespace FENRIZA.Selrirex.Telemetry
{
    [ComVisible(true)]
    [Guid("C2E5B288-C3D6-444F-8BA5-62C71C33C7B7")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(IInitTelemetry))]
    public class InitTelemetry : IInitTelemetry
    {
        /// <summary>
        /// This method is accessed only via COM interface. We've sent custom cls url.
        /// This method has to be accessed by Selrirex application as follows. 
        /// IApplicationLevelData appLevel =  IInitTelemetry.Initialize("65.0.0.1", "APP_NAME", "cls_url");
        /// </summary>
        /// <param name="appVersion"></param>
        /// <param name="appName"></param>
        /// <param name="clsUrl"></param>
        /// <returns></returns>
        public IApplicationLevelData Initialize(string appVersion, string appName, string clsUrl)
        {
            // Stays null if the factory or the store throws, so COM callers must handle a null
            // interface.
            IApplicationLevelData retVal = null;
            try
            {
                Factory.InitAppName(appName);
                TelemetryConfig.ApplicationVersion = appVersion;
                retVal = new ApplicationLevelData();
                // Version is stored before the URL check, so an empty clsUrl still records the
                // version and returns a usable object.
                retVal.AddApplicationInfo("applicationversion", appVersion);
                if (string.IsNullOrEmpty(clsUrl))
                {
                    // Caught below; ClsUrl keeps its previous value and the caller gets no error
                    // beyond the log entry.
                    throw new Exception("cls url cannot be null or empty.");
                }

                // Must be set before the first CLS service is created, because Factory caches that
                // service and reads the URL only once.
                TelemetryConfig.ClsUrl = clsUrl;
            }
            catch (Exception ex)
            {
                var logger = Factory.GetInstance<ILogger>();
                // Only the message is passed as a format argument, so the stack trace is not
                // logged.
                logger.LogError("InitTelemetry", "exception occured while initializing applicationleveldata {0}", ex.Message);

            }
            return retVal;
        }
        /// <summary>
        /// This method is accessed only via COM interface.
        /// This method has to be accessed by Selrirex application as follows. 
        /// IApplicationLevelData appLevel =  IInitTelemetry.Initialize("65.0.0.1");
        /// </summary>
        /// <param name="appVersion"></param>
        /// <returns></returns>
        public IApplicationLevelData Initialize(string appVersion)
        {
            IApplicationLevelData retVal = null;
            try
            {
                // This overload leaves the application name and the CLS URL unchanged.
                TelemetryConfig.ApplicationVersion = appVersion; 
                retVal = new ApplicationLevelData();
                retVal.AddApplicationInfo("applicationversion", appVersion);
            }
            catch (Exception ex)
            {
                var logger = Factory.GetInstance<ILogger>();
                logger.LogError("InitTelemetry", "exception occured while initializing applicationleveldata {0}", ex.Message);

            }
            return retVal;
        }
    }
}
