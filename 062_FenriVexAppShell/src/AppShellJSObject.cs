using System;

namespace FenriVex.AppShell
{
    /// <summary>
    /// An empty PluginId attaches this object to every plugin. Otherwise it attaches only to the
    /// plugin with exactly that id, matched case-sensitively.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class AppShellJSObject : Attribute
    {
        public AppShellJSObject(string PluginId, string JSName)
        {
            this.PluginId = PluginId;
            this.JSName = JSName;
        }

        /// <summary>
        /// This overload leaves PluginId empty, which makes the object global.
        /// </summary>
        public AppShellJSObject(string JSName)
        {
            this.JSName = JSName;
        }
        // Everything is string as it all comes from config, and config is string
        public string PluginId { get; set; } = string.Empty;
        public string JSName { get; set; } = string.Empty;
    }
}
