using System;
using System.Runtime.InteropServices;

namespace Intuit.CynoRen.SyncManagerProxy.NotifyQB
{
    /// <summary>
    /// Thin wrapper that lets callers depend on ISyncInteractionNativeMethods instead of the native
    /// exports directly.
    /// </summary>
    internal class SMQBInteractionNativeMethods : ISyncInteractionNativeMethods
    {
        #region Native Methods

        /// <summary>
        /// Calls native method in FeaturesBridge 
        /// </summary>
        /// <param name="conflictResolutionInfo"></param>
        [DllImport("FeaturesBridge.dll", EntryPoint = "SMPerformConflictDataResolution")]
        private static extern void NotifyConflictsToQB(ref SMConflictResolutionInfo conflictResolutionInfo);

        /// <summary>
        /// The DLL name is in different case than the import above; Windows file lookup ignores
        /// case, so both load the same library.
        /// </summary>
        [DllImport("FeaturesBridge.DLL", EntryPoint = "SMRefreshMyAppsSection")]
        private static extern UInt16 RefreshMyAppsSection();
        #endregion

        #region ISyncInteractionNativeMethods Members

        /// <summary>
        /// calls native method in FeaturesBridge.
        /// </summary>
        /// <param name="conflictResolutionInfo"></param>
        public void NotifyConflictsToQB(SMConflictResolutionInfo conflictResolutionInfo)
        {
            //Call Native call
            NotifyConflictsToQB(ref conflictResolutionInfo);
            // The struct is passed by ref, so the native side receives a pointer to the marshalled
            // copy; any changes it makes are not returned to the caller's value.
            return;
        }

        /// <summary>
        /// calls native method in FeaturesBridge
        /// </summary>
        public void RefreshMyApps()
        {
            // The UInt16 result from native code is discarded.
            RefreshMyAppsSection();
            return;
        }
        #endregion
    }
}
