using System;

namespace Intuit.FenriVex.EventUploader.Interface
{
    #region Enums

    /// <summary>
    /// Log Level enumerations
    /// </summary>
    [Flags]
    public enum LogLevel
    {
        /// <summary>
        /// DEBUG
        /// </summary>
        Debug = 0,
        /// <summary>
        /// INFO
        /// </summary>
        Info = 1,
        /// <summary>
        /// WARNING
        /// </summary>
        Warning = 2,
        ///<summary>
        ///ERROR
        ///</summary>
        Error = 3
    }
    #endregion

    /// <summary>
    /// ILogger interface defines the contract that all loggers implement.
    /// </summary>
    public interface ILogger
    {
        /// <summary>
        /// Logs the debug.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="message">The message.</param>
        /// <param name="args">The args.</param>
        void LogDebug(string source, string message, params object[] args);

        /// <summary>
        /// Logs the info.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="message">The message.</param>
        /// <param name="args">The args.</param>
        void LogInfo(string source, string message, params object[] args);

        /// <summary>
        /// Logs the warning.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="message">The message.</param>
        /// <param name="args">The args.</param>
        void LogWarning(string source, string message, params object[] args);

        /// <summary>
        /// Logs the error.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="message">The message.</param>
        /// <param name="args">The args.</param>
        void LogError(string source, string message, params object[] args);
    }
}
