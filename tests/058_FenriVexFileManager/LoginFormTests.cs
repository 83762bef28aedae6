/*
 * Shows each password-change form in process, types into its text boxes by control name and checks
 * when the form accepts a new password. Each test first stores a vault login for "ann" with
 * password First1pass and two challenge answers through LoginController. It then expects IsValid
 * to refuse a weak password and the stored current password, and to accept a new strong one, which
 * the form then returns as UserPassword.
 */
using System.Windows.Forms;
using FenriVexFileManager;
using FenriVexFileManager.Forms;
using FenriVexFileManager.UIComponents;
using QfmController;
using QfmController.ControllerInterface;
using Xunit;

namespace Tests.FenriVexFileManager
{
    public class LoginFormTests
    {
        /// <summary>
        /// Controls.Find with true searches nested containers as well; indexing [0] throws if no
        /// control has that name, so a renamed text box makes the test fail at this step.
        /// </summary>
        private static void Type(Control parent, string name, string text)
        {
            parent.Controls.Find(name, true)[0].Text = text;
        }

        [Fact]
        public void ChangeLoginFormRefusesWeakAndRecentPasswords()
        {
            using (var f = new QfmFixture())
            {
                var questions = LoginUtilities.ChallengeQuestionList;
                // The password stored here is what the form later checks the typed current
                // password against, and what it treats as recently used.
                new LoginController().UpdateVaultLogin("ann", "First1pass",
                    new StringPairBindingList { new StringPair(questions[0], "Rex"), new StringPair(questions[1], "Paris") });
                using (var form = new ChangeLoginForm { Questions = questions })
                {
                    form.Show();
                    var login = (ChangeLoginControl)form.Controls.Find("LoginControl", true)[0];
                    Type(login, "UserNameTextBox", "ann");
                    Type(login, "CurrentPasswordTextBox", "First1pass");
                    Type(login, "PasswordTextBox", "weak");
                    Type(login, "ConfirmTextBox", "weak");
                    // The two boxes match, so the refusal comes from the password's strength and
                    // not from a mismatch.
                    Assert.False(login.IsValid());

                    Type(login, "PasswordTextBox", "Second2pass");
                    Type(login, "ConfirmTextBox", "Second2pass");
                    Assert.True(login.IsValid());
                    // UserPassword shows the new password once IsValid has accepted it.
                    Assert.Equal("Second2pass", form.UserPassword);

                    // the current password is a recent one: refused even after an accepted pass
                    Type(login, "PasswordTextBox", "First1pass");
                    Type(login, "ConfirmTextBox", "First1pass");
                    Assert.False(login.IsValid());
                }
            }
        }

        [Fact]
        public void ChangeRestoreLoginFormRefusesARecentPassword()
        {
            using (var f = new QfmFixture())
            {
                var questions = LoginUtilities.ChallengeQuestionList;
                new LoginController().UpdateVaultLogin("ann", "First1pass",
                    new StringPairBindingList { new StringPair(questions[0], "Rex"), new StringPair(questions[1], "Paris") });
                using (var form = new ChangeRestoreLoginForm { Questions = questions })
                {
                    form.Show();
                    var login = (ChangeRestoreLoginControl)form.Controls.Find("LoginControl", true)[0];
                    // This control names its user box CurrentUserNameTextBox, not UserNameTextBox
                    // as in ChangeLoginControl.
                    Type(login, "CurrentUserNameTextBox", "ann");
                    Type(login, "CurrentPasswordTextBox", "First1pass");
                    Type(login, "PasswordTextBox", "First1pass");
                    Type(login, "ConfirmTextBox", "First1pass");
                    Assert.False(login.IsValid());
                    // After a refusal UserPassword stays empty, so no rejected password is handed
                    // on.
                    Assert.Equal(string.Empty, form.UserPassword);

                    Type(login, "PasswordTextBox", "Second2pass");
                    Type(login, "ConfirmTextBox", "Second2pass");
                    Assert.True(login.IsValid());
                    Assert.Equal("Second2pass", form.UserPassword);
                }
            }
        }
    }
}
