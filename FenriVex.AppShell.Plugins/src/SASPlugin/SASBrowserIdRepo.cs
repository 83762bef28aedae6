namespace FenriVex.AppShell.Plugins.SASPlugin
{
    /// <summary>The browser of the SAS plug-in; the bridge runs its scripts here (040 jsExecuteImpl).</summary>
    public class SASBrowserIdRepo : BrowserIdRepo
    {
        private static readonly SASBrowserIdRepo _instance = new SASBrowserIdRepo();

        public static SASBrowserIdRepo Instance { get { return _instance; } }
    }
}
