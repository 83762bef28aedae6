// Stands in for the product's WPF e-mail editor control (WpfQBMailEdit.QBMailEdit): a plain
// control showing the shared message's subject and text; the shared message and the editor's
// flags are what its callers use.
using System.Windows.Controls;

namespace WpfQBMailEdit
{
    public class QBMailEdit : UserControl
    {
        /// <summary>Kinds of attachment the editor lists.</summary>
        public enum AttachmentResourceTypes
        {
            Attachment,
            File
        }

        /// <summary>Raised when the editor asks the host to run an e-mail command (send, cancel).</summary>
        public static event System.EventHandler<QBEMailCmdArgs> QBEmailCmd;

        private static readonly EmailMessage message = new EmailMessage();

        /// <summary>The message the editor shows; one for the process.</summary>
        public static EmailMessage msg
        {
            get { return message; }
        }

        /// <summary>Set when the address tokens are to be dropped the next time the editor is used.</summary>
        public static bool ClearTokanizeDepencyProperties { get; set; }

        public QBMailEdit()
        {
            var panel = new StackPanel();
            var subject = new TextBox();
            subject.SetBinding(TextBox.TextProperty, new System.Windows.Data.Binding("Sub") { Source = msg });
            var text = new TextBox { AcceptsReturn = true };
            text.SetBinding(TextBox.TextProperty, new System.Windows.Data.Binding("Text") { Source = msg });
            panel.Children.Add(subject);
            panel.Children.Add(text);
            Content = panel;
        }
    }
}
