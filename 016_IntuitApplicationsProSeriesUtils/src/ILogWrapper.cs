using System; 

namespace Intuit.Applications.ProSeries.UtilsLog
{
    /// <summary>
    /// Logging calls at six levels. Fatal is offered only with an exception.
    /// </summary>
    public interface ILogWrapper
    {
        /// <summary>
        /// Logs a message with Trace Level.
        /// </summary>
        /// <param name="msg">The msg.</param>
        void Trace(object msg);

        /// <summary>
        /// Same level as Trace(object), with the exception written too.
        /// </summary>
        void Trace(object msg, Exception exception);

        /// <summary>
        /// Logs a message with Debug Level.
        /// </summary>
        /// <param name="debug">The debug.</param>
        void Debug(object debug);

        void Debug(object debug, Exception exception);

        /// <summary>
        /// Logs a message with Informational Level.
        /// </summary>
        /// <param name="infoMsg">The info MSG.</param>
        void Info(object infoMsg);

        /// <summary>
        /// Same level as Info(object), with the exception written too.
        /// </summary>
        void Info(object infoMsg, Exception exception);

        /// <summary>
        /// Logs a message with Warning Level.
        /// </summary>
        /// <param name="warningMsg">The warning MSG.</param>
        void Warn(object warningMsg);

        void Warn(object warningMsg, Exception exception);

        /// <summary>
        /// Logs a message with Error Level.
        /// </summary>
        /// <param name="error">The error.</param>
        void Error(object error);

        /// <summary>
        /// Same level as Error(object), with the exception written too.
        /// </summary>
        void Error(object errorMsg, Exception exception);

        /// <summary>
        /// Logs a message with Fatal Level
        /// </summary>
        /// <param name="fatalMsg">fatal error message</param>
        void Fatal(object fatalMsg, Exception exception);

        /// <summary>
        /// Returns if the underlying log4net logger is enabled at debug level or not
        /// </summary>
        bool IsDebugEnable { get; }
    }
}
