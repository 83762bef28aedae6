// Stand-in for BrowserCore's BrowserPlatform and BrowserCoreControl (the Chromium engine and its controls).
// No engine here: each control keeps its options (URL included), the scripts it is asked to run and whether its
// cache was cleared; evaluating a script answers what the page last set for it with SetScriptResult, else null.
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Windows.Controls;
using BrowserCore.Interfaces;

namespace BrowserCore
{
    /// <summary>One browser instance: its options, its host window and the scripts run in it.</summary>
    public class BrowserCoreControl
    {
        private readonly IDictionary<string, object> options;
        private readonly IBrowserHostingWindow hostingWindow;

        public BrowserCoreControl(string instanceId, ExpandoObject options, IBrowserHostingWindow hostingWindow)
        {
            InstanceId = instanceId;
            this.options = options ?? new ExpandoObject();
            this.hostingWindow = hostingWindow;
            Scripts = new List<string>();
            ScriptResults = new Dictionary<string, string>();
        }

        public string InstanceId { get; private set; }
        public List<string> Scripts { get; private set; }
        public Dictionary<string, string> ScriptResults { get; private set; }
        public string URL { get { return getOptionForBrowserControl("URL"); } }

        public string getOptionForBrowserControl(string option)
        {
            object value;
            return options.TryGetValue(option, out value) && value != null ? value.ToString() : null;
        }

        public IBrowserHostingWindow GetHostingWindow()
        {
            return hostingWindow;
        }
    }

    /// <summary>The platform's WPF side, apart so that BrowserPlatform's own members load without WPF.</summary>
    public static class BrowserPlatformViews
    {
        /// <summary>The view of a new browser instance (an empty WPF control here; the instance in its Tag).</summary>
        public static UserControl createBrowserControlEx(this BrowserPlatform platform, ExpandoObject options, IBrowserHostingWindow host)
        {
            BrowserCoreControl control = platform.CreateBrowserInstance(options, host);
            return new UserControl { Tag = control };
        }
    }

    public class BrowserPlatform
    {
        private static readonly BrowserPlatform instance = new BrowserPlatform();
        private readonly Dictionary<string, BrowserCoreControl> controls = new Dictionary<string, BrowserCoreControl>();
        private int nextId;

        public static BrowserPlatform Instance { get { return instance; } }

        public bool IsInitialized { get; private set; }
        public string CoreConfig { get; private set; }
        public string EngineConfig { get; private set; }
        public int CacheClears { get; private set; }

        public void Initialize(string coreConfig, string engineConfig, IBrowserLogger logger)
        {
            CoreConfig = coreConfig;
            EngineConfig = engineConfig;
            IsInitialized = true;
            if (logger != null) logger.Info("BrowserCore stand-in initialised");
        }

        /// <summary>Registers a browser instance for the options and host; its id is the option InstanceId, else a new one.</summary>
        public BrowserCoreControl CreateBrowserInstance(ExpandoObject options, IBrowserHostingWindow host)
        {
            var dict = (IDictionary<string, object>)options;
            object id;
            string instanceId = dict.TryGetValue("InstanceId", out id) && id != null ? id.ToString() : "browser-" + (++nextId);
            dict["InstanceId"] = instanceId;
            var control = new BrowserCoreControl(instanceId, options, host);
            lock (controls) controls[instanceId] = control;
            return control;
        }

        public object GetBrowserControl(string instanceId)
        {
            BrowserCoreControl control;
            lock (controls) return instanceId != null && controls.TryGetValue(instanceId, out control) ? control : null;
        }

        public KeyValuePair<string, object>[] GetControls()
        {
            lock (controls) return controls.Select(c => new KeyValuePair<string, object>(c.Key, c.Value)).ToArray();
        }

        private BrowserCoreControl Find(string instanceId)
        {
            var control = GetBrowserControl(instanceId) as BrowserCoreControl;
            if (control == null) throw new ArgumentException("No browser instance " + instanceId);
            return control;
        }

        public void ExecuteJavaScript(string instanceId, string script)
        {
            Find(instanceId).Scripts.Add(script);
        }

        public string EvaluateJavaScript(string instanceId, string script)
        {
            BrowserCoreControl control = Find(instanceId);
            control.Scripts.Add(script);
            string result;
            return control.ScriptResults.TryGetValue(script, out result) ? result : null;
        }

        /// <summary>True unless the page answered false to window.canCloseHostWindow().</summary>
        public bool CanCloseBrowser(string instanceId)
        {
            string answer = EvaluateJavaScript(instanceId, "window.canCloseHostWindow()");
            return answer == null || !answer.Trim().Equals("false", StringComparison.OrdinalIgnoreCase);
        }

        public void DisposeUserControl(string instanceId)
        {
            lock (controls) if (instanceId != null) controls.Remove(instanceId);
        }

        public void ClearCache()
        {
            CacheClears++;
        }

        public void Shutdown()
        {
            lock (controls) controls.Clear();
            IsInitialized = false;
        }
    }
}
