using System.Drawing;
using System.Windows.Forms;

namespace FenriVexFileManager.Forms
{
    /// <summary>
    /// Lays out the File Manager's small dialogs: a message, optional text boxes and the buttons, top to bottom.
    /// </summary>
    internal static class DialogLayout
    {
        public static void Begin(Form form, string caption)
        {
            form.Text = caption;
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.StartPosition = FormStartPosition.CenterParent;
            form.MinimizeBox = form.MaximizeBox = false;
            form.ClientSize = new Size(420, 10);
        }

        public static Label AddText(Form form, string text)
        {
            var label = new Label { Text = text, Location = new Point(12, form.ClientSize.Height), Size = new Size(396, 48), AutoEllipsis = true };
            Grow(form, label);
            return label;
        }

        public static TextBox AddTextBox(Form form, string label, bool password)
        {
            var text = AddText(form, label);
            text.Height = 18;
            form.ClientSize = new Size(form.ClientSize.Width, text.Bottom + 2);
            var box = new TextBox { Location = new Point(12, form.ClientSize.Height), Width = 396, UseSystemPasswordChar = password };
            Grow(form, box);
            return box;
        }

        public static CheckBox AddCheckBox(Form form, string text)
        {
            var box = new CheckBox { Text = text, Location = new Point(12, form.ClientSize.Height), Width = 396 };
            Grow(form, box);
            return box;
        }

        public static Button AddButtons(Form form, string ok, string cancel)
        {
            int top = form.ClientSize.Height + 4;
            var okButton = new Button { Text = ok, DialogResult = DialogResult.OK, Location = new Point(cancel == null ? 333 : 252, top), Size = new Size(75, 26), Name = "ButtonOk" };
            form.Controls.Add(okButton);
            form.AcceptButton = okButton;
            if (cancel != null)
            {
                var cancelButton = new Button { Text = cancel, DialogResult = DialogResult.Cancel, Location = new Point(333, top), Size = new Size(75, 26), Name = "ButtonCancel" };
                form.Controls.Add(cancelButton);
                form.CancelButton = cancelButton;
            }
            form.ClientSize = new Size(form.ClientSize.Width, top + 38);
            return okButton;
        }

        private static void Grow(Form form, Control control)
        {
            form.Controls.Add(control);
            form.ClientSize = new Size(form.ClientSize.Width, control.Bottom + 6);
        }
    }
}
