using System;

namespace FenriVex.AppShell
{
    /// <summary>
    /// Only the first class found for a given PluginId is used. Matching is exact and
    /// case-sensitive.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class AppShellCallback : Attribute
    {
        public AppShellCallback(string PluginId)
        {
            this.PluginId = PluginId;
        }
        // Everything is string as it all comes from config, and config is string
        public string PluginId { get; set; } = string.Empty;
    }
}
