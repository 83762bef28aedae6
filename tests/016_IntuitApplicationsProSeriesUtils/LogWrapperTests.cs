/*
 * Checks the log4net wrappers by routing all output into one MemoryAppender and filtering its
 * events by logger name. LogWrapper logs under the type's full name with a [file/method/line]
 * prefix. PerformanceLogger logs under the name PerformanceLogger: the text given to End, then a
 * timing line.
 */
using System;
using System.Linq;
using Intuit.Applications.ProSeries.Utils;
using Intuit.Applications.ProSeries.UtilsLog;
using log4net.Appender;
using log4net.Config;
using log4net.Core;
using Xunit;

namespace Tests.ProSeriesUtilsLog
{
    public class LogWrapperTests
    {
        private static readonly MemoryAppender Appender = new MemoryAppender();

        static LogWrapperTests()
        {
            // One appender serves every test in the class, so EventsOf picks events by logger name
            // rather than by position.
            BasicConfigurator.Configure(Appender);
        }

        private static LoggingEvent[] EventsOf(string logger) =>
            Appender.GetEvents().Where(e => e.LoggerName == logger).ToArray();

        [Fact]
        public void LogWrapperWritesThroughLog4netAtEachLevel()
        {
            var log = new LogWrapper(typeof(LogWrapperTests));
            var failure = new InvalidOperationException("disk full");
            log.Info("saved");
            log.Error("not saved", failure);
            log.Trace("below the configured level");

            var events = EventsOf(typeof(LogWrapperTests).FullName);
            // Only two events: the Trace call falls below the configured level and is dropped.
            Assert.Equal(2, events.Length);
            Assert.Equal(Level.Info, events[0].Level);
            Assert.Equal("[file/method/line] - saved", events[0].RenderedMessage);
            Assert.Equal(Level.Error, events[1].Level);
            // The exception object itself is attached to the event.
            Assert.Same(failure, events[1].ExceptionObject);
            Assert.True(log.IsDebugEnable);
        }

        [Fact]
        public void PerformanceLoggerEndLogsTagAndElapsedTime()
        {
            // Without the engine's INI files the settings come from the code's third-party mode, where
            // PerfLoggingEnabled is "1".
            INI.isThrdPrty = true;
            var perf = new PerformanceLogger("Save");
            System.Threading.Thread.Sleep(20);
            perf.End("3 returns");

            var lines = EventsOf("PerformanceLogger").Select(e => e.RenderedMessage).ToArray();
            // End logs the given text just before the timing line, which comes last.
            Assert.Equal("3 returns", lines[lines.Length - 2]);
            Assert.Matches(@"^Save - Successfully ended\. Took: \d+ ms\.$", lines.Last());
            // Word 5 of "Save - Successfully ended. Took: N ms." is N, which must cover the 20 ms
            // sleep.
            Assert.True(int.Parse(lines.Last().Split(' ')[5]) >= 20);
        }
    }
}
