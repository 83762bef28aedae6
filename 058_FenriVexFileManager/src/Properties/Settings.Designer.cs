namespace FenriVexFileManager.Properties
{
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "12.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {

        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IsNewUser
        {
            get
            {
                return ((bool)(this["IsNewUser"]));
            }
            set
            {
                this["IsNewUser"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool SkipWelcomeScreen
        {
            get
            {
                return ((bool)(this["SkipWelcomeScreen"]));
            }
            set
            {
                this["SkipWelcomeScreen"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool UsePasswordVault {
            get {
                return ((bool)(this["UsePasswordVault"]));
            }
            set {
                this["UsePasswordVault"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowNotes {
            get {
                return ((bool)(this["ShowNotes"]));
            }
            set {
                this["ShowNotes"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowCompany {
            get {
                return ((bool)(this["ShowCompany"]));
            }
            set {
                this["ShowCompany"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowAccountant {
            get {
                return ((bool)(this["ShowAccountant"]));
            }
            set {
                this["ShowAccountant"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowBackup {
            get {
                return ((bool)(this["ShowBackup"]));
            }
            set {
                this["ShowBackup"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool CompanyPathColumn {
            get {
                return ((bool)(this["CompanyPathColumn"]));
            }
            set {
                this["CompanyPathColumn"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool CompanyCreatedColumn {
            get {
                return ((bool)(this["CompanyCreatedColumn"]));
            }
            set {
                this["CompanyCreatedColumn"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool CompanyAccessedColumn {
            get {
                return ((bool)(this["CompanyAccessedColumn"]));
            }
            set {
                this["CompanyAccessedColumn"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool CompanyModifiedColumn {
            get {
                return ((bool)(this["CompanyModifiedColumn"]));
            }
            set {
                this["CompanyModifiedColumn"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool CompanyVersionColumn {
            get {
                return ((bool)(this["CompanyVersionColumn"]));
            }
            set {
                this["CompanyVersionColumn"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool CompanyTypeColumn {
            get {
                return ((bool)(this["CompanyTypeColumn"]));
            }
            set {
                this["CompanyTypeColumn"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool AccountantPathColumn {
            get {
                return ((bool)(this["AccountantPathColumn"]));
            }
            set {
                this["AccountantPathColumn"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool AccountantCreatedColumn {
            get {
                return ((bool)(this["AccountantCreatedColumn"]));
            }
            set {
                this["AccountantCreatedColumn"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AccountantAccessColumn {
            get {
                return ((bool)(this["AccountantAccessColumn"]));
            }
            set {
                this["AccountantAccessColumn"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AccountantModifiedColumn {
            get {
                return ((bool)(this["AccountantModifiedColumn"]));
            }
            set {
                this["AccountantModifiedColumn"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool AccountantVersionColumn {
            get {
                return ((bool)(this["AccountantVersionColumn"]));
            }
            set {
                this["AccountantVersionColumn"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool AccountantTypeColumn {
            get {
                return ((bool)(this["AccountantTypeColumn"]));
            }
            set {
                this["AccountantTypeColumn"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool BackupPathColumn {
            get {
                return ((bool)(this["BackupPathColumn"]));
            }
            set {
                this["BackupPathColumn"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool BackupCreatedColumn {
            get {
                return ((bool)(this["BackupCreatedColumn"]));
            }
            set {
                this["BackupCreatedColumn"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool BackupAccessedColumn {
            get {
                return ((bool)(this["BackupAccessedColumn"]));
            }
            set {
                this["BackupAccessedColumn"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool BackupModifiedColumn {
            get {
                return ((bool)(this["BackupModifiedColumn"]));
            }
            set {
                this["BackupModifiedColumn"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool BackupVersionColumn {
            get {
                return ((bool)(this["BackupVersionColumn"]));
            }
            set {
                this["BackupVersionColumn"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool BackupTypeColumn {
            get {
                return ((bool)(this["BackupTypeColumn"]));
            }
            set {
                this["BackupTypeColumn"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("LastModified")]
        public string CompanySortColumn {
            get {
                return ((string)(this["CompanySortColumn"]));
            }
            set {
                this["CompanySortColumn"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Created")]
        public string AccountantSortColumn {
            get {
                return ((string)(this["AccountantSortColumn"]));
            }
            set {
                this["AccountantSortColumn"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Created")]
        public string BackupSortColumn {
            get {
                return ((string)(this["BackupSortColumn"]));
            }
            set {
                this["BackupSortColumn"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Descending")]
        public string CompanySortDirection {
            get {
                return ((string)(this["CompanySortDirection"]));
            }
            set {
                this["CompanySortDirection"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Descending")]
        public string AccountantSortDirection {
            get {
                return ((string)(this["AccountantSortDirection"]));
            }
            set {
                this["AccountantSortDirection"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Descending")]
        public string BackupSortDirection {
            get {
                return ((string)(this["BackupSortDirection"]));
            }
            set {
                this["BackupSortDirection"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("14")]
        public int Pref1 {
            get {
                return ((int)(this["Pref1"]));
            }
            set {
                this["Pref1"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        public int Pref2 {
            get {
                return ((int)(this["Pref2"]));
            }
            set {
                this["Pref2"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public int Pref3 {
            get {
                return ((int)(this["Pref3"]));
            }
            set {
                this["Pref3"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int Pref4 {
            get {
                return ((int)(this["Pref4"]));
            }
            set {
                this["Pref4"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("90")]
        public int Pref5 {
            get {
                return ((int)(this["Pref5"]));
            }
            set {
                this["Pref5"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.DateTime CurrentDate {
            get {
                return ((global::System.DateTime)(this["CurrentDate"]));
            }
            set {
                this["CurrentDate"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowFolderAssignmentMessage {
            get {
                return ((bool)(this["ShowFolderAssignmentMessage"]));
            }
            set {
                this["ShowFolderAssignmentMessage"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowAccessMessage {
            get {
                return ((bool)(this["ShowAccessMessage"]));
            }
            set {
                this["ShowAccessMessage"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowPre2011RestoreWarning {
            get {
                return ((bool)(this["ShowPre2011RestoreWarning"]));
            }
            set {
                this["ShowPre2011RestoreWarning"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowMergeWarning {
            get {
                return ((bool)(this["ShowMergeWarning"]));
            }
            set {
                this["ShowMergeWarning"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool CompanySizeColumn {
            get {
                return ((bool)(this["CompanySizeColumn"]));
            }
            set {
                this["CompanySizeColumn"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AccountantSizeColumn {
            get {
                return ((bool)(this["AccountantSizeColumn"]));
            }
            set {
                this["AccountantSizeColumn"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool BackupSizeColumn {
            get {
                return ((bool)(this["BackupSizeColumn"]));
            }
            set {
                this["BackupSizeColumn"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("15")]
        public int InitialTime {
            get {
                return ((int)(this["InitialTime"]));
            }
            set {
                this["InitialTime"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ExportFolder {
            get {
                return ((string)(this["ExportFolder"]));
            }
            set {
                this["ExportFolder"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("en-US")]
        public string Culture {
            get {
                return ((string)(this["Culture"]));
            }
            set {
                this["Culture"] = value;
            }
        }
    }
}
