namespace FenriVex.AppShell.Plugins.MileagePlugin
{
    /// <summary>The browser of the mileage plug-in; the bridge runs its scripts here (040 ExecuteJSForTrackMileage).</summary>
    public class MileageBrowserIdRepo : BrowserIdRepo
    {
        private static readonly MileageBrowserIdRepo _instance = new MileageBrowserIdRepo();

        public static MileageBrowserIdRepo Instance { get { return _instance; } }
    }
}
