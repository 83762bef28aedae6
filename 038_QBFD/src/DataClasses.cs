using System;
using System.Windows;


using QBFD;

// using QBFDLocalRepairCore;  (an absent library of which nothing here is used)



using Utils = Utilities;


using System.Windows.Forms;

namespace QBFD
{
    /// <summary>
    /// Members take consecutive values from 0, so inserting one renumbers every member after it.
    /// </summary>
    public enum Options
    {
        FILE_AND_NETWORK_CHECK = 0,
        FILE_CHECK_ONLY, 
        NETWORK_CHECK_ONLY,
        HOSTING_CHECK
    }

    // An older version of NetworkRepairCore's ConnectivityStatus, FirewallStatus and NetworkConnectivityStatus:
    // the built copy is NetworkRepairCore/src/NetworkConnectivityStatus.cs, which Controller and ShowWizard use.
#if OLD_NETWORK_STATUS_TYPES
    /// <summary>
    /// Green, Red and Yellow are ratings. NotAdminUser and QBNotInstalled are reasons no rating was
    /// made. The numeric values are not a severity order, so compare members only for equality.
    /// </summary>
    public enum ConnectivityStatus { Green =0, Red, Yellow, NotAdminUser, QBNotInstalled }

    public enum FirewallStatus { Unknown = 0, ICSEnabled, Disabled, ExceptionsDefined, ExceptionsNotDefined };

    /// <summary>
    /// Results of the individual network checks, which Result combines into one rating.
    /// </summary>
    public class NetworkConnectivityStatus
    {
        /// <summary>
        /// Yellow for the two three-state checks counts as neither Red nor Green until a test sets
        /// them. IsAdminUser and IsQBInstalled start true, so Result skips the checks only when a
        /// caller sets them false. Left at these defaults, NetworkConnectivity is false and Result
        /// is Red.
        /// </summary>
        public NetworkConnectivityStatus()
        {
            this.RemoteHostingServer = false;
            this.LocalHostingOnly = false;
            this.HostingMode = false;
            this.NetworkConnectivity = false;
            this.ReverseIPLookup = false;
            this.PortFinderService = ConnectivityStatus.Yellow;
            this.DBServiceReachable = false;
            this.FileOpenStatus = ConnectivityStatus.Yellow;
            this.FileDirWritable = false;
            

            this.WindowsFirewall = FirewallStatus.Unknown;
            // Null means no third-party firewall was reported. Any array, even an empty one, keeps
            // Result from reaching Green.
            this.ThirdPartyFirewall = null;
            
            
            this.IsAdminUser = true;
            this.IsQBInstalled = true;
            this.IsCompanyFileFolderShared = false;
            this.Fixed = false;
            this.FixAttempted = false;
        }

        public bool HostingMode { get; set; }
        public bool NetworkConnectivity { get; set; }
        public FirewallStatus WindowsFirewall { get; set; }
        public string[] ThirdPartyFirewall { get; set; }
        public bool ReverseIPLookup { get; set; }
        public ConnectivityStatus PortFinderService { get; set; }
        public bool DBServiceReachable { get; set; }
        public ConnectivityStatus FileOpenStatus { get; set; }
        public bool FileDirWritable { get; set; }
        public bool RemoteHostingServer { get; set; }
        public bool LocalHostingOnly { get; set; }

        public bool IsAdminUser { get; set; }
        public bool IsQBInstalled { get; set; }

        public bool IsCompanyFileFolderShared { get; set; }

        public bool FixAttempted { get; set; }
        public bool Fixed { get; set; }

        /// <summary>
        /// The admin and install checks come first and override every test result. After them, any
        /// hard failure gives Red. Green needs every test passed and no third-party firewall.
        /// Anything else is Yellow.
        /// </summary>
        public ConnectivityStatus Result
        {
            get
            {

                if (!IsAdminUser)
                {
                    return ConnectivityStatus.NotAdminUser;   
                }

                if (!IsQBInstalled)
                {
                    return ConnectivityStatus.QBNotInstalled;
                }

                // A remote hosting server is rated without HostingMode, IsCompanyFileFolderShared
                // or FileOpenStatus.
                if (this.RemoteHostingServer)
                {
                    if ( !this.NetworkConnectivity
                        || this.WindowsFirewall == FirewallStatus.ICSEnabled || this.WindowsFirewall == FirewallStatus.ExceptionsNotDefined
                        || !this.ReverseIPLookup || this.PortFinderService == ConnectivityStatus.Red || !this.DBServiceReachable
                        )
                    {
                        return ConnectivityStatus.Red;
                    }
                    else
                        if (this.NetworkConnectivity)
                        {
                            if (this.WindowsFirewall == FirewallStatus.Disabled || this.WindowsFirewall == FirewallStatus.ExceptionsDefined)
                            {

                                if (this.ReverseIPLookup && this.PortFinderService == ConnectivityStatus.Green
                                 && this.DBServiceReachable && this.ThirdPartyFirewall == null)
                                {
                                    return ConnectivityStatus.Green;
                                }
                            }
                        }
                    return ConnectivityStatus.Yellow;
                }
                else //non-hosting server
                {

                    // Any other machine must also have hosting on and the company file folder
                    // shared, and a Red file open test makes it Red.
                    if (!this.NetworkConnectivity || !this.HostingMode || !this.IsCompanyFileFolderShared
                        || this.WindowsFirewall == FirewallStatus.ICSEnabled || this.WindowsFirewall == FirewallStatus.ExceptionsNotDefined
                        || !this.ReverseIPLookup || this.PortFinderService == ConnectivityStatus.Red || !this.DBServiceReachable
                        || this.FileOpenStatus == ConnectivityStatus.Red)
                    {
                        return ConnectivityStatus.Red;
                    }

                    // Yellow here comes from an Unknown firewall, a port finder or file open
                    // status that is not Green, or a third-party firewall list.
                    if (this.HostingMode && this.NetworkConnectivity)
                    {
                        if (this.WindowsFirewall == FirewallStatus.Disabled || this.WindowsFirewall == FirewallStatus.ExceptionsDefined)
                        {
                            if (this.ReverseIPLookup && this.PortFinderService == ConnectivityStatus.Green &&
                                this.DBServiceReachable && this.FileOpenStatus == ConnectivityStatus.Green && this.ThirdPartyFirewall == null
                                &&this.IsCompanyFileFolderShared)
                            {
                                return ConnectivityStatus.Green;
                            }
                        }
                    }
                    
                    return ConnectivityStatus.Yellow;

                }
                
            }
        }
    }

#endif

    /// <summary>
    /// Shared state passed to each wizard screen. The upload page also uses it as its DataContext
    /// and reads it back from there.
    /// </summary>
    public class WizardData
    {
        
        private string _ADRTimeStamp2Label;
        private string _FileNameSelected;
        private Options _eOptionSelected;
        private bool _Fix6130Error;
        private bool _FixDataSyncError;
        private string _StatusBarText;
        private string _DiagnosisStatusMsg;
        

        private string _installPath;
        private int _Option;
        private string _hostname;
   
        private bool _TrakingOptionOn;

        private bool _IsShareFolderSel;


         public Controller m_controller;
 

        public MainFileDrWnd mainWnd;


        /// <summary>
        /// Only the reference is kept. The upload page subscribes to this controller's events in
        /// its constructor, so this must be set before that page is built.
        /// </summary>
        public void wizController(ref Controller val)
        {
            m_controller = val;
        }

       
        
        private bool _WantToDoNetworkCheck;

        public Form1 frm1;

        public int handleToWnd;

        private bool _ServerMode;

        public bool ServerMode
        {
            get { return _ServerMode; }
            set { _ServerMode = value; }
        }

        /// <summary>
        /// Set when the consent screen replaces its form's content with the main window.
        /// </summary>
        public void SetMainWnd(MainFileDrWnd val)
        {
            mainWnd = val;

        }

        public string ADRTimeStamp2Label
        {
            get { return _ADRTimeStamp2Label; }
            set { _ADRTimeStamp2Label = value; }
        }

        public bool WantToDoNetworkCheck
        {
            get { return _WantToDoNetworkCheck; }
            set { _WantToDoNetworkCheck = value; }
        }

        

        public bool IsShareFolderSel
        {
            get { return _IsShareFolderSel; }
            set { _IsShareFolderSel = value; }
        }

        /// <summary>
        /// Copied from the consent check box when Start is clicked.
        /// </summary>
        public bool TrackingOptionOn
        {
            get { return _TrakingOptionOn; }
            set { _TrakingOptionOn = value; }
        }
       
        /// <summary>
        /// This int is stored apart from eOptionSelected, and setting one never changes the other.
        /// </summary>
        public  int  Option
        {
            get { return _Option;  }
            set { _Option = value;  }
        }
       
        public string Hostname
        {
            get { return _hostname; }
            set { _hostname = value; }
        }
        public string QBInstallPath
        {
            get { return _installPath; }
            set { _installPath = value; }
        }

        public string diagStatusMsg
        {
            get { return _DiagnosisStatusMsg; }
            set { _DiagnosisStatusMsg = value; }
        }
        
        public string StatusBarText
        {
            get { return _StatusBarText; }
            set {  _StatusBarText=value; }
        
        }

        public string FileNameSelected
        {
            get { return _FileNameSelected; }
            set { _FileNameSelected = value; }
        }
        
        public Options eOptionSelected
        {
            get { return _eOptionSelected; }
            set { _eOptionSelected = value; }
        }

        public bool Fix6130Error
        {
            get { return _Fix6130Error; }
            set { _Fix6130Error = value; }
        }

        public bool FixDataSyncError
        {
            get { return _FixDataSyncError; }
            set { _FixDataSyncError = value; }
        }
        
    }

    public enum WizardResult
    {
        /// <summary>
        /// The wizard finished normally (user navigated to end).
        /// </summary>
        Finished = 0,

        /// <summary>
        /// The user canceled the wizard.
        /// </summary>
        Canceled = 1
    };

    /// <summary>
    /// Both values are fixed at construction and read-only afterwards.
    /// </summary>
    public class WizardReturnEventArgs
    {
        private WizardResult result;
        private Object data;

        public WizardReturnEventArgs(WizardResult result, Object data)
        {
            this.result = result;
            this.data = data;
        }

        public WizardResult Result
        {
            get { return result; }
        }

        public Object Data
        {
            get { return data; }
        }
    }

    public class WizardStatus
    {
        private string _m_statusText;


        public WizardStatus(string status)
        {
            this._m_statusText = status;


            
        }

        public string m_statusText
        {
            get { return _m_statusText; }
            set { _m_statusText = value; }
        }
    }

    public class WizardEvent
    {
        public WizardEvent()
        {
        }
    }
    
}
