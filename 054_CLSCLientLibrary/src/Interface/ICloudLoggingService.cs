/*
 * The contract for sending log records, either blocking and returning the CLSResponse, or in the
 * background with the result handed to an optional callback. Each pair of overloads differs only
 * in whether the caller names the scenario.
 */
using System;
using System.Collections.Generic;

namespace CLSCLientLibrary.Interface
{
    /// <summary>
    /// Sends log records to the cloud logging service. The forms without a scenario send the
    /// "diagnostics" scenario.
    /// </summary>
    public interface ICloudLoggingService
    {
        Uri CurrentCloudLoggingServiceUrl { get; }

        string ConfigurationFilepath { get; }

        /// <summary>
        /// callBack defaults to null, so a caller can send without waiting for or receiving the
        /// result.
        /// </summary>
        void LogAsync(string scenario, string message, MessageType type, IDictionary<string, string> basicLogData, IDictionary<string, string> additionalLogData, Action<CLSResponse> callBack = null);

        void LogAsync(string message, MessageType type, IDictionary<string, string> basicLogData, IDictionary<string, string> additionalLogData, Action<CLSResponse> callBack = null);

        CLSResponse LogSync(string scenario, string message, MessageType type, IDictionary<string, string> basicLogData, IDictionary<string, string> additionalLogData);

        CLSResponse LogSync(string message, MessageType type, IDictionary<string, string> basicLogData, IDictionary<string, string> additionalLogData);
    }
}
