using System.Windows;

namespace ManagedCommon.Dialogs
{
    /// <summary>Makes the message dialogs of a module.</summary>
    public interface IDialogFactory
    {
        IDialog<MessageBoxResult> CreateMessageDialog(string caption, string message, MessageBoxImage icon, MessageBoxButton button);
    }
}
