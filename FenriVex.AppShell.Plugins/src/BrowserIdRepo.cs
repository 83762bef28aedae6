using FenriVex.Browser;

namespace FenriVex.AppShell.Plugins
{
    /// <summary>
    /// Keeps the browser instance id the shell handed out for a plug-in's browser (the launch parameter
    /// BrowserInstanceId) and runs the host's JavaScript in that browser through the browser facade.
    /// </summary>
    public abstract class BrowserIdRepo
    {
        /// <summary>The id of the plug-in's open browser; null until its browser is launched.</summary>
        public string BrowserInstanceId { get; set; }

        /// <summary>Runs the script in the kept browser. With no browser kept, the facade raises its error.</summary>
        public void ExecuteJavaScript(string script)
        {
            QBBrowser.Instance.ExecuteJavaScript(BrowserInstanceId, script);
        }
    }
}
