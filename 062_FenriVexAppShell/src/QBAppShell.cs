using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Reflection;
using FenriVex.Browser;
using ManagedCommon.Utils.Tracing;
using ManagedConfigEngine;
using Newtonsoft.Json;

namespace FenriVex.AppShell
{
    /// <summary>
    /// The product's shell: plug-ins come from the FenriVex.AppShell.Plugins assembly, their settings from the
    /// host config section "appshell_&lt;id&gt;", and each launch opens the browser (FenriVex.Browser.QBBrowser) with
    /// the computed parameters. JS objects and callbacks are kept here under the ids handed to the browser.
    /// </summary>
    public class QBAppShell : AbstractAppShell
    {
        private const string PluginAssemblyName = "FenriVex.AppShell.Plugins";

        private static readonly QBAppShell _instance = new QBAppShell();

        private readonly Dictionary<string, Type> _jsObjects = new Dictionary<string, Type>();
        private readonly Dictionary<string, object> _callbacks = new Dictionary<string, object>();

        public static QBAppShell Instance()
        {
            return _instance;
        }

        /// <summary>The JS object type registered under an id given to the browser, or null.</summary>
        public Type GetJSObject(string id)
        {
            Type type;
            lock (_jsObjects) return id != null && _jsObjects.TryGetValue(id, out type) ? type : null;
        }

        /// <summary>The callback registered under an id given to the browser, or null.</summary>
        public object GetCallback(string id)
        {
            object callback;
            lock (_callbacks) return id != null && _callbacks.TryGetValue(id, out callback) ? callback : null;
        }

        protected override void LaunchBrowser(object browserParams)
        {
            IDictionary<string, object> options = (IDictionary<string, object>)browserParams;
            string json = JsonConvert.SerializeObject(options);
            object windowType;
            options.TryGetValue("WindowType", out windowType);
            Log(LogLevel.Info, "QBAppShell LaunchBrowser: " + json);
            if ("CALLOUT".Equals(windowType as string, StringComparison.OrdinalIgnoreCase))
            {
                QBBrowser.Instance.LaunchAsModalCallOut(json, string.Empty);
            }
            else
            {
                QBBrowser.Instance.LaunchAsModalWindow(json);
            }
        }

        /// <summary>The host's value for the key, else the default (a missing key or a config failure).</summary>
        protected override string ReadConfig(string section, string key, string defaultValue)
        {
            try
            {
                return ConfigEngine.Instance.GetValue(section, key) ?? defaultValue;
            }
            catch (Exception ex)
            {
                Log(LogLevel.Warning, "QBAppShell ReadConfig " + section + "/" + key + ": " + ex.Message);
                return defaultValue;
            }
        }

        protected override Dictionary<string, string> RegisterJSObjects(Dictionary<string, Type> jsObjects)
        {
            Dictionary<string, string> ids = new Dictionary<string, string>();
            lock (_jsObjects)
            {
                foreach (KeyValuePair<string, Type> jsObject in jsObjects)
                {
                    string id = "jsobj-" + Guid.NewGuid();
                    _jsObjects[id] = jsObject.Value;
                    ids[jsObject.Key] = id;
                }
            }
            return ids;
        }

        protected override string RegisterCallback(object callback)
        {
            string id = "callback-" + Guid.NewGuid();
            lock (_callbacks) _callbacks[id] = callback;
            return id;
        }

        protected override Assembly GetPluginAssembly()
        {
            return Assembly.Load(PluginAssemblyName);
        }

        protected override void Log(LogLevel level, string message)
        {
            switch (level)
            {
                case LogLevel.Error: TraceMessage.Error(message); break;
                case LogLevel.Warning: TraceMessage.Warning(message); break;
                case LogLevel.Debug: TraceMessage.Debug(message); break;
                default: TraceMessage.Info(message); break;
            }
        }
    }
}
