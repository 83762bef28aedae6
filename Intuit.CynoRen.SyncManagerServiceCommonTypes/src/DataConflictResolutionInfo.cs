namespace Intuit.CynoRen.SyncManagerServiceCommonTypes
{
    /// <summary>
    /// A data conflict the sync manager asks the desktop to show: the message, the link to the conflict
    /// tool and its text, how the link opens (1 embedded browser, 2 stand-alone browser) and whether an
    /// icon shows (0 hide, 1 show).
    /// </summary>
    public class DataConflictResolutionInfo
    {
        public string ConflictMessage { get; set; }

        public string ConflictToolUrl { get; set; }

        public string ConflictUrlText { get; set; }

        public int LinkAction { get; set; }

        public int ShowIcon { get; set; }
    }
}
