/*
 * Drives the File Doctor controller through whole scenarios with no user interface. Each test gets
 * its own temp folder holding an empty executable path, a qbhost.ini whose URLs use a free
 * loopback port, and a services.ini; environment variables and Logger.LogFile point there until
 * Dispose restores them. NewController subscribes to the screen event, sets CurrentScreen and
 * PreviousScreen as the wizard would, and queues each screen so WaitFor can block until a given
 * one appears. MakeCompanyFile writes a header file and database rows keyed by the file's GUID,
 * and Scalar reads counts back. The scenarios cover diagnosis and repair, the network check, auto
 * data recovery, a resumed upload, and the executable started as a process.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using FDTSupportServer;
using QBFD;
using Sap.Data.SQLAnywhere;
using Utilities;
using Xunit;

namespace Tests.FileDoctor
{
    // File Doctor's controller driven as its wizard pages drive it (the pages are WPF and do not run here): the test
    // does ShowWizard's part (CurrentScreen follows each screen event) and the pages' NotifyUserAction calls.
    // Company files live in a temp folder, their rows in the SQL Anywhere replacement (PostgreSQL).
    public class FileDoctorTests : IDisposable
    {
        /// <summary>
        /// Unique per test instance; Dispose deletes it recursively.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "qbfd038_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// These three are captured by field initializers, which run before the constructor changes
        /// them, so Dispose can put them back.
        /// </summary>
        private readonly string _hostIni = Environment.GetEnvironmentVariable("QBHOST_INI");
        private readonly string _appData = Environment.GetEnvironmentVariable("APPDATA");
        private readonly string _logFile = Logger.LogFile;
        private readonly string _exe;
        /// <summary>
        /// Chosen once per test; the ini URLs and the upload test's SupportServer both use it.
        /// </summary>
        private readonly int _port = FreePort();
        /// <summary>
        /// Screen events can arrive on other threads; the blocking queue lets WaitFor wait on them
        /// with a timeout.
        /// </summary>
        private readonly BlockingCollection<Screen> _screens = new BlockingCollection<Screen>();

        public FileDoctorTests()
        {
            Directory.CreateDirectory(Path.Combine(_dir, "co"));
            _exe = Path.Combine(_dir, "QBW32.exe");
            // An empty file whose path is passed to Controller and named as InstallPath in the
            // ini.
            File.WriteAllText(_exe, "");
            // Port=0 is replaced by the network test with a real listening port; Services=FDDB
            // matches the FDDB=Stopped entry in services.ini, which the network repair is expected
            // to turn to Running.
            File.WriteAllText(Path.Combine(_dir, "qbhost.ini"), "[QBFD]\nInstallPath=" + _exe + "\nUploadUrl=http://127.0.0.1:" + _port
                + "/upload\nFDTServiceUrl=http://127.0.0.1:" + _port + "/FDTRequest.asmx\n[DBServer]\nPort=0\nServices=FDDB\n");
            File.WriteAllText(Path.Combine(_dir, "services.ini"), "FDDB=Stopped\n");
            Environment.SetEnvironmentVariable("QBHOST_INI", Path.Combine(_dir, "qbhost.ini"));
            Environment.SetEnvironmentVariable("QBSERVICES_FILE", Path.Combine(_dir, "services.ini"));
            // Points at an smb.conf path inside the temp folder; no such file is written here.
            Environment.SetEnvironmentVariable("SAMBA_CONFIG", Path.Combine(_dir, "smb.conf"));
            Environment.SetEnvironmentVariable("APPDATA", _dir);
            Logger.LogFile = Path.Combine(_dir, "QBFileDr.log");
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("QBHOST_INI", _hostIni);
            Environment.SetEnvironmentVariable("APPDATA", _appData);
            Environment.SetEnvironmentVariable("QBSERVICES_FILE", null);
            Environment.SetEnvironmentVariable("SAMBA_CONFIG", null);
            Logger.LogFile = _logFile;
            Directory.Delete(_dir, true);
        }

        private static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        private Controller NewController(int option)
        {
            // Handlers are attached before any user action, so no screen event is lost; the
            // app-front and close events get empty handlers.
            Controller c = new Controller(_exe, option);
            c.ScreenChangeEvent += (o, e) =>
            {
                // Copies the old screen before overwriting it, keeping PreviousScreen one step
                // behind.
                c.PreviousScreen = c.CurrentScreen;
                c.CurrentScreen = e.NextScreen;
                _screens.Add(e.NextScreen);
            };
            c.BringAppFrontEvent += () => { };
            c.CloseAppevent += () => { };
            // Every controller first gets RunNDT with false; the network test later sends RunNDT
            // with true.
            c.NotifyUserAction(UserAction.RunNDT, false);
            return c;
        }

        // Waits for the screen; returns the screens shown up to it.
        private string WaitFor(Screen screen)
        {
            // Screens are taken in order and consumed, so ones before the target are gone from the
            // queue; they come back as a space-separated string so callers can check which screens
            // were passed.
            string seen = "";
            Screen s;
            // The 30-second timeout applies to each screen, not the whole wait; when it expires,
            // the TimeoutException lists what was seen.
            while (_screens.TryTake(out s, 30000))
            {
                seen += s + " ";
                if (s == screen)
                {
                    return seen;
                }
            }
            throw new TimeoutException("no " + screen + " after " + seen);
        }

        // A company file: its header, users, names and transactions (each transaction names a name id).
        private string MakeCompanyFile(string name, bool withUsers, int[] names, int[] txnNames, int size = 0)
        {
            string guid = Guid.NewGuid().ToString();
            string file = Path.Combine(_dir, "co", name);
            // size '#' characters pad the file; the upload test uses 300 KiB to make the transfer
            // long enough to break.
            File.WriteAllText(file, "[Company]\nGuid=" + guid + "\nProductVersion=FenriVex 2014\nRelease=R5\nFlavour=Pro\n" + new string('#', size));
            using (SAConnection con = new SAConnection("UID=test"))
            {
                con.Open();
                Action<string, object[]> exec = (sql, values) =>
                {
                    SACommand cmd = new SACommand(sql, con);
                    // All parameters are named "p" and bound by position to the ? placeholders.
                    foreach (object v in values) cmd.Parameters.AddWithValue("p", v);
                    cmd.ExecuteNonQuery();
                };
                if (withUsers) exec("INSERT INTO qbfd_user (file_guid, user_name, password) VALUES (?, 'Admin', '')", new object[] { guid });
                foreach (int id in names) exec("INSERT INTO qbfd_name (file_guid, list_id, name) VALUES (?, ?, ?)", new object[] { guid, id, "Name " + id });
                // Transaction ids run 1, 2, … in order, and each names a name id that need not
                // exist: names {1} with transactions {1, 7, 9} leave two missing names.
                int t = 0;
                foreach (int id in txnNames) exec("INSERT INTO qbfd_txn (file_guid, txn_id, name_id, amount) VALUES (?, ?, ?, 10)", new object[] { guid, ++t, id });
            }
            return guid;
        }

        private static long Scalar(string sql, string guid)
        {
            using (SAConnection con = new SAConnection("UID=test"))
            {
                con.Open();
                SACommand cmd = new SACommand(sql, con);
                cmd.Parameters.AddWithValue("g", guid);
                // Convert.ToInt64 accepts whatever numeric type the count comes back as.
                return Convert.ToInt64(cmd.ExecuteScalar());
            }
        }

        [Fact]
        public void Start_StopsWhereTheWpfWizardDataLoads()
        {
            string exe = typeof(Controller).Assembly.Location;
            // Runs the controller's own assembly as a program under mono, with QBHOST_INI pointing
            // at this test's ini.
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + exe + "\"") { UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true };
            start.EnvironmentVariables["QBHOST_INI"] = Path.Combine(_dir, "qbhost.ini");
            using (Process p = Process.Start(start))
            {
                string output = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
                Assert.True(p.WaitForExit(60000));
                // The two strings show the run got as far as loading the WPF wizard data, which
                // cannot run here.
                Assert.Contains("QBFD.WizardData:mainWnd", output);
                Assert.Contains("PresentationFramework", output);
            }
        }

        [Fact]
        public void Diagnose_SoundFilePasses_DamagedFileAndLoginRepairedAfterBackup_Tracked()
        {
            // Users, names 1 and 2, and transactions naming only those make a sound file;
            // ProblemFixed must not appear on the way to NoProblem.
            MakeCompanyFile("Sound.qbw", true, new[] { 1, 2 }, new[] { 1, 2, 2 });
            Controller sound = NewController(ReqTest.QFD);
            sound.TrackingOptOn = true;
            sound.FileSelected(Path.Combine(_dir, "co", "Sound.qbw"));
            Assert.DoesNotContain("ProblemFixed", WaitFor(Screen.NoProblem));
            sound.DoClose();

            // No user and transactions naming 7 and 9, which do not exist, make the damage: the
            // repair is expected to write an admin with an empty password and two recovered names.
            string guid = MakeCompanyFile("Damaged.qbw", false, new[] { 1 }, new[] { 1, 7, 9 });
            Controller damaged = NewController(ReqTest.QFD);
            damaged.TrackingOptOn = true;
            damaged.FileSelected(Path.Combine(_dir, "co", "Damaged.qbw"));
            WaitFor(Screen.ProblemFixed);
            Assert.Equal(1, Scalar("SELECT count(*) FROM qbfd_user WHERE file_guid = ? AND user_name = 'admin' AND password = ''", guid));
            Assert.Equal(2, Scalar("SELECT count(*) FROM qbfd_name WHERE file_guid = ? AND name LIKE 'Recovered name %'", guid));
            // the backup is made before the login repair, so it still holds the damaged file
            Assert.Single(Directory.GetFiles(Path.Combine(_dir, "co", Util.BackupFolderName), "Damaged_*.qbw"));

            damaged.DoClose();
            // The tracking file is read after DoClose; the tracking lines are checked only then.
            string tracking = File.ReadAllText(CleanSheetTracker.TrackingFile);
            Assert.Contains("FileMajorVersion=24", tracking);
            Assert.Contains("ProblemFound=1", tracking);
            Assert.Contains("ProblemFixed=1", tracking);
            Assert.Contains("FixAttempted=1", tracking);
            Assert.Contains("Result=Damaged login", tracking);
            string log = File.ReadAllText(Logger.LogFile);
            Assert.Contains("Login repaired: user admin written again.", log);
            Assert.Contains("2 missing name(s) restored", log);
        }

        [Fact]
        public void NetworkOnly_CheckFailsThenRepairStartsTheServer()
        {
            // A listener on a free loopback port plays the database server's port, and the ini is
            // rewritten to it before the controller reads the ini.
            TcpListener db = new TcpListener(IPAddress.Loopback, 0);
            db.Start();
            try
            {
                File.WriteAllText(Path.Combine(_dir, "qbhost.ini"), File.ReadAllText(Path.Combine(_dir, "qbhost.ini"))
                    .Replace("Port=0", "Port=" + ((IPEndPoint)db.LocalEndpoint).Port));
                MakeCompanyFile("Net.qbw", true, new int[0], new int[0]);
                Controller c = NewController(2);
                c.NotifyUserAction(UserAction.RunNDT, true);
                c.SetWorkstation(true);
                c.FileSelected(Path.Combine(_dir, "co", "Net.qbw"));
                // The ini sets FDDB to Stopped at first, so the check fails, and the GREEN results
                // below are expected only after the repair.
                c.NotifyUserAction(UserAction.DoNetworkDiagnosis);
                WaitFor(Screen.NDTOnlyResult);
                Assert.Equal(NetworkRepairCore.ConnectivityStatus.GREEN, c.NetworkCheckStatus.NWOnlyResult);
                Assert.True(c.NetworkCheckStatus.FixAttempted, "fix attempted");
                Assert.Equal(NetworkRepairCore.ConnectivityStatus.GREEN, c.NetworkCheckStatus.FileOpenStatus);
                Assert.True(c.NetworkCheckStatus.FileDirWritable, "writable");
                Assert.False(c.NetworkCheckStatus.IsCompanyFileFolderShared);
                // The repair is seen through services.ini, where FDDB must now be Running.
                Assert.Contains("FDDB=Running", File.ReadAllText(Path.Combine(_dir, "services.ini")));
            }
            finally
            {
                // Stopped in finally so the port is released even when an assertion fails.
                db.Stop();
            }
        }

        [Fact]
        public void AutoDataRecovery_UnopenableFile_AdrCopyMadeMain()
        {
            string file = Path.Combine(_dir, "co", "Broken.qbw");
            // Text with no company header makes the file unopenable, so repair fails and the copy
            // in AutoDataRecovery is offered.
            File.WriteAllText(file, "not a company file");
            Directory.CreateDirectory(Path.Combine(_dir, "co", "AutoDataRecovery"));
            string adr = Path.Combine(_dir, "co", "AutoDataRecovery", "Broken.qbw.adr");
            File.WriteAllText(adr, "[Company]\nGuid=" + Guid.NewGuid() + "\nProductVersion=FenriVex 2014\nRelease=R3\n");
            Controller c = NewController(ReqTest.QFD);
            c.FileSelected(file);
            WaitFor(Screen.FixFailedWithADR);
            c.NotifyUserAction(UserAction.UseADR);
            // Checked right after UseADR returns, so the swap is expected to be done by then: the
            // copy's text becomes the main file and the old text is kept with a .original suffix.
            Assert.Equal(File.ReadAllText(adr), File.ReadAllText(file));
            Assert.Equal("not a company file", File.ReadAllText(file + ".original"));
        }

        [Fact]
        public void Upload_ResumedAfterABreak_CaseIdShown()
        {
            MakeCompanyFile("Upload.qbw", true, new int[0], new int[0], 300 * 1024);
            string file = Path.Combine(_dir, "co", "Upload.qbw");
            string store = Path.Combine(_dir, "cloud");
            SupportServer server = new SupportServer(_port, store);
            BlockingCollection<string> messages = new BlockingCollection<string>();
            Controller c = NewController(ReqTest.QFD);
            // The first message past 30% disposes the server and sets it to null, so the break
            // happens once; every message is queued.
            c.UploadStatusMessageChangeEvent += (o, e) =>
            {
                if (server != null && e.ProgressPercent > 30)
                {
                    server.Dispose();
                    server = null;
                }
                messages.Add(e.ExtraMessage ?? "");
            };
            c.FileSelected(file);
            WaitFor(Screen.NoProblem);
            c.NotifyUserAction(UserAction.UploadFile);
            WaitFor(Screen.CustomerInformation);
            c.NotifyUserAction(UserAction.UploadCustInfo, new CustomerData { FirstName = "Ann", LastName = "Lee", EmailID = "ann@example.com" });
            string m;
            // Waits until a message reports the server down or no Internet; if 60 seconds pass
            // with no message, TryTake leaves m null and Assert.NotNull fails.
            while (messages.TryTake(out m, 60000) && !m.Contains(new QBFD.UI.Strings().GetString("SERVER_DOWN")) && !m.Contains("No Internet")) { }
            Assert.NotNull(m);
            // Single requires exactly one partial upload, and its size must be strictly between
            // empty and the whole file.
            long partial = Directory.GetFiles(store, "*.upload").Single().Length();
            Assert.InRange(partial, 1, 300 * 1024 - 1);

            // A new server on the same port and store lets the resume continue the partial file;
            // it is disposed when the case-id message has arrived.
            using (new SupportServer(_port, store))
            {
                c.NotifyUserAction(UserAction.ResumeUpload);
                while (messages.TryTake(out m, 60000) && !m.Contains("FDT-1")) { }
            }
            Assert.Contains("FDT-1.$", m);
            Assert.Contains("ann@example.com", m);
            // The resumed upload must match the company file byte for byte.
            Assert.Equal(File.ReadAllBytes(file), File.ReadAllBytes(Directory.GetFiles(store, "*.upload").Single()));
            Assert.Contains("<Email>ann@example.com</Email>", File.ReadAllText(Path.Combine(store, "FDT-1.xml")));
        }
    }

    internal static class FileLength
    {
        /// <summary>
        /// FileInfo.Length throws FileNotFoundException if the path does not exist.
        /// </summary>
        public static long Length(this string path) => new FileInfo(path).Length;
    }
}
