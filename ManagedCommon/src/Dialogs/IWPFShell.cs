namespace ManagedCommon.Dialogs
{
    /// <summary>The host's native window that shows a WPF dialog.</summary>
    public interface IWPFShell
    {
        void ShowModelDialog();

        void Cancel();

        bool CanCancel();
    }
}
