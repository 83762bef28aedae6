using log4net;
using log4net.Core;
using System;

namespace Intuit.Applications.ProSeries.UtilsLog
{
    /// <summary>
    /// Logs through one named log4net logger. Every message gets the same fixed prefix, and the
    /// level decides whether it is written.
    /// </summary>
    public class LogWrapper : ILogWrapper
    {
        #region Private Member Fields

        /// <summary>
        /// Set once in a constructor and never replaced, so all calls on one instance go to the
        /// same logger.
        /// </summary>
        private readonly ILog _Logger; 
        #endregion

        #region Constructors

        /// <summary>
        /// Instances built with no argument all share the logger named "AppLogger".
        /// </summary>
        public LogWrapper()
            : this("AppLogger") { }

        /// <summary>
        /// Initializes a new instance of the LogWrapper class using the supplied name.
        /// </summary>
        /// <param name="name">The name of the logger to use</param>
        public LogWrapper(string name)
        {
            // log4net returns the same logger for the same name, so wrappers built with equal
            // names write to one logger.
            this._Logger = LogManager.GetLogger(name);
        }

        /// <summary>
        /// Initializes a new instance of the LogWrapper class using the supplied type.
        /// </summary>
        /// <param name="type">The name of the logger to use.</param>
        public LogWrapper(Type type)
        {
            // Uses the type's full name as the logger name, so configuration can target it by
            // namespace.
            this._Logger = LogManager.GetLogger(type);
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// The prefix is a fixed literal and does not hold the real file, method or line. A null
        /// message leaves just the prefix, because string concatenation treats null as empty.
        /// </summary>
        private string FormatMessage(object message)
        {
            // The message becomes a string here, so log4net object renderers never see the
            // original object.
            return "[file/method/line] - " + message;
        }

        #endregion

        #region Public ILogWrapper Methods

        /// <summary>
        /// Log a message object with the log4net.Core.Level.Trace level.
        /// </summary>
        /// <param name="message">The message object to log.</param>
        public void Trace(object  message)
        {
            // Passing typeof(LogWrapper) as the stack boundary lets log4net location info name the
            // caller of this wrapper instead of this method. log4net itself drops the event when
            // Trace is below the configured level.
            _Logger.Logger.Log(typeof(LogWrapper), Level.Trace, FormatMessage(message), null);
        }

        /// <summary>
        /// Log a message object with the log4net.Core.Level.Trace level.
        /// </summary>
        /// <param name="message">The message object to log.</param>
        public void Trace(object  message, Exception exception)
        {
            _Logger.Logger.Log(typeof(LogWrapper), Level.Trace, FormatMessage(message), exception);
        }

        /// <summary>
        /// Log a message object with the log4net.Core.Level.Debug level.
        /// </summary>
        /// <param name="message">The message object to log.</param>
        public void Debug(object  message)
        {
            _Logger.Logger.Log(typeof(LogWrapper), Level.Debug, FormatMessage(message), null);
        }

        /// <summary>
        /// Log a message object with the log4net.Core.Level.Debug level.
        /// </summary>
        /// <param name="message">The message object to log.</param>
        public void Debug(object  message, Exception exception)
        {
            _Logger.Logger.Log(typeof(LogWrapper), Level.Debug, FormatMessage(message), exception);
        }

        /// <summary>
        /// Log a message object with the log4net.Core.Level.Info level.
        /// </summary>
        /// <param name="message">The message object to log.</param>
        public void Info(object message)
        {
            _Logger.Logger.Log(typeof(LogWrapper), Level.Info, FormatMessage(message), null);
        }

        /// <summary>
        /// Log a message object with the log4net.Core.Level.Info level.
        /// </summary>
        /// <param name="message">The message object to log.</param>
        public void Info(object  message, Exception exception)
        {
            _Logger.Logger.Log(typeof(LogWrapper), Level.Info, FormatMessage(message), exception);
        }

        /// <summary>
        /// Log a message object with the log4net.Core.Level.Warn level.
        /// </summary>
        /// <param name="message">The message object to log.</param>
        public void Warn(object  message)
        {
            _Logger.Logger.Log(typeof(LogWrapper), Level.Warn, FormatMessage(message), null);
        }

        /// <summary>
        /// Log a message object with the log4net.Core.Level.Warn level.
        /// </summary>
        /// <param name="message">The message object to log.</param>
        public void Warn(object  message, Exception exception)
        {
            _Logger.Logger.Log(typeof(LogWrapper), Level.Warn, FormatMessage(message), exception);
        }

        /// <summary>
        /// Log a message object with the log4net.Core.Level.Error level.
        /// </summary>
        /// <param name="message">The message object to log.</param>
        public void Error(object  message)
        {
            _Logger.Logger.Log(typeof(LogWrapper), Level.Error, FormatMessage(message), null);
        }

        /// <summary>
        /// Log a message object with the log4net.Core.Level.Error level.
        /// </summary>
        /// <param name="message">The message object to log.</param>
        public void Error(object  message, Exception exception)
        {
            _Logger.Logger.Log(typeof(LogWrapper), Level.Error, FormatMessage(message), exception);
        }

        /// <summary>
        /// Log a message object with the log4net.Core.Level.Fatal level.
        /// </summary>
        /// <param name="message">The message object to log.</param>
        public void Fatal(object  message, Exception exception)
        {
            // Fatal has only the overload with an exception. A null exception logs the message
            // alone.
            _Logger.Logger.Log(typeof(LogWrapper), Level.Fatal, FormatMessage(message), exception);
        }

        /// <summary>
        /// Returns if the underlying log4net logger is enabled at debug level or not
        /// </summary>
        public bool IsDebugEnable
        {
            // Reports only the Debug level. Trace is below Debug, so Trace output can be off while
            // this returns true.
            get { return _Logger.IsDebugEnabled; }
        }

        #endregion
    }
}
