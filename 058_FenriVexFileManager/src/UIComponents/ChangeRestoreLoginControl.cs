/*
 * Validates a form that changes a password vault's login. The user proves the current username and
 * password, then enters a new username and password and picks two challenge questions with
 * answers. Load creates the login controller and seeds the stored questions and answers. IsValid
 * then runs the Evaluate methods in a set sequence; each writes accepted values into fields that
 * the getter properties expose, and reports failures through one of three error providers.
 * Username recovery and password reset first require a license check and a token check, both done
 * through dialogs.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using QfmCommon.Utilities;
using QfmController;
using QfmController.ControllerInterface;
using FenriVexFileManager.Properties;
using Application = System.Windows.Forms.Application;

namespace FenriVexFileManager.UIComponents
{
    public partial class ChangeRestoreLoginControl : UserControl
    {
        /// <summary>
        /// The question and answer fields start as the controller's stored values in Load, so a
        /// user who leaves a question untouched keeps the stored answer.
        /// </summary>
        private string _alternateChallengeAnswer;
        /// <summary>
        /// Becomes true once the user picks an alternate question that differs from the stored one,
        /// and never goes back to false afterwards. From then on, an invalid alternate answer
        /// counts as an error instead of being ignored.
        /// </summary>
        private bool _alternateChallengeChanged;
        private string _alternateChallengeQuestion;
        private string _challengeAnswer;
        private bool _challengeChanged;
        private string _challengeQuestion;
        private ILoginController _controller;
        /// <summary>
        /// Set only after a successful reset, so that EvaluatePassword skips the recent-password
        /// check for the reset word.
        /// </summary>
        private bool _passwordReset;
        private string[] _questions;
        private string _userName;
        private string _userPassword;

        public ChangeRestoreLoginControl() 
        {
            InitializeComponent();
        }

        #region Accessors

        [EditorBrowsable(EditorBrowsableState.Never)]
        public string AlternateChallengeAnswer
        {
            get { return _alternateChallengeAnswer; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public string AlternateChallengeQuestion
        {
            get { return _alternateChallengeQuestion; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public string ChallengeAnswer
        {
            get { return _challengeAnswer; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public string ChallengeQuestion
        {
            get { return _challengeQuestion; }
        }

        /// <summary>
        /// Must be assigned before Load runs, because Load only fills the combos from this array.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string[] Questions
        {
            get { return _questions; }
            set { _questions = value; }
        }

        /// <summary>
        /// Filled by EvaluateCurrentPassword, and again by ResetPassword; callers should read it
        /// only after IsValid returns true.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string UserName
        {
            get { return _userName; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public string UserPassword
        {
            get { return _userPassword; }
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Clears all error icons first, so only the failures from this run are shown.
        /// </summary>
        public bool IsValid()
        {
            AnswerErrorProvider.Clear();
            PasswordErrorProvider.Clear();
            UserErrorProvider.Clear();
            var evalCurrentLogin = false;
            var evalPassword = false;
            var evalChallenge = false;
            var evalAnswer = false;
            var evalAltChallenge = false;
            var evalAltAnswer = false;

            // The current login must pass before anything else runs, because it sets _userName,
            // which EvaluatePassword passes to the recent-password check. On failure no other
            // field is checked.
            if (!EvaluateCurrentPassword())
            {
                return false;
            }
            evalCurrentLogin = true;
            // The password, both challenges and both answers are evaluated even after an earlier
            // one fails, so every error icon appears in a single pass. An answer is checked only
            // when its question is valid.
            evalPassword = EvaluatePassword();
            if (EvaluateChallenge())
            {
                evalChallenge = true;
                evalAnswer = EvaluateAnswer();
            }
            if (EvaluateAlternateChallenge())
            {
                evalAltChallenge = true;
                evalAltAnswer = EvaluateAlternateAnswer();
            }
            if (evalCurrentLogin && evalPassword && evalChallenge && evalAnswer && evalAltChallenge)
            {
                return evalAltAnswer;
            }
            return false;
        }
        #endregion

        #region Private Methods
        private void ClearVault()
        {
            // Button2 makes No the default button, so pressing Enter does not clear the vault;
            // only an explicit Yes does.
            var response = QfmMessages.DisplayWarningMessage(MessageResource.ClearVaultQuestion,
                                                             MessageResource.ClearVaultQuestionCaption,
                                                             MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2);
            if (response == DialogResult.Yes)
            {
                _controller.ClearVault();
            }
        }

        /// <summary>
        /// Returns true only when the token dialog ends with OK, and that dialog is shown only
        /// after site access succeeds. For the en-CA and en-GB cultures, a Yes to the prompt opens
        /// a culture-specific web page. Every other culture uses UserLicenseValidationForm instead.
        /// </summary>
        private bool IsValidLincense()
        {
            var hasAccessToSite = false;
            var tokenSuccess = false;
            if (System.Globalization.CultureInfo.CurrentCulture.Equals(System.Globalization.CultureInfo.GetCultureInfo("en-CA")))
            {
                try
                {
                    const string licensePage = "https://support.vendor.example/support/passwordremovalca.aspx";
                    var response = QfmMessages.DisplayWarningMessage(MessageResource.BrowserAccountValidationMessage,
                                                                 MessageResource.BrowserAccountValidationCaption,
                                                                 MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button1);
                    if (response == DialogResult.Yes)
                    {
                        // hasAccessToSite is set after this call, so if the browser launch throws,
                        // the catch logs it and access stays false.
                        Process.Start(licensePage);
                        hasAccessToSite = true;
                    }
                }
                catch (Exception ex)
                {
                    QfmLogger.LogException(ex);
                }
            }
            else if (System.Globalization.CultureInfo.CurrentCulture.Equals(System.Globalization.CultureInfo.GetCultureInfo("en-GB")))
            {
                try
                {
                    const string licensePage = "https://support.vendor.example/support/passwordremovaluk.aspx";
                    var response = QfmMessages.DisplayWarningMessage(MessageResource.BrowserAccountValidationMessage,
                                                                 MessageResource.BrowserAccountValidationCaption,
                                                                 MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button1);
                    if (response == DialogResult.Yes)
                    {
                        Process.Start(licensePage);
                        hasAccessToSite = true;
                    }
                }
                catch (Exception ex)
                {
                    QfmLogger.LogException(ex);
                }
            }
            else
            {
                using (var nextForm = new FenriVexFileManager.Forms.UserLicenseValidationForm())
                {
                    var result = nextForm.ShowDialog();
                    // Pumps pending window messages so the screen repaints after the dialog closes
                    // and before the next dialog or step.
                    Application.DoEvents();
                    if (result == DialogResult.OK)
                    {
                        hasAccessToSite = true;
                    }
                }
            }

            if (hasAccessToSite)
            {
                using (var nextForm = new FenriVexFileManager.Forms.TokenValidationForm())
                {
                    var result = nextForm.ShowDialog();
                    Application.DoEvents();
                    if (result == DialogResult.OK)
                    {
                        tokenSuccess = true;
                    }
                }
            }
            return tokenSuccess;
        }

        /// <summary>
        /// When the answer is invalid but the alternate question never changed, the method returns
        /// true and leaves the previously stored answer in place. For example, keeping the stored
        /// question and leaving the box empty still passes.
        /// </summary>
        private bool EvaluateAlternateAnswer()
        {
            var response = AlternateTextBox.Text != null ? AlternateTextBox.Text.Trim() : string.Empty;
            var returnValue = true;
            if (_controller.IsValidAnswer(response))
            {
                _alternateChallengeAnswer = response;
            }
            else if (_alternateChallengeChanged)
            {
                AnswerErrorProvider.SetError(AlternateTextBox, MessageResource.LoginAnswer);
                returnValue = false;
            }
            return returnValue;
        }

        private bool EvaluateAlternateChallenge()
        {
            // Reads the other combo directly rather than _challengeQuestion, so the uniqueness
            // check uses what is currently selected. A missing selection becomes an empty string.
            var selection = AlternateCombo.SelectedItem != null ? AlternateCombo.SelectedItem.ToString() : string.Empty;
            var otherQuestion = ChallengeCombo.SelectedItem != null ? ChallengeCombo.SelectedItem.ToString() : string.Empty;
            if (!string.IsNullOrEmpty(selection) && !string.Equals(selection, _alternateChallengeQuestion, StringComparison.CurrentCulture))
            {
                _alternateChallengeQuestion = selection;
                _alternateChallengeChanged = true;
            }
            // When the two selections are not accepted together, the stored alternate question is
            // emptied. The final IsValidChallenge call then judges an empty question, and
            // _alternateChallengeChanged keeps whatever value it already had.
            if (!_controller.AreValidChallenges(selection, otherQuestion))
            {
                AnswerErrorProvider.SetError(AlternateCombo, MessageResource.LoginUniqueQuestions);
                _alternateChallengeQuestion = string.Empty;
            }
            return _controller.IsValidChallenge(_alternateChallengeQuestion);
        }

        private bool EvaluateAnswer()
        {
            var response = AnswerTextBox.Text != null ? AnswerTextBox.Text.Trim() : string.Empty;
            var returnValue = true;
            if (_controller.IsValidAnswer(response))
            {
                _challengeAnswer = response;
            }
            else if (_challengeChanged)
            {
                AnswerErrorProvider.SetError(AnswerTextBox, MessageResource.LoginAnswer);
                returnValue = false;
            }
            return returnValue;
        }

        private bool EvaluateChallenge()
        {
            var selection = ChallengeCombo.SelectedItem != null ? ChallengeCombo.SelectedItem.ToString() : string.Empty;

            // An empty selection, or the same question as before, leaves the stored question and
            // the changed flag alone. Only a new pick records itself and marks the answer as
            // required.
            if (!string.IsNullOrEmpty(selection) && !string.Equals(selection, _challengeQuestion, StringComparison.CurrentCulture))
            {
                _challengeQuestion = selection;
                _challengeChanged = true;
            }
            return _controller.IsValidChallenge(_challengeQuestion);
        }

        private bool EvaluateCurrentPassword()
        {
            // Both entries are trimmed before the controller check, so surrounding spaces in the
            // current username or password are ignored.
            var response = CurrentPasswordTextBox.Text != null ? CurrentPasswordTextBox.Text.Trim() : string.Empty;
            var user = CurrentUserNameTextBox.Text != null ? CurrentUserNameTextBox.Text.Trim() : string.Empty;

            if (!_controller.IsValidLogin(user, response))
            {
                // Both boxes get the same message, so the user is not told which of the two was
                // wrong.
                UserErrorProvider.SetError(CurrentPasswordTextBox, MessageResource.UnknownLogin);
                UserErrorProvider.SetError(CurrentUserNameTextBox, MessageResource.UnknownLogin);
                return false;
            }
            // An empty new-username box falls back to the trimmed current username. A non-empty
            // one is taken as typed, without trimming.
            _userName = !string.IsNullOrEmpty(UserNameTextBox.Text) ? UserNameTextBox.Text : user;
            return true;
        }

        /// <summary>
        /// The checks run in this order: the two entries must match, then pass complexity, then
        /// pass the recent-password check. Each failure empties _userPassword,
        /// which makes the method return false.
        /// </summary>
        private bool EvaluatePassword()
        {
            var response = PasswordTextBox.Text != null ? PasswordTextBox.Text.Trim() : string.Empty;
            var confirm = ConfirmTextBox.Text != null ? ConfirmTextBox.Text.Trim() : string.Empty;

            if (!_controller.IsValidPassword(response, confirm))
            {
                PasswordErrorProvider.SetError(PasswordTextBox, MessageResource.LoginPassword);
                PasswordErrorProvider.SetError(ConfirmTextBox, MessageResource.LoginPassword);
                _userPassword = string.Empty;
            }
            else if (!_controller.IsComplexPassword(response))
            {
                PasswordErrorProvider.SetError(PasswordTextBox, MessageResource.LoginComplexPassword);
                _userPassword = string.Empty;
            }
            else if (!_passwordReset && !_controller.IsValidNewLogin(_userName, response))
            {
                PasswordErrorProvider.SetError(PasswordTextBox, MessageResource.RecentPassword);
                _userPassword = string.Empty;
            }
            else
            {
                _userPassword = response;
            }
            return !string.IsNullOrEmpty(_userPassword);
        }

        /// <summary>
        /// Replaces the current-username box with the controller's user name, but only after the
        /// license and token checks succeed.
        /// </summary>
        private void RecoverUserName()
        {
            if (IsValidLincense())
            {
                CurrentUserNameTextBox.Text = _controller.UserName;
            }
        }

        private void ResetPassword()
        {
            if (IsValidLincense())
            {
                using (var resetForm = new FenriVexFileManager.Forms.PasswordResetForm())
                {
                    var result = resetForm.ShowDialog();
                    Application.DoEvents();
                    if (result == DialogResult.OK)
                    {
                        // The vault login is updated right away with the controller's user name
                        // and the reset word. The boxes are then filled so that the next IsValid
                        // passes the current-login check and the password match check without
                        // retyping.
                        _controller.UpdateVaultLogin(_controller.UserName, resetForm.ResetWord, null);
                        CurrentUserNameTextBox.Text = _controller.UserName;
                        CurrentPasswordTextBox.Text = PasswordTextBox.Text = ConfirmTextBox.Text = resetForm.ResetWord;
                        _userName = _controller.UserName;
                        _passwordReset = true;
                    }
                }
            }
        }
        #endregion

        #region UI Events
        /// <summary>
        /// These handlers clear the matching error provider as soon as the user edits a field, so
        /// stale icons vanish before the next IsValid.
        /// </summary>
        private void AlternateCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            AnswerErrorProvider.Clear();
        }

        private void AnswerTextBox_TextChanged(object sender, EventArgs e)
        {
            AnswerErrorProvider.Clear();
        }

        private void ChallengeCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            AnswerErrorProvider.Clear();
        }

        private void ComplexLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            QfmMessages.DisplayInfoMessage(MessageResource.ComplexPassword, MessageResource.ComplexPasswordCaption);
        }

        private void ChangeRestoreLoginControl_Load(object sender, EventArgs e)
        {
            // Skips creating the controller when the control is opened in the designer.
            if (DesignMode)
            {
                return;
            }

            // A new controller is created on every Load, and the stored questions, answers and
            // flags are reset from it. This drops any earlier edits made through this control.
            _controller = new LoginController();
            _alternateChallengeQuestion = _controller.QuestionTwo;
            _alternateChallengeAnswer = _controller.AnswerTwo;
            _alternateChallengeChanged = false;
            _challengeQuestion = _controller.QuestionOne;
            _challengeAnswer = _controller.AnswerOne;
            _challengeChanged = false;
            _passwordReset = false;
            if (_questions != null)
            {
                // A combo is filled only while it is empty. ChallengeCombo already holds the
                // designer's list, so it keeps that list, while AlternateCombo receives
                // _questions.
                if (AlternateCombo.Items.Count <= 0)
                {
                    AlternateCombo.Items.AddRange(_questions);
                }
                if (ChallengeCombo.Items.Count <= 0)
                {
                    ChallengeCombo.Items.AddRange(_questions);
                }
                // Preselects the stored question only when it appears in the list; otherwise the
                // combo keeps its "Select" text and has no selected item.
                if (AlternateCombo.Items.Contains(_alternateChallengeQuestion))
                {
                    AlternateCombo.SelectedItem = _alternateChallengeQuestion;
                }
                if (ChallengeCombo.Items.Contains(_challengeQuestion))
                {
                    ChallengeCombo.SelectedItem = _challengeQuestion;
                }
            }
        }

        private void ConfirmTextBox_TextChanged(object sender, EventArgs e)
        {
            PasswordErrorProvider.Clear();
        }

        private void CurrentPasswordTextBox_TextChanged(object sender, EventArgs e)
        {
            UserErrorProvider.Clear();
        }

        private void HowHelpLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            QfmMessages.DisplayInfoMessage(MessageResource.HowHelp, MessageResource.HowHelpCaption);
        }

        private void PasswordTextBox_TextChanged(object sender, EventArgs e)
        {
            PasswordErrorProvider.Clear();
        }

        /// <summary>
        /// These two handlers run the recovery and reset flows, each of which is gated by
        /// IsValidLincense.
        /// </summary>
        private void RecoverNameLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            RecoverUserName();
        }

        private void ResetPasswordLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            ResetPassword();
        }

        /// <summary>
        /// Attached to the current-username box's TextChanged event, so editing the current
        /// username clears the login error icons.
        /// </summary>
        private void UserNameTextBox_TextChanged(object sender, EventArgs e)
        {
            UserErrorProvider.Clear();
            }
        #endregion
    }
}
