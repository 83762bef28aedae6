/*
 * Runs a wizard that checks a company file and the network path to it, tries repairs, and can
 * upload the file. User choices arrive through NotifyUserAction, FileSelected and HostSelected.
 * Long steps run on two BackgroundWorkers, each keyed by an action field: one chains login,
 * backup, diagnose and repair, the other runs a network test followed by a network repair. The
 * completion handlers pick the next step and raise ScreenChangeEvent or status events to move the
 * UI. Results collect in a CleanSheetTracker, which DoClose sends when tracking applies. Uploads
 * run on a thread-pool thread, saving interrupted state so they can resume.
 */
using System;
using System.IO;
using System.Windows;
using System.Reflection;
using System.Security.Principal;
using Microsoft.Win32;
using System.Text;
using System.Resources;
using System.Threading;
using System.Net;
using System.ComponentModel;
using FDTFileUpload;
using NetworkRepairCore;
using Utilities;
using DBRepairCore;
using QBFD.UI;

namespace QBFD
{
    /// <summary>
    /// Holds all wizard state. Its fields are shared between the UI thread and the worker,
    /// thread-pool and registration threads it starts, so the action fields must be set before each
    /// worker is started.
    /// </summary>
    public class Controller
    {
        /// <summary>
        /// Signature of UpdateUploadProgress (status text plus percent). The constructor assigns
        /// that method to m_DelegateUpdateStatus.
        /// </summary>
        public delegate void UpdateStatus(String s, int i);
        private static string CONFIG_INI_FILE = string.Empty;
        private static string INI_FILE = string.Empty;
        private static string INI_LOG = string.Empty;
        private static string INI_FILE_NAME = string.Empty;
        /// <summary>
        /// Set by the constructor to a file under the APPDATA folder and handed to m_uploadInfo as
        /// its log file.
        /// </summary>
        private static string UPLOAD_LOG = string.Empty;
        private static string INI_TEMP = string.Empty;
        public ResourceManager Res = QBFD.Properties.Resources.ResourceManager;
        /// <summary>
        /// Caps the repair attempts in the diagnose/repair loop. The check in the DIAGNOSE
        /// completion post-increments m_repairCounter, so counter values 0, 1 and 2 allow a repair
        /// and the fourth failed diagnosis ends the loop.
        /// </summary>
        private const int MAX_REPAIR_RETRIES = 3;

        private const string NW_QB_NOT_INSTALLED = "Sorry, network diagnosis has not run. You must have FenriVex installed to use this feature.";

        private const string MESSAGE_BOX_TITLE = "FenriVex Desktop File Docotor";
        /// <summary>
        /// Month/day/year with a 12-hour clock and AM/PM marker; used to show when the recovery
        /// copy was created.
        /// </summary>
        private const string UI_DATE_TIME_FORMAT = "MM/dd/yyyy h:mm tt";

        // Tool run options
        private const int OPTION_QFD = 1;
        /// <summary>
        /// The constructor turns this choice into m_localHostNDT = true, and OPTION_NDT_REMOTE into
        /// m_remoteHostNDT = true. Any other value leaves both false and keeps the plain file-check
        /// flow.
        /// </summary>
        private const int OPTION_NDT_LOCAL = 2;
        private const int OPTION_NDT_REMOTE = 3;

        // Modes reported to the tracker
        private const int QFD_MODE_NEITHER = 0;
        /// <summary>
        /// Written to m_tracker.QFDMode by the constructor and by several user actions in
        /// NotifyUserAction; the last action handled decides what is reported.
        /// </summary>
        private const int QFD_MODE_NDT_BEFORE_QFD = 1;
        private const int QFD_MODE_NDT_ONLY = 2;
        private const int QFD_MODE_NDT_WITH_QFD = 3;

        // Login validation results
        private const int ERROR_CANNOT_OPEN_COMPANY_FILE = 0;
        /// <summary>
        /// Codes returned by ValidateUserIdPwd and RepairLogin. In the completion handler any other
        /// value matches no case, so no next step and no screen change follow.
        /// </summary>
        private const int LOGIN_SUCCESSFUL = 1;
        private const int ERROR_CANNOT_OPEN_COMPANY_FILE_INVALID_USER = -103;

        // Folder share results
        private const int SHARE_FAILED = 0;
        /// <summary>
        /// Return codes of ShareFolder that DoShareCompanyFileFolder turns into messages. Any other
        /// code gives no message and leaves the shared flag untouched.
        /// </summary>
        private const int SHARE_SUCCEEDED = 1;
        private const int SHARE_EXISTS_SAME_LOCATION = 2;
        private const int SHARE_FAILED_ACCESS_DENIED = 3;
        private const int SHARE_FAILED_INVALID_SHARENAME = 4;

        /// <summary>
        /// Counts repair attempts across all diagnose/repair cycles of this instance and is
        /// compared with MAX_REPAIR_RETRIES; nothing in this class resets it.
        /// </summary>
        int m_repairCounter = 0;

        public Screen CurrentScreen
        {
            get;
            set;
        }

        public Screen PreviousScreen
        {
            get;
            set;
        }

        public string CompanyFileFullPath
        {
            get;
            set;
        }

        public string LastCheckedCompanyFile
        {
            get;
            set;
        }

        /// <summary>
        /// Set by DoADRInvocation when a recovery copy exists. UpdateProgress reads it to send
        /// messages on the ADR screens as Recovery messages instead of ADRFound messages.
        /// </summary>
        bool ShowMsgBox = false;

        public bool DisableNetworkCheck4XPNoAdmin = false;

        public string HostName { get; set; }

        // True, if admin preliage is required 
        public bool NeedAdminProcess { get; set; }


        /// <summary>
        /// Filled with the problem and solution texts when the duplicate-name fix fails with a
        /// rebuild hint, for the rebuild screens to show.
        /// </summary>
        public string DiagResMissingNames { get; set; }

        /// <summary>
        /// Help link opened by DoShowDataSyncDisableLink.
        /// </summary>
        string DataSyncInfoLink = string.Empty;
        string m_extraNetworkDiagnoseMsg = string.Empty;
        string m_CFDirPath = string.Empty;
        /// <summary>
        /// m_fversion, m_rnumber and m_qbFlavour are filled by GetFileData after the first backup
        /// and copied into the upload metadata by GetFileMetaData. They stay empty if that path
        /// never ran.
        /// </summary>
        string m_fversion = string.Empty;
        string m_rnumber = string.Empty;
        string m_qbFlavour = string.Empty;
        /// <summary>
        /// Case identifier returned by the metadata web call after an upload. GetCaseIDMessage
        /// builds the success text from it only when it is non-empty.
        /// </summary>
        string m_caseId = "";

        /// <summary>
        /// Accepted company file extensions. FileSelected compares them without regard to case.
        /// </summary>
        private string[] m_supportedFileTypes = new string[] { ".qbw", ".qba" };

        // This is for if the upload server is not reachable or need to show support message after successful upload.
        Strings m_strings;

        /// <summary>
        /// Credentials from the last DoLogin call, read on the worker thread by the LOGIN step.
        /// </summary>
        LoginInfo m_loginInfo;

        // Is Vista or higher version of Windows OS
        public bool IsOSVistaORHigherVer { get; set; }

        /// <summary>
        /// Becomes true once a backup succeeds, so the login and repair paths back up the file at
        /// most once per run.
        /// </summary>
        bool m_backupDone = false;

        private BackgroundWorker m_primaryBackgroundWorker;
        /// <summary>
        /// Tells DoWork which step to run and tells the completion handler how to read e.Result. It
        /// must be set before RunWorkerAsync, and DoClose sets it to NONE so a late completion
        /// matches no case.
        /// </summary>
        BackgroundAction m_backgroundAction;

        DBRepairCore.DBRepairCore m_DBCore;
        NetworkRepair m_NWCore;

        //To create a seperate thread for network diagnosis
        private BackgroundWorker m_networkBackgroundThread;
        /// <summary>
        /// Tells the network worker whether to test or to repair. The completion handler uses it to
        /// choose between recording before-values and after-values.
        /// </summary>
        NetworkAction m_networkAction;

        ///////////////////////////////////////////////////////////////////////////////
        // For tracking the file upload states among upload start, in progress, success,
        // cancel, network error etc
        ///////////////////////////////////////////////////////////////////////////////
        public UploadState m_currentUploadState;

        // The main file upload engine
        private FileTransferUpload m_ftu;

        // Store the last upload session state so that we can resume from interrupted 
        // state if so required. 
        private UploadDataState m_uploadInfo;

        // Data provided by the customer prior to upload
        private CustomerData m_custData;

        // Extra meta data about the file we will upload, needed for completing a SRP Case.
        private FileMetaData m_fileMetaData;

        /// <summary>
        /// Created lazily by DoADRCheck, so it stays null until a failed fix outside the
        /// duplicate-name path has been shown.
        /// </summary>
        private AutoDataRecovery m_adr;

        private QBRegInfo m_qbRegInfo;

        /// <summary>
        /// Starts as a default result from the constructor and is replaced by the registration
        /// thread. Screens chosen before that thread finishes see the default values.
        /// </summary>
        private QBRegInfo.ValidationResult m_registrationValidation;

        /// <summary>
        /// Collects every tracking value during the run; DoClose sends it.
        /// </summary>
        private CleanSheetTracker m_tracker;

        /// <summary>
        /// Turned on only by choosing a usable file or a host; DoClose sends tracking data only
        /// when this and TrackingOptOn are both set.
        /// </summary>
        private bool m_trackData = false;

        private QBProducts m_qbProducts;

        public UpdateStatus m_DelegateUpdateStatus;

        public bool TrackingOptOn
        {
            get;
            set;
        }

        // Variable to store network diagnosis status
        public NetworkConnectivityStatus NetworkCheckStatus { get; set; }



        // Skip network diagnosis is set to true to force fix 6130 
        private bool m_forceFix6130 = false;

        /// <summary>
        /// Mirrors the last choice passed to DoDataSyncFixSetUp so GetAdvancedFixFlags can report
        /// it back to the UI.
        /// </summary>
        private bool m_forceDayaSyncFix = false;

        //If user checked option to show test results    
        public bool ShowNDTResult { get; set; }

        //If local host chosen for NDT
        public bool m_localHostNDT { get; set; }

        //If remote host chosen for DNT
        public bool m_remoteHostNDT;

        /// <summary>
        /// Passed into ValidateUserIdPwd so the database core can write its progress lines to the
        /// log through UpdateProgressToLog.
        /// </summary>
        public DBRepairCore.DBRepairCore.StatusUpdater m_statusUpdateDelegate;

        // Validate Login Seperately
        private int m_validateLoginResult = -1;

        // Validate Login Seperately
        private int m_repairLoginErrorCode = -1;


        // This will be true if any issue is detected in diagnosis
        private bool m_issueDetected = false;

        // This will be true if any issue is repaired
        private bool m_issueRepaired = false;
		
		/// <summary>
		/// Set when the first login or the login repair succeeds. It decides whether a finished
		/// backup goes on to diagnosis or to login repair, and it gates reading the file GUID for
		/// upload metadata.
		/// </summary>
		private bool m_loginSuccess = false;

        /// <summary>
        /// Holds the string returned by the DIAGNOSE or REPAIR step; only "Failed" after diagnosis
        /// and "Success" after repair are tested for.
        /// </summary>
        private string m_diagnoseOrRepairResult = "NotSet";

        /// <summary>
        /// Run mode passed to the constructor. DoShowDiagnosisScreen and the network completion
        /// compare it with OPTION_QFD and OPTION_NDT_LOCAL.
        /// </summary>
        public int option = OPTION_QFD; //Default value
        public string CurrInstalledQBExePath {get; set;}

        //If user confirms to run NDT (Pault OR later)
        public bool RunNDT { get; set; }

        /// <summary>
        /// These events are raised synchronously on whatever thread calls the raising method; each
        /// raiser copies the delegate to a local before testing it for null.
        /// </summary>
        public event ScreenChangeEventHandler ScreenChangeEvent;
        public event StatusMessageChangeEventHandler StatusMessageChangeEvent;
        public event CloseAppEventHandler CloseAppevent;
        public event UploadStatusMessageChangeEventHandler UploadStatusMessageChangeEvent;
        public event BringApplicationToFrontEventHandler BringAppFrontEvent;
        public event WizardStatusEventHandler StatusEvent;
        public event WizardEventHandler ScreenEvent;

        /// <summary>
        /// Builds the helpers, works out admin rights, wires both workers and then starts the
        /// registration check on its own thread. An exception at any step is logged and the fields
        /// set later keep their defaults.
        /// </summary>
        public Controller(string currInstallpath, int choice)
        {
            try
            {
                CurrInstalledQBExePath = currInstallpath;
                if (choice == OPTION_NDT_LOCAL)
                {
                    m_localHostNDT = true;
                }
                else if (choice == OPTION_NDT_REMOTE)
                {
                    m_remoteHostNDT = true;
                }
                option = choice;
                NetworkCheckStatus = null;
                NeedAdminProcess = false;
                RunNDT = true; //Default
                HostName = string.Empty;
                // If APPDATA is not set, the concatenation yields just the bare file name with a
                // leading backslash.
                UPLOAD_LOG = System.Environment.GetEnvironmentVariable("APPDATA") + "\\QBFileDrFDTUpload.log";
                // For the file uploader we need to know which file we are dealing with. 
                m_uploadInfo = new UploadDataState();
                // The upload state object needs the log path before it can record or restore an
                // interrupted upload.
                m_uploadInfo.LogFile = UPLOAD_LOG;

                // Generate the file meta data information
                m_fileMetaData = new FileMetaData();

                // The delegate to update the file copy status.
                m_statusUpdateDelegate = UpdateProgressToLog;
                // Upload progress text from the transfer engine is parsed by this method, which
                // maps it to upload states and screen messages.
                m_DelegateUpdateStatus = UpdateUploadProgress;
                
                m_qbProducts = new QBProducts(currInstallpath);
                Logger.WriteToFileInfo("No. of FenriVex products installed on system = " + m_qbProducts.NumberOfQBVersions);

                m_NWCore = new NetworkRepair(currInstallpath);
                IsOSVistaORHigherVer = m_NWCore.IsOSVistaHigher();

                // Without admin rights the constructor creates a status object with IsAdminUser
                // false; GetAdvancedFixFlags then reports the network check as disabled. RunNDT is
                // turned off whenever elevation would be needed.
                if (m_NWCore.IsAdminUser() == false)
                {
                    m_extraNetworkDiagnoseMsg = Res.GetString("NW_NOT_ADMIN_USER");
                    NetworkCheckStatus = new NetworkConnectivityStatus();
                    NetworkCheckStatus.IsAdminUser = false;
                    Logger.WriteToFileInfo(Res.GetString("NW_NOT_ADMIN_USER"));
                    NeedAdminProcess = m_NWCore.IsEelevatedAdminPreviliageReq();
					RunNDT = !NeedAdminProcess;
                }

                Logger.WriteToLog("Is Admin Previliage required? " + NeedAdminProcess.ToString());
                // Initialize the background worker thread for doing long running stuff like
                // logging in, backing up, diagnosing and repairing. 
                m_primaryBackgroundWorker = new BackgroundWorker();
                // Hooks DoWork, ProgressChanged and RunWorkerCompleted once; every later step only
                // changes m_backgroundAction and calls RunWorkerAsync.
                this.InitBackgroundWorker();


                // Initialize the background worker thread for doing network diagnosis
                m_networkBackgroundThread = new BackgroundWorker();
                this.InitNetworkBackgroundThread();
                m_tracker = new CleanSheetTracker(m_qbProducts);
                m_registrationValidation = new QBRegInfo.ValidationResult();
                m_strings = new Strings();
                this.CurrentScreen = Screen.None;
                // ShowNDTResult starts equal to RunNDT, so a non-admin user who needs elevation
                // starts with network results hidden.
                this.ShowNDTResult = RunNDT;

                try
                {
                    // Created in its own try so a failure here still lets the registration check
                    // start; later steps that use m_DBCore then throw and are logged by their
                    // handlers.
                    this.m_DBCore = new DBRepairCore.DBRepairCore();
                    m_tracker.ToolVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
                    m_tracker.QFDMode = QFD_MODE_NDT_BEFORE_QFD;
                }
                catch (Exception e)
                {
                    Logger.WriteToLog("Exception in Controller(), " + e);
                    Logger.WriteToLog("Aborting loading of FenriVex Company File Diagnostics Tool!");
                }

                // Starts the registration check on a separate thread; its result may arrive after
                // the first screens have been chosen.
                this.DoLicenseValidation();
            }
            catch (Exception e)
            {
                Logger.WriteToLog("Exception while creating Main Form" + e.ToString());

            }
        }

        /// <summary>
        /// Tells the network core whether this machine is a workstation; DoCheckIfFolderIsShared
        /// and the network repair completion only offer folder sharing when it is not.
        /// </summary>
        public void SetWorkstation(bool val)
        {
            m_NWCore.SetIsWorkStation(val);
        }

        /// <summary>
        /// Reports the network core's view of whether the file's address is local. If reading it
        /// throws, for example when m_NWCore is null, the method returns true.
        /// </summary>
        public bool IsFileLocal()
        {
            try
            {
                return m_NWCore.m_isIpAddressLocal;
            }
            catch (Exception ex)
            {
                Logger.WriteToLog("exception in IsFileLocal" + ex);
            }
            return true;
        }
        public bool GetBlockingPortsInfo(out string errString)
        {
            return m_NWCore.GetBlockingPortsInfo(out errString);
        }

        /// <summary>
        /// Prefers the resolved host name, falls back to the IP address, and returns an empty
        /// string when both are empty or reading them throws.
        /// </summary>
        public string MachineHostName()
        {
            try
            {
                string machineName = m_NWCore.HostName;
                if (machineName.Length > 0)
                {
                    return machineName;
                }
                else
                {
                    if (m_NWCore.IPAddress.Length > 0)
                    {
                        return m_NWCore.IPAddress;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteToLog("Exception in MachineHostName" + ex);
            }
            return "";
        }

 
        #region Background Worker Thread Initialization
        /// <summary>
        /// Called once from the constructor; wiring the handlers again would run each step twice
        /// per completion.
        /// </summary>
        private void InitBackgroundWorker()
        {
            this.m_primaryBackgroundWorker.DoWork += this.m_primaryBackgroundWorker_DoWork;
            this.m_primaryBackgroundWorker.RunWorkerCompleted += this.m_primaryBackgroundWorker_RunWorkerCompleted;
            this.m_primaryBackgroundWorker.ProgressChanged += this.m_primaryBackgroundWorker_ProgressChanged;
        }

        /// <summary>
        /// Runs on a thread-pool thread and performs the one step named by m_backgroundAction. Any
        /// exception is logged and leaves e.Result null, which the completion handler treats as a
        /// failed step and ends the chain.
        /// </summary>
        private void m_primaryBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                if (m_backgroundAction == BackgroundAction.BACKUP)
                {
                    // Gives a bool: true when the backup copy was created.
                    e.Result = Util.CreateCompanyFileBackup(CompanyFileFullPath);
                    return;
                }
                if (m_backgroundAction == BackgroundAction.LOGIN)
                {
                    // Gives one of the login codes; the current credentials and the installed
                    // executable path are passed in.
                    e.Result = m_DBCore.ValidateUserIdPwd(m_statusUpdateDelegate, CompanyFileFullPath, m_loginInfo.UserName,
                                                          m_loginInfo.Password, CurrInstalledQBExePath);
                    return;
                }
                if (m_backgroundAction == BackgroundAction.DIAGNOSE)
                {
                    // Gives a result string; "Failed" means a problem was found.
                    e.Result = m_DBCore.DiagnoseFileProblem(this.CompanyFileFullPath);
                    return;
                }
                if (m_backgroundAction == BackgroundAction.REPAIRLOGIN)
                {
                    e.Result = m_DBCore.RepairLogin();
                    return;
                }
                if (m_backgroundAction == BackgroundAction.REPAIR)
                {
                    // Gives a result string; "Success" means the repair worked. The 6130 flag
                    // chosen on the advanced screen is passed through.
                    e.Result = m_DBCore.RepairCompanyFile(m_forceFix6130);
                }
            }
            catch (Exception exp)
            {
                Logger.WriteToLog(exp.ToString());
            }
        }

        /// <summary>
        /// Sends any string attached to a progress report to the diagnose/repair status area.
        /// </summary>
        private void m_primaryBackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            string arg = e.UserState as string;
            this.UpdateUIMessage(UpdateState.DiagnoseRepair, arg);
        }

        /// <summary>
        /// Drives the step chain on the thread that started the worker. A typical run is LOGIN,
        /// BACKUP, DIAGNOSE, and on a fixable failure REPAIR and DIAGNOSE again. A fixable login
        /// failure runs BACKUP, then REPAIRLOGIN, then DIAGNOSE. Every chain ends in
        /// DoDiagnoseRepairCompleted or at a login screen.
        /// </summary>
        private void m_primaryBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // A step that failed on the worker leaves no result, so the chain ends here.
                if (e.Result == null && m_backgroundAction != BackgroundAction.NONE)
                {
                    DoDiagnoseRepairCompleted();
                    return;
                }
                switch (m_backgroundAction)
                {
                    case BackgroundAction.LOGIN:
                        // Unboxes the int returned by ValidateUserIdPwd and keeps it for later
                        // reference.
                        m_validateLoginResult = (int)e.Result;
                        switch (m_validateLoginResult)
                        {
                            case ERROR_CANNOT_OPEN_COMPANY_FILE:
                                {
                                    m_issueDetected = true;
                                    m_tracker.ProblemFound = 1;

                                    // Only the first recorded problem is kept in the tracker;
                                    // later diagnoses do not overwrite it.
                                    if (m_tracker.Result.Length == 0)
                                    {
                                        m_tracker.Result = m_DBCore.GetResultForTracking();
                                    }
                                    GoToScreen(Screen.DiagnoseRepair);

                                    if (this.m_DBCore.IsFileFixable() == true)
                                    {
                                        Logger.WriteToFileInfo("file has Login problem " + m_tracker.Result + " and can be repaired");
                                        // The file is backed up before its login is repaired (the backup's
                                        // completion starts the login repair).
                                        if (!m_backupDone)
                                        {
                                            DoBackup();
                                        }
                                        else
                                        {
                                            DoRepairLogin();
                                        }
                                    }
                                    else
                                    {
                                        Logger.WriteToFileInfo("Login issue with the file " + m_tracker.Result + " cannot repair file. "); 
                                        m_issueRepaired = false;
                                        DoDiagnoseRepairCompleted();
                                    }
                                    break;
                                }
                            // Wrong credentials stop the chain and return to the login screen with
                            // a message; the next DoLogin call restarts from LOGIN.
                            case ERROR_CANNOT_OPEN_COMPANY_FILE_INVALID_USER:
                                {
                                    Logger.WriteToFileInfo("Invalid Username and password " + m_tracker.Result);
                                    GoToScreen(Screen.LoginWithMessage);
                                    break;
                                }
                            case LOGIN_SUCCESSFUL:
                                {
                                    m_loginSuccess = true;
                                    GoToScreen(Screen.DiagnoseRepair);
                                    // After a successful login the file is backed up once before
                                    // it is diagnosed; if the backup already exists, diagnosis
                                    // starts at once.
                                    if (!m_backupDone)
                                    {
                                        DoBackup();
                                    }
                                    else
                                    {
                                        DoDiagnose();
                                    }
                                    break;
                                }
                        }
                        break;
                    case BackgroundAction.BACKUP:
                        // A failed backup ends the chain without diagnosing, so no change is ever
                        // tried on a file that has no backup.
                        m_backupDone = (bool)e.Result;
                        if (m_backupDone)
                        {
                            if (m_loginSuccess == true)
                            {
                                DoDiagnose();
                                // Version and flavour data for tracking and upload metadata are
                                // read only here, after a backup that follows a successful login;
                                // they are read while the diagnose step runs on the worker.
                                GetFileData();
                            }
                            else if (m_DBCore.IsFileFixable() == true)
                            {
                                DoRepairLogin();
                            }
                            else
                            {
                                DoDiagnoseRepairCompleted();
                            }
                        }
                        else
                        {
                            DoDiagnoseRepairCompleted();
                        }
                        break;
                    case BackgroundAction.REPAIRLOGIN:
                        // The login repair reuses the login codes. Success goes straight to
                        // diagnosis because the backup is already done.
                        m_repairLoginErrorCode = (int)e.Result;
                        switch (m_repairLoginErrorCode)
                        {
                            case ERROR_CANNOT_OPEN_COMPANY_FILE_INVALID_USER:
                                GoToScreen(Screen.LoginWithMessage);
                                break;
                            case LOGIN_SUCCESSFUL:
                                {
                                    Logger.WriteToFileInfo("login issue is fixed with the File" + m_repairLoginErrorCode + "now file can be diagnosed for the errors ");
                                    m_loginSuccess = true;
                                    m_issueRepaired = true;
                                    DoDiagnose();
                                    break;
                                }
                            case ERROR_CANNOT_OPEN_COMPANY_FILE:
                                {
                                    Logger.WriteToFileInfo("login issue with the File tool cannot repair the file error code= " + m_repairLoginErrorCode);
                                    m_issueRepaired = false;
                                    DoDiagnoseRepairCompleted();
                                    break;
                                }
                        }                        
                        break;
                    case BackgroundAction.DIAGNOSE:
                        // The result string decides the branch: "Failed" marks a detected issue,
                        // and any other string ends the chain as if no problem was found.
                        m_diagnoseOrRepairResult = e.Result as string;
                        if (m_diagnoseOrRepairResult.Equals("Failed"))
                        {
                            m_issueDetected = true;
                            if (m_tracker.Result.Length == 0)
                            {
                                m_tracker.Result = m_DBCore.GetResultForTracking();
                            }
                            // The fixability check comes first, so the counter only increases when
                            // a repair is really possible. For example, after three repairs the
                            // fourth failed diagnosis finds 3 < 3 false and finishes.
                            if (this.m_DBCore.IsFileFixable() == true && m_repairCounter++ < MAX_REPAIR_RETRIES)
                            {
                                Logger.WriteToFileInfo("Repairing the file iteration=" + m_repairCounter);
                                DoRepair();
                            }
                            else
                            {
                                DoDiagnoseRepairCompleted();
                            }
                        }
                        else
                        {
                            DoDiagnoseRepairCompleted();
                        }
                        break;
                    case BackgroundAction.REPAIR:
                        // A successful repair is followed by another diagnosis to confirm it.
                        // m_issueRepaired stays true while that diagnosis runs and decides the
                        // next step.
                        m_diagnoseOrRepairResult = e.Result as string;
                        if (m_diagnoseOrRepairResult.Equals("Success"))
                        {
                            m_issueRepaired = true;
                            Logger.WriteToFileInfo("file is fixed diagnosisng again after repair =" + m_repairCounter);
                            DoDiagnose();
                        }
                        else
                        {
                            m_issueRepaired = false;
                            DoDiagnoseRepairCompleted();
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                Logger.WriteToLog(ex.ToString());
            }
        }
        #endregion

        #region Handlers Wizard Events
        /// <summary>
        /// Raises StatusEvent with the given text; the UI decides how to show it.
        /// </summary>
        private void UpdateProgressStatus(string StatusText)
        {
            WizardStatus e = new WizardStatus(StatusText);
            OnProgressStatusChange(e);
        }

        /// <summary>
        /// Copies the event delegate to a local first so an unsubscribe on another thread cannot
        /// make it null between the check and the call.
        /// </summary>
        private void OnProgressStatusChange(WizardStatus e)
        {
            WizardStatusEventHandler handler = this.StatusEvent;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Raises ScreenEvent with an empty WizardEvent.
        /// </summary>
        private void ShowDiagnosisScreen()
        {
            WizardEvent e = new WizardEvent();
            OnShowDiagnosisScreen(e);
        }

        private void OnShowDiagnosisScreen(WizardEvent e)
        {
            WizardEventHandler handler = this.ScreenEvent;
            if (handler != null)
            {
                handler(this, e);
            }
        }
        #endregion

        #region Background Worker Thread Initialization For Network Diagnosing
        /// <summary>
        /// Wires the network worker once; DoDiagnoseNetworkConnectivity and
        /// DoRepairNetworkConnectivity only set m_networkAction and start it.
        /// </summary>
        private void InitNetworkBackgroundThread()
        {
            this.m_networkBackgroundThread.DoWork += this.m_networkBackgroundThread_DoWork;
            this.m_networkBackgroundThread.RunWorkerCompleted += this.m_networkBackgroundThread_RunWorkerCompleted;
        }

        /// <summary>
        /// Both actions store a NetworkConnectivityStatus in e.Result. Any other action leaves it
        /// null.
        /// </summary>
        private void m_networkBackgroundThread_DoWork(object sender, DoWorkEventArgs e)
        {
            if (m_networkAction == NetworkAction.TestNetworkIssues)
            {
                e.Result = m_NWCore.CheckNetworkAccessToFile();
            }
            else if (m_networkAction == NetworkAction.RepairNetworkIssues)
            {
                e.Result = m_NWCore.RepairNetworkAccessToFile();
                return;
            }
        }


        /// <summary>
        /// After a test, a RED result starts a network repair at once. Otherwise remote-host mode
        /// shows the network-only result and other modes go on to the file diagnosis screen. After
        /// a repair, a server whose company file folder is not shared is sent to folder sharing
        /// first.
        /// </summary>
        private void m_networkBackgroundThread_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            switch (m_networkAction)
            {
                case NetworkAction.TestNetworkIssues:
                    NetworkCheckStatus = e.Result as NetworkConnectivityStatus;
                    // true records the before-repair values; the repair branch below passes false
                    // so after-values are appended to the same tracker strings.
                    UpdateNetworkTrackingData(true);
                    if (NetworkCheckStatus.Result == ConnectivityStatus.RED)
                    {
                        Logger.WriteToFileInfo("File has Network connectivity problems tring to fix them now.. ");
                        DoRepairNetworkConnectivity();
                    }
                    else
                    {
                        if (m_remoteHostNDT)
                        {
                            GoToScreen(Screen.NDTOnlyResult);
                        }
                        else
                        {
                            DoShowDiagnosisScreen();
                        }
                    }
                    break;

                case NetworkAction.RepairNetworkIssues:
                    NetworkCheckStatus = e.Result as NetworkConnectivityStatus;
                    UpdateNetworkTrackingData(false);
                    // When RunNDT is false this handler shows nothing further after a repair.
                    if (RunNDT)
                    {
                        //When this host is not workstation then do the shareing    
                        if (!NetworkCheckStatus.IsCompanyFileFolderShared)
                        {
                            Logger.WriteToLog("Company file is not shared");
                            if (!m_NWCore.IsWorkStation())
                            {
                                Logger.WriteToLog("Server selected so sharing the company file folder");
                                GoToScreen(Screen.SharingFolders);
                                return;
                            }
                        }
                        // Local NDT-only mode ends at the network result screen; the other modes
                        // continue to the file diagnosis screen.
                        if (m_localHostNDT == true && option == OPTION_NDT_LOCAL)
                        {
                            GoToScreen(Screen.NDTOnlyResult);
                        }
                        else
                        {
                            DoShowDiagnosisScreen();
                        }
                    }
                    break;
            }
        }
        #endregion


        /// <summary>
        /// For actions that need no argument; obj is passed as null.
        /// </summary>
        public void NotifyUserAction(UserAction action)
        {
            NotifyUserAction(action, null);
        }

        /// <summary>
        /// Picks where to go back to from the current screen. During an upload or a hash check it
        /// also asks the transfer engine to stop, and the engine's cancelled status later saves the
        /// resume data.
        /// </summary>
        private void DoCancel()
        {
            if (this.CurrentScreen == Screen.NetworkCheckRepair)
            {
                GoToScreen(PreviousScreen);
            }
            else if (this.CurrentScreen == Screen.Advanced)
            {
                // Leaving the Advanced screen returns to file selection unless RunNDT and
                // remote-host NDT are both set. In that case it returns to the host screen when
                // the user came from file selection, and otherwise to the previous screen.
                if (RunNDT == false || m_remoteHostNDT == false)
                {
                    GoToScreen(Screen.FileSelect);
                }
                else if (m_remoteHostNDT)
                {
                    if (PreviousScreen == Screen.FileSelect || PreviousScreen == Screen.FileSelectWithMessage)
                    {
                        GoToScreen(Screen.HostingServer);
                    }
                    else
                    {
                        GoToScreen(PreviousScreen);
                    }
                }
                else
                {
                    GoToScreen(PreviousScreen);
                }
            }
            else if (((m_currentUploadState == UploadState.UPLOADING)||(m_currentUploadState == UploadState.CHECKING_HASH)))
            {
                // CancelAsync only requests the stop; the upload thread reports UPLOAD_CANCELLED
                // through progress, and that branch saves the resume data.
                if (m_ftu != null)
                {
                    Logger.WriteToFileInfo("Cancelling file upload.");
                    m_ftu.CancelAsync();
                }
                GoToScreen(Screen.ResumeUpload);
            }
            else
            {
                GoToScreen(Screen.None);
            }
        }

        /// <summary>
        /// Routes each UI action to its handler. Actions that carry a flag unbox obj as bool, so a
        /// null or non-bool argument throws; every exception here is logged and the action is
        /// dropped.
        /// </summary>
        public void NotifyUserAction(UserAction action, object obj)
        {
            try
            {
                switch (action)
                {
                    case UserAction.Close:
                        DoClose();
                        break;
                    case UserAction.CancelFileUpload:
                        DoCancel();
                        break;
                    case UserAction.Login:
                        DoLogin(obj);
                        break;
                    case UserAction.UploadFile:
                        DoUploadFile();
                        break;
                    case UserAction.UploadCustInfo:
                        DoGatherCustInfo(obj);
                        break;
                    case UserAction.ResumeUpload:
                        DoResumeUpload();
                        break;
                    case UserAction.UseADR:
                        DoADRInvocation();
                        break;
                    case UserAction.ForceFix6130:
                        // Only stores the flag; it takes effect when the next REPAIR step passes
                        // it to RepairCompanyFile.
                        m_forceFix6130 = (bool)obj;
                        break;
                    case UserAction.ForceFixDataSync:
                        DoDataSyncFixSetUp((bool)obj);
                        break;
                    case UserAction.AdvancedFix:
                        DoAdvancedFixSetUp();
                        break;
                    case UserAction.ViewLog:
                        DoViewLog();
                        break;
                    case UserAction.ViewReadMeFile:
                        DoViewReadMeFile();
                        break;
                    case UserAction.ViewBackupFolder:
                        DoViewBackupFolder();
                        break;
                    case UserAction.UploadLog:
                        DoUploadLog();
                        break;
                    case UserAction.SendFeedBack:
                        DoSendFeedback();
                        break;
                    case UserAction.NeedSupport:
                        DoOpenSupportSite();
                        break;
                    case UserAction.AcceptFixed:
                        DoOpenFenriVexInstance();
                        break;
                    case UserAction.RunNDT:
                        // Turning the network check on or off also sets whether its results are
                        // shown, and records NDT-with-file-check mode for tracking.
                        this.RunNDT = (bool)obj;
                        this.ShowNDTResult = RunNDT;
                        m_tracker.QFDMode = QFD_MODE_NDT_WITH_QFD;
                        break;
                    case UserAction.RemoteHostNDT:
                        m_remoteHostNDT = (bool)obj;
                        m_tracker.QFDMode = QFD_MODE_NDT_BEFORE_QFD;
                        break;
                    case UserAction.LocalHostNDT:
                        m_localHostNDT = (bool)obj;
                        m_tracker.QFDMode = QFD_MODE_NDT_ONLY;
                        break;
                    case UserAction.CheckIfFolderShared:
                        DoCheckIfFolderIsShared();
                        break;
                    case UserAction.ShareCompanyFileFolder:
                        DoShareCompanyFileFolder();
                        break;
                    case UserAction.ShowDataSycDisableLink:
                        DoShowDataSyncDisableLink();
                        break;
                    case UserAction.ShowFileDiagnosisResult:
                        DoShowDiagnosisScreen();
                        break;
                    case UserAction.DoNetworkDiagnosis:
                        DoDiagnoseNetworkConnectivity();
                        // The tracking mode is set after the network test has already started on
                        // its worker.
                        m_tracker.QFDMode = QFD_MODE_NEITHER;
                        break;
                }
            }
            catch (System.Exception exp)
            {
                Logger.WriteToLog("DoUserAction: " + exp.ToString());
            }
        }

        private void DoSendFeedback()
        {
        }

        private void DoUploadLog()
        {
        }

        /// <summary>
        /// Stores the help link in DataSyncInfoLink and opens it.
        /// </summary>
        private void DoShowDataSyncDisableLink()
        {
            DataSyncInfoLink = QBUrlBundle.GetHelpUrl("article000000");
            Util.OpenURL(DataSyncInfoLink);
        }

        /// <summary>
        /// Offers folder sharing only when the network status is known, the folder is not shared
        /// and the path is not a UNC path. Even then the sharing screen appears only on a
        /// non-workstation, and on a workstation nothing happens. In every other case the diagnosis
        /// screen is shown.
        /// </summary>
        private void DoCheckIfFolderIsShared()
        {
            if ((NetworkCheckStatus != null) && (NetworkCheckStatus.IsCompanyFileFolderShared == false)
                 && !(CompanyFileFullPath.StartsWith("\\")))  
            {
                if (!m_NWCore.IsWorkStation())
                {
                    GoToScreen(Screen.SharingFolders);
                }
            }
            else
            {
                DoShowDiagnosisScreen();
            }
        }

        /// <summary>
        /// Records the click and shares the company file folder. The result code becomes a message
        /// and a new shared flag on NetworkCheckStatus. After any message box is closed the
        /// diagnosis screen follows. If NetworkCheckStatus is null the assignment throws, the
        /// exception is logged and no screen change follows.
        /// </summary>
        private void DoShareCompanyFileFolder()
        {
            m_tracker.FolderShareClicked = 1;
            try
            {
                int res = m_NWCore.ShareFolder(CompanyFileFullPath);
                string resDetail = "";
                switch (res)
                {
                    case SHARE_FAILED:
                        resDetail = "Folder could not be shared.";
                        NetworkCheckStatus.IsCompanyFileFolderShared = false;
                        break;
                    case SHARE_SUCCEEDED:
                        resDetail = string.Empty;
                        NetworkCheckStatus.IsCompanyFileFolderShared = true;
                        m_tracker.FolderShareSuceeded = 1;
                        break;
                    case SHARE_EXISTS_SAME_LOCATION:
                        resDetail = "Folder with this name is already shared. Please rename the company file folder and try again.";
                        NetworkCheckStatus.IsCompanyFileFolderShared = false;
                        break;
                    case SHARE_FAILED_ACCESS_DENIED:
                        resDetail = "Access denied while trying to share folder.";
                        NetworkCheckStatus.IsCompanyFileFolderShared = false;
                        break;
                    case SHARE_FAILED_INVALID_SHARENAME:
                        resDetail = "Invalid share name, please check.";
                        NetworkCheckStatus.IsCompanyFileFolderShared = false;
                        break;
                    default:
                        break;
                }
                // Logged even when empty; only a non-empty text shows a blocking message box
                // before the diagnosis screen.
                Logger.WriteToFileInfo(resDetail);
                if (resDetail.Length > 0)
                {
                    MessageBox.Show(resDetail);
                }
                DoShowDiagnosisScreen();
            }
            catch (Exception ex)
            {
                Logger.WriteToFileInfo("Exception while sharing the company file folder" + ex);
            }
        }
        private void DoOpenSupportSite()
        {
            Util.OpenURL(QBUrlBundle.GetHelpUrl("article000612"));
        }

        /// <summary>
        /// Lets the helper find the backup folder from the company file path.
        /// </summary>
        private void DoViewBackupFolder()
        {
            Util.ViewBackupFolder(this.CompanyFileFullPath);
        }

        private void DoViewLog()
        {
            Util.ViewFile(Logger.LogFile);
        }

        private void DoViewReadMeFile()
        {
            // ReadMe.txt is looked up in the folder of the running assembly, not in the working
            // directory.
            Util.ViewFile(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\ReadMe.txt");
        }

        private void DoAdvancedFixSetUp()
        {
            GoToScreen(Screen.Advanced);
        }

        /// <summary>
        /// Runs the in-use and size checks first. When saved upload state has an offset above zero,
        /// customer details are skipped and the upload resumes on a thread-pool thread; otherwise
        /// the customer information screen collects them first.
        /// </summary>
        private void DoUploadFile()
        {
            bool canUpload = CanUploadOrResumeFile();

            if (canUpload)
            {
                //If there is previously saved upload meta data, directly go to resume screen.
                if (m_uploadInfo.FileOffset > 0)
                {
                    GoToScreen(Screen.Upload);
                    ThreadPool.QueueUserWorkItem(DoFileUpload);
                }
                else
                {
                    GoToScreen(Screen.CustomerInformation);
                }
            }
            else
            {
                // The failure text combines a message from m_strings with the in-use error text
                // from the resource file.
                string message = m_strings.GetString("FILE_IN_USE");
                message += "\n" + Res.GetString("FILE_INUSE_ERRMSG");
                UpdateUIMessage(UpdateState.ShowUserErrMsg, message);
            }
        }

        /// <summary>
        /// Tries to reopen the company file in a matching installed version and then closes the
        /// tool. If the application is already running, or no matching installation is found, the
        /// user is told to open it manually and the tool closes. A match with an empty executable
        /// path shows an error and the tool stays open.
        /// </summary>
        private void DoOpenFenriVexInstance()
        {
            if (m_qbProducts == null)
            {
                m_qbProducts = new QBProducts(CurrInstalledQBExePath);
            }

            if (Util.IsQBRunning())
            {
                MessageBox.Show(Res.GetString("OPEN_FENRIVEX_MANUALLY"), MESSAGE_BOX_TITLE, MessageBoxButton.OK);
                this.CloseAppevent();
            }
            else
            {
                if (m_qbProducts.NumberOfQBVersions > 0)
                {
                    string fullExeName = "";
                    // The helper fills fullExeName through ref; a true return with an empty name
                    // is handled separately below.
                    if (Util.IsMatchingInstallationFound(CompanyFileFullPath, true, ref fullExeName))
                    {
                        if (fullExeName.Length > 0)
                        {
                            Util.StartProcess(fullExeName, CompanyFileFullPath);
                            this.CloseAppevent();
                        }
                        else
                        {
                            MessageBox.Show(Res.GetString("ADR_INVOCATION_ERROR"), MESSAGE_BOX_TITLE, MessageBoxButton.OK);
                        }
                    }
                    else
                    {
                        // No match found, so tell user to open QB manually.
                        MessageBox.Show(Res.GetString("OPEN_FENRIVEX_MANUALLY"), MESSAGE_BOX_TITLE, MessageBoxButton.OK);
                        this.CloseAppevent();
                    }
                }
                else
                {
                    // No match found, so tell user to open QB manually.
                    MessageBox.Show(Res.GetString("OPEN_FENRIVEX_MANUALLY"), MESSAGE_BOX_TITLE, MessageBoxButton.OK);
                    this.CloseAppevent();
                }
            }
        }

        /// <summary>
        /// Stores the customer details and starts a new upload on a thread-pool thread;
        /// DoFileUpload itself decides whether saved state allows a resume.
        /// </summary>
        private void DoGatherCustInfo(object obj)
        {
            try
            {
                //Start a new upload by default. Let DoFileUpload take care of the resume is possible
                m_custData = obj as CustomerData;
                
                // A non-empty case ID marks the upload as not self-service in tracking. A null obj
                // throws here and is logged, and no upload starts.
                if (m_custData.CaseID.Length > 0)
                {
                    m_tracker.SelfService = 0;
                }
                m_tracker.UploadClicked = 1;
                GoToScreen(Screen.Upload);
                ThreadPool.QueueUserWorkItem(DoFileUpload);
            }
            catch (Exception ex)
            {
                Logger.WriteToLog("DoGatherCustInfo: " + ex.ToString());
            }
        }

        /// <summary>
        /// Restarts the upload only after the same in-use and size checks; when they fail the
        /// checks have already posted their own message.
        /// </summary>
        private void DoResumeUpload()
        {
            if (CanUploadOrResumeFile())
            {
                GoToScreen(Screen.Upload);
                ThreadPool.QueueUserWorkItem(DoFileUpload);
            }
        }

        /// <summary>
        /// Clears both action fields so a completion that arrives later matches no case. It then
        /// fills the final tracker values and sends them when allowed. Exceptions are logged.
        /// </summary>
        public void DoClose()
        {
            try
            {
                if (m_networkBackgroundThread != null)
                {
                    m_networkBackgroundThread.Dispose();
                    m_networkAction = NetworkAction.None;
                }

                if (m_primaryBackgroundWorker != null)
                {
                    m_backgroundAction = BackgroundAction.NONE;
                    m_primaryBackgroundWorker.Dispose();
                }

                // Registration values come from whatever the registration thread has stored by
                // now, which may still be the constructor's default.
                m_tracker.SupportValid = m_registrationValidation.IsValid ? 1 : 0;
                m_tracker.LicenseNo = m_registrationValidation.LicenseNo;
                m_tracker.NDTUserResponse = this.ShowNDTResult;
                if (m_trackData && this.TrackingOptOn)
                {
                    m_tracker.UpdateTrackingData();
                }

            }
            catch (Exception ex)
            {
                Logger.WriteToLog("Exception in DoClose " + ex.ToString());
            }
        }

        /// <summary>
        /// Shows the progress screen and starts the LOGIN step. RunWorkerAsync throws if the
        /// primary worker is still busy; that exception is caught here and logged.
        /// </summary>
        private void DoLogin(object obj)
        {
            try
            {
                m_loginInfo = (obj as LoginInfo);
                this.GoToScreen(Screen.DiagnoseRepair);
                this.UpdateProgress(Res.GetString("LOGIN"));
                this.m_backgroundAction = BackgroundAction.LOGIN;
                this.m_primaryBackgroundWorker.RunWorkerAsync();
            }
            catch (Exception e)
            {
                Logger.WriteToLog(e.ToString() ?? "");
            }
        }

        /// <summary>
        /// Marks a fix attempt in tracking as soon as the login repair is started, whatever its
        /// result.
        /// </summary>
        private void DoRepairLogin()
        {
            this.UpdateProgress(Res.GetString("REPAIR_LOGIN"));
            this.m_backgroundAction = BackgroundAction.REPAIRLOGIN;
            this.m_primaryBackgroundWorker.RunWorkerAsync();
            m_tracker.FixAttempted = 1;
        }

        private void DoBackup()
        {
            this.UpdateProgress(Res.GetString("BACK_UP"));
            this.m_backgroundAction = BackgroundAction.BACKUP;
            this.m_primaryBackgroundWorker.RunWorkerAsync();
        }

        /// <summary>
        /// The progress text depends on the step that ran before: after a BACKUP it is the
        /// first-diagnosis text, and after any other step it is the after-repair text.
        /// </summary>
        private void DoDiagnose()
        {
            if (m_backgroundAction == BackgroundAction.BACKUP)
            {
                this.UpdateProgress(Res.GetString("DIAGNOSE"));
            }
            else
            {
                this.UpdateProgress(Res.GetString("DIAGNOSE_AFTER_REPAIR"));
            }
            m_backgroundAction = BackgroundAction.DIAGNOSE;
            m_primaryBackgroundWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Like the login repair, this counts as a fix attempt as soon as it starts.
        /// </summary>
        private void DoRepair()
        {
            this.UpdateProgress(Res.GetString("REPAIR"));
            this.m_backgroundAction = BackgroundAction.REPAIR;
            this.m_primaryBackgroundWorker.RunWorkerAsync();
            m_tracker.FixAttempted = 1;
        }

        #region Api Calls and network communication

        // Code to put the call to check registration information in a seperate thread starts here
        private void DoLicenseValidation()
        {
            // A new Thread is a foreground thread by default, so the process does not exit while
            // the registration check is still running.
            Thread t = new Thread(new ThreadStart(DoRegistrationCheck));
            t.Start();
        }

        // Code to put the call to check registration information in a seperate thread ends here

        private void ShowMissingNameListFixScreens(string errString, string problemTxt, string slnTxt)
        {
            //If data sync is running scheduled copy, show the message to turn off the service.
            if (m_DBCore.GetPublications() > 0)
            {
                // The order of these checks matters. Active data-sync publications take first
                // place; next an error text that mentions Rebuild gets the rebuild screens;
                // everything else gets the generic fix-failed screens. In both of the last two,
                // registered users get the variant that offers an upload.
                GoToScreen(Screen.MissingListFixFailDataSyncErr);
            }
            else if (errString.Contains("Rebuild"))
            {
                // Saved so the rebuild screens can show the diagnosis problem and solution text
                // together.
                this.DiagResMissingNames = problemTxt + " " + slnTxt;
                if (m_registrationValidation.IsValid)
                {
                    GoToScreen(Screen.MissingListFixFailRebuildErrUpload);
                }
                else
                {
                    GoToScreen(Screen.MissingListFixFailRebuildErr);
                }
            }
            else
            {
                if (m_registrationValidation.IsValid)
                {
                    GoToScreen(Screen.FixFailedWithUpload);
                }
                else
                {
                    GoToScreen(Screen.FixFailed);
                }
            }
        }

        /// <summary>
        /// Opens the post-fix help article and then raises BringAppFrontEvent, which is invoked
        /// directly.
        /// </summary>
        private void ShowPostFixInstructionsForMissingNameFix()
        {
            Util.OpenURL(QBUrlBundle.GetHelpUrl("article000618"));
            this.BringAppFrontEvent();
        }
        
        /// <summary>
        /// Ends every diagnose/repair chain. With the network check on, the user is first asked
        /// whether to see network results; otherwise the file diagnosis screen is shown at once.
        /// </summary>
        private void DoDiagnoseRepairCompleted()
        {
            if (RunNDT)
            {
                GoToScreen(Screen.QueryUserToShowNetworkResults);
            }
            else
            {
                DoShowDiagnosisScreen();
            }
        }
        /// <summary>
        /// Picks the final screen from the mode and from the detected and repaired flags. A failed
        /// fix leads to duplicate-name, recovery-copy or upload options. In every case it then
        /// fills the tracker's result and file size, and any exception in that step is ignored.
        /// </summary>
        private void DoShowDiagnosisScreen()
        {
            // Any run mode other than the plain file check, with a host option set, ends on the
            // network-only result.
            if ((option != OPTION_QFD) &&
                 (m_localHostNDT || m_remoteHostNDT))
            {
                GoToScreen(Screen.NDTOnlyResult);
            }
            else
            {

                if (m_issueDetected)
                {
                    m_tracker.ProblemFound = 1;
                    if (m_issueRepaired)
                    {
                        m_tracker.ProblemFixed = 1;
                        GoToScreen(Screen.ProblemFixed);

                        if (this.m_DBCore.ShouldShowNameListFixMessage() == true)
                        {
                            this.ShowPostFixInstructionsForMissingNameFix();
                        }

                    }
                    else
                    {
                        // The tracking result text decides whether the duplicate Name/ID branch
                        // applies; the text is matched by substring.
                        String res = m_DBCore.GetResultForTracking();
                        if (res.Contains("Duplicate Name IDs"))
                        {
                            // Duplicate Name/ID list fix failed problem, provide alternate solutions. 
                            string problemText = string.Empty;
                            string solutionText = string.Empty;
							m_DBCore.GetFileDiagnosticStatus(this.CompanyFileFullPath, ref problemText, ref solutionText);
                            ShowMissingNameListFixScreens(res, problemText, solutionText);
                        }
                        else
                        {
                            // Looks for an automatic recovery copy before choosing between the ADR
                            // and non-ADR failure screens; registration validity picks the upload
                            // variants.
                            DoADRCheck();
                            if (m_registrationValidation.IsValid)
                            {
                                if (m_adr.ADRFound)
                                {
                                    GoToScreen(Screen.FixFailedWithADRAndUpload);
                                    // Sends the copy's creation time in UI_DATE_TIME_FORMAT.
                                    // UpdateProgress routes by CurrentScreen, which this class
                                    // never assigns after construction.
                                    UpdateProgress(m_adr.ADRCopyCreationTime.ToString(UI_DATE_TIME_FORMAT));
                                }
                                else
                                {
                                    GoToScreen(Screen.FixFailedWithUpload);
                                }
                            }
                            else
                            {
                                if (m_adr.ADRFound)
                                {
                                    GoToScreen(Screen.FixFailedWithADR);
                                    UpdateProgress(m_adr.ADRCopyCreationTime.ToString(UI_DATE_TIME_FORMAT));
                                }
                                else
                                {
                                    GoToScreen(Screen.FixFailed);
                                }
                            }
                        }
                    }
                }
                else
                {
                    GoToScreen(Screen.NoProblem);
                }
            }
            try
            {
                // Now save audit records. 
                string problemtext = string.Empty;
                string solutiontext = string.Empty;
                m_DBCore.GetFileDiagnosticStatus(this.CompanyFileFullPath, ref problemtext, ref solutiontext);

                // Fills the tracked result only if no earlier step set it, so the first problem
                // found is kept.
                if (m_tracker.Result.Length == 0)
                {
                    m_tracker.Result = m_DBCore.GetResultForTracking();
                    Logger.WriteToFileInfo("Error in File is = " + m_tracker.Result);
                }

                FileInfo fi = new FileInfo(this.CompanyFileFullPath);
                // File size in megabytes rounded to two places. For example, 1,500,000 bytes /
                // 1024 / 1024 = 1.4305, which becomes 1.43; an empty file records 0.
                m_tracker.FileSize = fi.Length > 0 ?
                                     Math.Round((decimal)fi.Length / (decimal)1024 / (decimal)1024, 2) : 0;
            }
            catch (Exception )
            {
            }
        }

        // Method to check application registration asynchronously
        private void DoRegistrationCheck()
        {
            // Runs on the registration thread. It creates the registration reader once and then
            // replaces m_registrationValidation; on an exception the previous value is kept and
            // the error is logged.
            try
            {
                if (m_qbRegInfo == null)
                {
                    m_qbRegInfo = new QBRegInfo(CurrInstalledQBExePath);
                }
                m_registrationValidation = m_qbRegInfo.ValidateRegistration();
            }
            catch (Exception ex)
            {
                Logger.WriteToLog("Registration Check exception: " + ex.ToString());
            }
        }

        // Method to check data recovery (~ADR filename) exists
        private void DoADRCheck()
        {
            // Creates the recovery helper on first use for the current company file path. When a
            // copy exists, its found flag, version numbers and flavour are copied into tracking.
            try
            {
                if (this.m_adr == null)
                {
                    this.m_adr = new AutoDataRecovery(this.CompanyFileFullPath);
                }
                if (m_adr.CheckForADRFile() == true)
                {
                    m_tracker.AdrFound = 1;
                    m_tracker.ADRMajorVersion = (int)m_adr.AdrCopyMajorVer;
                    m_tracker.ADRMinorVersion = (int)m_adr.AdrCopyRelease;
                    m_tracker.ADRFlavour = m_adr.AdrCopyFlavour;
                }
            }
            catch (Exception e)
            {
                Logger.WriteToLog(e.ToString());
            }

        }

        /// <summary>
        /// Uses the ADR File to open a valid QB instance, where user can save the company
        /// data and recover it form the last valid point in data
        /// </summary>
        /// 
        private void DoADRInvocation()
        {
            // The attempt is counted even when no recovery copy exists, and the method then does
            // nothing more.
            m_tracker.AdrUsed = 1;
            ShowMsgBox = false;
            if ((m_adr != null) && (m_adr.ADRFound))
            {
                // From here on, status messages on the ADR screens are sent as Recovery messages
                // (see UpdateProgress).
                ShowMsgBox = true;
                if (m_qbProducts == null)
                {
                    // Creates the product list with the literal argument "TEXT" when none exists
                    // yet.
                    m_qbProducts = new QBProducts("TEXT");
                }

                if (m_qbProducts.NumberOfQBVersions > 0)
                {
                    // A successful launch records AdrUsed = 2 and closes the tool. If the launch
                    // fails in any other way than finding the application, the copy is promoted to
                    // the main company file and the user is told to open it manually.
                    AutoDataRecovery.ADRInvocationStatus invocStatus = this.m_adr.RecoverCompanyFile();
                    switch (invocStatus)
                    {
                        case AutoDataRecovery.ADRInvocationStatus.AdrInvokeSuccess:
                            m_tracker.AdrUsed = 2;
                            CloseAppevent();
                            break;
                        case AutoDataRecovery.ADRInvocationStatus.AdrFindAppSuccess:
                            UpdateProgress(Res.GetString("ADR_INVOCATION_ERROR"));
                            break;
                        default:
                            if (m_adr.MakeADRCopyAsMainCompanyFile())
                            {
                                UpdateProgress(Res.GetString("OPEN_FENRIVEX_MANUALLY"));
                                CloseAppevent();
                            }
                            else
                            {
                                UpdateProgress(Res.GetString("ADR_INVOCATION_ERROR"));
                            }
                            break;
                    }
                }
                else
                {
                    //FenriVex not installed. So show the correct message to user.
                    this.m_adr.GetADRCopyQBVersionInfo();
                    // Reached when no installed version is found; the copy's version info is read
                    // just before this so the message can describe the needed edition and year.
                    ShowNoQBMessage();
                }
            }

        }

        /// <summary>
        /// Copies the host options into the network core and starts the test on the network worker.
        /// Only the file-check flow passes the company file path. The NDT-only modes also show the
        /// progress screen with a checking message.
        /// </summary>
        private void DoDiagnoseNetworkConnectivity()
        {
            if (m_NWCore == null)
            {
                m_NWCore = new NetworkRepair(CurrInstalledQBExePath);
            }

            m_NWCore.RemoteHosting = m_remoteHostNDT;
            m_NWCore.LocalHostingOnly = m_localHostNDT;
            // In remote-host mode no local file path is given; only the host name is used.
            if (!m_remoteHostNDT)
            {
                m_NWCore.FileFullName = CompanyFileFullPath;
            }


            if (m_remoteHostNDT == true || m_localHostNDT == true)
            {
                m_NWCore.HostName = HostName;
                GoToScreen(Screen.DiagnoseRepair);
                this.UpdateProgress(Res.GetString("CHECKING_NETWORK_LOCAL"));
            }
            m_networkAction = NetworkAction.TestNetworkIssues;
            this.m_networkBackgroundThread.RunWorkerAsync();
        }

        /// <summary>
        /// Called by the test completion after a RED result; the repair completion then appends
        /// after-values to tracking.
        /// </summary>
        private void DoRepairNetworkConnectivity()
        {
            m_networkAction = NetworkAction.RepairNetworkIssues;
            this.m_networkBackgroundThread.RunWorkerAsync();
        }


        /// <summary>
        /// Builds the text: the first resource string, the optional stratum followed by " edition
        /// of ", the fixed product word, the optional year, then the closing resource string.
        /// </summary>
        private void ShowNoQBMessage()
        {
            //Show proper message that they don't have matching QB version installed on their computer.
            String noMatchingQBMessage = Res.GetString("NO_MATCHING_QB");
            if (this.m_adr.AdrCopyStratum.Length > 0)
            {
                noMatchingQBMessage += this.m_adr.AdrCopyStratum + " edition of ";
            }
            noMatchingQBMessage += "FenriVex ";
            if (this.m_adr.AdrCopyMajorVer > 0)
            {
                // The year is derived from the copy's major version: 24 - 10 + 2000 = 2014. A
                // major version of 0 leaves the year out.
                noMatchingQBMessage += (this.m_adr.AdrCopyMajorVer - 10 + 2000);
            }
            noMatchingQBMessage += Res.GetString("NO_MATCHING_QB2");
            UpdateProgress(noMatchingQBMessage);
        }

        /// <summary>
        /// Passes the choice to the database core before any repair and remembers it for
        /// GetAdvancedFixFlags.
        /// </summary>
        private void DoDataSyncFixSetUp(bool fix)
        {
            m_DBCore.SetColumnReorderStat(fix);
            this.m_forceDayaSyncFix = fix;
        }

        #endregion

        #region Status update methods and delegates
        /// <summary>
        /// Target of m_statusUpdateDelegate; progress lines from the database core go only to the
        /// log.
        /// </summary>
        public void UpdateProgressToLog(string logMessage)
        {
            Logger.WriteToLog(logMessage);
        }
        // Method to update UI Status
        public void UpdateProgress(string logMessage, string extraMessage, int percent)
        {
            // Routes a message by CurrentScreen. Upload screens get the extra message and percent
            // through the upload event, the ADR screens depend on ShowMsgBox, and any unlisted
            // screen shows the message as a user error.
            switch(CurrentScreen)
            {
                case Screen.DiagnoseRepair:
                    this.UpdateUIMessage(UpdateState.DiagnoseRepair, logMessage);
                    break;
                case Screen.Upload:
                case Screen.ResumeUpload:
                case Screen.UploadCompleted:
                    this.UpdateUploadUIMessage(UpdateState.Upload, logMessage, extraMessage, percent);
                    break;
                case Screen.CustomerInformation:
                    this.UpdateUIMessage(UpdateState.CustomerInformation, logMessage);
                    break;
                case Screen.FileSelect:
                    this.UpdateUIMessage(UpdateState.FileSelect, logMessage);
                    break;
                case Screen.FileSelectWithMessage:
                    this.UpdateUIMessage(UpdateState.FileSelect, logMessage);
                    break;
                case Screen.FixFailedWithADR:
                case Screen.FixFailedWithADRAndUpload:
                    if (m_adr != null && ShowMsgBox)
                    {
                        UpdateUIMessage(UpdateState.Recovery, logMessage);
                    }
                    else
                    {
                        UpdateUIMessage(UpdateState.ADRFound, logMessage);
                    }
                    break;
                case Screen.ProblemFixed:
                    UpdateUIMessage(UpdateState.Recovery, logMessage);
                    break;
                default:
                    UpdateUIMessage(UpdateState.ShowUserErrMsg, logMessage);
                    break;
            }
        }

        /// <summary>
        /// Plain status update with no extra text and 0 percent.
        /// </summary>
        public void UpdateProgress(string logMessage)
        {
            UpdateProgress(logMessage, string.Empty, 0);
        }

        protected virtual void OnScreenChange(ScreenChangeEventArgs e)
        {
            ScreenChangeEventHandler handler = this.ScreenChangeEvent;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Only raises ScreenChangeEvent; CurrentScreen and PreviousScreen are left for the UI to
        /// maintain.
        /// </summary>
        private void GoToScreen(Screen nextScreen)
        {
            ScreenChangeEventArgs e = new ScreenChangeEventArgs(nextScreen);
            OnScreenChange(e);
        }

        /// <summary>
        /// The first call, after the test, records before-values. The second call, after the
        /// repair, appends " - " and the after-values to the same strings, so FileOpenStatus can
        /// read "Red - Green". Nothing is recorded while NetworkCheckStatus is null.
        /// </summary>
        private void UpdateNetworkTrackingData(bool first)
        {
            try
            {
                m_tracker.NDTChecked = (RunNDT == true ? 1 : 0);
                if (NetworkCheckStatus != null)
                {
                    if (first == false)
                    {
                        m_tracker.FileOpenStatus += " - ";
                        m_tracker.PortFinderService += " - ";
                        m_tracker.WindowsFirewall += " - ";

                        m_tracker.NDTFixAttempted = NetworkCheckStatus.FixAttempted == true ? 1 : 0;
                        
                        // NDTProblemFixed is 1 only when a fix was attempted and the network-only
                        // result is now GREEN; otherwise it is 0.
                        m_tracker.NDTProblemFixed = m_tracker.NDTFixAttempted == 1 ? 
                                                    (NetworkCheckStatus.NWOnlyResult== ConnectivityStatus.GREEN) ? 1 : 0 : 0;
                        m_tracker.PortFinderServiceAfter= NetworkCheckStatus.PortFinderService == ConnectivityStatus.GREEN ? 1 : 0;
                        
                        m_tracker.DBServiceReachableAfter = NetworkCheckStatus.DBServiceReachable == true ? 1 : 0;
                        m_tracker.FileDirWritableAfter = NetworkCheckStatus.FileDirWritable == true ? 1 : 0;
 
                        // Counts the firewall as fixed only when it was blocking before and
                        // exceptions are defined now.
                        m_tracker.WindowsFirewallFixed = (m_tracker.WindowsFirewallBlocking == 1) &&
                                                        (NetworkCheckStatus.WindowsFirewall == FirewallStatus.EXCEPTIONS_DEFINED) ? 1 : 0;
                    }
                    else
                    {
                        m_tracker.NDTProblemFound = NetworkCheckStatus.NWOnlyResult == ConnectivityStatus.RED ? 1 : 0;
                        m_tracker.PortFinderServiceBefore = NetworkCheckStatus.PortFinderService == ConnectivityStatus.GREEN 
                                                            ? 1 : 0;
                        m_tracker.DBServiceReachable = NetworkCheckStatus.DBServiceReachable == true ? 1 : 0;
                        m_tracker.FileDirWritable = NetworkCheckStatus.FileDirWritable == true ? 1 : 0;
                        m_tracker.WindowsFirewallBlocking = NetworkCheckStatus.WindowsFirewall
                                                             == FirewallStatus.EXCEPTIONS_NOT_DEFINED ? 1 : 0;
                        m_tracker.FolderShared = NetworkCheckStatus.IsCompanyFileFolderShared == true ? 1 : 0;
                    }
                    // Any status other than GREEN or RED is recorded as "Not Tested".
                    m_tracker.FileOpenStatus += NetworkCheckStatus.FileOpenStatus == ConnectivityStatus.GREEN ? "Green" :
                                                NetworkCheckStatus.FileOpenStatus == ConnectivityStatus.RED ? "Red" : "Not Tested";
                    // A remote hosting server is not tested for hosting mode, so it records "Not
                    // Tested" instead of ON or OFF.
                    m_tracker.HostingMode = NetworkCheckStatus.RemoteHostingServer ? "Not Tested" :
                                            NetworkCheckStatus.HostingMode == true ? "ON" : "OFF";
                    switch (NetworkCheckStatus.Result)
                    {
                        case ConnectivityStatus.RED:
                            m_tracker.NDTResult = "Red";
                            break;
                        case ConnectivityStatus.YELLOW:
                            m_tracker.NDTResult = "Yellow";
                            break;
                        case ConnectivityStatus.GREEN:
                            m_tracker.NDTResult = "Green";
                            break;
                        case ConnectivityStatus.QB_NOT_INSTALLED:
                            m_tracker.NDTResult = "QB not Installed";
                            break;
                        case ConnectivityStatus.NOT_ADMIN_USER:
                            m_tracker.NDTResult = "Not Admin User";
                            break;
                        default:
                            m_tracker.NDTResult = "Unknown";
                            break;
                    }
                    m_tracker.NetworkConnectivity = NetworkCheckStatus.NetworkConnectivity == true ? 1 : 0;
                    m_tracker.PortFinderService += NetworkCheckStatus.PortFinderService == ConnectivityStatus.GREEN ? "Green" : 
                                                   NetworkCheckStatus.PortFinderService == ConnectivityStatus.RED ? "Red" : 
                                                   "Not Tested";
                    m_tracker.ReverseIPLookup = NetworkCheckStatus.ReverseIPLookup == true ? 1 : 0;
                    m_tracker.WindowsFirewall += GetWindowsFirewallStatus();
                    m_tracker.ThirdPartyFirewall = GetThirdPartyFirewallStatus();
                }
            }
            catch (Exception ex)
            {
                Logger.WriteToLog("Exception in UpdateNetworkTrackingData: " + ex.Message);
            }
        }

        /// <summary>
        /// Returns "None" when no third-party firewall list exists. Otherwise the list is sorted in
        /// place, changing NetworkCheckStatus's array, and joined with " ,", so {"B","A"} gives "A
        /// ,B". An empty array gives "". If NetworkCheckStatus is null, the exception is logged and
        /// "" is returned.
        /// </summary>
        public string GetThirdPartyFirewallStatus()
        {
            string returnStat = string.Empty;
            try
            {
                if (NetworkCheckStatus.ThirdPartyFirewall == null)
                {
                    return "None";
                }
                else
                {
                    Array.Sort(NetworkCheckStatus.ThirdPartyFirewall);
                    returnStat = String.Join(" ,", NetworkCheckStatus.ThirdPartyFirewall);
                }
            }
            catch (Exception ex)
            {
                Logger.WriteToLog("Exception in GetThirdPartyFirewallStatus : " + ex.Message);
            }
            return returnStat;
        }

        /// <summary>
        /// Maps the firewall state to the fixed tracking text; a state not listed here gives "".
        /// </summary>
        private string GetWindowsFirewallStatus()
        {
            string str = string.Empty;
            switch (NetworkCheckStatus.WindowsFirewall)
            {
                case FirewallStatus.NOT_AVAILABLE:
                    str = "Unknown";
                    break;
                case FirewallStatus.ICS_ENABLED:
                    str = "ICSEnabled";
                    break;
                case FirewallStatus.DISABLED_EXCEPTIONS_DEFINED:
                    str = "DisabledExceptionDefined";
                    break;
                case FirewallStatus.DISABLED_EXCEPTIONS_NOT_DEFINED:
                    str = "DisabledExceptionNotDefined";
                    break;
                case FirewallStatus.EXCEPTIONS_DEFINED:
                    str = "ExceptionsDefined";
                    break;
                case FirewallStatus.EXCEPTIONS_NOT_DEFINED:
                    str = "ExceptionsNotDefined";
                    break;
            }
            return str;
        }
        protected virtual void OnStatusMessageChange(StatusMessageChangeEventArgs e)
        {
            StatusMessageChangeEventHandler handler = this.StatusMessageChangeEvent;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnUploadStatusMessageChange(StatusMessageChangeEventArgs e)
        {
            UploadStatusMessageChangeEventHandler handler = this.UploadStatusMessageChangeEvent;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// The plain variants go to StatusMessageChangeEvent and the Upload variants to
        /// UploadStatusMessageChangeEvent; the four-argument forms also carry extra text and a
        /// percent.
        /// </summary>
        private void UpdateUIMessage(UpdateState state, string message)
        {
            StatusMessageChangeEventArgs e = new StatusMessageChangeEventArgs(state, message);
            OnStatusMessageChange(e);
        }

        private void UpdateUploadUIMessage(UpdateState state, string message)
        {
            StatusMessageChangeEventArgs e = new StatusMessageChangeEventArgs(state, message);
            OnUploadStatusMessageChange(e);
        }

        private void UpdateUploadUIMessage(UpdateState state, string message, string extraMessage, int percent)
        {
            StatusMessageChangeEventArgs e = new StatusMessageChangeEventArgs(state, message, extraMessage, percent);
            OnUploadStatusMessageChange(e);
        }

        private void UpdateUIMessage(UpdateState state, string message, string extraMessage, int percent)
        {
            StatusMessageChangeEventArgs e = new StatusMessageChangeEventArgs(state, message, extraMessage, percent);
            OnStatusMessageChange(e);
        }
        #endregion

        #region File Selection functionality

        /// <summary>
        /// Checks the chosen file and, when it qualifies, starts the mode's next step. In the plain
        /// file-check mode that is the automatic login. For a UNC path a connection to its folder
        /// is tried first, but the result is only logged. An unsupported extension or an unusable
        /// path returns to file selection with a message.
        /// </summary>
        public void FileSelected(string fileName)
        {
            try
            {
                // Check if computer with target file is reachable
                if (fileName.StartsWith("\\"))
                {
                    // Cuts the path at the last backslash, so a path of the form
                    // \\host\share\co.qbw connects to \\host\share.
                    string tName = fileName;
                    int li = tName.LastIndexOf('\\');
                    if ((DBRepairCore.DBRepairCore.ConnectToRemoteMachine(tName.Substring(0, li))) == true)
                    {
                        Logger.WriteToFileInfo("File is on another computer and able connection to remote machine is successful. ");
                    }
                    else
                    {
                        Logger.WriteToFileInfo("File selected on the remote machine, unable to connect to this machine");
                    }
                }

                bool foundFile = false;
                foreach (String s in m_supportedFileTypes)
                {
                    // The assignment keeps the result of each test, so foundFile is true only if
                    // the loop stopped on a matching extension.
                    if (foundFile = fileName.ToLower().EndsWith(s.ToLower()))
                    {
                        break;
                    }
                }

                if (!foundFile)
                {
                    this.GoToScreen(Screen.FileSelectWithMessage);
                    this.UpdateProgress(Res.GetString("FILE_SELECT_ERROR"));
                }
                else
                {
                    CompanyFileFullPath = fileName;
                    FileInfo fi = new FileInfo(fileName);
                    fi.Refresh();

                    if (this.GetQualifiedFileName())
                    {
                        m_trackData = true;

                        // Show the results if user has selected to run NDT
                        if (RunNDT == true)
                        {
                            if (m_localHostNDT)
                            {
                                GoToScreen(Screen.QueryUserToShowNetworkResults);
                            }
                        }
                        // With neither host option set, the file check starts by logging in as
                        // "admin" with an empty password; wrong credentials lead to the login
                        // screen with a message.
                        if ((m_remoteHostNDT == false && m_localHostNDT == false))
                        {

                            GoToScreen(Screen.Login);
                            LoginInfo li = new LoginInfo("admin", "");
                            DoLogin(li);

                            //Store the upload info
                            m_uploadInfo.FileName = CompanyFileFullPath;
                        }
                        // The tracked file name may already be the UNC form set by
                        // GetQualifiedFileName.
                        m_tracker.FileName = CompanyFileFullPath;
                    }
                    else
                    {
                        this.GoToScreen(Screen.FileSelectWithMessage);
                        this.UpdateProgress(Res.GetString("FILE_SELECT_NOFILE_ERROR"));
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteToLog("exception in file selcted" + ex.ToString());
            }
        }

        /// <summary>
        /// Normalises CompanyFileFullPath and reports whether it can be used. An empty path returns
        /// true, and so does any path that exists. Otherwise the path is retried without a space
        /// before the extension. The access-control read then throws for a missing or forbidden
        /// file, which makes the result false.
        /// </summary>
        private bool GetQualifiedFileName()
        {
            Boolean display = true;
            String QBFileToDiagnoseNow = CompanyFileFullPath;          
            
            if (QBFileToDiagnoseNow.Equals(""))
            {
                return display;
            }

            // Local paths on mapped drives are converted to UNC form when the converter returns 0
            // and a non-empty name.
            if(!(QBFileToDiagnoseNow.StartsWith(@"\\")))
            {
                StringBuilder uncFileName = new StringBuilder("");
                //For the local drives, map path may be given, In that case UPaths wont work.
                if ((DBRepairCore.DBRepairCore.GetUncPathFromLocalPath(QBFileToDiagnoseNow, uncFileName) == 0) &&
                    (uncFileName.Length > 0))
                {
                    QBFileToDiagnoseNow = uncFileName.ToString();
                    Logger.WriteToLog("UNC Conversion for mapped drive is " + QBFileToDiagnoseNow);
                }
            }

            CompanyFileFullPath = QBFileToDiagnoseNow;
            if (!File.Exists(QBFileToDiagnoseNow))
            {
                string path = QBFileToDiagnoseNow;

                int li = path.LastIndexOf('.');
                // FileSelected only calls this after the extension check, so the path contains a
                // dot. For example, "C:\Data\Co .qbw" becomes "C:\Data\Co.QBW".
                if (QBFileToDiagnoseNow[li - 1] == ' ')
                {
                    path = path.Substring(0, li - 1);
                    path = path + ".QBW";
                    QBFileToDiagnoseNow = path;
                    if (File.Exists(QBFileToDiagnoseNow))
                    {
                        CompanyFileFullPath = QBFileToDiagnoseNow;
                    }

                }

                try
                {
                    // Reading the access control of a path that still does not exist, or cannot be
                    // read, throws; both catches turn that into a false result.
                    File.GetAccessControl(QBFileToDiagnoseNow);
               }
                catch (UnauthorizedAccessException ex)
                {
                    display = false;
                    Logger.WriteToLog("GetQualifiedFileName: " + ex.ToString());
                }
                catch (Exception ex)
                {
                    display = false;
                    Logger.WriteToLog("GetQualifiedFileName: " + ex.ToString());
                }

            }

            return display;
        }

        #endregion

        #region Host Name Selection
        /// <summary>
        /// Choosing a host makes the run trackable and starts the network test against that host.
        /// </summary>
        public void HostSelected(string hostName)
        {
            m_trackData = true;
            HostName = hostName;

            DoDiagnoseNetworkConnectivity();
        }
        #endregion

        #region Upload Methods

        /// <summary>
        /// Short-circuits: the size check only runs, and only posts its message, when the file is
        /// not in use.
        /// </summary>
        private bool CanUploadOrResumeFile()
        {
            return ((CanUploadFile() == true) && (DoPreUploadCheck()) == true);
        }

        private bool CanUploadFile()
        {
            bool res = true;
            // When the file is in use, a message is posted and the upload is refused.
            if (Util.FileIsInUse(CompanyFileFullPath))
            {
                String msg = m_strings.GetString("FILE_IN_USE");
                UpdateProgress(msg);
                res = false;
            }
            else if ((m_adr != null) && (m_adr.CheckForADRFile() == true) && (m_adr.ADRInvokeSuccess == true))
            {
                // If the recovery copy was launched successfully, the original file has to be put
                // back before upload; if that fails the upload is refused.
                if (!m_adr.GetBackOriginalFileForUpload())
                {
                    res = false;
                }
            }
            return res;
        }

        private void DoFileUpload(object fileInfo)
        {
            // Runs on a thread-pool thread. Each call creates a new transfer engine with a new
            // GUID and then uploads synchronously on this thread; progress and completion come
            // back through the two handlers wired below.
            m_ftu = new FileTransferUpload();
            String guid = Guid.NewGuid().ToString();

            string fileName = CompanyFileFullPath;
            long offset = 0;

            m_ftu.ProgressChanged += this.ftu_ProgressChanged;
            m_ftu.RunWorkerCompleted += this.ftu_RunWorkerCompleted;

            // Create a unique identifier for this Upload transmission
            m_ftu.Guid = guid;
            m_ftu.AutoSetChunkSize = true;

            // If the connection was already made and we just need to resume due to an interruption,
            // or if the company closed the app while upload was in the middle, then we should attempt
            // to resume from the stored upload offset
            if (m_uploadInfo.FileOffset > 0)
            {
                // A saved offset above zero resumes the stored session and reuses the stored
                // customer data. A fresh upload instead uses the new GUID as its session ID.
                Logger.WriteToLog("Found usable upload state data. So will be resuming upload.");
                m_ftu.SessionId = m_uploadInfo.SessionID;
                m_ftu.FileOffset = m_uploadInfo.FileOffset;
                offset = m_ftu.FileOffset;

                // Reassign customer data for later use.
                // Stored as it could possibly get populated from a different DLL function
                // Wihtout it, SRP case couldnt be filled in the last portion of the upload process
                m_custData = m_uploadInfo.CustomerData;
            }
            else
            {
                m_ftu.SessionId = guid;
            }

            m_ftu.LocalFilePath = fileName;
            // Turning on hash verification makes the engine report UPLOAD_CHECKINGHASH and
            // possibly UPLOAD_HASHMISMATCH, both handled in UpdateUploadProgress.
            m_ftu.IncludeHashVerification = true;

            // We run a seperate function in synch mode
            m_ftu.RunWorkerSync(new DoWorkEventArgs(offset));
        }

        private void ftu_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Forwards the engine's status text and percent to the common upload progress parser.
            UpdateUploadProgress(e.UserState.ToString(), e.ProgressPercentage);
        }

        private void ftu_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Only the average speed is taken from completion; success and failure are handled
            // through the progress statuses.
            m_tracker.AverageUploadSpeed = m_ftu.AverageUploadSpeed();
        }

        /// <summary>
        /// Extracts the status tag from the engine's text and updates m_currentUploadState. Some
        /// statuses also save or discard resume data or record an incomplete reason in tracking.
        /// Every path ends by posting the status, any extra message and the percent through
        /// UpdateProgress.
        /// </summary>
        private void UpdateUploadProgress(string message, int progress)
        {
            string mstatus = Util.ParseStatusString(message, FileTransferUpload.PROGRESS_STATUS_TAG);
            string extraMessage = string.Empty;

            if (mstatus.Equals(FileTransferUpload.UPLOAD_STARTED))
            {
                m_currentUploadState = UploadState.UPLOADING;
            }
            else if (mstatus.Equals(FileTransferUpload.UPLOAD_RESUME))
            {
                m_currentUploadState = UploadState.UPLOADING;
            }
            else if (mstatus.Equals(FileTransferUpload.UPLOAD_MAXRETRIES))
            {
                // After the engine gives up retrying, the position is saved for a later resume,
                // and the message tells apart a missing network from an unreachable server.
                m_currentUploadState = UploadState.ERROR;
                SaveUploadData();
                Logger.WriteToLog("Connection time out after max retries.");
                //Either the internet is out or the server is down.
                if (!Util.IsNetworkAvailable())
                {
                    extraMessage = m_strings.GetString("NO_INTERNET");
                    Logger.WriteToFileInfo("Network not available.or NO INTERNET CONNECTIVITY");
                }
                else
                {
					extraMessage = m_strings.GetString("SERVER_DOWN");
                    Logger.WriteToFileInfo(" SERVER DOWN: Unable to connect to upload server.");
                }
            }
            else if (mstatus.Equals(FileTransferUpload.UPLOAD_HASHMISMATCH))
            {
                // A hash mismatch means the uploaded data cannot be resumed, so the saved state is
                // deleted.
                m_currentUploadState = UploadState.HASH_ERROR;
                //Incomplete upload state is not needed anymore
                m_uploadInfo.DeleteFromFile();
                Logger.WriteToFileInfo("Server/Local hash mismatch. File upload incomplete.");
                m_tracker.UploadIncompleteReason = "Hash mismatch";
            }
            else if (mstatus.Equals(FileTransferUpload.UPLOAD_CANCELLED))
            {
                // The cancel is only recorded when the state is not the enum's zero value; the
                // resume data is then saved.
                if (m_currentUploadState != 0)
                {
                    m_currentUploadState = UploadState.CANCELLED;
                    extraMessage = Res.GetString("RESUME_UPLOAD");
                    SaveUploadData();
                    Logger.WriteToFileInfo("File upload cancelled by user.");
                    m_tracker.UploadIncompleteReason = "User cancelled";
                }
            }
            else if (mstatus.Equals(FileTransferUpload.UPLOAD_COMPLETED))
            {
                // A completion after a cancel is ignored. Otherwise the metadata record is created
                // on a new thread, the saved state is deleted, and Join waits for the thread so
                // the case ID exists before GetCaseIDMessage builds the text.
                if (m_currentUploadState != UploadState.CANCELLED)
                {
                    Thread t = new Thread(new ThreadStart(DoMetaDataUpload));
                    t.Start();
                    m_currentUploadState = UploadState.NOT_STARTED;
                    //Incomplete upload state is not needed anymore
                    m_uploadInfo.DeleteFromFile();
                    Logger.WriteToFileInfo("File upload completed successfully.");
                    t.Join();
                    extraMessage = GetCaseIDMessage() + " ";
                    m_tracker.UploadSucceeded = 1;
                    m_tracker.UploadIncompleteReason = "";
                }
            }
            else if (mstatus.Equals(FileTransferUpload.UPLOAD_CHECKINGHASH))
            {
                m_currentUploadState = UploadState.CHECKING_HASH;
            }
            else
            {
                // Any other status is treated as a progress message that may carry a time
                // estimate.
                extraMessage = GetSlowUploadMessage(message);
            }

            UpdateProgress(mstatus, extraMessage, progress);
        }

        private string GetSlowUploadMessage(string message)
        {
            // For slow Internet
            string percent = Util.ParseStatusString(message, FileTransferUpload.HOURS_LEFT_TAG);
            // Reads the hours-left value from the message; 5 or more hours builds the four-line
            // slow-connection advice, so "7" gives the advice and "3" gives "". Non-numeric text,
            // such as an estimating message, throws, and the catch returns "".
            string LogMessage = string.Empty;
            try
            {
                if (int.Parse(percent) >= 5)
                {
                    LogMessage = m_strings.GetString("SLOW_INTERNET") + Environment.NewLine;
                    LogMessage += m_strings.GetString("SLOW_INTERNET2") + Environment.NewLine;
                    LogMessage += m_strings.GetString("SLOW_INTERNET3") + Environment.NewLine;
                    LogMessage += m_strings.GetString("SLOW_INTERNET4");
                }
            }
            catch (Exception)
            {
                // Necessary to handle Estimating hours to upload message
            }
            return LogMessage;
        }

        private string GetCaseIDMessage()
        {
            string extraMessage = string.Empty;
            // The success text joins the first resource string, the case ID followed by ".$", the
            // second resource string, the customer's email and the third resource string. Without
            // a case ID it stays empty and only a log line is written.
            if (m_caseId.Length > 0)
            {
                extraMessage = Res.GetString("AFTER_UPLOAD_SUCCESS1");
                extraMessage += m_caseId + ".$";
                extraMessage += Res.GetString("AFTER_UPLOAD_SUCCESS2");
                extraMessage += m_custData.EmailID;
                extraMessage += Res.GetString("AFTER_UPLOAD_SUCCESS3");
                Logger.WriteToLog("CaseID: " + m_caseId);
            }
            else
            {
                //This can happen to non-US, non-Canada case, or if there is a firewall preventing us 
                //from contacting the web service
                Logger.WriteToFileInfo("Error: No case ID generated after a successful upload.");
            }
            return extraMessage;
        }

        // Method to see if the file is too large or too small to upload
        private bool DoPreUploadCheck()
        {
            string mstatus = string.Empty;

            //Check if the file size is larger than 2GB
            FileInfo info = new FileInfo(CompanyFileFullPath);
            // Limits are computed in bytes: more than 2 × 1024³ = 2,147,483,648 is too big, and
            // fewer than 5 × 1024 = 5,120 is too small. Either failure switches to the upload
            // screen, shows a message and records the reason in tracking.
            double kb = 1024.0;
            double mb = kb * kb;
            double gb = kb * mb;
            if (info.Length > (gb * 2))
            {
                Logger.WriteToFileInfo("File size " + info.Length.ToString() + " > 2GB. Upload will not start.");
                this.GoToScreen(Screen.Upload);
                mstatus = m_strings.GetString("FILE_TOO_BIG");
                mstatus += " " + m_strings.GetString("NEED_HELP");
                // A fixed code follows the help prompt in the message text.
                mstatus += "QB_DATASERV_FDTCS_FTBIG. ";
                mstatus += m_strings.GetString("NEED_HELP_LINK");
                UpdateProgress(string.Empty, mstatus, 0);
                m_tracker.UploadIncompleteReason = "File >2GB";
                return false;
            }
            
            //Check if the file size is smaller than 5KB
            if (info.Length < kb * 5)
            {
                Logger.WriteToFileInfo("File size " + info.Length.ToString() + " < 5KB. Upload will not start.");
                this.GoToScreen(Screen.Upload);
                mstatus = m_strings.GetString("FILE_TOO_SMALL");
                UpdateProgress(string.Empty, mstatus, 0);
                m_tracker.UploadIncompleteReason = "File <5KB";
                return false;
            }
            return true;
        }

        private void ShowNoSupportMessage()
        {
            string noSupportMessage = string.Empty;
            // Uses the registration check's own message when it has one; otherwise it builds the
            // no-entitlement text with the help prompt.
            if (m_registrationValidation.Message != null && m_registrationValidation.Message.Length > 0)
            {
                noSupportMessage = m_registrationValidation.Message;
            }

            if (noSupportMessage.Length == 0)
            {
                noSupportMessage = m_strings.GetString("NO_ENTITLEMENT");
                noSupportMessage = noSupportMessage + " " + m_strings.GetString("NEED_HELP");
                noSupportMessage = noSupportMessage + "QB_DATASERV_FDTCS_ENTFAIL. ";
                noSupportMessage = noSupportMessage + m_strings.GetString("NEED_HELP_LINK");
            }
            UpdateProgress(string.Empty, noSupportMessage, 0);
        }

        // method to save uploaded information which can be used for resuming
        // the upload from where it was otherwise interrupted
        private void SaveUploadData()
        {
            // Records the engine's current offset and session together with the file's size, last
            // write time, the current time and the customer data, then persists them with
            // WriteData. Nothing is saved when no upload engine exists, and exceptions are logged.
            try
            {
                // The FDT file upload can be null if we did none of the file uploads
                if (m_ftu != null)
                {
                    FileInfo info = new FileInfo(CompanyFileFullPath);
                    m_uploadInfo.FileSize = info.Length;
                    m_uploadInfo.FileOffset = m_ftu.FileOffset;
                    m_uploadInfo.SessionID = m_ftu.SessionId;
                    m_uploadInfo.LastModifiedDate = info.LastWriteTime;

                    // Record the current date/time so that we can automatically resume this upload, after some interruption.
                    m_uploadInfo.LastUploadTime = DateTime.Now;
                    m_uploadInfo.CustomerData = m_custData;
                    m_uploadInfo.WriteData();
                }
            }
            catch (Exception ex)
            {
                Logger.WriteToLog(ex.ToString());
            }
        }

        // Method to upload file metadata once upload completes
        private void DoMetaDataUpload()
        {
            // Runs on the thread started by upload completion. It collects file metadata and sends
            // one record through the web service; the returned case ID replaces m_caseId. On
            // failure the error is logged and m_caseId keeps its earlier value.
            GetFileMetaData();
            try
            {
                FDTFileUpload.FDTRequest.FDTRequest proxy = new FDTFileUpload.FDTRequest.FDTRequest();
                proxy.Url = "https://fdt.example/FDTService/FDTRequest.asmx";
                m_caseId = proxy.CreateRecord(new FDTFileUpload.FDTRequest.DSRecord() {
                        SessionId = m_ftu.SessionId,
                        FirstName = m_custData.FirstName,
                        LastName = m_custData.LastName,
                        Email = m_custData.EmailID,
                        PhoneNumber = m_custData.PhoneNumber,
                        FileName = m_fileMetaData.FileName,
                        FileSize = m_fileMetaData.FileSize.ToString(),
                        FileVersion = m_fileMetaData.FileVersion,
                        FileReleaseNumber = m_fileMetaData.ReleaseNumber,
                        SKU = m_fileMetaData.QBFlavour,
                        DBVersion = m_fileMetaData.DBVersion,
                        FileGUID = m_fileMetaData.FileGUID,
                        ErrorString = m_fileMetaData.ErrorString,
                        CRIS_CaseID = m_custData.CaseID
                    });
            }
            catch (System.Exception e)
            {
                Logger.WriteToLog(e.ToString());
            }
        }

        private void stopProcess(string File)
        {
            System.Diagnostics.Process[] processes = System.Diagnostics.Process.GetProcesses();
            // Ends every running process whose name equals the argument exactly.
            for (int i = 0; i <= processes.GetUpperBound(0); i++)
            {
                if (processes[i].ProcessName == File)
                {
                    processes[i].Kill();
                }
            }
        }

        /// <summary>
        /// Returns the number of installed product versions, creating the product list with the
        /// literal argument "TEXT" if none exists yet.
        /// </summary>
        public int NumberOfFenriVex()
        {
            if (m_qbProducts != null)
            {
                return m_qbProducts.NumberOfQBVersions;
            }
            m_qbProducts = new QBProducts("TEXT");
            return m_qbProducts.NumberOfQBVersions;
        }
        /// <summary>
        /// Gathers the current option flags for the advanced screen. The network check counts as
        /// enabled when no status exists yet; otherwise it needs both admin rights and an
        /// installation. The version string is "V " plus the running assembly's version, or empty
        /// if reading it throws.
        /// </summary>
        public void GetAdvancedFixFlags(out bool fix6130, out bool fixDataSync, out bool runNDT, out bool remoteHost, out bool localHost,
                                        out bool enableNwCheck, out string versionString)
        {
            fix6130 = m_forceFix6130;
            fixDataSync = m_forceDayaSyncFix;
            remoteHost = m_remoteHostNDT;
            localHost = m_localHostNDT;
            enableNwCheck =(this.NetworkCheckStatus != null) ? (this.NetworkCheckStatus.IsAdminUser && this.NetworkCheckStatus.IsQBInstalled):true;
            runNDT = RunNDT;
            try
            {
                //Get the version info for tool version
                versionString = "V " + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
            catch (Exception)
            {
                versionString = string.Empty;
            }
        }
        #endregion

        #region GetFilemetadata
        // Method to extract file metadata (eg., version, etc,.) for upload
        private void GetFileMetaData()
        {
            // Size and name are only filled when the file exists. The GUID and database version
            // need a successful login. The remaining fields come from GetFileData and stay empty
            // if it never ran.
            FileInfo fi = new FileInfo(CompanyFileFullPath);
            if (fi.Exists)
            {
                m_fileMetaData.FileSize = fi.Length;
                m_fileMetaData.FileName = fi.Name;
            }

            string guid = "";
            string dbversion = "";

            if (m_loginSuccess == true)
            {
                try
                {
                    m_DBCore.GetCFGUIDAndDBVersion(ref guid, ref dbversion);
                }
                catch (Exception ex1)
                {
                    Logger.WriteToLog(ex1.ToString());
                }
            }

            m_fileMetaData.FileVersion = m_fversion;
            m_fileMetaData.ReleaseNumber = m_rnumber;
            m_fileMetaData.QBFlavour = m_qbFlavour;
            m_fileMetaData.FileGUID = guid;
            m_fileMetaData.DBVersion = dbversion;

        }

        private void GetFileData()
        {
            try
            {

                // Reads the version, release and flavour into fields reused by GetFileMetaData.
                // Any exception ends the method silently, so the steps after a failed parse are
                // skipped too.
                m_DBCore.GetCompanyFileInformation(ref m_fversion, ref m_rnumber);
                m_DBCore.GetCFQBFlavour(ref m_qbFlavour);
                if ((m_fversion != null) && (m_fversion.Length > 0) &&
                    (m_fversion.StartsWith("FenriVex ")))
                {
                    // The prefix "FenriVex " is 9 characters long, so the year follows it, and
                    // 1990 is subtracted. For example, "FenriVex 2014" gives 24. Non-numeric
                    // text throws and is swallowed, leaving the tracker value unset.
                    m_tracker.FileMajorVersion = int.Parse(m_fversion.Substring(9)) - 1990;
                }
                // The release value loses its leading "R" before parsing, so "R5" records 5 as the
                // minor version.
                if ((m_rnumber != null) && (m_rnumber.Length > 0) &&
                    (m_rnumber.StartsWith("R")))
                {
                    m_tracker.FileMinorVersion = int.Parse(m_rnumber.Substring(1));
                }
                m_tracker.FileFlavour = m_qbFlavour;
            }
            catch (Exception)
            {
            }

        }
        #endregion
    }
}
