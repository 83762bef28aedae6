/*
 * Asks for the support page's token and, when the returned button is clicked, checks the trimmed
 * text with the account server; a rejected token shows an error and leaves the dialog open for
 * another try.
 */
using System.Windows.Forms;
using FenriVexFileManager.Properties;

namespace FenriVexFileManager.Forms
{
    /// <summary>
    /// Asks for the token sent by the support page; the account server must accept it.
    /// </summary>
    public class TokenValidationForm : Form
    {
        private readonly TextBox _token;

        public TokenValidationForm()
        {
            DialogLayout.Begin(this, MessageResource.RecoveryFailCaption);
            _token = DialogLayout.AddTextBox(this, "Token from the support page", false);
            DialogLayout.AddButtons(this, "OK", MessageResource.Cancel).Click += (s, e) =>
            {
                if (!QfmController.QBAccessController.IsValidToken(_token.Text.Trim()))
                {
                    QfmMessages.DisplayErrorMessage(MessageResource.InvalidToken, MessageResource.ErrorCaption);
                    // The button sets the form's result before its Click handlers run, so
                    // resetting it to None here stops the dialog from closing.
                    DialogResult = DialogResult.None;
                }
            };
        }
    }
}
