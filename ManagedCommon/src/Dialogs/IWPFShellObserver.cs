namespace ManagedCommon.Dialogs
{
    /// <summary>Asked by the shell whether the dialog it shows may close now.</summary>
    public interface IWPFShellObserver
    {
        bool CanCancel();
    }
}
