/*
 * Collects a username, a password with its confirmation, and two challenge questions with answers,
 * and checks each value through an ILoginController created when the control loads. The host sets
 * Questions before Load so both combo boxes get the same list, then calls IsValid. IsValid runs
 * the Evaluate methods, which flag bad input on three ErrorProviders and cache accepted, trimmed
 * values in private fields exposed by read-only properties. A rejected value is cached as an empty
 * string, so IsValid is true only when all six cached values are non-empty. Editing any input
 * clears the ErrorProvider that covers it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using QfmController.ControllerInterface;

namespace FenriVexFileManager.UIComponents
{
    public class GlobalLoginControl : UserControl
    {
        /// <summary>
        /// Each of these six fields holds the last value accepted by IsValid, or an empty string
        /// after a rejection; they stay null until IsValid first runs.
        /// </summary>
        private string _alternateChallengeAnswer;
        private string _alternateChallengeQuestion;
        private string _challengeAnswer;
        private string _challengeQuestion;
        /// <summary>
        /// Set only in Load outside design mode, so IsValid and the Evaluate methods depend on Load
        /// having run first.
        /// </summary>
        private ILoginController _controller;
        /// <summary>
        /// Read only in Load, so setting it after the control has loaded does not change the combo
        /// boxes.
        /// </summary>
        private string[] _questions;
        private string _userName;
        private string _userPassword;
        /// <summary>
        /// Owns the three ErrorProviders built in InitializeComponent, so disposing it in Dispose
        /// releases them.
        /// </summary>
        private IContainer components;
        private Panel CentralPanel;
        private Label ExplainLabel;
        private TextBox AnswerTextBox;
        private Label AnswerLabel;
        private ComboBox ChallengeCombo;
        private Label ChallengeLabel;
        private Label CommentLabel;
        private LinkLabel HowHelpLabel;
        private Label ResetLabel;
        private TextBox ConfirmTextBox;
        private Label ConfirmLabel;
        private TextBox PasswordTextBox;
        private Label PasswordLabel;
        private TextBox UserNameTextBox;
        private Label UserLabel;
        private ErrorProvider UserErrorProvider;
        private ErrorProvider PasswordErrorProvider;
        /// <summary>
        /// Shared by both challenge combos and both answer boxes, so clearing it removes the error
        /// icons from all four controls at once.
        /// </summary>
        private ErrorProvider AnswerErrorProvider;
        private Label label4;
        private TextBox AlternateTextBox;
        private ComboBox AlternateCombo;
        private Label label3;
        private Label label2;
        private Label label1;
        private Label label5;
        private Label label6;

        /// <summary>
        /// These properties return what the last IsValid call cached, not the live control text,
        /// and are hidden from IntelliSense.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string AlternateChallengeAnswer => _alternateChallengeAnswer;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public string AlternateChallengeQuestion => _alternateChallengeQuestion;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public string ChallengeAnswer => _challengeAnswer;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public string ChallengeQuestion => _challengeQuestion;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public string[] Questions { get => _questions; set => _questions = value; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public string UserName => _userName;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public string UserPassword => _userPassword;

        public GlobalLoginControl()
        {
            InitializeComponent();
        }

        private void GlobalLoginControl_Load(object sender, EventArgs e)
        {
            //
            //  Validate Environment Before Starting
            //
            if (DesignMode)
            {
                // Leaving early in the designer skips creating the concrete LoginController and
                // filling the lists.
                return;
            }

            //
            // Create a Controller
            //
            _controller = new QfmController.LoginController();

            //
            // Fill the Question Lists
            //
            if (_questions != null)
            {
                // Items are added only to an empty combo, so a list that already holds entries is
                // not filled a second time.
                if (AlternateCombo.Items.Count <= 0)
                {
                    AlternateCombo.Items.AddRange(_questions);
                }

                if (ChallengeCombo.Items.Count <= 0)
                {
                    ChallengeCombo.Items.AddRange(_questions);
                }
            }
        }

        public bool IsValid()
        {
            //
            //  Clear the Current Errors
            //
            AnswerErrorProvider.Clear();
            // Errors from an earlier call are cleared first, so only problems found in this pass
            // are shown.
            PasswordErrorProvider.Clear();
            UserErrorProvider.Clear();

            //
            //  Evaluate Each Element
            //
            EvaluateUserName();
            // Username and password are always checked; an answer is checked only when its
            // question passed. While a question is invalid its answer field is not flagged and its
            // cached answer keeps its old value, but IsValid still fails because the question
            // field is empty.
            EvaluatePassword();

            if (EvaluateChallenge())
            {
                EvaluateAnswer();
            }

            // The alternate question is checked against the primary combo's current selection, not
            // against _challengeQuestion.
            if (EvaluateAlternateChallenge())
            {
                EvaluateAlternateAnswer();
            }

            //
            //  Return Status
            //
            return (!string.IsNullOrEmpty(_alternateChallengeAnswer)
                    && !string.IsNullOrEmpty(_alternateChallengeQuestion)
                    && !string.IsNullOrEmpty(_challengeAnswer)
                    && !string.IsNullOrEmpty(_challengeQuestion)
                    && !string.IsNullOrEmpty(_userName)
                    && !string.IsNullOrEmpty(_userPassword));
        }

        private bool EvaluateAlternateAnswer()
        {
            //
            //  Evaluate
            //
            string answer = AlternateTextBox.Text != null ? AlternateTextBox.Text.Trim() : string.Empty;
            // A null Text becomes an empty string and surrounding spaces are trimmed before the
            // controller judges the answer, so the trimmed form is what gets cached.
            if (!_controller.IsValidAnswer(answer))
            {
                AnswerErrorProvider.SetError(AlternateTextBox, Properties.MessageResource.LoginAnswer);
                _alternateChallengeAnswer = string.Empty;
            }
            else
            {
                _alternateChallengeAnswer = answer;
            }

            //
            //  Return Status
            //
            return !string.IsNullOrEmpty(_alternateChallengeAnswer);
        }

        /// <summary>
        /// When no primary question is selected, the uniqueness test is skipped and only
        /// IsValidChallenge applies. The missing primary is reported separately on ChallengeCombo.
        /// A duplicate pair is flagged on AlternateCombo only.
        /// </summary>
        private bool EvaluateAlternateChallenge()
        {
            //
            //  Get Any Data
            //
            string question =
                    AlternateCombo.SelectedItem != null ? AlternateCombo.SelectedItem.ToString() : string.Empty;
            string primary =
                    ChallengeCombo.SelectedItem != null ? ChallengeCombo.SelectedItem.ToString() : string.Empty;

            //
            //  Evaluate
            //
            if (!_controller.IsValidChallenge(question))
            {
                AnswerErrorProvider.SetError(AlternateCombo, Properties.MessageResource.LoginQuestion);
                _alternateChallengeQuestion = string.Empty;
            }
            else if (!string.IsNullOrEmpty(primary) && !_controller.AreValidChallenges(question, primary))
            {
                AnswerErrorProvider.SetError(AlternateCombo, Properties.MessageResource.LoginUniqueQuestions);
                _alternateChallengeQuestion = string.Empty;
            }
            else
            {
                _alternateChallengeQuestion = question;
            }

            //
            //  Return Status
            //
            return !string.IsNullOrEmpty(_alternateChallengeQuestion);
        }

        private bool EvaluateAnswer()
        {
            //
            //  Evaluate
            //
            string answer = AnswerTextBox.Text != null ? AnswerTextBox.Text.Trim() : string.Empty;
            if (!_controller.IsValidAnswer(answer))
            {
                AnswerErrorProvider.SetError(AnswerTextBox, Properties.MessageResource.LoginAnswer);
                _challengeAnswer = string.Empty;
            }
            else
            {
                _challengeAnswer = answer;
            }

            //
            //  Return Status
            //
            return !string.IsNullOrEmpty(_challengeAnswer);
        }

        /// <summary>
        /// SelectedItem is read rather than Text, so the "Select" placeholder with nothing chosen
        /// is treated as an empty question.
        /// </summary>
        private bool EvaluateChallenge()
        {
            //
            //  Evaluate
            //
            string question =
                    ChallengeCombo.SelectedItem != null ? ChallengeCombo.SelectedItem.ToString() : string.Empty;
            if (!_controller.IsValidChallenge(question))
            {
                AnswerErrorProvider.SetError(ChallengeCombo, Properties.MessageResource.LoginQuestion);
                _challengeQuestion = string.Empty;
            }
            else
            {
                _challengeQuestion = question;
            }

            //
            //  Return Status
            //
            return !string.IsNullOrEmpty(_challengeQuestion);
        }

        private bool EvaluatePassword()
        {
            //
            //  Evaluate Password
            //
            string password = PasswordTextBox.Text != null ? PasswordTextBox.Text.Trim() : string.Empty;
            string confirm = ConfirmTextBox.Text != null ? ConfirmTextBox.Text.Trim() : string.Empty;
            // Both entries are trimmed before comparison, so "abc " and "abc" count as matching
            // and the trimmed form is stored. The match check runs before the complexity check, so
            // a mismatch reports LoginPassword even for a weak password. Both errors go on
            // PasswordTextBox.
            if (!_controller.IsValidPassword(password, confirm))
            {
                PasswordErrorProvider.SetError(PasswordTextBox, Properties.MessageResource.LoginPassword);
                _userPassword = string.Empty;
            }
            else if (!_controller.IsComplexPassword(password))
            {
                PasswordErrorProvider.SetError(PasswordTextBox, Properties.MessageResource.LoginComplexPassword);
                _userPassword = string.Empty;
            }
            else
            {
                _userPassword = password;
            }

            //
            //  Return Status
            //
            return !string.IsNullOrEmpty(_userPassword);
        }

        private bool EvaluateUserName()
        {
            //
            //  Evaluate User Name
            //
            string user = UserNameTextBox.Text != null ? UserNameTextBox.Text.Trim() : string.Empty;
            // A rejected name is cached as empty, which alone makes IsValid return false.
            if (!_controller.IsValidUserName(user))
            {
                UserErrorProvider.SetError(UserNameTextBox, Properties.MessageResource.LoginName);
                _userName = string.Empty;
            }
            else
            {
                _userName = user;
            }

            //
            //  Return Status
            //
            return !string.IsNullOrEmpty(_userName);
        }

        private void AlternateTextBox_TextChanged(object sender, EventArgs e)
        {
            // Clearing AnswerErrorProvider here also removes errors shown on the other challenge
            // controls.
            AnswerErrorProvider.Clear();
        }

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

        private void ConfirmTextBox_TextChanged(object sender, EventArgs e)
        {
            // Editing the confirmation clears the error on PasswordTextBox, because both password
            // fields share one provider.
            PasswordErrorProvider.Clear();
        }

        private void HowHelpLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Shows a fixed informational message from the resource file; no state changes.
            QfmMessages.DisplayInfoMessage(Properties.MessageResource.HowHelp, Properties.MessageResource.HowHelpCaption);
        }

        private void PasswordTextBox_TextChanged(object sender, EventArgs e)
        {
            PasswordErrorProvider.Clear();
        }

        private void UserNameTextBox_TextChanged(object sender, EventArgs e)
        {
            UserErrorProvider.Clear();
        }

        protected override void Dispose(bool disposing)
        {
            // Only the container is disposed here; the child controls are released by the base
            // Dispose.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout and wires the TextChanged, SelectedIndexChanged, LinkClicked and Load
        /// handlers used above. The password rules in label6 are static text; the actual test is
        /// IsComplexPassword in the controller. The ErrorProviders get this control as
        /// ContainerControl, so their icons are drawn relative to it.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.CentralPanel = new Panel();
            this.label6 = new Label();
            this.label5 = new Label();
            this.label1 = new Label();
            this.label4 = new Label();
            this.AlternateTextBox = new TextBox();
            this.AlternateCombo = new ComboBox();
            this.label3 = new Label();
            this.label2 = new Label();
            this.ExplainLabel = new Label();
            this.AnswerTextBox = new TextBox();
            this.AnswerLabel = new Label();
            this.ChallengeCombo = new ComboBox();
            this.ChallengeLabel = new Label();
            this.CommentLabel = new Label();
            this.HowHelpLabel = new LinkLabel();
            this.ResetLabel = new Label();
            this.ConfirmTextBox = new TextBox();
            this.ConfirmLabel = new Label();
            this.PasswordTextBox = new TextBox();
            this.PasswordLabel = new Label();
            this.UserNameTextBox = new TextBox();
            this.UserLabel = new Label();
            this.UserErrorProvider = new ErrorProvider(this.components);
            this.PasswordErrorProvider = new ErrorProvider(this.components);
            this.AnswerErrorProvider = new ErrorProvider(this.components);
            this.CentralPanel.SuspendLayout();
            ((ISupportInitialize)this.UserErrorProvider).BeginInit();
            ((ISupportInitialize)this.PasswordErrorProvider).BeginInit();
            ((ISupportInitialize)this.AnswerErrorProvider).BeginInit();
            this.SuspendLayout();
            //
            // CentralPanel
            //
            this.CentralPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.CentralPanel.Controls.Add(this.label6);
            this.CentralPanel.Controls.Add(this.label5);
            this.CentralPanel.Controls.Add(this.label1);
            this.CentralPanel.Controls.Add(this.label4);
            this.CentralPanel.Controls.Add(this.AlternateTextBox);
            this.CentralPanel.Controls.Add(this.AlternateCombo);
            this.CentralPanel.Controls.Add(this.label3);
            this.CentralPanel.Controls.Add(this.label2);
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
            this.CentralPanel.Location = new Point(0, 0);
            this.CentralPanel.Margin = new Padding(2);
            this.CentralPanel.Name = "CentralPanel";
            this.CentralPanel.Size = new Size(625, 322);
            this.CentralPanel.TabIndex = 3;
            //
            // label6
            //
            this.label6.Location = new Point(363, 22);
            this.label6.Name = "label6";
            this.label6.Size = new Size(259, 83);
            this.label6.TabIndex = 21;
            this.label6.Text = "At least 8 characters with at least 3 of the following:\r\n  -   lower-case letters\r\n  -   uppercase letters\r\n  -   numbers\r\n  -   special characters";
            //
            // label5
            //
            this.label5.AutoSize = true;
            this.label5.Font = new Font("Tahoma", 11F, FontStyle.Bold, GraphicsUnit.Pixel, ((byte)(0)));
            this.label5.Location = new Point(455, 5);
            this.label5.Name = "label5";
            this.label5.Size = new Size(104, 13);
            this.label5.TabIndex = 20;
            this.label5.Text = "strong password:";
            //
            // label1
            //
            this.label1.AutoSize = true;
            this.label1.Location = new Point(363, 5);
            this.label1.Name = "label1";
            this.label1.Size = new Size(94, 13);
            this.label1.TabIndex = 19;
            this.label1.Text = "You must create a";
            //
            // label4
            //
            this.label4.AutoSize = true;
            this.label4.ForeColor = Color.FromArgb(51, 51, 51);
            this.label4.ImeMode = ImeMode.NoControl;
            this.label4.Location = new Point(129, 302);
            this.label4.Name = "label4";
            this.label4.Size = new Size(147, 13);
            this.label4.TabIndex = 18;
            this.label4.Text = "Answer is not case-sensitive.";
            //
            // AlternateTextBox
            //
            this.AlternateTextBox.Location = new Point(132, 278);
            this.AlternateTextBox.Name = "AlternateTextBox";
            this.AlternateTextBox.Size = new Size(323, 21);
            this.AlternateTextBox.TabIndex = 17;
            this.AlternateTextBox.TextChanged += new EventHandler(this.AlternateTextBox_TextChanged);
            //
            // AlternateCombo
            //
            this.AlternateCombo.FormattingEnabled = true;
            this.AlternateCombo.Location = new Point(132, 247);
            this.AlternateCombo.Name = "AlternateCombo";
            this.AlternateCombo.Size = new Size(323, 21);
            this.AlternateCombo.TabIndex = 15;
            this.AlternateCombo.Text = "Select";
            this.AlternateCombo.SelectedIndexChanged += new EventHandler(this.AlternateCombo_SelectedIndexChanged);
            //
            // label3
            //
            this.label3.AutoSize = true;
            this.label3.Location = new Point(4, 281);
            this.label3.Name = "label3";
            this.label3.Size = new Size(47, 13);
            this.label3.TabIndex = 16;
            this.label3.Text = "Answer:";
            //
            // label2
            //
            this.label2.AutoSize = true;
            this.label2.Location = new Point(4, 250);
            this.label2.Name = "label2";
            this.label2.Size = new Size(102, 13);
            this.label2.TabIndex = 14;
            this.label2.Text = "Alternate Question:";
            //
            // ExplainLabel
            //
            this.ExplainLabel.AutoSize = true;
            this.ExplainLabel.ForeColor = Color.FromArgb(51, 51, 51);
            this.ExplainLabel.ImeMode = ImeMode.NoControl;
            this.ExplainLabel.Location = new Point(129, 218);
            this.ExplainLabel.Name = "ExplainLabel";
            this.ExplainLabel.Size = new Size(147, 13);
            this.ExplainLabel.TabIndex = 13;
            this.ExplainLabel.Text = "Answer is not case-sensitive.";
            //
            // AnswerTextBox
            //
            this.AnswerTextBox.BackColor = Color.White;
            this.AnswerTextBox.ForeColor = Color.FromArgb(51, 51, 51);
            this.AnswerTextBox.Location = new Point(131, 194);
            this.AnswerTextBox.Name = "AnswerTextBox";
            this.AnswerTextBox.Size = new Size(323, 21);
            this.AnswerTextBox.TabIndex = 12;
            this.AnswerTextBox.TextChanged += new EventHandler(this.AnswerTextBox_TextChanged);
            //
            // AnswerLabel
            //
            this.AnswerLabel.AutoSize = true;
            this.AnswerLabel.ForeColor = Color.FromArgb(51, 51, 51);
            this.AnswerLabel.ImeMode = ImeMode.NoControl;
            this.AnswerLabel.Location = new Point(4, 197);
            this.AnswerLabel.Name = "AnswerLabel";
            this.AnswerLabel.Size = new Size(47, 13);
            this.AnswerLabel.TabIndex = 11;
            this.AnswerLabel.Text = "Answer:";
            //
            // ChallengeCombo
            //
            this.ChallengeCombo.BackColor = Color.White;
            this.ChallengeCombo.ForeColor = Color.FromArgb(51, 51, 51);
            this.ChallengeCombo.FormattingEnabled = true;
            this.ChallengeCombo.Location = new Point(131, 163);
            this.ChallengeCombo.Name = "ChallengeCombo";
            this.ChallengeCombo.Size = new Size(323, 21);
            this.ChallengeCombo.TabIndex = 10;
            this.ChallengeCombo.Text = "Select";
            this.ChallengeCombo.SelectedIndexChanged += new EventHandler(this.ChallengeCombo_SelectedIndexChanged);
            //
            // ChallengeLabel
            //
            this.ChallengeLabel.AutoSize = true;
            this.ChallengeLabel.ForeColor = Color.FromArgb(51, 51, 51);
            this.ChallengeLabel.ImeMode = ImeMode.NoControl;
            this.ChallengeLabel.Location = new Point(4, 166);
            this.ChallengeLabel.Name = "ChallengeLabel";
            this.ChallengeLabel.Size = new Size(104, 13);
            this.ChallengeLabel.TabIndex = 9;
            this.ChallengeLabel.Text = "Challenge Question:";
            //
            // CommentLabel
            //
            this.CommentLabel.AutoSize = true;
            this.CommentLabel.ForeColor = Color.FromArgb(51, 51, 51);
            this.CommentLabel.ImeMode = ImeMode.NoControl;
            this.CommentLabel.Location = new Point(4, 136);
            this.CommentLabel.Name = "CommentLabel";
            this.CommentLabel.Size = new Size(270, 13);
            this.CommentLabel.TabIndex = 7;
            this.CommentLabel.Text = "Select two challenge questions and enter the answers.";
            //
            // HowHelpLabel
            //
            this.HowHelpLabel.AutoSize = true;
            this.HowHelpLabel.ImeMode = ImeMode.NoControl;
            this.HowHelpLabel.LinkColor = Color.FromArgb(54, 94, 191);
            this.HowHelpLabel.Location = new Point(272, 136);
            this.HowHelpLabel.Name = "HowHelpLabel";
            this.HowHelpLabel.Size = new Size(204, 13);
            this.HowHelpLabel.TabIndex = 8;
            this.HowHelpLabel.TabStop = true;
            this.HowHelpLabel.Text = "How will this help me reset my password?";
            this.HowHelpLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(this.HowHelpLabel_LinkClicked);
            //
            // ResetLabel
            //
            this.ResetLabel.AutoSize = true;
            this.ResetLabel.Font = new Font("Tahoma", 11F, FontStyle.Bold, GraphicsUnit.Pixel);
            this.ResetLabel.ForeColor = Color.FromArgb(51, 51, 51);
            this.ResetLabel.ImeMode = ImeMode.NoControl;
            this.ResetLabel.Location = new Point(4, 115);
            this.ResetLabel.Name = "ResetLabel";
            this.ResetLabel.Size = new Size(137, 13);
            this.ResetLabel.TabIndex = 6;
            this.ResetLabel.Text = "Set Up Password Reset";
            //
            // ConfirmTextBox
            //
            this.ConfirmTextBox.BackColor = Color.White;
            this.ConfirmTextBox.ForeColor = Color.FromArgb(51, 51, 51);
            this.ConfirmTextBox.Location = new Point(131, 64);
            this.ConfirmTextBox.Name = "ConfirmTextBox";
            this.ConfirmTextBox.PasswordChar = '*';
            this.ConfirmTextBox.Size = new Size(215, 21);
            this.ConfirmTextBox.TabIndex = 5;
            this.ConfirmTextBox.UseSystemPasswordChar = true;
            this.ConfirmTextBox.TextChanged += new EventHandler(this.ConfirmTextBox_TextChanged);
            //
            // ConfirmLabel
            //
            this.ConfirmLabel.AutoSize = true;
            this.ConfirmLabel.ForeColor = Color.FromArgb(51, 51, 51);
            this.ConfirmLabel.ImeMode = ImeMode.NoControl;
            this.ConfirmLabel.Location = new Point(4, 67);
            this.ConfirmLabel.Name = "ConfirmLabel";
            this.ConfirmLabel.Size = new Size(97, 13);
            this.ConfirmLabel.TabIndex = 4;
            this.ConfirmLabel.Text = "Confirm Password:";
            //
            // PasswordTextBox
            //
            this.PasswordTextBox.BackColor = Color.White;
            this.PasswordTextBox.ForeColor = Color.FromArgb(51, 51, 51);
            this.PasswordTextBox.Location = new Point(131, 32);
            this.PasswordTextBox.Name = "PasswordTextBox";
            this.PasswordTextBox.PasswordChar = '*';
            this.PasswordTextBox.Size = new Size(215, 21);
            this.PasswordTextBox.TabIndex = 3;
            this.PasswordTextBox.UseSystemPasswordChar = true;
            this.PasswordTextBox.TextChanged += new EventHandler(this.PasswordTextBox_TextChanged);
            //
            // PasswordLabel
            //
            this.PasswordLabel.AutoSize = true;
            this.PasswordLabel.ForeColor = Color.FromArgb(51, 51, 51);
            this.PasswordLabel.ImeMode = ImeMode.NoControl;
            this.PasswordLabel.Location = new Point(4, 35);
            this.PasswordLabel.Name = "PasswordLabel";
            this.PasswordLabel.Size = new Size(57, 13);
            this.PasswordLabel.TabIndex = 2;
            this.PasswordLabel.Text = "Password:";
            //
            // UserNameTextBox
            //
            this.UserNameTextBox.BackColor = Color.White;
            this.UserNameTextBox.ForeColor = Color.FromArgb(51, 51, 51);
            this.UserNameTextBox.Location = new Point(131, 0);
            this.UserNameTextBox.Name = "UserNameTextBox";
            this.UserNameTextBox.Size = new Size(215, 21);
            this.UserNameTextBox.TabIndex = 1;
            this.UserNameTextBox.TextChanged += new EventHandler(this.UserNameTextBox_TextChanged);
            //
            // UserLabel
            //
            this.UserLabel.AutoSize = true;
            this.UserLabel.ForeColor = Color.FromArgb(51, 51, 51);
            this.UserLabel.ImeMode = ImeMode.NoControl;
            this.UserLabel.Location = new Point(4, 3);
            this.UserLabel.Name = "UserLabel";
            this.UserLabel.Size = new Size(59, 13);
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
            // GlobalLoginControl
            //
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.Controls.Add(this.CentralPanel);
            this.Font = new Font("Tahoma", 11F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)));
            this.ForeColor = Color.FromArgb(51, 51, 51);
            this.Name = "GlobalLoginControl";
            this.Size = new Size(625, 335);
            this.Load += new EventHandler(this.GlobalLoginControl_Load);
            this.CentralPanel.ResumeLayout(false);
            this.CentralPanel.PerformLayout();
            ((ISupportInitialize)this.UserErrorProvider).EndInit();
            ((ISupportInitialize)this.PasswordErrorProvider).EndInit();
            ((ISupportInitialize)this.AnswerErrorProvider).EndInit();
            this.ResumeLayout(false);
        }
    }
}
