using System.Collections;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using FenriVexFileManager.Forms;
using FenriVexFileManager.Properties;
using QfmController;
using QfmController.ControllerInterface;

namespace FenriVexFileManager
{
    /// <summary>
    /// The vault login dialogs: create, change, challenge before a backup, and change after a restore.
    /// </summary>
    public class LoginUtilities
    {
        public static string[] ChallengeQuestionList
        {
            get
            {
                var set = ChallengeQuestions.ResourceManager.GetResourceSet(CultureInfo.CurrentUICulture, true, true);
                return set.Cast<DictionaryEntry>().Select(e => (string)e.Value).OrderBy(q => q).ToArray();
            }
        }

        public bool CreateLogin()
        {
            using (var form = new CreateLoginForm())
            {
                form.Questions = ChallengeQuestionList;
                if (form.ShowDialog() != DialogResult.OK) return false;
                Save(form.UserName, form.UserPassword, form.ChallengeQuestion, form.ChallengeAnswer, form.AlternateChallengeQuestion, form.AlternateChallengeAnswer);
                return true;
            }
        }

        public bool ChangeLogin()
        {
            using (var form = new ChangeLoginForm())
            {
                form.Questions = ChallengeQuestionList;
                if (form.ShowDialog() != DialogResult.OK) return false;
                Save(form.UserName, form.UserPassword, form.ChallengeQuestion, form.ChallengeAnswer, form.AlternateChallengeQuestion, form.AlternateChallengeAnswer);
                return true;
            }
        }

        /// <summary>
        /// Before a backup: the vault's login must be given; without a login, one is made first.
        /// </summary>
        public bool CreateOrChallengeForBackup(IController controller)
        {
            if (!controller.HasLogin())
            {
                return CreateLogin();
            }
            using (var form = new Form())
            {
                DialogLayout.Begin(form, MessageResource.PasswordRequired);
                var name = DialogLayout.AddTextBox(form, "User name", false);
                var word = DialogLayout.AddTextBox(form, "Password", true);
                DialogLayout.AddButtons(form, "OK", MessageResource.Cancel);
                while (form.ShowDialog() == DialogResult.OK)
                {
                    if (new LoginController().IsValidLogin(name.Text.Trim(), word.Text.Trim())) return true;
                    QfmMessages.DisplayErrorMessage(MessageResource.UnknownLogin, MessageResource.UnknownLoginCaption);
                }
            }
            return false;
        }

        /// <summary>
        /// After a restore the restored login is replaced with a new one; a restored vault without a login gets one made.
        /// </summary>
        public void ChangeRestoreLogin(IController controller)
        {
            if (!controller.HasLogin())
            {
                CreateLogin();
                return;
            }
            using (var form = new ChangeRestoreLoginForm())
            {
                form.Questions = ChallengeQuestionList;
                if (form.ShowDialog() == DialogResult.OK)
                {
                    Save(form.UserName, form.UserPassword, form.ChallengeQuestion, form.ChallengeAnswer, form.AlternateChallengeQuestion, form.AlternateChallengeAnswer);
                }
            }
        }

        private static void Save(string user, string password, string question, string answer, string alternateQuestion, string alternateAnswer)
        {
            var challenges = new StringPairBindingList { new StringPair(question, answer), new StringPair(alternateQuestion, alternateAnswer) };
            new LoginController().UpdateVaultLogin(user, password, challenges);
        }
    }
}
