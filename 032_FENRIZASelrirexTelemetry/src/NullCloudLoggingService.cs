/*
 * Implements ICloudLoggingService without sending anything. Both LogAsync overloads ignore their
 * input and never call the callback, and both LogSync overloads report success. Callers can use
 * the interface unchanged while nothing is uploaded.
 */
using System;
using System.Collections.Generic;

using CLSCLientLibrary;
using CLSCLientLibrary.Interface;

namespace FENRIZA.Selrirex.Telemetry
{
    class NullCloudLoggingService : ICloudLoggingService
    {
        public Uri CurrentCloudLoggingServiceUrl
        {
            // A new Uri is created on each read; the address is fixed and is never used for a
            // request here.
            get { return new Uri("http://www.intuit.com"); }
        }

        public String ConfigurationFilepath
        {
            get { return String.Empty; }
        }

        /// <summary>
        /// callBack is never invoked, so a caller waiting on it would wait forever.
        /// </summary>
        public void LogAsync(string scenario, string message, MessageType type, IDictionary<string, string> basicLogData, IDictionary<string, string> additionalLogData, Action<CLSResponse> callBack = null)
        {
        }

        public void LogAsync(string message, MessageType type, IDictionary<string, string> basicLogData, IDictionary<string, string> additionalLogData, Action<CLSResponse> callBack = null)
        {
            
        }

        public CLSResponse LogSync(string scenario, string message, MessageType type, IDictionary<string, string> basicLogData, IDictionary<string, string> additionalLogData)
        {
            // Success is reported even though no data was sent.
            return new CLSResponse()
            {
                CLSStatus = Status.Success
            };
        }

        public CLSResponse LogSync(string message, MessageType type, IDictionary<string, string> basicLogData, IDictionary<string, string> additionalLogData)
        {
            return new CLSResponse()
            {
                CLSStatus = Status.Success
            };
        }
    }
}
