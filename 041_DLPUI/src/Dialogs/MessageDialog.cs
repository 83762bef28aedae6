/*
 * Holds the caption, message, buttons and icon of a message box and shows it through
 * CustomMessageBox, returning the button the user chose.
 */
using ManagedCommon.Dialogs;
using ManagedCommon.Model;
using System.Windows;

namespace DLP.UI.Dialogs
{
    public class MessageDialog : IDialog<MessageBoxResult>
    {
        public string Caption { get; private set; }
        public string Message { get; private set; }
        public MessageBoxButton Button { get; private set; }
        public MessageBoxImage Icon { get; private set; }

        public MessageDialog(string caption, string message, MessageBoxButton button, MessageBoxImage icon)
        {
            this.Caption = caption;
            this.Message = message;
            this.Button = button;
            this.Icon = icon;
        }

        public MessageBoxResult Show()
        {
            // CustomMessageBox takes the message first and the caption second, the reverse of this
            // class's constructor.
            return CustomMessageBox.Show(this.Message, this.Caption, this.Button, this.Icon);
        }
    }
}
