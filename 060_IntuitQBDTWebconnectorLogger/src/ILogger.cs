using System;

namespace Intuit.QBDT.Webconnector.Logger
{
    /// <summary>
    /// provide logger methods
    /// </summary>
    public interface ILogger : IDisposable
    {
        /// <summary>
        /// In LoggerBase, Initialize attaches to Log, and Write applies each logger's own level
        /// filter.
        /// </summary>
        void Initialize();
        void Write(LoggerEventArgs args);
    }
}
