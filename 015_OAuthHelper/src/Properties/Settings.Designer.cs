namespace OAuthHelper.Properties
{

    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0.0")]
    public sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {

        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public Settings()
        {
        }

        private void SettingChangingEventHandler(object sender, global::System.Configuration.SettingChangingEventArgs e)
        {
        }

        private void SettingsSavingEventHandler(object sender, global::System.ComponentModel.CancelEventArgs e)
        {
        }

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://oauth.intuit.com/oauth/v1/get_request_token")]
        public string URL_REQUEST_TOKEN
        {
            get
            {
                return ((string)(this["URL_REQUEST_TOKEN"]));
            }
            set
            {
                this["URL_REQUEST_TOKEN"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://workplace.intuit.com/AuthMgr/Authorize")]
        public string URL_AUTHORIZE_REQUEST
        {
            get
            {
                return ((string)(this["URL_AUTHORIZE_REQUEST"]));
            }
            set
            {
                this["URL_AUTHORIZE_REQUEST"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://oauth.intuit.com/oauth/v1/get_access_token")]
        public string URL_ACCESS_TOKEN
        {
            get
            {
                return ((string)(this["URL_ACCESS_TOKEN"]));
            }
            set
            {
                this["URL_ACCESS_TOKEN"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://workplace.intuit.com")]
        public string IPP_HOST
        {
            get
            {
                return ((string)(this["IPP_HOST"]));
            }
            set
            {
                this["IPP_HOST"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string CONSUMER_KEY
        {
            get
            {
                return ((string)(this["CONSUMER_KEY"]));
            }
            set
            {
                this["CONSUMER_KEY"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string CONSUMER_SECRET
        {
            get
            {
                return ((string)(this["CONSUMER_SECRET"]));
            }
            set
            {
                this["CONSUMER_SECRET"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ACCESS_TOKEN
        {
            get
            {
                return ((string)(this["ACCESS_TOKEN"]));
            }
            set
            {
                this["ACCESS_TOKEN"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ACCESS_TOKEN_SECRET
        {
            get
            {
                return ((string)(this["ACCESS_TOKEN_SECRET"]));
            }
            set
            {
                this["ACCESS_TOKEN_SECRET"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://oauth.intuit.com/oauth/v1/create_consumer?appToken=")]
        public string URL_DYNAMIC_KEY
        {
            get
            {
                return ((string)(this["URL_DYNAMIC_KEY"]));
            }
            set
            {
                this["URL_DYNAMIC_KEY"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string VERIFIER_CODE
        {
            get
            {
                return ((string)(this["VERIFIER_CODE"]));
            }
            set
            {
                this["VERIFIER_CODE"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("YOUR_APP_TOKEN")]
        public string APP_TOKEN
        {
            get
            {
                return ((string)(this["APP_TOKEN"]));
            }
            set
            {
                this["APP_TOKEN"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("YOUR_APP_TOKEN")]
        public string PARENT_CONSUMER_KEY
        {
            get
            {
                return ((string)(this["PARENT_CONSUMER_KEY"]));
            }
            set
            {
                this["PARENT_CONSUMER_KEY"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://workplace.intuit.com/db/main?a=QBDPInternalChangePlan&dbid=")]
        public string URL_CHANGE_PLAN
        {
            get
            {
                return ((string)(this["URL_CHANGE_PLAN"]));
            }
            set
            {
                this["URL_CHANGE_PLAN"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://workplace.intuit.com/AuthMgr/Account/AutoGrant?sendJs=1&oauth_token=")]
        public string URL_AUTOGRANT
        {
            get
            {
                return ((string)(this["URL_AUTOGRANT"]));
            }
            set
            {
                this["URL_AUTOGRANT"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://workplace.intuit.com/db/main?a=QBDPMyAccount")]
        public string URL_MANAGE_ACCOUNT
        {
            get
            {
                return ((string)(this["URL_MANAGE_ACCOUNT"]));
            }
            set
            {
                this["URL_MANAGE_ACCOUNT"] = value;
            }
        }
    }
}
