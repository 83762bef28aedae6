/*
 * Base class that a concrete host derives from to supply browser launching, config reads, JS
 * object and callback registration, the plugin assembly and logging. It passes itself as
 * IAppShellHost to PluginLoader and PluginLauncher, so they reach those members. LaunchPlugin
 * loads the plugins on its first call, building a map from plugin id to metadata out of the host's
 * assembly. It then looks up the requested id and hands the metadata and the context to a fresh
 * PluginLauncher, which ends by calling back into LaunchBrowser.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Reflection;

namespace FenriVex.AppShell
{
    public abstract class AbstractAppShell : IAppShellHost
    {
        /// <summary>
        /// Keys compare case-insensitively, so "Foo" and "foo" name the same plugin. The map is
        /// filled once, in place, by PluginLoader.
        /// </summary>
        private Dictionary<string, PluginMetaData> _pluginMap = new Dictionary<string, PluginMetaData>(StringComparer.InvariantCultureIgnoreCase);

        protected abstract void LaunchBrowser(object browserParams);

        protected abstract string ReadConfig(string section, string key, string defaultValue);

        protected abstract Dictionary<string, string> RegisterJSObjects(Dictionary<string, Type> jsObjects);

        protected abstract string RegisterCallback(Object callback);

        protected abstract Assembly GetPluginAssembly();

        protected abstract void Log(LogLevel level, string message);

        private bool IsInitialized { get; set; }

        #region IAppShellHost

        /// <summary>
        /// The explicit interface members only forward to the protected abstract ones. Helpers
        /// given this object as IAppShellHost can call the subclass's implementation, while those
        /// members stay off the public surface.
        /// </summary>
        void IAppShellHost.LaunchBrowser(object browserParams)
        {
            LaunchBrowser(browserParams);
        }

        string IAppShellHost.ReadConfig(string section, string key, string defaultValue)
        {
            return ReadConfig(section, key, defaultValue);
        }

        Dictionary<string, string> IAppShellHost.RegisterJSObjects(Dictionary<string, Type> jsObjects)
        {
            return RegisterJSObjects(jsObjects);
        }

        string IAppShellHost.RegisterCallback(object callback)
        {
            return RegisterCallback(callback);
        }

        Assembly IAppShellHost.GetPluginAssembly()
        {
            return GetPluginAssembly();
        }

        void IAppShellHost.Log(LogLevel level, string message)
        {
            Log(level, message);
        }
        #endregion IAppShellHost

        /// <summary>
        /// The plugin map must exist before GetPlugin runs, so Initialize has to come first.
        /// </summary>
        public void LaunchPlugin(string pluginId, string context)
        {
            Initialize();

            Log(LogLevel.Info, "AbstractAppShell LaunchPlugin started: " + pluginId);
            // Environment.TickCount is milliseconds since system start; here it is only written to
            // the log.
            int launchStartTime = Environment.TickCount;
            string str = "AbstractAppShellPerf LaunchPlugin started: " + launchStartTime;
            Log(LogLevel.Info, str);
            PluginMetaData plugin = GetPlugin(pluginId);

            PluginLauncher pluginLauncher = new PluginLauncher(this);
            pluginLauncher.LaunchPlugin(plugin, context);

            Log(LogLevel.Info, "AbstractAppShell LaunchPlugin finished: " + pluginId);
        }
        private PluginMetaData GetPlugin(string pluginId)
        {
            // An unknown id is logged and then thrown as a plain Exception, so nothing is
            // launched.
            if (!_pluginMap.ContainsKey(pluginId))
            {
                Log(LogLevel.Error, "AbstractAppShell unable to find the plugin: " + pluginId);
                throw new Exception("AppShell: unable to find the plugin - " + pluginId);
            }

            return _pluginMap[pluginId];
        }
        private void Initialize()
        {
            // The IsInitialized flag makes loading happen once; later launches reuse the same map.
            if (!IsInitialized)
            {
                Log(LogLevel.Info, "Appshell initilization started.");
                LoadPlugins();
                IsInitialized = true;
                Log(LogLevel.Info, "Appshell initilization completed.");
            }
        }

        private void LoadPlugins()
        {
            PluginLoader pluginLoader = new PluginLoader(this);
            // The map is passed by ref so the loader adds entries directly into _pluginMap.
            pluginLoader.LoadPlugins(GetPluginAssembly(), ref _pluginMap);
        }
    }
}
