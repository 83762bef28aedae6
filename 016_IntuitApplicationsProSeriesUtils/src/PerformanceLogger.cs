/*
 * Times a block of work and logs its elapsed milliseconds, with a tag, at Info level to the
 * "PerformanceLogger" log4net logger. Each constructor reads the shared Ini setting once; any
 * PerfLoggingEnabled value except "0" enables timing and starts the stopwatch at once. Start
 * restarts the timing, and End or Failed stop it and log the result. When disabled, every method
 * returns at once and neither logger nor stopwatch exists.
 */
using System.Diagnostics;
using Intuit.Applications.ProSeries.UtilsIni;
using Intuit.Applications.ProSeries.Utils.Ini.Interfaces;
using log4net;

namespace Intuit.Applications.ProSeries.UtilsLog
{
    public class PerformanceLogger
    {
        private Stopwatch _stopwatch;
        private readonly ILog _Logger;
        private bool _PerfEnabled;
        private object _perfTag;

        /// <summary>
        /// Because it is static, replacing it affects every instance constructed afterward.
        /// </summary>
        public static IINIAdapter Ini = new INIAdapter();

        public PerformanceLogger(object tag)
        {
            // look in the ini settings to see if performance logging is enabled.
            _PerfEnabled = Ini.PerfLoggingEnabled != "0";
            if (!_PerfEnabled) return;

            _Logger = LogManager.GetLogger("PerformanceLogger");
            _perfTag = tag;

            _stopwatch = new Stopwatch();

            _stopwatch.Start();
        }

        public void Start()
        {
            if (!_PerfEnabled) return;
            _stopwatch.Reset();
            _stopwatch.Start();
        }

        public void Start(string perfTag)
        {
            if (!_PerfEnabled) return;
            // A null or empty tag keeps the previous one, such as the constructor's.
            _perfTag = string.IsNullOrEmpty(perfTag) ? _perfTag : perfTag;
            _stopwatch.Reset();
            _stopwatch.Start();
        }

        public void End(object logExtraInfo = null)
        {
            if (!_PerfEnabled) return;

            _stopwatch.Stop();

            // The extra info is written as its own line before the timing line.
            if (logExtraInfo != null) _Logger.Info(logExtraInfo);

            LogElapsedTime("Successfully ended");
        }

        private void LogElapsedTime(object status)
        {
            var time = _stopwatch.ElapsedMilliseconds;

            _Logger.Info(string.Format("{0} - {1}. Took: {2} ms.", _perfTag, status, time));
        }

        public void Failed()
        {
            if (!_PerfEnabled) return;

            _stopwatch.Stop();

            LogElapsedTime("Failed");
        }
    }
}
