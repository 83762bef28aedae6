/*
 * Holds one plugin as PluginLoader builds it: its id, its config-resolved props, its JS object
 * types keyed by JS name, one callback instance and the plugin's class.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;

namespace FenriVex.AppShell
{
    // In-memory metadata state built when appshell starts
    internal class PluginMetaData
    {
        public string Id { get; set; } = string.Empty;
        
        public System.Dynamic.ExpandoObject props { get; set; } = new ExpandoObject();

        public Dictionary<string, Type> JSObjects { get; set; } = new Dictionary<string, Type>();

        public object Callback { get; set; }

        public Type PluginClass { get; set; }
    }
}
