using System.Windows.Forms;
using FenriVexFileManager.Properties;

namespace FenriVexFileManager.Forms
{
    /// <summary>
    /// Asks for the word the vault password is reset to.
    /// </summary>
    public class PasswordResetForm : Form
    {
        private readonly TextBox _word;

        public PasswordResetForm()
        {
            DialogLayout.Begin(this, MessageResource.PasswordRequired);
            _word = DialogLayout.AddTextBox(this, "New password", true);
            DialogLayout.AddButtons(this, "OK", MessageResource.Cancel);
        }

        public string ResetWord { get { return _word.Text.Trim(); } }
    }
}
