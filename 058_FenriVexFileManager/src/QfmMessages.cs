using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace FenriVexFileManager
{
    public class QfmMessages
    {
        #region Member Variables

        private const string _ampersand = "&";
        private const string _escapedAmpersand = "&&";

        #endregion

        #region Methods
        /// <summary>
        /// Wrapper function to MessageBox for error messages
        /// </summary>
        /// <param name="message">The message that is to be shown</param>
        /// <param name="caption">Message Caption</param>
        public static void DisplayErrorMessage(string message, string caption)
        {
            // The final 0 passes no MessageBoxOptions, and no owner window is given.
            MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, 0);
        }

        /// <summary>
        /// Wrapper function to MessageBox for display of information
        /// </summary>
        /// <param name="message">The message that is to be shown</param>
        /// <param name="caption">Message Caption</param>
        public static void DisplayInfoMessage(string message, string caption)
        {
            MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, 0);
        }

        /// <summary>
        /// Display message box with the question 
        /// </summary>
        /// <param name="message">The message that is to be shown</param>
        /// <param name="caption">Message Caption</param>
        /// <returns></returns>
        public static DialogResult DisplayQuestionMessage(string message, string caption)
        {
            // Yes is the default button, so pressing Enter answers Yes.
            return MessageBox.Show(message, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                MessageBoxDefaultButton.Button1, 0);
        }

        /// <summary>
        /// Wrapper function to MessageBox for warning messages
        /// </summary>
        /// <param name="message">The message that is to be shown</param>
        /// <param name="caption">Message Caption</param>
        public static void DisplayWarningMessage(string message, string caption)
        {
            MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, 0);
        }

        /// <summary>
        /// Wrapper function to MessageBox for warning messages
        /// </summary>
        /// <param name="message">The message that is to be shown</param>
        /// <param name="caption">Message Caption</param>
        /// <param name="buttons">MessageBoxButtons</param>
        /// <param name="defaultButton">MessageBoxDefaultButton</param>
        public static DialogResult DisplayWarningMessage(string message, string caption, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton)
        {
            // The caller chooses the buttons and default button and branches on the returned
            // result.
            return MessageBox.Show(message, caption, buttons, MessageBoxIcon.Warning, defaultButton, 0);
        }

        /// <summary>
        /// Replaces a '&' in the string with '&&' so that it is diplayed in menus etc.
        /// </summary>
        /// <param name="text">The string to escape</param>
        /// <returns>The escaped string</returns>
        public static string EscapeAmpersand(string text)
        {
            // Null and empty input are returned unchanged.
            if (!string.IsNullOrEmpty(text))
            {
                // "&" is not a regex metacharacter, so this is a literal replacement of every
                // ampersand. "A & B" becomes "A && B", and an already escaped "&&" becomes "&&&&".
                return Regex.Replace(text, _ampersand, _escapedAmpersand);
            }
            return text;
        }

        /// <summary>
        /// Replaces every '&&' in the string with a '&'
        /// </summary>
        /// <param name="text">The string to unescape</param>
        /// <returns>The unescaped string</returns>
        public static string UnescapeAmpersand(string text)
        {
            // Null and empty input are returned unchanged.
            if (!string.IsNullOrEmpty(text))
            {
                // Matches are taken left to right without overlap. "A && B" becomes "A & B", and
                // "&&&" becomes "&&". It reverses EscapeAmpersand.
                return Regex.Replace(text, _escapedAmpersand, _ampersand);
            }
            return text;
        }
        #endregion
    }
}
