/*
 * Declares the shared vocabulary for the wizard: enums naming background jobs, network checks and
 * repairs, screens, status update kinds, upload states and user actions, plus the delegate
 * signatures for its events. Each enum starts at 0 and numbers the rest consecutively, so a
 * default field holds the first member (None, NONE or DiagnoseRepair).
 */
namespace QBFD
{
    public enum BackgroundAction
    {
        NONE = 0,
        LOGIN,
        DIAGNOSE,
        REPAIR,
        REPAIRLOGIN,
        BACKUP
    }

    public enum NetworkAction
    {
        None = 0,
        FolderPermissionsCheck,
        QBServicesCheck,
        NDFileCheck,
        HostingCheck,
        WindowsFirewallCheck,
        ThirdPartyFirewallCheck,
        FolderPermissionsRepair,
        QBServicesRepair,
        NDFileRepair,
        WindowsFirewallRepair,
        TestNetworkIssues,
        RepairNetworkIssues
    }

    /// <summary>
    /// The upload page hides its progress bar whenever the controller's CurrentScreen equals
    /// ResumeUpload, even mid-upload.
    /// </summary>
    public enum Screen
    {
        None = 0,
        FileSelect,
        FileSelectWithMessage,
        Login,
        LoginWithMessage,
        DiagnoseRepair,
        NoProblem,
        FixFailed,
        FixFailedWithUpload,
        FixFailedWithADR,
        FixFailedWithADRAndUpload,
        ProblemFixed,
        CustomerInformation,
        Upload,
        ResumeUpload,
        UploadCompleted,
        Advanced,
        HostingServer,
        HostingServerWithErrMsg,
        NDTOnlyResult,
        NetworkCheckRepair,
        MissingListFixFailDataSyncErr,
        MissingListFixFailRebuildErr,
        MissingListFixFailRebuildErrUpload,
        QueryUserToShowNetworkResults,
        QueryUserToShowNetworkResultsErr,
        NDTResultsSuccess,
        SharingFolders
    }

    /// <summary>
    /// The upload page acts only on Upload; it ignores every other state.
    /// </summary>
    public enum UpdateState
    {
        DiagnoseRepair = 0,
        Upload,
        CustomerInformation,
        FileSelect,
        ADRFound,
        Recovery,
        ShowUserErrMsg
    }

    /// <summary>
    /// Inserting a member renumbers every member after it, so anything that stores these as numbers
    /// would change meaning.
    /// </summary>
    public enum UploadState
    {
        NOT_STARTED = 0,
        UPLOADING,
        CANCELLED,
        ERROR,
        CHECKING_HASH,
        HASH_ERROR,
        COMPLETE
    }

    /// <summary>
    /// The upload page sends CancelFileUpload and ResumeUpload through the controller's
    /// NotifyUserAction.
    /// </summary>
    public enum UserAction
    {
        None = 0,
        Cancel,
        Login,
        Diagnose,
        AcceptFixed,
        UseADR,
        UploadFile,
        UploadCustInfo,
        CancelFileUpload,
        ResumeUpload,
        Close,
        ForceFix6130,
        ForceFixDataSync,
        ViewLog,
        UploadLog,
        SendFeedBack,
        ViewBackupFolder,
        AdvancedFix,
        NeedSupport,
        RunNDT,
        LocalHostNDT,
        RemoteHostNDT,
        NetworkCheckResult,
        FixAdvNetworkSharingOptions,
        ShareCompanyFileFolder,
        ShowDataSycDisableLink,
        ShowFileDiagnosisResult,
        CheckIfFolderShared,
        DoNetworkDiagnosis,
        ViewReadMeFile,
        AdvSettingsOption1
    }

    public delegate void BringApplicationToFrontEventHandler();

    public delegate void CloseAppEventHandler();

    public delegate void ScreenChangeEventHandler(object o, ScreenChangeEventArgs e);

    public delegate void ShowTheScreen(Screen nextscr);

    public delegate void StatusMessageChangeEventHandler(object o, StatusMessageChangeEventArgs e);

    /// <summary>
    /// When Dispatcher.Invoke calls a method of this shape, its object array binds by position:
    /// message, percent, extraMessage. The upload page, for example, shows its bar for percent 1 to
    /// 99 and hides it at 0 or 100.
    /// </summary>
    public delegate void UploadStatusDelegate(string message, int percent, string extraMessage);

    /// <summary>
    /// The upload page reads State, Message, ProgressPercent and ExtraMessage from these arguments.
    /// </summary>
    public delegate void UploadStatusMessageChangeEventHandler(object o, StatusMessageChangeEventArgs e);

    public delegate void WizardEventHandler(object sender, WizardEvent e);

    public delegate void WizardReturnEventHandler(object sender, WizardReturnEventArgs e);

    public delegate void WizardStatusEventHandler(object sender, WizardStatus e);

    public delegate void updateTrackingTable();
}
