// Stands in for the Doc Center screens (DocCenterUI) (namespace DocCenterUI.ViewModel): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives. The data the host sets and reads through the bridge (documents, recommendations,
// the common state) keeps its values; the view models raise the events the bridge's event classes subscribe to.
using System;
using System.Collections.Generic;
using System.Windows;
using DocCenterUI.Commands;

namespace DocCenterUI.ViewModel
{
    /// <summary>
    /// State shared by every Doc Center window (full, mini, attach dialog): the host's switches and
    /// the progress texts of a document migration. Counts and percentages are kept as text.
    /// </summary>
    public class DocCenterCommonState
    {
        private static DocCenterCommonState _instance;

        public static DocCenterCommonState Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new DocCenterCommonState();
                }
                return _instance;
            }
        }

        public bool IsRecommendationEnabled { get; set; }
        public bool IsDocManActive { get; set; }
        public bool ShowOnlineAddAndScan { get; set; }
        public bool IsFilesMissingEnabled { get; set; }
        public string ShowWindow { get; set; }
        public string IsSignInVisible { get; set; }
        public string MigrationStatusBarText { get; set; }
        public string MigrationCurrentFile { get; set; }
        public string MigrationProgressTotalFileCount { get; set; }
        public string MigrationFilesFailedCount { get; set; }
        public string MigrationProgressPercentageBytes { get; set; }

        /// <summary>Drops what the host set, for the next company file or session.</summary>
        public void CleanUp()
        {
            IsRecommendationEnabled = false;
            IsDocManActive = false;
            ShowOnlineAddAndScan = false;
            IsFilesMissingEnabled = false;
            ShowWindow = null;
            IsSignInVisible = null;
            MigrationStatusBarText = null;
            MigrationCurrentFile = null;
            MigrationProgressTotalFileCount = null;
            MigrationFilesFailedCount = null;
            MigrationProgressPercentageBytes = null;
        }
    }

    /// <summary>One document of the Doc Center, as the host describes it.</summary>
    public class DocItem
    {
        public string ID { get; set; }
        public string UpdateID { get; set; }
        public string IPPRecordID { get; set; }
        public string Name { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string FileName { get; set; }
        public string FileLink { get; set; }
        public string AddedBy { get; set; }
        public string Size { get; set; }
        public long SizeNumeric { get; set; }
        public string Keywords { get; set; }
        public string Comments { get; set; }
        public string DateAttachedInSeconds { get; set; }
        public bool IsChecked { get; set; }
        public bool IsAttached { get; set; }
        public bool IsLocallyAttached { get; set; }
        public string AttachedTo { get; set; }
        public short EntityKind { get; set; }
        public short EntityType { get; set; }
        public long EntityIdent { get; set; }
    }

    /// <summary>
    /// A recommendation card of the Doc Center: header, the R* texts of the recommendation and the
    /// A* texts of the follow-up action, as the host fills them.
    /// </summary>
    public class DocRecommendation
    {
        public string HeaderTitle { get; set; }
        public string HeaderSubTitle { get; set; }
        public string RTitle { get; set; }
        public string RTitleAction { get; set; }
        public string RSuggestion { get; set; }
        public string RUsageInterpretation { get; set; }
        public string RUsageInterpretation_Visibility { get; set; }
        public string RUsageInterpretation_Height { get; set; }
        public string RUsageStatistics_OD { get; set; }
        public string RUsageStatistics_SD { get; set; }
        public string RBulletText1 { get; set; }
        public string RBulletText2 { get; set; }
        public string RBulletText3 { get; set; }
        public string RAction { get; set; }
        public string RButtonText { get; set; }
        public string RButtonLabelText { get; set; }
        public string ATitle { get; set; }
        public string ATitleAction { get; set; }
        public string ABulletText1 { get; set; }
        public string ABulletText2 { get; set; }
        public string ABulletText3 { get; set; }
        public string AAction { get; set; }
        public string AButtonText { get; set; }
        public string AButtonLabelText { get; set; }
    }

    /// <summary>The attach-document dialog opened from a transaction or list entry.</summary>
    public class AttachDialogViewModel
    {
        private static AttachDialogViewModel _instance;

        public static AttachDialogViewModel Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new AttachDialogViewModel();
                }
                return _instance;
            }
        }

        /// <summary>The dialog wants its documents from the host.</summary>
        public event RoutedEventHandler LoadDataExecuted;
        /// <summary>A button of the dialog was used; the args name the command and the documents it acts on.</summary>
        public event EventHandler<DocCenterCommandEventArgs> UICommandExecuted;

        public bool PermissionToAddDocs { get; set; }

        /// <summary>The help page id of the dialog, answered to the host's HAP-id message.</summary>
        public string HapID { get; set; }

        public string GetHapID()
        {
            return HapID;
        }
    }

    /// <summary>The full Doc Center window.</summary>
    public class DocCenterViewModel
    {
        private static DocCenterViewModel _instance;

        public static DocCenterViewModel Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new DocCenterViewModel();
                }
                return _instance;
            }
        }

        /// <summary>The window wants its documents from the host.</summary>
        public event RoutedEventHandler DocCenterLoadDataExecuted;
        /// <summary>A toolbar/window command was used (no documents, or the selected ones).</summary>
        public event EventHandler<DocCenterCommandEventArgs> DocCenterUICommandExecuted;
        /// <summary>A command on one or more documents was used; the args carry them.</summary>
        public event EventHandler<DocCenterCommandEventArgs> DocItemCommandExecuted;

        /// <summary>Which first-use tips the bar shows, as the host stored it.</summary>
        public string FTUBarTipsState { get; set; }

        /// <summary>The help page id of the window, answered to the host's HAP-id message.</summary>
        public string HapID { get; set; }

        public string GetHapID()
        {
            return HapID;
        }
    }

    /// <summary>The small Doc Center panel shown beside a form.</summary>
    public class MiniDocCenterViewModel
    {
        private static MiniDocCenterViewModel _instance;

        public static MiniDocCenterViewModel Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new MiniDocCenterViewModel();
                }
                return _instance;
            }
        }

        /// <summary>The panel wants its documents from the host.</summary>
        public event RoutedEventHandler LoadDataExecuted;
        /// <summary>A button of the panel was used; the args name the command and the documents it acts on.</summary>
        public event EventHandler<DocCenterCommandEventArgs> UICommandExecuted;
    }
}
