/*
 * Drives the Database Server Manager program both as a child process and in-process. Each test
 * instance gets its own temp folder holding a qbhost.ini (data folder, release number, server
 * host, port and service list) and a services.ini. The constructor points QBHOST_INI and
 * QBSERVICES_FILE at these files, and Dispose restores the variables and deletes the folder.
 * Command-line tests start the assembly under mono through Run and check its exit code, the
 * generated .ND files, the services file and the log under the redirected XDG_DATA_HOME. Window
 * tests build MainForm by reflection and call its private members directly.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Intuit.SYBEVAN.ManagedUtilities;
using Xunit;

namespace Tests.QBServerUtilityMgr
{
    // The Database Server Manager: command-line modes run as the program (mono, as a user starts it); the window and
    // the program's static members are used in-process under Xvfb. Services live in the service-manager stand-in's file.
    public class QBServerUtilityMgrTests : IDisposable
    {
        /// <summary>
        /// Loaded once for the class; its Location is the path handed to mono, and its version
        /// feeds the GetVersion check.
        /// </summary>
        private static readonly Assembly Program = Assembly.Load("IntuitSYBEVANDataHelperQBServerU");
        private static readonly Type ProgramType = Program.GetType("Intuit.SYBEVAN.DataHelper.QBServerUtilityMgr.QBServerUtilityMgr");
        /// <summary>
        /// A GUID-named folder per instance; xUnit makes a fresh instance for each test, so tests
        /// never share files.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "dbsm011_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// _hostIni is captured in a field initializer, which runs before the constructor
        /// overwrites QBHOST_INI, so Dispose can restore the caller's value.
        /// </summary>
        private readonly string _ini, _services, _hostIni = Environment.GetEnvironmentVariable("QBHOST_INI");

        public QBServerUtilityMgrTests()
        {
            Directory.CreateDirectory(Path.Combine(_dir, "co", "sub"));
            _ini = Path.Combine(_dir, "qbhost.ini");
            _services = Path.Combine(_dir, "services.ini");
            // Port 0 stands until a test rewrites the file with the port it needs.
            WriteIni(0);
            File.WriteAllText(_services, "DBSrv=Stopped\nPortFinder=Running\n");
            // Setting these in this process too means the in-process window and static-member
            // calls see the same files that Run passes to child processes.
            Environment.SetEnvironmentVariable("QBHOST_INI", _ini);
            Environment.SetEnvironmentVariable("QBSERVICES_FILE", _services);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("QBSERVICES_FILE", null);
            Environment.SetEnvironmentVariable("QBHOST_INI", _hostIni);
            Directory.Delete(_dir, true);
        }

        /// <summary>
        /// Rewrites qbhost.ini whole; its Services list names the two entries seeded into
        /// services.ini.
        /// </summary>
        private void WriteIni(int port)
        {
            File.WriteAllText(_ini, "[Host]\nDataFolder=" + Path.Combine(_dir, "co") + "\nReleaseNumber=27\n" +
                "[DBServer]\nHost=dbhost\nPort=" + port + "\nServices=DBSrv,PortFinder\n");
        }

        // Runs the program with args; returns its exit code.
        private int Run(string args)
        {
            // UseShellExecute must be false for the EnvironmentVariables below to reach the child.
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Program.Location + "\" " + args) { UseShellExecute = false };
            start.EnvironmentVariables["QBHOST_INI"] = _ini;
            start.EnvironmentVariables["QBSERVICES_FILE"] = _services;
            // Redirects the program's app-data folder into the temp folder, which is where Log
            // reads from.
            start.EnvironmentVariables["XDG_DATA_HOME"] = Path.Combine(_dir, "appdata");
            using (Process p = Process.Start(start))
            {
                // A hung child fails the test after 60 seconds instead of blocking it; ExitCode is
                // read only once the child has exited.
                Assert.True(p.WaitForExit(60000));
                return p.ExitCode;
            }
        }

        private string Log => File.ReadAllText(Path.Combine(_dir, "appdata", "Intuit", "FenriVex", "Log", "QBServerUtilityMgr.log"));

        /// <summary>
        /// Port 0 lets the OS pick a free loopback port; callers read the chosen port back from
        /// LocalEndpoint.
        /// </summary>
        private static TcpListener Server()
        {
            TcpListener server = new TcpListener(IPAddress.Loopback, 0);
            server.Start();
            return server;
        }

        [Fact]
        public void NdScanner_WritesTheNDFileBesideEachCompanyFileInSubfolders()
        {
            string sub = Path.Combine(_dir, "co", "sub");
            File.WriteAllText(Path.Combine(sub, "Alpha.QBW"), "a");
            File.WriteAllText(Path.Combine(sub, "Beta.qba"), "b");
            File.WriteAllText(Path.Combine(sub, "notes.txt"), "c");
            // 2638 is written only so it can be found again in the .ND contents.
            WriteIni(2638);

            Assert.Equal(0, Run("/ndscanner \"/path=" + Path.Combine(_dir, "co") + "\" /recursepath"));

            // notes.txt gets no .ND file, and each name keeps its own extension with .ND appended,
            // so Alpha.QBW becomes Alpha.QBW.ND.
            Assert.Equal(new[] { "Alpha.QBW.ND", "Beta.qba.ND" }, Directory.GetFiles(sub, "*.ND").Select(Path.GetFileName).OrderBy(f => f));
            string nd = File.ReadAllText(Path.Combine(sub, "Alpha.QBW.ND"));
            Assert.Contains("ServerHost=dbhost", nd);
            Assert.Contains("ServerPort=2638", nd);
            Assert.Contains("FilePath=" + Path.Combine(sub, "Alpha.QBW"), nd);
        }

        [Fact]
        public void NdScanner_WithoutRecursePathLeavesSubfoldersAndAMissingFolderIsLogged()
        {
            File.WriteAllText(Path.Combine(_dir, "co", "sub", "Alpha.qbw"), "a");

            Assert.Equal(0, Run("/ndscanner \"/path=" + Path.Combine(_dir, "co") + "\""));
            // Without /recursepath the scan stays in co itself, which holds no company file, so no
            // .ND appears anywhere.
            Assert.Empty(Directory.GetFiles(_dir, "*.ND", SearchOption.AllDirectories));

            // A folder that does not exist still exits 0; the failure shows only in the log.
            Assert.Equal(0, Run("/ndscanner \"/path=" + Path.Combine(_dir, "none") + "\""));
            Assert.Contains("Error Starting scanning", Log);
        }

        [Fact]
        public void NetworkRepair_StartsTheStoppedServiceAndLogsSuccess()
        {
            TcpListener server = Server();
            try
            {
                // The listener stays open for the whole run, so the repair finds the configured
                // port answering.
                WriteIni(((IPEndPoint)server.LocalEndpoint).Port);
                Assert.Equal(0, Run("/NetworkRepair"));
            }
            finally { server.Stop(); }

            Assert.Contains("DBSrv=Running", File.ReadAllText(_services));
            Assert.Contains("NetworkRepair from CommandLine : Success", Log);
        }

        [Fact]
        public void NetworkRepair_ServerNotAnsweringLogsFailedAndABadSwitchIsLogged()
        {
            TcpListener closed = Server();
            // The port is read before Stop, while the listener still holds it.
            int port = ((IPEndPoint)closed.LocalEndpoint).Port;
            closed.Stop();                                        // this port answers nobody
            WriteIni(port);

            Assert.Equal(0, Run("/NetworkRepair"));
            // An unknown switch also exits 0 and is only logged.
            Assert.Equal(0, Run("/nosuchswitch"));

            Assert.Contains("NetworkRepair from CommandLine: Failed", Log);
            Assert.Contains("Invalid Arguments to program.", Log);
        }

        private static Form NewMainForm(bool minimizeToTray)
        {
            // MainForm's constructor takes the single minimizeToTray flag.
            return (Form)Activator.CreateInstance(Program.GetType("Intuit.SYBEVAN.DataHelper.QBServerUtilityMgr.MainForm"), new object[] { minimizeToTray });
        }

        private static T Find<T>(Form form, string name) where T : Control
        {
            // Searches nested controls too; Single fails the test if the name is missing or
            // repeated.
            return (T)form.Controls.Find(name, true).Single();
        }

        [Fact]
        public void Window_ShowsServicesFoldersAndDrives_StartAndStopChangeAServicesState()
        {
            using (Form form = NewMainForm(false))
            {
                form.Show();
                // Pumps pending messages so the form's loading work has run before its controls
                // are read.
                Application.DoEvents();
                DataGridView services = Find<DataGridView>(form, "servicesGrid");
                Assert.Equal(new[] { "DBSrv:Stopped", "PortFinder:Running" },
                    services.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value + ":" + r.Cells[1].Value));
                Assert.Equal(Path.Combine(_dir, "co"), Find<ListBox>(form, "foldersList").Items[0]);
                var drives = ((System.Data.DataTable)Find<DataGridView>(form, "drivesGrid").DataSource).Rows.Cast<System.Data.DataRow>();
                Assert.NotEmpty(drives);
                Assert.DoesNotContain(drives, r => (string)r["Drive Letter"] == "\\"); // the root drive keeps its name

                // ToggleService is private; the test passes a grid row index and true to start or
                // false to stop, and expects both services.ini and that row's state cell to
                // change.
                MethodInfo toggle = form.GetType().GetMethod("ToggleService", BindingFlags.NonPublic | BindingFlags.Instance);
                toggle.Invoke(form, new object[] { 0, true });
                Assert.Contains("DBSrv=Running", File.ReadAllText(_services));
                Assert.Equal("Running", services.Rows[0].Cells[1].Value);

                toggle.Invoke(form, new object[] { 1, false });
                Assert.Contains("PortFinder=Stopped", File.ReadAllText(_services));
                Assert.Equal("Stopped", services.Rows[1].Cells[1].Value);
            }
        }

        [Fact]
        public void SecondStart_ExitsWithRunningCodeAndTheShowMessageBringsTheWindowToFront()
        {
            // GetName gives the name of the mutex that the program checks; holding it from another
            // thread makes Main see a copy already running.
            string name = (string)ProgramType.GetMethod("GetName").Invoke(null, null);
            using (ManualResetEvent held = new ManualResetEvent(false), release = new ManualResetEvent(false))
            {
                Thread first = new Thread(() =>
                {
                    // Created, reported as held, and released on the same thread, because a Mutex
                    // can only be released by the thread that owns it.
                    using (Mutex mutex = new Mutex(true, "Global\\" + name)) { held.Set(); release.WaitOne(); mutex.ReleaseMutex(); }
                });
                first.Start();
                held.WaitOne();
                MethodInfo main = ProgramType.GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
                // With the mutex held elsewhere, Main with no arguments returns 4.
                Assert.Equal(4, main.Invoke(null, new object[] { new string[0] }));
                release.Set();
                first.Join();
            }

            using (Form form = NewMainForm(true))
            {
                form.Show();
                Application.DoEvents();
                // With minimizeToTray true, the window is still hidden after Show.
                Assert.False(form.Visible);
                // The filter must report the message as handled and leave the window visible, in
                // Normal state and in the taskbar.
                Message show = Message.Create(IntPtr.Zero, 0x0018, IntPtr.Zero, IntPtr.Zero);
                Assert.True(((IMessageFilter)form).PreFilterMessage(ref show));
                Assert.True(form.Visible);
                Assert.Equal(FormWindowState.Normal, form.WindowState);
                Assert.True(form.ShowInTaskbar);
            }
        }

        [Fact]
        public void GetVersion_IsReleaseAndBuild_GetUpdateURLCarriesTheMajorVersion()
        {
            // Only the build part of the assembly version is used: a version a.b.123.c with
            // ReleaseNumber=27 gives R27.123.
            string build = Program.GetName().Version.Build.ToString();
            Assert.Equal("R27." + build, ProgramType.GetMethod("GetVersion").Invoke(null, null));
            // The major part of ProductVersion is spliced into the update page name.
            Assert.Equal("http://www.updates.example/support/index/ndxw_" + new ProductVersion().Major + "_update.html",
                ProgramType.GetMethod("GetUpdateURL").Invoke(null, null));
        }
    }
}
