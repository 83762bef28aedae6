using System;

namespace Intuit.CynoRen.SyncManagerServiceCommonTypes
{
    /// <summary>
    /// State of a desktop instance that decides whether the sync manager may write back to it now.
    /// </summary>
    [Flags]
    public enum QBStatusForWriteback
    {
        None = 0,
        SMIsRunning = 1,
        ModalDialogOpen = 2,
        MultiInstanceModeEnabled = 4
    }
}
