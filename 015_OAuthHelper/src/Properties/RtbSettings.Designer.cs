namespace OAuthHelper.Properties {

    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0.0")]
    public sealed partial class RtbSettings : global::System.Configuration.ApplicationSettingsBase {
        
        private static RtbSettings defaultInstance = ((RtbSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new RtbSettings())));
        
        public static RtbSettings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://oauth-rtb.example/oauth/v1/get_request_token")]
        public string URL_REQUEST_TOKEN {
            get {
                return ((string)(this["URL_REQUEST_TOKEN"]));
            }
            set {
                this["URL_REQUEST_TOKEN"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://workplace-rtb.example/AuthMgr/Authorize")]
        public string URL_AUTHORIZE_REQUEST {
            get {
                return ((string)(this["URL_AUTHORIZE_REQUEST"]));
            }
            set {
                this["URL_AUTHORIZE_REQUEST"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://oauth-rtb.example/oauth/v1/get_access_token")]
        public string URL_ACCESS_TOKEN {
            get {
                return ((string)(this["URL_ACCESS_TOKEN"]));
            }
            set {
                this["URL_ACCESS_TOKEN"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://oauth-rtb.example/oauth/v1/create_consumer?appToken=")]
        public string URL_DYNAMIC_KEY {
            get {
                return ((string)(this["URL_DYNAMIC_KEY"]));
            }
            set {
                this["URL_DYNAMIC_KEY"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://workplace-rtb.example")]
        public string IPP_HOST {
            get {
                return ((string)(this["IPP_HOST"]));
            }
            set {
                this["IPP_HOST"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://workplace-rtb.example/db/main?a=QBDPInternalChangePlan&dbid=")]
        public string URL_CHANGE_PLAN {
            get {
                return ((string)(this["URL_CHANGE_PLAN"]));
            }
            set {
                this["URL_CHANGE_PLAN"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://workplace-rtb.example/AuthMgr/Account/AutoGrant?sendJs=1&oauth_token=" +
            "")]
        public string URL_AUTOGRANT {
            get {
                return ((string)(this["URL_AUTOGRANT"]));
            }
            set {
                this["URL_AUTOGRANT"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://workplace-rtb.example/db/main?a=QBDPMyAccount")]
        public string URL_MANAGE_ACCOUNT {
            get {
                return ((string)(this["URL_MANAGE_ACCOUNT"]));
            }
            set {
                this["URL_MANAGE_ACCOUNT"] = value;
            }
        }
    }
}
