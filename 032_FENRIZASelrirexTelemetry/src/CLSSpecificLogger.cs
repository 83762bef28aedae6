/*
 * Adapts the cloud logging client library's ICLSLogger to the telemetry ILogger. Warnings and
 * errors are forwarded under the source "CLSClientLibrary"; information and debug messages are
 * dropped. Factory passes an instance of this class when it creates the CLS service.
 */
using CLSCLientLibrary;
using CLSCLientLibrary.Interface;
using FENRIZA.Selrirex.Telemetry.Interfaces;

namespace FENRIZA.Selrirex.Telemetry
{
    class CLSSpecificLogger : ICLSLogger
    {
        const string CLSMessageSource = "CLSClientLibrary";
     
        /// <summary>
        /// There is no chain of loggers: the getter always returns null and the setter discards its
        /// value.
        /// </summary>
        public ICLSLogger Successor
        {
            get
            {
                return null;   
            }

            set
            {
                //no successor notion in TelemetryLogger
            }
        }

        /// <summary>
        /// Only Warning and Error are forwarded. Information and any other MessageType value are
        /// ignored.
        /// </summary>
        public void LogMessage(MessageType type, string message, params object[] args)
        {
            switch (type)
            {
                case MessageType.Information:
                    //Purposefully left blank to avoid clutter for now
                    break;
                case MessageType.Warning:
                    LogWarning(message, args);
                    break;
                case MessageType.Error:
                    LogError(message, args);
                    break;
                default:
                    break;
            }
        }

        public void LogErrorMessage(string message, params object[] args)
        {
            LogError(message, args);
        }

        public void LogDebugMessage(string message, params object[] args)
        {
            //no debug logging in TelemetryLogger.
        }


        /// <summary>
        /// Looks up the logger from Factory on each call rather than caching it, so it follows
        /// whatever ILogger is currently registered.
        /// </summary>
        private void LogWarning(string message, object[] args)
        {
            var telemetryLogger = Factory.GetInstance<ILogger>();
            telemetryLogger.LogWarning(CLSMessageSource, message, args);
        }

        private void LogError(string message, object[] args)
        {
            var telemetryLogger = Factory.GetInstance<ILogger>();
            telemetryLogger.LogError(CLSMessageSource, message, args);
        }
    }
}
