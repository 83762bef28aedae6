/*
 * Implements IDialogFactory by building MessageDialog objects for message boxes, and declares a
 * P/Invoke import of the Win32 SendMessage function from user32.dll.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using ManagedCommon.Dialogs;

namespace DLP.UI.Dialogs
{
    public class DialogFactory : IDialogFactory
    {
        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        public static extern int SendMessage(IntPtr hWnd, int wMsg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// The constructor takes the button before the icon, the reverse of this method's order.
        /// </summary>
        public IDialog<MessageBoxResult> CreateMessageDialog(string caption, string message, MessageBoxImage icon, MessageBoxButton button)
        {
            return new MessageDialog(caption, message, button, icon);
        }
    }
}
