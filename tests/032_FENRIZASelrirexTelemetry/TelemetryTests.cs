/*
 * Runs the telemetry library end to end. InitTelemetry sets up application data aimed at
 * TrinityServer, a loopback listener that keeps every POST body for the whole run, and payload
 * classes such as CaseServiceInfo, ServerInfo and AntiVirusInfo dispatch JSON events to it.
 * Because bodies from all tests pile up in one queue, each test finds its own event by searching
 * for a value unique to it. Most tests call Init first, since values stored on the application
 * data, such as hfid or datapath, are read by later dispatches. Errors the library catches are
 * checked through its log file, reading only what was written after the test began.
 */
using System;
using System.IO;
using System.Threading;
using CLSCLientLibrary;
using FENRIZA.Selrirex.Telemetry;
using FENRIZA.Selrirex.Telemetry.Interfaces;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests.SelrirexTelemetry
{
    public class TelemetryTests
    {
        /// <summary>
        /// A fixed path shared by every run that only grows, so tests compare against a snapshot
        /// taken first.
        /// </summary>
        static readonly string LogFile = Path.Combine(Path.GetTempPath(), "selrirex.Telemetry.log");

        static IApplicationLevelData Init() => new InitTelemetry().Initialize("65.0.0.1", "Selrirex", TrinityServer.Url);

        /// <summary>
        /// A missing log reads as empty, so a snapshot taken before the first write still works in
        /// WaitForLog.
        /// </summary>
        static string ReadLog() => File.Exists(LogFile) ? File.ReadAllText(LogFile) : "";

        /// <summary>The log written since the given text of it, once it holds the text (up to 10 s); else null.</summary>
        static string WaitForLog(string before, string text)
        {
            for (int i = 0; i < 100; i++)
            {
                // Polls 100 times at 100 ms. Substring drops the text present before the test so
                // only new lines can match; this relies on the log not shrinking meanwhile, or
                // Substring throws.
                string log = ReadLog().Substring(before.Length);
                if (log.Contains(text)) return log;
                Thread.Sleep(100);
            }
            return null;
        }

        [Fact]
        public void CaseServiceInfoPostsEcaseinfoJsonWithApplicationAndPiiValues()
        {
            IApplicationLevelData appData = Init();
            Assert.NotNull(appData);
            // The hfid and the email PII are kept by the library and copied into later events, so
            // they appear in the ecaseinfo event below, the PII key lower-cased with an s_ prefix.
            appData.AddApplicationInfo("hfid", "HF-42");
            new PIIInfo().AddPII("Email", "user@example.com");

            ICaseServiceInfo caseInfo = new CaseServiceInfo();
            // 000001 is the marker the test then searches for among all recorded bodies.
            caseInfo.AppendAdditionalInfo("autosave.description1", "000001");
            // With the third argument true the value is not sent as typed: the expected payload
            // holds a 64-hex-digit digest instead of abc.
            caseInfo.AppendAdditionalInfo("companyname", "abc", true);
            caseInfo.CaseServiceInfoDispatch();

            var ev = JObject.Parse(TrinityServer.WaitFor("\"000001\""))["event"];
            Assert.Equal("ecaseinfo", (string)ev["message"]);
            Assert.Equal("diagnostics", (string)ev["scenario"]);
            Assert.Equal("65.0.0.1", (string)ev["applicationversion"]);
            Assert.Equal("HF-42", (string)ev["hfid"]);
            Assert.Equal("user@example.com", (string)ev["s_email"]);
            Assert.Equal("000001", (string)ev["payload"]["autosave.description1"]);
            Assert.Equal("ba7816bf8f01cfea414140de5dae2223b00361a396177a9cb410ff61f20015ad", (string)ev["payload"]["companyname"]);
            // The uid is the per-install GUID that ApplicationUid persists, so a fresh instance
            // yields the same value the event carried.
            Assert.Equal(new ApplicationUid().GetUid(), (string)ev["uid"]);
        }

        [Fact]
        public void DispatchingAPayloadTwiceThrows()
        {
            Init();
            var caseInfo = new CaseServiceInfo();
            caseInfo.AppendAdditionalInfo("twice", "1");
            caseInfo.CaseServiceInfoDispatch();
            // A CaseServiceInfo can be dispatched only once; the second attempt throws.
            Assert.Throws<PayloadAlreadyDispatchedException>(() => caseInfo.CaseServiceInfoDispatch());
        }

        [Fact]
        public void InitializeWithoutUrlStillReturnsDataAndLogsTheReason()
        {
            string before = ReadLog();
            // An empty URL still yields application data and the reason is only logged; Init runs
            // again afterwards so the data points at TrinityServer for the tests that follow.
            Assert.NotNull(new InitTelemetry().Initialize("65.0.0.2", "Selrirex", ""));
            Assert.NotNull(WaitForLog(before, "applicationleveldata cls url cannot be null or empty."));
            Init();
        }

        [Fact]
        public void GetUidPersistsOneGuidPerInstall()
        {
            Init();
            string uid = new ApplicationUid().GetUid();
            Assert.True(Guid.TryParse(uid, out _));
            // A second ApplicationUid reads the same GUID back from the file under local
            // application data instead of creating a new one.
            Assert.Equal(uid, new ApplicationUid().GetUid());
            string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Intuit", "Selrirex", "selrirex.UID");
            Assert.Equal(uid, File.ReadAllText(file));
        }

        [Fact]
        public void LscMetricsMapsPayloadTypesToServicesElseTrinity()
        {
            string xml = Path.Combine(Path.GetTempPath(), "LscMetrics_" + Guid.NewGuid().ToString("N") + ".xml");
            // DispatchSvc lists services separated by comma and space. Lookup by payload type
            // ignores case, and a type absent from the file falls back to Trinity alone.
            File.WriteAllText(xml, "<LscMetrics><Payload Type=\"ecaseinfo\" DispatchSvc=\"CLS, Trinity\" /></LscMetrics>");
            try
            {
                var map = TelemetryXmlUtility.ReadFromLscMetricsXml(xml);
                Assert.Equal(new[] { "CLS", "Trinity" }, map.ServicesForPayloadType("ECaseInfo"));
                Assert.Equal(new[] { "Trinity" }, map.ServicesForPayloadType("serverinfo"));
            }
            finally { File.Delete(xml); }
            // Once the file is deleted, reading it still succeeds and every type maps to Trinity;
            // the LscMetrics.xml shipped beside the assembly is expected to send antivirusinfo
            // only to Trinity.
            Assert.Equal(new[] { "Trinity" }, TelemetryXmlUtility.ReadFromLscMetricsXml(xml).ServicesForPayloadType("ecaseinfo"));
            string shipped = Path.Combine(Path.GetDirectoryName(typeof(TelemetryPayload).Assembly.Location), "LscMetrics.xml");
            Assert.Equal(new[] { "Trinity" }, TelemetryXmlUtility.ReadFromLscMetricsXml(shipped).ServicesForPayloadType("antivirusinfo"));
        }

        [Fact]
        public void AntiVirusInfoWithoutWmiEndsInItsCatchWithTheExceptionLogged()
        {
            Init();
            string before = ReadLog();
            // Without WMI the send fails inside its own catch, which logs the message followed
            // directly by the exception's type name, and that name begins with System.
            new AntiVirusInfo().SendAntiVirusInfo();
            string log = WaitForLog(before, "Error while reporting antivirus details to service");
            Assert.NotNull(log);
            Assert.Contains("Error while reporting antivirus details to serviceSystem.", log);
        }

        /// <summary>ServerInfo on the folder (made first unless missing), as the host starts it; the payload it dispatched.</summary>
        static JToken ServerInfoPayload(string folder, bool missing = false)
        {
            // A missing folder is left uncreated so the error path runs; the datapath application
            // value is the folder ServerInfo inspects.
            if (!missing) Directory.CreateDirectory(folder);
            try
            {
                Init().AddApplicationInfo("datapath", folder);
                new ServerInfo().ReportServerProtocolDetailsToServiceAsync();
                // The folder is searched for as a quoted JSON string, which matches only while the
                // path holds no characters JSON escapes, such as backslashes.
                var ev = JObject.Parse(TrinityServer.WaitFor("\"" + folder + "\""))["event"];
                Assert.Equal("serverinfo", (string)ev["message"]);
                Assert.Equal(new IntPtr(-1), DirInfoExtension.g_handle);   // closed again
                return ev["payload"];
            }
            finally { if (!missing) Directory.Delete(folder); }
        }

        [Fact]
        public void ServerInfoReportsALocalFolderAsItsDriveAndAMissingOneByItsError()
        {
            string folder = Path.Combine(Path.GetTempPath(), "srvlocal_" + Guid.NewGuid().ToString("N"));
            var payload = ServerInfoPayload(folder);
            // The expected values come from the drive holding the temp folder, so the check fits
            // any local filesystem, and a local path reports no protocol.
            var drive = new DriveInfo(Path.GetTempPath());   // here: Fixed, ext
            Assert.Equal(drive.DriveType.ToString(), (string)payload["datapathtype"]);
            Assert.Equal(drive.DriveFormat, (string)payload["driveformat"]);
            Assert.Equal("NotApplicable", (string)payload["protocol"]);
            Assert.Equal("NoError", (string)payload["windowserror"]);

            payload = ServerInfoPayload(Path.Combine(Path.GetTempPath(), "srvmissing_" + Guid.NewGuid().ToString("N")), true);
            Assert.Equal("2", (string)payload["windowserror"]);   // ERROR_FILE_NOT_FOUND
            // With the folder missing, only the error is reported and no datapathtype appears.
            Assert.Null(payload["datapathtype"]);
        }

        [Fact]
        public void ServerInfoReportsAFolderOnAnSmbMountAsNetworkWithItsProtocol()
        {
            string folder = Path.Combine(Path.GetTempPath(), "srvsmb_" + Guid.NewGuid().ToString("N"));
            string mounts = folder + ".mounts", ini = folder + ".ini", oldIni = Environment.GetEnvironmentVariable("QBHOST_INI");
            // the mount table the host stand-in reads: the folder is an SMB share of this machine
            File.WriteAllText(mounts, "/dev/vda / ext4 rw 0 0\n//127.0.0.1/books " + folder + " cifs rw,vers=3.1.1,addr=127.0.0.1 0 0\n");
            // The INI's MountTable key points at that table; QBHOST_INI is switched to this INI
            // and restored in finally.
            File.WriteAllText(ini, "[Host]\nMountTable=" + mounts + "\n");
            Environment.SetEnvironmentVariable("QBHOST_INI", ini);
            try
            {
                var payload = ServerInfoPayload(folder);
                Assert.Equal("Network", (string)payload["datapathtype"]);
                // vers=3.1.1 is reported as major and minor only, the loopback server address sets
                // the flag, and a network path has no drive format.
                Assert.Equal("SMB 3.1", (string)payload["protocol"]);
                Assert.Equal("1", (string)payload["flags"]);   // REMOTE_PROTOCOL_FLAG_LOOPBACK
                Assert.Equal("NoError", (string)payload["windowserror"]);
                Assert.Equal("NotApplicable", (string)payload["driveformat"]);
            }
            finally
            {
                Environment.SetEnvironmentVariable("QBHOST_INI", oldIni);
                File.Delete(mounts);
                File.Delete(ini);
            }
        }

        [Fact]
        public void TrinityLogAsyncHandsTheStatusToTheCallback()
        {
            Init();
            CLSResponse got = null;
            var done = new ManualResetEventSlim();
            // LogAsync returns at once and later hands the CLSResponse to the callback; the event
            // waits up to 10 s for that.
            new TrinityLoggingService("Selrirex").LogAsync("diagnostics", "callbacktest", MessageType.Information, null, null,
                r => { got = r; done.Set(); });
            Assert.True(done.Wait(10000));
            Assert.Equal(Status.Success, got.CLSStatus);
            Assert.NotNull(TrinityServer.WaitFor("callbacktest"));
        }

        [Fact]
        public void TrinityLogSyncPostsOneEntryAfterAnother()
        {
            Init();
            var trinity = new TrinityLoggingService("Selrirex");
            // Each LogSync returns its response only once its post has completed, so three calls
            // in a row each report Success, and waiting for the last entry confirms it reached the
            // server.
            for (int i = 0; i < 3; i++)
            {
                Assert.Equal(Status.Success, trinity.LogSync("diagnostics", "synctest" + i, MessageType.Information, null, null).CLSStatus);
            }
            Assert.NotNull(TrinityServer.WaitFor("synctest2"));
        }
    }
}
