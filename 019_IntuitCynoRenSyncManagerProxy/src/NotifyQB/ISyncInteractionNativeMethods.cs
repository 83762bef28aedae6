using Intuit.CynoRen.SyncManagerProxy.ServiceClient;
using Intuit.CynoRen.QBBridge;

namespace Intuit.CynoRen.SyncManagerProxy.NotifyQB
{
    /// <summary>
    /// Seam over the native FenriVex calls so tests can replace them through Factory.
    /// </summary>
    internal interface ISyncInteractionNativeMethods
    {
        void NotifyConflictsToQB(SMConflictResolutionInfo conflictResolutionInfo);
        void RefreshMyApps();
    }
}
