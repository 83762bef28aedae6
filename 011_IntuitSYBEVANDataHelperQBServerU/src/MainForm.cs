/*
 * Builds the database server manager window with four tabs: the database server services with
 * Start and Stop buttons, the folders to scan for company files, this machine's system values and
 * fixed drives, and the network check and repair. The page builders configure controls that were
 * created as fields, so the later handlers work on those same instances. The services grid is
 * rebuilt by LoadServices when the window is constructed, after each start or stop, and after a
 * network repair. The form registers itself as a message filter for the UI thread's message loop.
 * A window-less WM_SHOWWINDOW thread message, or a double-click on the tray icon, restores and
 * activates the window.
 */
using System;
using System.Data;
using System.Drawing;
using System.ServiceProcess;
using System.Windows.Forms;

using Intuit.SYBEVAN.DataHelper.CFScan;

namespace Intuit.SYBEVAN.DataHelper.QBServerUtilityMgr
{
	/// <summary>
	/// The Database Server Manager window: the database server's services (start/stop), the folders scanned for
	/// company files, this machine's fixed drives and system values, and the network check and repair.
	/// A WM_SHOWWINDOW thread message (posted by a second copy of the program) brings the window to front.
	/// </summary>
	class MainForm : Form, IMessageFilter
	{
		/// <summary>
		/// This is the Win32 WM_SHOWWINDOW message number; PreFilterMessage acts on it only when it
		/// arrives with no window handle.
		/// </summary>
		private const int WM_SHOWWINDOW = 0x0018;
		/// <summary>
		/// Column indexes of servicesGrid, in the order ServicesPage adds the columns; if that
		/// order changes, these values must change with it.
		/// </summary>
		private const int COL_NAME = 0, COL_STATUS = 1, COL_START = 2, COL_STOP = 3;

		/// <summary>
		/// These controls are created with the form, so the page builders and the handlers
		/// (LoadServices, ScanFolders, TestAndRepairNetwork) all share the same instances.
		/// </summary>
		private readonly DataGridView servicesGrid = new DataGridView();
		private readonly ListBox foldersList = new ListBox();
		private readonly TextBox folderBox = new TextBox();
		private readonly CheckBox recurseBox = new CheckBox();
		private readonly Label scanResult = new Label();
		private readonly DataGridView drivesGrid = new DataGridView();
		private readonly Label systemLabel = new Label();
		private readonly ListView networkSteps = new ListView();
		private readonly NotifyIcon trayIcon = new NotifyIcon();

		/// <summary>
		/// When minimizeToTray is true, the window starts minimized, is left out of the taskbar and
		/// is hidden once first shown, leaving only the tray icon; double-clicking the icon runs
		/// ShowManager.
		/// </summary>
		public MainForm(bool minimizeToTray)
		{
			Text = QBServerUtilityMgr.GetName();
			Size = new Size(640, 440);
			TabControl tabs = new TabControl { Dock = DockStyle.Fill };
			// The pages are built before LoadServices runs, because LoadServices fills
			// servicesGrid and relies on the columns that ServicesPage adds.
			tabs.TabPages.Add(ServicesPage());
			tabs.TabPages.Add(ScanPage());
			tabs.TabPages.Add(SystemPage());
			tabs.TabPages.Add(NetworkPage());
			Controls.Add(tabs);

			trayIcon.Icon = SystemIcons.Application;
			trayIcon.Text = Text;
			trayIcon.DoubleClick += (s, e) => ShowManager();
			if (minimizeToTray)
			{
				WindowState = FormWindowState.Minimized;
				ShowInTaskbar = false;
				trayIcon.Visible = true;
				// The hide is deferred to the Shown event, so the window is hidden right after it
				// first appears, whatever shows it.
				Shown += (s, e) => Hide();
			}
			// After this call, PreFilterMessage sees the messages of this thread's loop;
			// OnFormClosed removes the filter again.
			Application.AddMessageFilter(this);
			LoadServices();
		}

		private TabPage ServicesPage()
		{
			servicesGrid.Name = "servicesGrid";
			servicesGrid.Dock = DockStyle.Fill;
			servicesGrid.AllowUserToAddRows = false;
			servicesGrid.ReadOnly = true;
			servicesGrid.RowHeadersVisible = false;
			servicesGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
			servicesGrid.Columns.Add("Service", "Service");
			servicesGrid.Columns.Add("Status", "Status");
			// The button text is fixed per column, and LoadServices decides per cell through
			// Enabled whether the button can be clicked.
			servicesGrid.Columns.Add(new DataGridViewDisableButtonColumn { HeaderText = "", Text = "Start", UseColumnTextForButtonValue = true });
			servicesGrid.Columns.Add(new DataGridViewDisableButtonColumn { HeaderText = "", Text = "Stop", UseColumnTextForButtonValue = true });
			servicesGrid.CellContentClick += (s, e) =>
			{
				// Header clicks come with RowIndex -1 and are skipped; a click on a disabled
				// button cell is ignored, so, for example, Start on a running service never
				// reaches ToggleService.
				if (e.RowIndex >= 0 && (e.ColumnIndex == COL_START || e.ColumnIndex == COL_STOP)
					&& ((DataGridViewDisableButtonCell)servicesGrid.Rows[e.RowIndex].Cells[e.ColumnIndex]).Enabled)
				{
					ToggleService(e.RowIndex, e.ColumnIndex == COL_START);
				}
			};
			TabPage page = new TabPage("Services");
			page.Controls.Add(servicesGrid);
			return page;
		}

		private TabPage ScanPage()
		{
			foldersList.Name = "foldersList";
			foldersList.Dock = DockStyle.Fill;
			// When the host setting names a data folder, it is listed first among the folders to
			// scan.
			string dataFolder = ManagedCommon.Utils.HostSettings.Read("Host", "DataFolder");
			if (!String.IsNullOrEmpty(dataFolder))
				foldersList.Items.Add(dataFolder);

			folderBox.Width = 300;
			Button addButton = new Button { Text = "Add", AutoSize = true };
			// Empty text is not added; there is no duplicate check, so a folder added twice is
			// also scanned twice.
			addButton.Click += (s, e) => { if (folderBox.Text.Length > 0) { foldersList.Items.Add(folderBox.Text); folderBox.Clear(); } };
			Button removeButton = new Button { Text = "Remove", AutoSize = true };
			removeButton.Click += (s, e) => { if (foldersList.SelectedIndex >= 0) foldersList.Items.RemoveAt(foldersList.SelectedIndex); };
			recurseBox.Text = "Include subfolders";
			recurseBox.AutoSize = true;
			Button scanButton = new Button { Name = "scanButton", Text = "Scan Folders", AutoSize = true };
			scanButton.Click += (s, e) => ScanFolders();
			scanResult.AutoSize = true;

			FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true };
			buttons.Controls.AddRange(new Control[] { folderBox, addButton, removeButton, recurseBox, scanButton, scanResult });
			TabPage page = new TabPage("Scan Folders");
			page.Controls.Add(foldersList);
			page.Controls.Add(buttons);
			return page;
		}

		private TabPage SystemPage()
		{
			SystemInfo info = new SystemInfo();
			systemLabel.Dock = DockStyle.Top;
			systemLabel.Height = 110;
			// The label is filled once, when the page is built, so the memory values show the
			// state at construction.
			systemLabel.Text = String.Format("Machine: {0}   IP address: {1}\nOS version: {2}  build {3}  {4}\nProcessor: {5}\nMemory (bytes): {6} free of {7}",
				info.MachineName, info.IPAddress, info.OSVersion, info.OSBuildNumber, info.OSServicePack,
				info.ProcessorName, info.FreeMemory, info.TotalMemory);

			drivesGrid.Name = "drivesGrid";
			drivesGrid.Dock = DockStyle.Fill;
			drivesGrid.ReadOnly = true;
			drivesGrid.AllowUserToAddRows = false;
			drivesGrid.RowHeadersVisible = false;
			drivesGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
			// The drive list is read and bound once, when the page is built.
			drivesGrid.DataSource = SystemInfo.GetLocalDrivesInfo();

			TabPage page = new TabPage("System");
			page.Controls.Add(drivesGrid);
			page.Controls.Add(systemLabel);
			return page;
		}

		private TabPage NetworkPage()
		{
			networkSteps.Name = "networkSteps";
			networkSteps.Dock = DockStyle.Fill;
			networkSteps.View = View.Details;
			networkSteps.Columns.Add("Step", 250);
			networkSteps.Columns.Add("Result", 200);
			Button repairButton = new Button { Text = "Test and Repair Network", AutoSize = true, Dock = DockStyle.Bottom };
			repairButton.Click += (s, e) => TestAndRepairNetwork();
			TabPage page = new TabPage("Network");
			page.Controls.Add(networkSteps);
			page.Controls.Add(repairButton);
			return page;
		}

		/// <summary>One row per database server service, Start enabled when it is stopped or paused, Stop when it runs.</summary>
		private void LoadServices()
		{
			// The rows are rebuilt from scratch on each call, so every status and button state
			// comes from the controller read just now.
			servicesGrid.Rows.Clear();
			NetworkRepairCore.SUMConfig.RefreshSUMPolicy();
			foreach (string name in NetworkRepairCore.SUMConfig.Services)
			{
				ServiceController service = SvcMgr.GetServiceControlObject(name);
				// A null controller means the service is not installed, and both of its buttons
				// are disabled; for a stopped service, running is false, so Start is enabled and
				// Stop is disabled.
				int row = servicesGrid.Rows.Add(name, service == null ? "Not installed" : service.Status.ToString());
				bool running = SvcMgr.isRunning(service);
				((DataGridViewDisableButtonCell)servicesGrid.Rows[row].Cells[COL_START]).Enabled = service != null && !running;
				((DataGridViewDisableButtonCell)servicesGrid.Rows[row].Cells[COL_STOP]).Enabled = service != null && running;
			}
			servicesGrid.Invalidate();
		}

		private void ToggleService(int row, bool start)
		{
			// The name is read back from the grid row and a fresh controller is fetched, so the
			// action works on the service as it is now, not on the controller used when the row
			// was loaded.
			string name = (string)servicesGrid.Rows[row].Cells[COL_NAME].Value;
			ServiceController service = SvcMgr.GetServiceControlObject(name);
			// The start or stop runs on the UI thread for up to SVC timeout, and the wait cursor
			// shows that the window is busy.
			Cursor = Cursors.WaitCursor;
			SvcMgr.smReturnCodes result = start ? SvcMgr.StartService(service, SvcMgr.SERVICE_TIMEOUT)
				: SvcMgr.StopService(service, SvcMgr.SERVICE_TIMEOUT);
			Cursor = Cursors.Default;
			if (result != SvcMgr.smReturnCodes.Success)
			{
				Logger.WriteToLog(String.Format("{0} service {1}: {2}", start ? "Start" : "Stop", name, result));
				MessageBox.Show(this, String.Format("Could not {0} {1}: {2}", start ? "start" : "stop", name, result), Text);
			}
			// The grid is reloaded whether or not the call succeeded, so it shows the state after
			// the attempt.
			LoadServices();
		}

		private void ScanFolders()
		{
			// This is the total over all listed folders; each folder gets its own finder, and a
			// folder whose scan fails to start is logged but its FilesFound is still added.
			int found = 0;
			foreach (string folder in foldersList.Items)
			{
				CFFinder finder = new CFFinder(folder, CFFinder.qbFileTypes, recurseBox.Checked);
				if (!finder.StartScanning())
					Logger.WriteToLog("Error Starting scanning " + folder);
				found += finder.FilesFound;
			}
			scanResult.Text = String.Format("{0} company files found", found);
		}

		/// <summary>Runs the check, and the repair when the check fails, listing each step with its result.</summary>
		private void TestAndRepairNetwork()
		{
			networkSteps.Items.Clear();
			// LocalHostingOnly is set before the check, so it applies to both the check and the
			// repair.
			NetworkRepairCore.NetworkRepair nwRepair = new NetworkRepairCore.NetworkRepair("");
			nwRepair.LocalHostingOnly = true;
			NetworkRepairCore.NetworkConnectivityStatus status = nwRepair.CheckNetworkAccessToFile();
			AddStep(NetworkAction.QBServicesCheck, ServicesResult(status));
			AddStep(NetworkAction.HostingCheck, status.DBServiceReachable ? "Reachable" : "Not reachable");
			// The repair runs only when the check fails; status is then replaced by the repair's
			// result, so the final step reports the outcome after the repair, and the grid is
			// reloaded to show the services as they are afterwards.
			if (status.NWOnlyResult != NetworkRepairCore.ConnectivityStatus.Success)
			{
				status = nwRepair.RepairNetworkAccessToFile();
				AddStep(NetworkAction.QBServicesRepair, ServicesResult(status));
				AddStep(NetworkAction.HostingCheck, status.DBServiceReachable ? "Reachable" : "Not reachable");
				LoadServices();
			}
			AddStep(NetworkAction.TestNetworkIssues, status.NWOnlyResult == NetworkRepairCore.ConnectivityStatus.Success ? "Success" : "Failed");
		}

		private static string ServicesResult(NetworkRepairCore.NetworkConnectivityStatus status)
		{
			// Only GREEN counts as running; any other value is reported as "Not running".
			return status.PortFinderService == NetworkRepairCore.ConnectivityStatus.GREEN ? "Running" : "Not running";
		}

		private void AddStep(NetworkAction step, string result)
		{
			networkSteps.Items.Add(new ListViewItem(new string[] { step.ToString(), result }));
		}

		private void ShowManager()
		{
			ShowInTaskbar = true;
			Show();
			WindowState = FormWindowState.Normal;
			BringToFront();
			Activate();
		}

		/// <summary>The thread message a second copy posts (no window): bring this one to front.</summary>
		public bool PreFilterMessage(ref Message m)
		{
			// A WM_SHOWWINDOW addressed to a window has a nonzero HWnd, so it passes through
			// untouched; returning true stops the window-less one from being dispatched any
			// further.
			if (m.Msg == WM_SHOWWINDOW && m.HWnd == IntPtr.Zero)
			{
				ShowManager();
				return true;
			}
			return false;
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			// The filter is removed so this closed form no longer receives messages, and the tray
			// icon is disposed so it disappears from the notification area.
			Application.RemoveMessageFilter(this);
			trayIcon.Dispose();
			base.OnFormClosed(e);
		}
	}
}
