/*
 * Base for all loggers: Write filters by level, Initialize registers the logger with Log, and
 * Dispose removes it. Subclasses supply only WriteLog.
 */
using System;

namespace Intuit.QBDT.Webconnector.Logger
{
    public abstract class LoggerBase : ILogger, IDisposable
    {
        public LogLevel Level { get; private set; }
        private bool disposed = false;

        public LoggerBase(LogLevel level)
        {
            Level = level;
        }

        public void Initialize()
        {
            Log.Attach(this);
        }

        protected abstract void WriteLog(LoggerEventArgs args);
        
        public virtual void Write(LoggerEventArgs args)
        {
            // Passes entries at or above the configured severity. With Level Info, Error, Warning
            // and Info pass, while Debug and Tracking do not.
            if (args.Level.CompareTo(Level) <= 0)
            {
                WriteLog(args);
            }
        }



        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~LoggerBase()
        {
            Dispose(false);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    // Only an explicit Dispose detaches the logger; the finalizer path skips this
                    // step.
                    Log.Dettach(this);
                }

                disposed = true;
            }
        }
    }
}
