using QfmCommon.Utilities;
using QfmController.ControllerInterface;
using FenriVexFileManager.Forms;
using FenriVexFileManager.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace FenriVexFileManager.UIComponents
{
    /// <summary>
    /// Implements the Login Change control to be presented to the user on a wizard panel
    /// </summary>
    [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    public class ChangeLoginControl : UserControl
    {
        #region Member Variables

        /// <summary>
        /// Internal variable for the Alternate Challenge Answer.
        /// </summary>
        private string _alternateChallengeAnswer;

        /// <summary>
        /// Internal variable for a flag to indicate if the Alternate Challenge has
        /// changed.
        /// </summary>
        private bool _alternateChallengeChanged;

        /// <summary>
        /// Internal variable for the Alternate Challenge Question.
        /// </summary>
        private string _alternateChallengeQuestion;

        /// <summary>
        /// Internal variable for the Challenge Answer.
        /// </summary>
        private string _challengeAnswer;

        /// <summary>
        /// Internal variable for a flag to indicate if the Challenge has
        /// changed.
        /// </summary>
        private bool _challengeChanged;

        /// <summary>
        /// Internal variable for the Challenge Question.
        /// </summary>
        private string _challengeQuestion;

        /// <summary>
        /// Internal variable for the Login Controller.
        /// </summary>
        private ILoginController _controller;

        /// <summary>
        /// Internal variable for a flag to indicate if the password has been
        /// reset by the user.
        /// </summary>
        private bool _passwordReset;

        /// <summary>
        /// Internal flag variable for indicating whether or not password is changed.
        /// </summary>
        private bool _passwordChange;

        /// <summary>
        /// Internal variable for the available System Challenge Questions.
        /// </summary>
        private string[] _questions;

        /// <summary>
        /// Internal variable for the logged in User Name.
        /// </summary>
        private string _userName;

        /// <summary>
        /// Internal variable for the User Password.
        /// </summary>
        private string _userPassword;

        /// <summary>
        /// Internal variable for the Current Password.
        /// </summary>
        private string _currentPassword;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        #endregion

        #region Properties

        /// <summary>
        /// Gets a value representing the user provided Alternate Challenge Answer.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string AlternateChallengeAnswer
        {
            // Until IsValid runs, this is the stored answer read at Load.
            get
            {
                return _alternateChallengeAnswer;
            }
        }

        /// <summary>
        /// Gets a value representing the user selected Alternate Challenge Question.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string AlternateChallengeQuestion
        {
            // Blanked by EvaluateAlternateChallenge when the two selected questions are rejected
            // as a pair.
            get
            {
                return _alternateChallengeQuestion;
            }
        }

        /// <summary>
        /// Gets a value representing the user provided Challenge Answer.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string ChallengeAnswer
        {
            get
            {
                return _challengeAnswer;
            }
        }

        /// <summary>
        /// Gets a value representing the user selected Challenge Question.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string ChallengeQuestion
        {
            get
            {
                return _challengeQuestion;
            }
        }

        /// <summary>
        /// Gets or sets an array of strings representing the checked questions.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string[] Questions
        {
            get
            {
                return _questions;
            }

            // Only read during Load, where it is copied into empty combos. Assigning it after the
            // control has loaded does not change the lists.
            set
            {
                _questions = value;
            }
        }

        /// <summary>
        /// Gets a value representing the user name provided by the end user.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string UserName
        {
            get
            {
                return _userName;
            }
        }

        /// <summary>
        /// Gets a value representing the user password provided by the end user.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string UserPassword
        {
            // Empty after a failed match, complexity or recent-password check.
            get
            {
                return _userPassword;
            }
        }

        /// <summary>
        /// Gets a value representing the current password provided by the end user.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string CurrentPassword
        {
            // Set only when the current login check passes.
            get
            {
                return _currentPassword;
            }
        }

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the ChangeLoginControl class.
        /// </summary>
        public ChangeLoginControl()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Handles the Load event of the ChangeLoginControl control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void ChangeLoginControl_Load(object sender, EventArgs e)
        {
            // Skip controller creation in the designer, so the form designer can open this control
            // without reaching the login store.
            if (this.DesignMode)
            {
                return;
            }

            // This is the only place _controller is assigned. IsValid, the reset and recovery
            // links and ClearVault all rely on it, so the control must have loaded before any of
            // them runs.
            _controller = new QfmController.LoginController();
            // Seed both question/answer pairs with the stored values. Until the user picks a
            // different question, an answer box left blank or invalid keeps the stored answer.
            _alternateChallengeQuestion = _controller.QuestionTwo;
            _alternateChallengeAnswer = _controller.AnswerTwo;
            // The changed flags start false here and are set only by the Evaluate*Challenge
            // methods. Once set they stay set until the next Load, so later passes keep requiring
            // a valid answer.
            _alternateChallengeChanged = false;

            _challengeQuestion = _controller.QuestionOne;
            _challengeAnswer = _controller.AnswerOne;
            _challengeChanged = false;

            // A reset from an earlier visit must not carry over. Otherwise the recent-password
            // check would stay switched off.
            _passwordReset = false;

            // Questions must be assigned before Load. If it is null, both combos stay empty and
            // show only their "Select" text.
            if (_questions != null)
            {
                // Fill the lists only when they are empty, so loading the control again does not
                // add every question a second time.
                if (AlternateCombo.Items.Count <= 0)
                {
                    AlternateCombo.Items.AddRange(_questions);
                }

                if (ChallengeCombo.Items.Count <= 0)
                {
                    ChallengeCombo.Items.AddRange(_questions);
                }

                // Restore the stored question only if it is one of the offered items. If not,
                // SelectedItem stays null and the evaluate methods see an empty selection.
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

        /// <summary>
        /// Indicates whether the form is valid.
        /// </summary>
        /// <returns>False if the Current Password is incorrect</returns>
        public bool IsValid()
        {
            // Clear every provider first, so icons from an earlier pass do not linger next to
            // fields that now pass.
            AnswerErrorProvider.Clear();
            PasswordErrorProvider.Clear();
            UserErrorProvider.Clear();

            var isValidCurrentPassword = false;
            var isValidPassword = false;
            var isValidChallenge = false;
            var isValidAnswer = false;
            var isValidAlternateChallenge = false;
            var isValidAlternateAnswer = false;

            // The current credentials gate everything else. If they fail, no other field is
            // checked and only the username and current password fields show errors.
            isValidCurrentPassword = this.EvaluateCurrentPassword();

            if (isValidCurrentPassword)
            {
                // The recent-use check in EvaluatePassword runs only while this flag is true. It
                // is switched back off right after, so other callers of EvaluatePassword skip that
                // check.
                _passwordChange = true;
                isValidPassword = this.EvaluatePassword();
                _passwordChange = false;
                // The answer is checked only when its question is valid. Otherwise isValidAnswer
                // stays false.
                if (this.EvaluateChallenge())
                {
                    isValidChallenge = true;
                    isValidAnswer = this.EvaluateAnswer();
                }

                // Both question pairs are always evaluated, even after an earlier check fails, so
                // every error is shown in one pass.
                if (this.EvaluateAlternateChallenge())
                {
                    isValidAlternateChallenge = true;
                    isValidAlternateAnswer = this.EvaluateAlternateAnswer();
                }

                if (isValidCurrentPassword && isValidPassword && isValidChallenge && isValidAnswer && isValidAlternateChallenge && isValidAlternateAnswer)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Method to Clear the pedigree cache (Vault)
        /// </summary>
        private void ClearVault()
        {
            // The second button (No) is the default, so pressing Enter does not clear the vault.
            var result = QfmMessages.DisplayWarningMessage(
                                                    MessageResource.ClearVaultQuestion,
                                                    MessageResource.ClearVaultQuestionCaption,
                                                    MessageBoxButtons.YesNo,
                                                    MessageBoxDefaultButton.Button2);

            if (result == DialogResult.Yes)
            {
                _controller.ClearVault();
            }
        }
        /// <summary>
        /// Ensures that the license is valid, otherwise it invokes CSR window, allowing it to get validated
        /// </summary>
        private bool IsValidLincense()
        {
            var isValidEula = false;
            var isValidLicense = false;

            // en-CA and en-GB users first get the browser account message, and then the token form
            // if they answer Yes. Every other culture goes through the licence agreement form
            // instead.
            if (CultureInfo.CurrentCulture.Equals(CultureInfo.GetCultureInfo("en-CA")))
            {
                // Failures of the message box or of opening the support page are logged, not
                // thrown. Because the flag is set after Process.Start, a page that fails to open
                // means the token form is never shown.
                try
                {
                    // Message Box displaying the message, stating that the browser account validation needs to be removed to 
                    // be able to log in to My account on Web.

                    var result = QfmMessages.DisplayWarningMessage(MessageResource.BrowserAccountValidationMessage,
                        MessageResource.BrowserAccountValidationCaption,
                        MessageBoxButtons.YesNo,
                        MessageBoxDefaultButton.Button1);

                    if (result == DialogResult.Yes)
                    {
                        Process.Start("https://support.example/support/passwordremovalca.aspx");

                        // set isvalidEula to True to display the Token validation form
                        isValidEula = true;
                    }
                }
                catch (Exception ex)
                {
                    QfmLogger.LogException(ex);
                }
            }
            else if (CultureInfo.CurrentCulture.Equals(CultureInfo.GetCultureInfo("en-GB")))
            {
                try
                {
                    // Message Box displaying the message, stating that the browser account validation needs to be removed to 
                    // be able to log in to My account on Web.

                    var result = QfmMessages.DisplayWarningMessage(MessageResource.BrowserAccountValidationMessage,
                        MessageResource.BrowserAccountValidationCaption,
                        MessageBoxButtons.YesNo,
                        MessageBoxDefaultButton.Button1);

                    if (result == DialogResult.Yes)
                    {
                        Process.Start("https://support.example/support/passwordremovaluk.aspx");

                        // set isvalidEula to True to display the Token validation form
                        isValidEula = true;
                    }
                }
                catch (Exception ex)
                {
                    QfmLogger.LogException(ex);
                }
            }
            else
            {
                using (var msg = new UserLicenseValidationForm())
                {
                    var result = msg.ShowDialog();
                    // Processes messages queued while the modal dialog was open, such as repaints
                    // of the area it covered, before the next dialog or return.
                    Application.DoEvents();

                    if (result == DialogResult.OK)
                    {
                        isValidEula = true;
                    }
                }
            }

            // The licence counts as valid only if the earlier step was accepted and the token form
            // then returns OK. Any cancel along the way returns false.
            if (isValidEula == true)
            {
                using (var msg = new TokenValidationForm())
                {
                    var result = msg.ShowDialog();
                    Application.DoEvents();

                    if (result == DialogResult.OK)
                    {
                        isValidLicense = true;
                    }
                }
            }

            return isValidLicense;
        }

        /// <summary>
        /// An invalid answer is an error only when the alternate question was changed. With the
        /// stored question kept, the stored answer from Load stays in place and the result is true.
        /// </summary>
        private bool EvaluateAlternateAnswer()
        {
            // The answer is trimmed, so leading and trailing spaces are never saved.
            var answer = AlternateTextBox.Text == null ? string.Empty : AlternateTextBox.Text.Trim();
            var result = true;

            if (_controller.IsValidAnswer(answer))
            {
                _alternateChallengeAnswer = answer;
            }
            else if (_alternateChallengeChanged == true)
            {
                AnswerErrorProvider.SetError(AlternateTextBox, MessageResource.LoginAnswer);
                result = false;
            }

            return result;
        }

        /// <summary>
        /// answerOne is the alternate combo's selection and answerTwo is the challenge combo's. The
        /// pair is passed to AreValidChallenges to check that the two questions are distinct.
        /// </summary>
        private bool EvaluateAlternateChallenge()
        {
            var answerOne = AlternateCombo.SelectedItem == null ? string.Empty : AlternateCombo.SelectedItem.ToString();
            var answerTwo = ChallengeCombo.SelectedItem == null ? string.Empty : ChallengeCombo.SelectedItem.ToString();

            // Only a non-empty selection that differs from the current value counts as a change.
            // This comparison uses the current culture.
            if (!string.IsNullOrEmpty(answerOne) && !string.Equals(answerOne, _alternateChallengeQuestion, StringComparison.CurrentCulture))
            {
                _alternateChallengeQuestion = answerOne;
                _alternateChallengeChanged = true;
            }

            // On failure the alternate question is blanked. On the next pass any non-empty
            // selection then differs from it, so it is taken again and marked as changed.
            if (!_controller.AreValidChallenges(answerOne,answerTwo))
            {
                AnswerErrorProvider.SetError(AlternateCombo, MessageResource.LoginUniqueQuestions);
                _alternateChallengeQuestion = string.Empty;
            }

            return _controller.IsValidChallenge(_alternateChallengeQuestion);
        }

        /// <summary>
        /// Same rule as EvaluateAlternateAnswer: a new answer is required only after the challenge
        /// question changes.
        /// </summary>
        private bool EvaluateAnswer()
        {
            var answer = AnswerTextBox.Text == null ? string.Empty : AnswerTextBox.Text.Trim();
            var result = true;

            if (_controller.IsValidAnswer(answer))
            {
                _challengeAnswer = answer;
            }
            else if (_challengeChanged == true)
            {
                AnswerErrorProvider.SetError(AnswerTextBox, MessageResource.LoginAnswer);
                result = false;
            }

            return result;
        }

        private bool EvaluateChallenge()
        {
            var answer = ChallengeCombo.SelectedItem == null ? string.Empty : ChallengeCombo.SelectedItem.ToString();

            // Only a non-empty selection that differs from the stored question replaces it and
            // marks it changed. Re-selecting the stored question is not a change.
            if (!string.IsNullOrEmpty(answer) && !string.Equals(answer, _challengeQuestion, StringComparison.CurrentCulture))
            {
                _challengeQuestion = answer;
                _challengeChanged = true;
            }

            return _controller.IsValidChallenge(_challengeQuestion);
        }

        /// <summary>
        /// Both values are trimmed before the login check. A password typed with leading or
        /// trailing spaces is therefore checked without them.
        /// </summary>
        private bool EvaluateCurrentPassword()
        {
            var word = this.CurrentPasswordTextBox.Text == null ? string.Empty : CurrentPasswordTextBox.Text.Trim();
            var name = UserNameTextBox.Text == null ? string.Empty : UserNameTextBox.Text.Trim();

            // The same message goes on both fields, since a failed login does not say which of the
            // two is wrong.
            if (!_controller.IsValidLogin(name, word))
            {
                UserErrorProvider.SetError(CurrentPasswordTextBox, MessageResource.UnknownLogin);
                UserErrorProvider.SetError(this.UserNameTextBox, MessageResource.UnknownLogin);
                return false;
            }

            // These are stored only after a successful check. After a failure, CurrentPassword and
            // UserName keep their previous values.
            _currentPassword = word;
            _userName = name;

            return true;
        }

        /// <summary>
        /// The checks run in a fixed order and only the first failure is reported: matching
        /// confirmation, then complexity, then recent use.
        /// </summary>
        private bool EvaluatePassword()
        {
            var word = PasswordTextBox.Text == null ? string.Empty : PasswordTextBox.Text.Trim();
            var confirm = this.ConfirmTextBox.Text == null ? string.Empty : ConfirmTextBox.Text.Trim();
            var name = this.UserNameTextBox.Text == null ? string.Empty : UserNameTextBox.Text.Trim();

            if (!_controller.IsValidPassword(word, confirm))
            {
                PasswordErrorProvider.SetError(PasswordTextBox, MessageResource.LoginPassword);
                PasswordErrorProvider.SetError(this.ConfirmTextBox, MessageResource.LoginPassword);
                _userPassword = string.Empty;
            }
            else if (!_controller.IsComplexPassword(word))
            {
                PasswordErrorProvider.SetError(PasswordTextBox, MessageResource.LoginComplexPassword);
                _userPassword = string.Empty;
            }
            else if (!_passwordReset && _passwordChange && !_controller.IsValidNewLogin(name, word))
            {
                PasswordErrorProvider.SetError(PasswordTextBox, MessageResource.RecentPassword);
                _userPassword = string.Empty;
            }
            else
            {
                _userPassword = word;
            }

            return !string.IsNullOrEmpty(_userPassword);
        }

        private void RecoverUserName()
        {
            // The username is revealed only after the licence step succeeds.
            if (this.IsValidLincense())
            {
                UserNameTextBox.Text = _controller.UserName;
            }
        }

        private void ResetPassword()
        {
            // The reset form is offered only after the licence step succeeds. A cancel in either
            // step leaves the fields untouched.
            if (this.IsValidLincense())
            {
                using (var msg = new PasswordResetForm())
                {
                    var result = msg.ShowDialog();
                    Application.DoEvents();
                    if (result == DialogResult.OK)
                    {
                        UserNameTextBox.Text = _controller.UserName;
                        // The reset word goes into the current, new and confirm boxes. The next
                        // IsValid then passes the current-login and matching checks with it.
                        this.CurrentPasswordTextBox.Text = this.PasswordTextBox.Text = this.ConfirmTextBox.Text = msg.ResetWord;
                        // Set directly because IsValid may not run before the caller reads
                        // UserName.
                        _userName = _controller.UserName;
                        // Turns off the recent-password check in EvaluatePassword until the next
                        // Load.
                        _passwordReset = true;
                    }
                }
            }
        }

        #endregion
        /// <summary>
        /// Handles the SelectedIndexChanged event of the AlternateCombo control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void AlternateCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            // AnswerErrorProvider serves both question pairs. Changing either question clears the
            // errors on all four answer fields.
            AnswerErrorProvider.Clear();
        }
        /// <summary>
        /// Handles the TextChanged event of the AnswerTextBox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void AnswerTextBox_TextChanged(object sender, EventArgs e)
        {
            // Clears errors on all four question and answer fields, not only this box.
            AnswerErrorProvider.Clear();
        }

        /// <summary>
        /// Handles the SelectedIndexChanged event of the ChallengeCombo control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void ChallengeCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            AnswerErrorProvider.Clear();
        }

        /// <summary>
        /// Handles the LinkClicked event of the ComplexLinkLabel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="LinkLabelLinkClickedEventArgs"/> instance containing the event data.</param>
        private void ComplexLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            QfmMessages.DisplayInfoMessage(
                                MessageResource.ComplexPassword,
                                MessageResource.ComplexPasswordCaption);
        }

        /// <summary>
        /// Handles the TextChanged event of the ConfirmTextBox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void ConfirmTextBox_TextChanged(object sender, EventArgs e)
        {
            // The password provider covers both new-password boxes, so editing either one clears
            // both icons.
            PasswordErrorProvider.Clear();
        }

        /// <summary>
        /// Handles the TextChanged event of the CurrentPasswordTextBox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void CurrentPasswordTextBox_TextChanged(object sender, EventArgs e)
        {
            // Editing either login field clears the shared error shown on both.
            UserErrorProvider.Clear();
        }

        /// <summary>
        /// Handles the LinkClicked event of the HowHelpLabel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="LinkLabelLinkClickedEventArgs"/> instance containing the event data.</param>
        private void HowHelpLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            QfmMessages.DisplayInfoMessage(
                                MessageResource.HowHelp,
                                MessageResource.HowHelpCaption);
        }

        /// <summary>
        /// Handles the TextChanged event of the PasswordTextBox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void PasswordTextBox_TextChanged(object sender, EventArgs e)
        {
            PasswordErrorProvider.Clear();
        }

        /// <summary>
        /// Handles the LinkClicked event of the RecoverNameLinkLabel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="LinkLabelLinkClickedEventArgs"/> instance containing the event data.</param>
        private void RecoverNameLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            this.RecoverUserName();
        }

        /// <summary>
        /// Handles the LinkClicked event of the ResetPasswordLinkLabel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="LinkLabelLinkClickedEventArgs"/> instance containing the event data.</param>
        private void ResetPasswordLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            this.ResetPassword();
        }

        /// <summary>
        /// Handles the TextChanged event of the UserNameTextBox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void UserNameTextBox_TextChanged(object sender, EventArgs e)
        {
            UserErrorProvider.Clear();
        }

        #region IDisposable Members
        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.CentralPanel = new System.Windows.Forms.Panel();
            this.ComplexLinkLabel = new System.Windows.Forms.LinkLabel();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.AlternateTextBox = new System.Windows.Forms.TextBox();
            this.AlternateCombo = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.CurrentPasswordTextBox = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.ExplainLabel = new System.Windows.Forms.Label();
            this.AnswerTextBox = new System.Windows.Forms.TextBox();
            this.AnswerLabel = new System.Windows.Forms.Label();
            this.ChallengeCombo = new System.Windows.Forms.ComboBox();
            this.ChallengeLabel = new System.Windows.Forms.Label();
            this.CommentLabel = new System.Windows.Forms.Label();
            this.HowHelpLabel = new System.Windows.Forms.LinkLabel();
            this.ResetLabel = new System.Windows.Forms.Label();
            this.ConfirmTextBox = new System.Windows.Forms.TextBox();
            this.ConfirmLabel = new System.Windows.Forms.Label();
            this.PasswordTextBox = new System.Windows.Forms.TextBox();
            this.PasswordLabel = new System.Windows.Forms.Label();
            this.UserNameTextBox = new System.Windows.Forms.TextBox();
            this.UserLabel = new System.Windows.Forms.Label();
            this.UserErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.PasswordErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.AnswerErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.ResetPasswordLinkLabel = new System.Windows.Forms.LinkLabel();
            this.RecoverNameLinkLabel = new System.Windows.Forms.LinkLabel();
            this.CentralPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.UserErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PasswordErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AnswerErrorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // CentralPanel
            // 
            this.CentralPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.CentralPanel.Controls.Add(this.RecoverNameLinkLabel);
            this.CentralPanel.Controls.Add(this.ResetPasswordLinkLabel);
            this.CentralPanel.Controls.Add(this.ComplexLinkLabel);
            this.CentralPanel.Controls.Add(this.label5);
            this.CentralPanel.Controls.Add(this.label4);
            this.CentralPanel.Controls.Add(this.AlternateTextBox);
            this.CentralPanel.Controls.Add(this.AlternateCombo);
            this.CentralPanel.Controls.Add(this.label3);
            this.CentralPanel.Controls.Add(this.label2);
            this.CentralPanel.Controls.Add(this.CurrentPasswordTextBox);
            this.CentralPanel.Controls.Add(this.label1);
            this.CentralPanel.Controls.Add(this.ExplainLabel);
            this.CentralPanel.Controls.Add(this.AnswerTextBox);
            this.CentralPanel.Controls.Add(this.AnswerLabel);
            this.CentralPanel.Controls.Add(this.ChallengeCombo);
            this.CentralPanel.Controls.Add(this.ChallengeLabel);
            this.CentralPanel.Controls.Add(this.CommentLabel);
            this.CentralPanel.Controls.Add(this.HowHelpLabel);
            this.CentralPanel.Controls.Add(this.ResetLabel);
            this.CentralPanel.Controls.Add(this.ConfirmTextBox);
            this.CentralPanel.Controls.Add(this.ConfirmLabel);
            this.CentralPanel.Controls.Add(this.PasswordTextBox);
            this.CentralPanel.Controls.Add(this.PasswordLabel);
            this.CentralPanel.Controls.Add(this.UserNameTextBox);
            this.CentralPanel.Controls.Add(this.UserLabel);
            this.CentralPanel.Location = new System.Drawing.Point(0, 0);
            this.CentralPanel.Margin = new System.Windows.Forms.Padding(2);
            this.CentralPanel.Name = "CentralPanel";
            this.CentralPanel.Size = new System.Drawing.Size(485, 375);
            this.CentralPanel.TabIndex = 3;
            // 
            // ComplexLinkLabel
            // 
            this.ComplexLinkLabel.AutoSize = true;
            this.ComplexLinkLabel.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(54)))), ((int)(((byte)(94)))), ((int)(((byte)(191)))));
            this.ComplexLinkLabel.Location = new System.Drawing.Point(130, 136);
            this.ComplexLinkLabel.Name = "ComplexLinkLabel";
            this.ComplexLinkLabel.Size = new System.Drawing.Size(138, 13);
            this.ComplexLinkLabel.TabIndex = 9;
            this.ComplexLinkLabel.TabStop = true;
            this.ComplexLinkLabel.Text = "complex password required";
            this.ComplexLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.ComplexLinkLabel_LinkClicked);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(130, 122);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(152, 13);
            this.label5.TabIndex = 8;
            this.label5.Text = "Passwords are case-sensitive.";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.label4.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label4.Location = new System.Drawing.Point(128, 352);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(147, 13);
            this.label4.TabIndex = 22;
            this.label4.Text = "Answer is not case-sensitive.";
            // 
            // AlternateTextBox
            // 
            this.AlternateTextBox.Location = new System.Drawing.Point(131, 328);
            this.AlternateTextBox.Name = "AlternateTextBox";
            this.AlternateTextBox.Size = new System.Drawing.Size(348, 21);
            this.AlternateTextBox.TabIndex = 21;
            // 
            // AlternateCombo
            // 
            this.AlternateCombo.FormattingEnabled = true;
            this.AlternateCombo.Location = new System.Drawing.Point(131, 297);
            this.AlternateCombo.Name = "AlternateCombo";
            this.AlternateCombo.Size = new System.Drawing.Size(348, 21);
            this.AlternateCombo.TabIndex = 19;
            this.AlternateCombo.Text = "Select";
            this.AlternateCombo.SelectedIndexChanged += new System.EventHandler(this.AlternateCombo_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(4, 331);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(47, 13);
            this.label3.TabIndex = 20;
            this.label3.Text = "Answer:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(4, 300);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(102, 13);
            this.label2.TabIndex = 18;
            this.label2.Text = "Alternate Question:";
            // 
            // CurrentPasswordTextBox
            // 
            this.CurrentPasswordTextBox.Location = new System.Drawing.Point(131, 32);
            this.CurrentPasswordTextBox.Name = "CurrentPasswordTextBox";
            this.CurrentPasswordTextBox.PasswordChar = '*';
            this.CurrentPasswordTextBox.Size = new System.Drawing.Size(215, 21);
            this.CurrentPasswordTextBox.TabIndex = 3;
            this.CurrentPasswordTextBox.UseSystemPasswordChar = true;
            this.CurrentPasswordTextBox.TextChanged += new System.EventHandler(this.CurrentPasswordTextBox_TextChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(4, 35);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(97, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Current Password:";
            // 
            // ExplainLabel
            // 
            this.ExplainLabel.AutoSize = true;
            this.ExplainLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.ExplainLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.ExplainLabel.Location = new System.Drawing.Point(129, 267);
            this.ExplainLabel.Name = "ExplainLabel";
            this.ExplainLabel.Size = new System.Drawing.Size(147, 13);
            this.ExplainLabel.TabIndex = 17;
            this.ExplainLabel.Text = "Answer is not case-sensitive.";
            // 
            // AnswerTextBox
            // 
            this.AnswerTextBox.BackColor = System.Drawing.Color.White;
            this.AnswerTextBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.AnswerTextBox.Location = new System.Drawing.Point(131, 243);
            this.AnswerTextBox.Name = "AnswerTextBox";
            this.AnswerTextBox.Size = new System.Drawing.Size(348, 21);
            this.AnswerTextBox.TabIndex = 16;
            this.AnswerTextBox.TextChanged += new System.EventHandler(this.AnswerTextBox_TextChanged);
            // 
            // AnswerLabel
            // 
            this.AnswerLabel.AutoSize = true;
            this.AnswerLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.AnswerLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.AnswerLabel.Location = new System.Drawing.Point(4, 246);
            this.AnswerLabel.Name = "AnswerLabel";
            this.AnswerLabel.Size = new System.Drawing.Size(47, 13);
            this.AnswerLabel.TabIndex = 15;
            this.AnswerLabel.Text = "Answer:";
            // 
            // ChallengeCombo
            // 
            this.ChallengeCombo.BackColor = System.Drawing.Color.White;
            this.ChallengeCombo.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.ChallengeCombo.FormattingEnabled = true;
            this.ChallengeCombo.Location = new System.Drawing.Point(131, 212);
            this.ChallengeCombo.Name = "ChallengeCombo";
            this.ChallengeCombo.Size = new System.Drawing.Size(348, 21);
            this.ChallengeCombo.TabIndex = 14;
            this.ChallengeCombo.Text = "Select";
            this.ChallengeCombo.SelectedIndexChanged += new System.EventHandler(this.ChallengeCombo_SelectedIndexChanged);
            // 
            // ChallengeLabel
            // 
            this.ChallengeLabel.AutoSize = true;
            this.ChallengeLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.ChallengeLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.ChallengeLabel.Location = new System.Drawing.Point(4, 215);
            this.ChallengeLabel.Name = "ChallengeLabel";
            this.ChallengeLabel.Size = new System.Drawing.Size(104, 13);
            this.ChallengeLabel.TabIndex = 13;
            this.ChallengeLabel.Text = "Challenge Question:";
            // 
            // CommentLabel
            // 
            this.CommentLabel.AutoSize = true;
            this.CommentLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.CommentLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.CommentLabel.Location = new System.Drawing.Point(4, 185);
            this.CommentLabel.Name = "CommentLabel";
            this.CommentLabel.Size = new System.Drawing.Size(270, 13);
            this.CommentLabel.TabIndex = 11;
            this.CommentLabel.Text = "Select two challenge questions and enter the answers.";
            // 
            // HowHelpLabel
            // 
            this.HowHelpLabel.AutoSize = true;
            this.HowHelpLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.HowHelpLabel.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(54)))), ((int)(((byte)(94)))), ((int)(((byte)(191)))));
            this.HowHelpLabel.Location = new System.Drawing.Point(275, 185);
            this.HowHelpLabel.Name = "HowHelpLabel";
            this.HowHelpLabel.Size = new System.Drawing.Size(204, 13);
            this.HowHelpLabel.TabIndex = 12;
            this.HowHelpLabel.TabStop = true;
            this.HowHelpLabel.Text = "How will this help me reset my password?";
            this.HowHelpLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.HowHelpLabel_LinkClicked);
            // 
            // ResetLabel
            // 
            this.ResetLabel.AutoSize = true;
            this.ResetLabel.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.ResetLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.ResetLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.ResetLabel.Location = new System.Drawing.Point(4, 164);
            this.ResetLabel.Name = "ResetLabel";
            this.ResetLabel.Size = new System.Drawing.Size(137, 13);
            this.ResetLabel.TabIndex = 10;
            this.ResetLabel.Text = "Set Up Password Reset";
            // 
            // ConfirmTextBox
            // 
            this.ConfirmTextBox.BackColor = System.Drawing.Color.White;
            this.ConfirmTextBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.ConfirmTextBox.Location = new System.Drawing.Point(131, 96);
            this.ConfirmTextBox.Name = "ConfirmTextBox";
            this.ConfirmTextBox.PasswordChar = '*';
            this.ConfirmTextBox.Size = new System.Drawing.Size(215, 21);
            this.ConfirmTextBox.TabIndex = 7;
            this.ConfirmTextBox.UseSystemPasswordChar = true;
            this.ConfirmTextBox.TextChanged += new System.EventHandler(this.ConfirmTextBox_TextChanged);
            // 
            // ConfirmLabel
            // 
            this.ConfirmLabel.AutoSize = true;
            this.ConfirmLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.ConfirmLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.ConfirmLabel.Location = new System.Drawing.Point(4, 99);
            this.ConfirmLabel.Name = "ConfirmLabel";
            this.ConfirmLabel.Size = new System.Drawing.Size(121, 13);
            this.ConfirmLabel.TabIndex = 6;
            this.ConfirmLabel.Text = "Confirm New Password:";
            // 
            // PasswordTextBox
            // 
            this.PasswordTextBox.BackColor = System.Drawing.Color.White;
            this.PasswordTextBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.PasswordTextBox.Location = new System.Drawing.Point(131, 64);
            this.PasswordTextBox.Name = "PasswordTextBox";
            this.PasswordTextBox.PasswordChar = '*';
            this.PasswordTextBox.Size = new System.Drawing.Size(215, 21);
            this.PasswordTextBox.TabIndex = 5;
            this.PasswordTextBox.UseSystemPasswordChar = true;
            this.PasswordTextBox.TextChanged += new System.EventHandler(this.PasswordTextBox_TextChanged);
            // 
            // PasswordLabel
            // 
            this.PasswordLabel.AutoSize = true;
            this.PasswordLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.PasswordLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.PasswordLabel.Location = new System.Drawing.Point(4, 67);
            this.PasswordLabel.Name = "PasswordLabel";
            this.PasswordLabel.Size = new System.Drawing.Size(81, 13);
            this.PasswordLabel.TabIndex = 4;
            this.PasswordLabel.Text = "New Password:";
            // 
            // UserNameTextBox
            // 
            this.UserNameTextBox.BackColor = System.Drawing.Color.White;
            this.UserNameTextBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.UserNameTextBox.Location = new System.Drawing.Point(131, 0);
            this.UserNameTextBox.Name = "UserNameTextBox";
            this.UserNameTextBox.Size = new System.Drawing.Size(215, 21);
            this.UserNameTextBox.TabIndex = 1;
            this.UserNameTextBox.TextChanged += new System.EventHandler(this.UserNameTextBox_TextChanged);
            // 
            // UserLabel
            // 
            this.UserLabel.AutoSize = true;
            this.UserLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.UserLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.UserLabel.Location = new System.Drawing.Point(4, 3);
            this.UserLabel.Name = "UserLabel";
            this.UserLabel.Size = new System.Drawing.Size(59, 13);
            this.UserLabel.TabIndex = 0;
            this.UserLabel.Text = "Username:";
            // 
            // UserErrorProvider
            // 
            this.UserErrorProvider.ContainerControl = this;
            // 
            // PasswordErrorProvider
            // 
            this.PasswordErrorProvider.ContainerControl = this;
            // 
            // AnswerErrorProvider
            // 
            this.AnswerErrorProvider.ContainerControl = this;
            // 
            // ResetPasswordLinkLabel
            // 
            this.ResetPasswordLinkLabel.AutoSize = true;
            this.ResetPasswordLinkLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.ResetPasswordLinkLabel.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(54)))), ((int)(((byte)(94)))), ((int)(((byte)(191)))));
            this.ResetPasswordLinkLabel.Location = new System.Drawing.Point(360, 35);
            this.ResetPasswordLinkLabel.Name = "ResetPasswordLinkLabel";
            this.ResetPasswordLinkLabel.Size = new System.Drawing.Size(84, 13);
            this.ResetPasswordLinkLabel.TabIndex = 23;
            this.ResetPasswordLinkLabel.TabStop = true;
            this.ResetPasswordLinkLabel.Text = "Reset Password";
            this.ResetPasswordLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.ResetPasswordLinkLabel_LinkClicked);
            // 
            // RecoverNameLinkLabel
            // 
            this.RecoverNameLinkLabel.AutoSize = true;
            this.RecoverNameLinkLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.RecoverNameLinkLabel.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(54)))), ((int)(((byte)(94)))), ((int)(((byte)(191)))));
            this.RecoverNameLinkLabel.Location = new System.Drawing.Point(360, 3);
            this.RecoverNameLinkLabel.Name = "RecoverNameLinkLabel";
            this.RecoverNameLinkLabel.Size = new System.Drawing.Size(98, 13);
            this.RecoverNameLinkLabel.TabIndex = 24;
            this.RecoverNameLinkLabel.TabStop = true;
            this.RecoverNameLinkLabel.Text = "Recover Username";
            this.RecoverNameLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.RecoverNameLinkLabel_LinkClicked);
            // 
            // ChangeLoginControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.CentralPanel);
            this.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.Name = "ChangeLoginControl";
            this.Size = new System.Drawing.Size(485, 375);
            this.Load += new System.EventHandler(this.ChangeLoginControl_Load);
            this.CentralPanel.ResumeLayout(false);
            this.CentralPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.UserErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PasswordErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AnswerErrorProvider)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        #region Controls

        /// <summary>
        /// Internal variable for the Central Panel control of this user control. All features of this user control are displayed in the central panel.
        /// </summary>
        private Panel CentralPanel;

        /// <summary>
        /// Internal variable for the Explain Label control.
        /// </summary>
        private Label ExplainLabel;

        /// <summary>
        /// Internal variable for the Answer Text Box control.
        /// </summary>
        private TextBox AnswerTextBox;

        /// <summary>
        /// Internal variable for the Answer Label control.
        /// </summary>
        private Label AnswerLabel;

        /// <summary>
        /// Internal variable for the Challenge Question Combo Box control.
        /// </summary>
        private ComboBox ChallengeCombo;

        /// <summary>
        /// Internal variable for the Challenge Question Label control.
        /// </summary>
        private Label ChallengeLabel;

        /// <summary>
        /// Internal variable for the Comment Label control.
        /// </summary>
        private Label CommentLabel;

        /// <summary>
        /// Internal variable for the How Help Label link.
        /// </summary>
        private LinkLabel HowHelpLabel;

        /// <summary>
        /// Internal variable for the Reset Label control.
        /// </summary>
        private Label ResetLabel;

        /// <summary>
        /// Internal variable for the Confirm New Password Text Box control.
        /// </summary>
        private TextBox ConfirmTextBox;

        /// <summary>
        /// Internal variable for the Confirm New Password Label control.
        /// </summary>
        private Label ConfirmLabel;

        /// <summary>
        /// Internal variable for the New Password Text Box control.
        /// </summary>
        private TextBox PasswordTextBox;

        /// <summary>
        /// Internal variable for the User Password Label control.
        /// </summary>
        private Label PasswordLabel;

        /// <summary>
        /// Internal variable for the Username Text Box control.
        /// </summary>
        private TextBox UserNameTextBox;

        /// <summary>
        /// Internal variable for the Username Label control.
        /// </summary>
        private Label UserLabel;

        /// <summary>
        /// Internal variable for the UserName Error Provider.
        /// </summary>
        private ErrorProvider UserErrorProvider;

        /// <summary>
        /// Internal variable for the Password Error Provider.
        /// </summary>
        private ErrorProvider PasswordErrorProvider;

        /// <summary>
        /// Internal variable for the Answer Error Provider.
        /// </summary>
        private ErrorProvider AnswerErrorProvider;

        /// <summary>
        /// Internal variable for the Current Password Text Box control.
        /// </summary>
        private TextBox CurrentPasswordTextBox;

        /// <summary>
        /// Internal variable for the Current Password Label control.
        /// </summary>
        private Label label1;

        /// <summary>
        /// Internal variable for the Alternate Text Box control.
        /// </summary>
        private TextBox AlternateTextBox;

        /// <summary>
        /// Internal variable for the Alternate Combo Box control.
        /// </summary>
        private ComboBox AlternateCombo;

        /// <summary>
        /// Internal variable for the Answer Label control.
        /// </summary>
        private Label label3;

        /// <summary>
        /// Internal variable for the Alternate Question Label control.
        /// </summary>
        private Label label2;

        /// <summary>
        /// Internal variable for the Answer Exclaimer Label control.
        /// </summary>
        private Label label4;

        /// <summary>
        /// Internal variable for the Password Exclaimer Label control.
        /// </summary>
        private Label label5;

        /// <summary>
        /// Internal variable for the Complex Password Link Label control.
        /// </summary>
        private LinkLabel ComplexLinkLabel;
        /// <summary>
        /// Internal variable for the Reset Password Link Label control.
        /// </summary>
        private LinkLabel ResetPasswordLinkLabel;

        /// <summary>
        /// Internal variable for the Recover UserName Link Label control.
        /// </summary>
        private LinkLabel RecoverNameLinkLabel;

        #endregion
    }
}
