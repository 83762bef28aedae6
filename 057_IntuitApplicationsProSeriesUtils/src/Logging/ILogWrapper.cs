namespace Intuit.Applications.ProSeries.Utils.Logging
{
    /// <summary>
    /// Main interface for logging wrapper.
    /// </summary>
    public interface ILogWrapper
    {
        /// <summary>
        /// If verbosity level is set to 5, then TRACE messages will appear.
        /// </summary>
        /// <param name="msg">the message to be logged</param>
        void Trace(object msg);

        /// <summary>
        /// If verbosity level is set to 5, then TRACE messages will appear.
        /// </summary>
        /// <param name="msg">the message to be logged</param>
        /// <param name="exception">the exception to be logged</param>
        void Trace(object msg, System.Exception exception);

        /// <summary>
        /// If verbosity level is set to 4, then DEBUG messages of 
        /// level FINESTEST, FINER, FINE, CONFIG or INFO will appear on the console.
        /// Otherwise only INFO messages will appear.
        /// </summary>
        /// <param name="debug">the message to be logged</param>
        void Debug(object debug);

        /// <summary>
        /// If verbosity level is set to 4, then DEBUG messages of 
        /// level FINESTEST, FINER, FINE, CONFIG or INFO will appear on the console.
        /// Otherwise only INFO messages will appear.
        /// </summary>
        /// <param name="debug">the message to be logged</param>
        /// <param name="exception">the exception to be logged</param>
        void Debug(object debug, System.Exception exception);

        /// <summary>
        /// If verbosity level is set to 3, then only messages whose
        /// level is INFO or higher will appear on the console.
        /// </summary>
        /// <param name="infoMsg">the message to be logged</param>
        void Info(object infoMsg);

        /// <summary>
        /// If verbosity level is set to 3, then only messages whose
        /// level is INFO or higher will appear on the console.
        /// </summary>
        /// <param name="infoMsg">the message to be logged</param>
        /// <param name="exception">the exception to be logged</param>
        void Info(object infoMsg, System.Exception exception);


        /// <summary>
        /// If verbosity level is set to 2, then only messages whose
        /// level is WARNING or higher will appear on the console.
        /// </summary>
        /// <param name="warningMsg">the message to be logged</param>
        void Warn(object warningMsg);

        /// <summary>
        /// If verbosity level is set to 2, then only messages whose
        /// level is WARNING or higher will appear on the console.
        /// </summary>
        /// <param name="warningMsg">the message to be logged</param>
        /// <param name="exception">the exception to be logged</param>
        void Warn(object warningMsg, System.Exception exception);

        /// <summary>
        /// If verbosity level is set to 1, then only messages whose
        /// level is SEVERE or higher will appear on the console.
        /// </summary>
        /// <param name="error">the message to be logged</param>
        void Error(object error);

        /// <summary>
        /// If verbosity level is set to 1, then only messages whose
        /// level is SEVERE or higher will appear on the console.
        /// </summary>
        /// <param name="errorMsg">the message to be logged</param>
        /// <param name="exception">the exception to be logged</param>
        void Error(object errorMsg, System.Exception exception);

        /// <summary>
        /// If verbosity level is set to 0, then no message will appear on
        /// the console.
        /// </summary>
        /// <param name="fatalMsg">the message to be logged</param>
        /// <param name="exception">the exception to be logged</param>
        void Fatal(object fatalMsg, System.Exception exception);

        /// <summary>
        /// Returns true if debug is enabled; false otherwise.
        /// </summary>
        /// <returns>Returns true if debug is enabled; false otherwise</returns>
        bool IsDebugEnable { get; }

    }
}
