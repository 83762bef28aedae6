using System.Windows.Forms;
using FenriVexFileManager.Properties;

namespace FenriVexFileManager.Forms
{
    /// <summary>
    /// Asks for the backup file to restore and the name and key it was made with.
    /// </summary>
    public class RestoreBackupLoginForm : Form
    {
        private readonly TextBox _file;
        private readonly TextBox _name;
        private readonly TextBox _key;

        public RestoreBackupLoginForm()
        {
            DialogLayout.Begin(this, "Restore File Manager Backup");
            _file = DialogLayout.AddTextBox(this, "Backup file (.QBFM)", false);
            _name = DialogLayout.AddTextBox(this, "User name", false);
            _key = DialogLayout.AddTextBox(this, "Password", true);
            DialogLayout.AddButtons(this, "OK", MessageResource.Cancel);
        }

        public string RestoreFile { get { return _file.Text.Trim(); } set { _file.Text = value; } }
        public string RestoreName { get { return _name.Text.Trim(); } set { _name.Text = value; } }
        public string RestoreKey { get { return _key.Text; } set { _key.Text = value; } }
    }
}
