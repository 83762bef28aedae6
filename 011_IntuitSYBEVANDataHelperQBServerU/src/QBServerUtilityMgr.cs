/*
 * Entry point for a single-instance Windows tool that runs in one of three modes chosen from
 * command-line switches. Main refreshes policy, takes a machine-wide mutex named after the
 * assembly title, parses the arguments into static flags, then RunProgram runs a one-off data-file
 * scan, a local network repair, or the main window. A second copy only signals the running one and
 * exits. The exit codes are 0 for a normal finish, 1 for bad parsing, 2 for an unhandled error, 3
 * when logging itself fails and 4 when another copy holds the mutex.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using System.Security.Principal;
using System.ServiceProcess;
using System.Diagnostics;
using System.Reflection;
using System.Management;

using Intuit.SYBEVAN.ManagedUtilities;
using Intuit.SYBEVAN.DataHelper.CFScan;
using Intuit.SYBEVAN.DataHelper.QBServerUtilityMgr;

namespace Intuit.SYBEVAN.DataHelper.QBServerUtilityMgr
{
	class QBServerUtilityMgr
	{
		private const int WM_SHOWWINDOW = 0x000000018;
		private const string programName = "FenriVex Database Server Manager";
		private const string ndScannerParm = "ndscanner";			// invokes .ND file scanner, performs one scan and exits
		/// <summary>
		/// The text after the separator becomes scannerPath.
		/// </summary>
		private const string ndScannerPathParm = "path";			// scanner path parm '/path=' !!!!! Partners using this must not change
		private const string trayParm = "tray";							// Minmize to system tray
		private const string firstRunParm = "first";				// first time scan nd files
        private const string ndScannerRecurseSubs = "recursepath";	// recurse sub directories when scanning, default False
		private const string watchFolders = "watchfolder";
        private const string NetworkRepair = "NetworkRepair";
        
		private static readonly string assemblyName = Assembly.GetExecutingAssembly().GetName().Name;
		/// <summary>
		/// These flags are set only by ParseArgs and read once by RunProgram.
		/// </summary>
		private static bool runningScanner = false;
		private static bool recurseSubs = false;
		private static bool invalidArg = false;
		private static bool minimizeToTray = false;
		private static bool firstRun = false;
        private static bool runNetworkRepairDiagnostics = false;

		private static string scannerPath = "";

		private static char ndParmSep = '=';
		private static string[] qbFileTypes = new string[] { "qbw", "qba" };

		private static Mutex mutex = null;
		private const string QBDBSVRMGR_VERSION_FORMAT = "R{0}.{1}";

		[DllImport("user32.dll")]
		private static extern bool PostThreadMessage(int threadId, int message, int wParam, int lParam);

        const string QBSERVERUTILITYHELPER_DLL = "QBServerUtilityHelper.Dll";

        [DllImport(QBSERVERUTILITYHELPER_DLL)]
		private static extern void GetQBReleaseNumber(ref int qbReleaseNumber);

		const string UPDATE_URL = "http://www.updates.example/support/index/ndxw_{0}_update.html";

		const int ERR_PARSING	= 1;
		const int ERR_PROG		= 2;
		const int ERR_LOG		= 3;
		const int ERR_RUNNING	= 4;
		
        [STAThread]
		static int Main(string[] args)
		{
			try
			{
                NetworkRepairCore.SUMConfig.RefreshSUMPolicy();

				// The Global prefix makes the name machine-wide across sessions, and since GetName
				// supplies it, changing the assembly title changes which copies count as the same
				// program.
				using (mutex = new Mutex(false, "Global\\" + GetName() ))
				{
					// A zero wait returns at once instead of blocking.
					if(mutex.WaitOne(0, false) == false)
					{
						// Posts the message held in WM_SHOWWINDOW to every thread of other
						// processes with this assembly's name, then exits without starting a
						// second copy.
						SetForeground();										// Give the main program screen focus
						return ERR_RUNNING;
					}

					try
					{
						ParseArgs(args);
					}
					catch(Exception ex)
					{
						Logger.WriteToLog(ex.ToString());
						return ERR_PARSING;
					}

					return RunProgram();
				}
			}
			catch(Exception ex)
			{
				try { Logger.WriteToLog(ex.ToString());	return ERR_PROG; }
				catch (Exception) { return ERR_LOG; }
			}
		}

		private static void SetForeground()
		{
			foreach (Process assembly in Process.GetProcessesByName(assemblyName))
			{
				if (assembly.Id != Process.GetCurrentProcess().Id)
				{
					foreach (ProcessThread pThread in assembly.Threads)
					{
						// The result of the post is ignored, so a thread that cannot receive the
						// message does not stop the loop.
						PostThreadMessage( pThread.Id, WM_SHOWWINDOW, 0, 0 );
					}
				}
			}
		}

		private static void ParseArgs(string[] args)
		{
			foreach (string arg in args)
			{
				string parm = "";
				// Each argument's first character is dropped as the switch prefix, and with a
				// separator only the text before the last '=' is kept: "/path=C:\Data" gives
				// "path". An empty argument makes Substring throw, and Main turns that into
				// ERR_PARSING.
				if (-1 == arg.LastIndexOf(ndParmSep)) 
				{
					parm = arg.Substring(1);
				}
				else
				{
					parm = arg.Substring(1, arg.LastIndexOf(ndParmSep)-1);
				}
				// Matching is exact and case-sensitive, so "/NetworkRepair" selects repair mode
				// but "/networkrepair" sets invalidArg.
				switch (parm)
				{
					// Accepted so it does not count as invalid, but it sets nothing.
					case watchFolders:
						break;
						
					case ndScannerParm:
						runningScanner = true;
						break;
						
					case ndScannerPathParm:
						// Skips the prefix character, the switch name and the '=': for
						// "/path=C:\Data" that is 4 + 2 = 6 characters, leaving "C:\Data".
						scannerPath = arg.Substring(parm.Length + 2);	// strip prefix
						break;

					case ndScannerRecurseSubs:
						recurseSubs = true;
						break;
	
					case firstRunParm:
						firstRun = true;
						break;
	
						// Into tray !!!!! Partners using this must not change name !!!!
					case trayParm:
						minimizeToTray = true;
						break;
                    
                    case NetworkRepair:
                        runNetworkRepairDiagnostics = true;
                        break;
	
					default:
						invalidArg = true;
						break;
				}
			}
		}

		private static int RunProgram()
		{
			bool fReturn;

			// The modes are checked in priority order, scanner before network repair before the
			// window, and any unknown switch blocks all three and only logs.
			if (runningScanner&& !invalidArg)
            {
                try
                {
                    Console.WriteLine("Starting Scan..");
                    DateTime startTime = DateTime.Now;

                    CFFinder cfScan = new CFFinder(scannerPath, CFFinder.qbFileTypes, recurseSubs);
                    fReturn = cfScan.StartScanning();

                    if (!fReturn) { Logger.WriteToLog("Error Starting scanning"); }
                }
                catch (Exception ex)
                {
                    try { Logger.WriteToLog(ex.ToString()); return ERR_PROG; }
                    catch (Exception) { return ERR_LOG; }
                }
            }

            // call NetworkRepairCore
            // Check for Network Repair
            else if (runNetworkRepairDiagnostics && !invalidArg)
            {
                // Runs a check first and calls the repair only when the check does not report
                // Success, so the log shows the result of whichever of the two ran last.
                NetworkRepairCore.NetworkRepair nwRepair = new NetworkRepairCore.NetworkRepair("");
                nwRepair.m_InstallerCall = true;
                nwRepair.RemoteHosting = false;
                nwRepair.LocalHostingOnly = true;

                NetworkRepairCore.NetworkConnectivityStatus nwStatus = nwRepair.CheckNetworkAccessToFile();

                if (nwStatus.NWOnlyResult != NetworkRepairCore.ConnectivityStatus.Success)
                {
                    nwStatus = nwRepair.RepairNetworkAccessToFile();
                }

                if (nwStatus.NWOnlyResult == NetworkRepairCore.ConnectivityStatus.Success)
                {
                    Logger.WriteToLog("NetworkRepair from CommandLine : Success");
                }
                else
                {
                    Logger.WriteToLog("NetworkRepair from CommandLine: Failed");
                }

            }
			else if (!invalidArg)
			{
				try
				{
					Application.Run(new MainForm(minimizeToTray));
				}
				catch (Exception ex)
				{
					try { Logger.WriteToLog(ex.ToString());	return ERR_PROG; }
					catch (Exception) { return ERR_LOG; }
				}
			}
			else
			{
				try { Logger.WriteToLog("Invalid Arguments to program. "); }
				catch (Exception) { return ERR_LOG; }
			}
			// Scan and repair failures are logged but still end with 0.
			return 0;
		}

		private static void ScannerFolderChanged(object sender, string folderName)
		{
			Console.WriteLine(folderName);
		}

		public static string[] GetQBFileTypes() { return qbFileTypes; }

		/// <summary>
		/// Returns the first AssemblyTitleAttribute found, and falls back to the programName
		/// constant when the assembly has none.
		/// </summary>
		public static string GetName()
		{
			object[] assmAttribs = Assembly.GetExecutingAssembly().GetCustomAttributes(true);
			foreach(object assmAttrib in assmAttribs)
			{
				if(assmAttrib.GetType() == typeof(AssemblyTitleAttribute))
					return ((AssemblyTitleAttribute)assmAttrib).Title.ToString();
			}
			return programName;
		}

		/// <summary>
		/// Combines the release number from the native helper DLL with the assembly build number:
		/// release 27 and build 140 give "R27.140".
		/// </summary>
		public static string GetVersion()
		{
			int qbReleaseNumber = 0;
			GetQBReleaseNumber(ref qbReleaseNumber);
			string buildNumber = Assembly.GetExecutingAssembly().GetName().Version.Build.ToString();
			return String.Format(QBDBSVRMGR_VERSION_FORMAT, qbReleaseNumber.ToString(), buildNumber);
        }

		/// <summary>
		/// Fills the major product version into the UPDATE_URL pattern.
		/// </summary>
		public static string GetUpdateURL()
		{
			ProductVersion version = new ProductVersion();
			return String.Format(UPDATE_URL, version.Major);
		}
		/// <summary>
		/// Checks membership in the built-in Administrators role for the identity the process runs
		/// under.
		/// </summary>
		public static bool IsUserAdmin()
		{			
			WindowsIdentity user = WindowsIdentity.GetCurrent();
			WindowsPrincipal principal = new WindowsPrincipal(user);

			if(principal.IsInRole(WindowsBuiltInRole.Administrator))
				return true;
			else
				return false;
		}
	}
}
