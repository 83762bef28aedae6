// using QBSeedPubCommon;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace FenriVex.AppShell
{
    /// <summary>
    /// Severity levels passed to IAppShellHost.Log; the members take underlying values 0 to 3 in
    /// the order listed, so a comparison such as level &gt;= Warning follows that order.
    /// </summary>
    public enum LogLevel
    {
        Debug,
        Info,
        Warning,
        Error
    }

    internal interface IAppShellHost
    {
        void LaunchBrowser(object browserParams);

        string ReadConfig(string section, string key, string defaultValue);

        Dictionary<String, String> RegisterJSObjects(Dictionary<string, Type> jsObjects);

        string RegisterCallback(object callback);

        Assembly GetPluginAssembly();

        void Log(LogLevel level, string message);
    }
}
