/*
 * Exercises the static Log facade with file, console and Splunk loggers. A logger joins Log in
 * Initialize and leaves it in Dispose. Each Log call reaches every attached logger, and each
 * logger filters by its own level. File logs live in a machine-wide folder, and the class deletes
 * the log files its own loggers created. The Splunk test runs a local HTTP listener and writes a
 * CLS config next to the logger assembly so that posts go to that listener.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Intuit.QBDT.Webconnector.Logger;
using Xunit;

namespace Tests.WebconnectorLogger
{
    public class LoggerTests : IDisposable
    {
        /// <summary>
        /// The logger's FileName is reduced to its last backslash segment and joined to this folder
        /// to find the file on disk.
        /// </summary>
        static readonly string LogFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
            "Intuit", "WebConnector 3.0", "Log");
        // the log folder is machine-wide: the files a test's loggers start there go afterwards
        readonly List<string> started = new List<string>();

        /// <summary>
        /// xUnit builds a fresh instance for each test and disposes it afterwards, so only files
        /// first seen by this test's loggers are removed.
        /// </summary>
        public void Dispose()
        {
            foreach (string file in started) File.Delete(file);
        }

        FileLogger NewFileLogger(LogLevel level)
        {
            var logger = new FileLogger(level);
            // Splitting on '\\' and taking the last part keeps the bare name, e.g. "a\\b\\c.log"
            // gives "c.log".
            string file = Path.Combine(LogFolder, logger.FileName.Split('\\').Last());
            // The check runs right after construction, so a file that existed at that point is
            // left in place on Dispose.
            if (!File.Exists(file)) started.Add(file);
            return logger;
        }

        /// <summary>
        /// Each call gives 32 hex digits, so an assertion cannot match text left in the shared log
        /// by another test or an earlier run.
        /// </summary>
        static string Id() => Guid.NewGuid().ToString("N");

        static string ReadLog(FileLogger logger)
        {
            // FileName is built with backslashes; MONO_IOMAP maps them to folders.
            return File.ReadAllText(Path.Combine(LogFolder, logger.FileName.Split('\\').Last()));
        }

        /// <summary>
        /// The finally restores the previous writer even when the action throws, so later tests
        /// still reach the real console.
        /// </summary>
        static string CaptureConsole(Action action)
        {
            TextWriter old = Console.Out;
            var sw = new StringWriter();
            Console.SetOut(sw);
            try { action(); } finally { Console.SetOut(old); }
            return sw.ToString();
        }

        [Fact]
        public void LogCallsReachEveryAttachedLogger()
        {
            // Five ids, one for each level from Error down to Tracking.
            string[] ids = { Id(), Id(), Id(), Id(), Id() };
            string log = null;
            string console = CaptureConsole(() =>
            {
                // At the Tracking threshold the test expects all five levels to get through both
                // loggers.
                using (var file = NewFileLogger(LogLevel.Tracking))
                using (var con = new ConsoleLogger(LogLevel.Tracking))
                {
                    file.Initialize();
                    con.Initialize();
                    Log.Error(ids[0]);
                    Log.Warning(ids[1]);
                    Log.Info(ids[2]);
                    Log.Debug(ids[3]);
                    Log.Tracking(ids[4], new Dictionary<string, string> { { "realm", "42" } });
                    // The file is read while the logger is still attached, inside the captured
                    // action.
                    log = ReadLog(file);
                }
            });
            foreach (string id in ids)
            {
                Assert.Contains(id, console);
                Assert.Contains(id, log);
            }
            Assert.Contains(":Tracking:[", log);
            // Tracking key/value pairs follow the message after two spaces as "Key Identifiers : {
            // [key, value] }".
            Assert.Contains(ids[4] + "  Key Identifiers : { [realm, 42] }", log);
        }

        [Fact]
        public void FileLoggerWritesItsLineAndDropsLessSevereEvents()
        {
            string info = Id(), error = Id();
            // At a Warning threshold, Info is expected to be dropped and Error to be kept.
            using (var file = NewFileLogger(LogLevel.Warning))
            {
                file.Initialize();
                Log.Info(info);
                Log.Error(error, new InvalidOperationException("boom"));
                string log = ReadLog(file);
                Assert.DoesNotContain(info, log);
                // Single demands exactly one line with the error id, so the exception text must be
                // on that same line.
                string line = log.Split('\n').Single(l => l.Contains(error));
                // The expected line holds the level, a bracketed number, the calling
                // class::method, the message, then the exception type and text.
                Assert.Matches(@":Error:\[\d+\]:LoggerTests::FileLoggerWritesItsLineAndDropsLessSevereEvents: " + error + " System.InvalidOperationException: boom", line);
            }
        }

        [Fact]
        public void ConsoleLoggerPrintsMessageOnlyWhileAttached()
        {
            string shown = Id(), debug = Id(), late = Id();
            string console = CaptureConsole(() =>
            {
                // This logger has no using block, so it can be disposed halfway through and shown
                // to stop printing once detached.
                var con = new ConsoleLogger(LogLevel.Info);
                con.Initialize();
                Log.Info(shown);
                Log.Debug(debug);
                con.Dispose();
                Log.Info(late);
            });
            // The console output ends its line right after the message.
            Assert.Contains(shown + Environment.NewLine, console);
            Assert.DoesNotContain(debug, console);
            Assert.DoesNotContain(late, console);
        }

        [Fact]
        public void SplunkLoggerSendsErrorsAsLedAndTrackingThroughCls()
        {
            // Port 0 lets the OS choose a free port. The probe is then stopped so that
            // HttpListener can bind that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/log/";
            probe.Stop();
            var posts = new BlockingCollection<string>();
            var listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            // Records each request as "Authorization header|decoded body". GetContext throws once
            // the finally block closes the listener, which ends the loop.
            Task.Run(() =>
            {
                while (true)
                {
                    HttpListenerContext ctx;
                    try { ctx = listener.GetContext(); } catch (Exception) { return; }
                    posts.Add(ctx.Request.Headers["Authorization"] + "|" + WebUtility.UrlDecode(new StreamReader(ctx.Request.InputStream).ReadToEnd()));
                    ctx.Response.Close();
                }
            });
            // The config sits beside the SplunkLogger assembly and points the gateway at the local
            // listener. It is deleted in the finally block.
            string config = Path.Combine(Path.GetDirectoryName(typeof(SplunkLogger).Assembly.Location), "CLSLibraryConfig.xml");
            File.WriteAllText(config, "<CLSLibraryConfig><APIClient><Name>qbdt</Name><ApiKey>wc-key</ApiKey><RequestHeader>Authorization</RequestHeader>" +
                "<RequestHeaderValue>Intuit_APIKey intuit_apikey={APIKey}</RequestHeaderValue><ApiGatewayUrl>" + url + "</ApiGatewayUrl></APIClient></CLSLibraryConfig>");
            string warning = Id(), error = Id(), tracking = Id();
            try
            {
                // With an Error threshold, the test expects the Warning to be dropped, the Error
                // to be posted as LED and the Tracking event to be posted as well.
                using (var splunk = new SplunkLogger(LogLevel.Error, true))
                {
                    splunk.Initialize();
                    Log.Warning(warning);
                    Log.Error(error);
                    Log.Tracking(tracking, new Dictionary<string, string> { { "realm", "42" } });
                    var got = new List<string>();
                    string post;
                    while (posts.TryTake(out post, got.Count < 2 ? 10000 : 1000)) got.Add(post);

                    Assert.Equal(2, got.Count);
                    string led = got.Single(p => p.Contains("messagetype=LED"));
                    // The {APIKey} placeholder in the header value is expected to be replaced by
                    // the configured ApiKey.
                    Assert.StartsWith("Intuit_APIKey intuit_apikey=wc-key|", led);
                    Assert.Contains("&appcontext=LED&", led);
                    Assert.Contains("LogLevel=Error&Message=" + error + "&CallerClass=LoggerTests&MethodName=SplunkLoggerSendsErrorsAsLedAndTrackingThroughCls&ProjectName=QBWC3.0&AppName=WebConnector3.0", led);
                    string track = got.Single(p => p.Contains("messagetype=TRACKING"));
                    Assert.Contains("&appcontext=TRACKING&", track);
                    Assert.Contains("LogLevel=Tracking&Message=" + tracking + "&ProjectName=QBWC3.0&realm=42&AppName=WebConnector3.0", track);
                }
            }
            finally
            {
                listener.Close();
                File.Delete(config);
            }
        }
    }
}
