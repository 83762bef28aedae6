namespace ManagedCommon.Dialogs
{
    /// <summary>A dialog made first and shown later; Show blocks until it closes and gives its result.</summary>
    public interface IDialog<T>
    {
        T Show();
    }
}
