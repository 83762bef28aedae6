/*
 * Attribute that marks a class as a plugin and carries its launch settings. PluginLoader reads
 * PluginId as the map key and config section name. It turns the attribute's values into the
 * plugin's props, where each string value can be overridden from config. Only the four constructor
 * arguments are required; the rest are set as named arguments and default to an empty string.
 */
using System;

namespace FenriVex.AppShell
{
    /// <summary>
    /// AllowMultiple = false and Inherited = false give one plugin attribute per class; a subclass
    /// does not carry its base's attribute.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class AppShellPlugin : Attribute
    {
        /// <summary>
        /// A call such as [AppShellPlugin("id", "url", "type", "auth", Width = "800")] fills these
        /// four settings, and the named arguments fill the others.
        /// </summary>
        public AppShellPlugin(string PluginId, string Url, string WindowType, string Auth)
        {
            this.PluginId = PluginId;
            this.Url = Url;
            this.WindowType = WindowType;
            this.Auth = Auth;
        }

        // Everything is string as it all comes from config, and config is string

        public string IsWindowResizable { get; set; }

        /// <summary>
        /// PluginId becomes PluginMetaData.Id. It is matched case-insensitively in the plugin map,
        /// but with exact string equality against the PluginId of JS object and callback
        /// attributes. It is lowercased to form the config section appshell_&lt;id&gt;.
        /// </summary>
        public string PluginId { get; set; } = string.Empty;

        public string Url { get; set; } = string.Empty;

        public string AuthFailureFallbackUrl { get; set; } = string.Empty;

        public string WindowType { get; set; } = string.Empty;

        /// <summary>
        /// Unlike the other settings, IsWindowResizable above has no empty-string default. If it
        /// reaches the props as null, PluginConfigHelper skips it, because it only looks up values
        /// that are strings.
        /// </summary>
        public string Auth { get; set; } = string.Empty;
        public string AuthRealmRequired { get; set; } = string.Empty;

        public string PreRoaUrl { get; set; } = string.Empty;

        public string WindowTitle { get; set; } = string.Empty;

        public string Width { get; set; } = string.Empty;

        public string Height { get; set; } = string.Empty;

        public string MinWidth { get; set; } = string.Empty;

        public string MinHeight { get; set; } = string.Empty;

        public string BringMDIWindowToTop { get; set; } = string.Empty;

        public string CalloutControlId { get; set; } = string.Empty;

        public string HapId { get; set; } = string.Empty;

        // Used to determine whether to redirect on auth failure
        public string IsAuthFailureRedirectionRequired { get; set; } = string.Empty;

        public string EnableFileDownload { get; set; } = string.Empty;

        public string TitleChangeSupported { get; set; } = string.Empty;

        public string ShowStatusBar { get; set; } = string.Empty;
        
        public string SSLCertSupported { get; set; } = string.Empty;
        
        public string ShowAddressBar { get; set; } = string.Empty;
        
        public string ShowNavigationBar { get; set; } = string.Empty;
        
        public string ShowProgressBar { get; set; } = string.Empty;
        
        public string DownloadAnimationSupported { get; set; } = string.Empty;
        
        public string UniqueUrlSupported { get; set; } = string.Empty;
        
        public string EnableBrowserExperience { get; set; } = string.Empty;

        public string BootstrapJS { get; set; } = string.Empty;
       
        public string PostData { get; set; } = string.Empty;

        // RFA Parameters
        public string RFAPreRoaUrl { get; set; } = string.Empty;
        
        public string RFAUrl { get; set; } = string.Empty;
        
        public string RFAPointOfNeed { get; set; } = string.Empty;
        
        public string RFABusinessRoles { get; set; } = string.Empty;
        
        public string RFAOfferingRoles { get; set; } = string.Empty;
        
        public string RFAShowEducationPopUp { get; set; } = string.Empty;
        
        public string RFAShowRFA { get; set; } = string.Empty;

        public string HideModalTitleBar { get; set; } = string.Empty;

        public string AuthMMACARoleCheckRequired { get; set; } = string.Empty;

        public string AuthUrlRealmMarkerEnabled { get; set; } = string.Empty;

        public string WindowEnableMaximizeButton { get; set; } = string.Empty;

        public string Hydrator { get; set; } = string.Empty;

        public string ODHydrationURL { get; set; } = string.Empty;
    }
}
