namespace FenriVex.AppShell.Plugins.Melio
{
    /// <summary>Melio's sync state the bridge asks for (HasMelioPendingSync): pending while its SDK connection is open.</summary>
    public class MelioState
    {
        private static readonly MelioState _instance = new MelioState();

        private volatile bool _pendingSync;

        public static MelioState Instance { get { return _instance; } }

        public bool GetPendingSyncStatus()
        {
            return _pendingSync;
        }

        internal void SetPendingSyncStatus(bool pending)
        {
            _pendingSync = pending;
        }
    }
}
