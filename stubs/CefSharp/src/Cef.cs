// Stand-in for CefSharp's Cef, CefSettingsBase and CefCustomScheme: the process-wide browser runtime set-up.
// No Chromium runs here: Initialize keeps the settings (command-line arguments, custom schemes) for the process
// and reports the runtime as initialised, once.
using System.Collections.Generic;

namespace CefSharp
{
    public class CefCustomScheme
    {
        public string SchemeName { get; set; }
        public ISchemeHandlerFactory SchemeHandlerFactory { get; set; }
    }

    public abstract class CefSettingsBase
    {
        private readonly List<CefCustomScheme> schemes = new List<CefCustomScheme>();

        public IDictionary<string, string> CefCommandLineArgs { get; } = new Dictionary<string, string>();

        public IEnumerable<CefCustomScheme> CefCustomSchemes
        {
            get { return schemes; }
        }

        public void RegisterScheme(CefCustomScheme scheme)
        {
            schemes.Add(scheme);
        }
    }

    public static class Cef
    {
        private static readonly object sync = new object();

        public static bool IsInitialized { get; private set; }

        /// <summary>The settings the runtime was started with (null before Initialize).</summary>
        public static CefSettingsBase Settings { get; private set; }

        /// <summary>
        /// Starts the runtime with the settings; a second call in the same process answers false, as the
        /// runtime can only be initialised once.
        /// </summary>
        public static bool Initialize(CefSettingsBase settings, bool performDependencyCheck, IApp browserProcessHandler)
        {
            lock (sync)
            {
                if (IsInitialized)
                {
                    return false;
                }
                Settings = settings;
                IsInitialized = true;
                return true;
            }
        }

        /// <summary>The factory registered for a scheme, or null.</summary>
        public static ISchemeHandlerFactory GetSchemeHandlerFactory(string schemeName)
        {
            if (Settings == null)
            {
                return null;
            }
            foreach (CefCustomScheme scheme in Settings.CefCustomSchemes)
            {
                if (scheme.SchemeName == schemeName)
                {
                    return scheme.SchemeHandlerFactory;
                }
            }
            return null;
        }
    }
}
