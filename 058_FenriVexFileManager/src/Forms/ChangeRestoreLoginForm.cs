/*
 * Shows a modal dialog in which the user enters new login details in an embedded
 * ChangeRestoreLoginControl. The form exposes the control's values as read-only pass-through
 * properties, and Questions is writable. The OK button closes the dialog with DialogResult.OK only
 * when the control's IsValid check passes. Any other way of closing first shows a
 * WarnLoginNotChanged dialog, and answering OK there cancels the close and keeps this form open.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FenriVexFileManager.Properties;
using FenriVexFileManager.UIComponents;

namespace FenriVexFileManager.Forms
{
    public class ChangeRestoreLoginForm : Form
    {
        /// <summary>
        /// Read on every activation; when true, the subheading is replaced by the expired-password
        /// message in red.
        /// </summary>
        private bool _displayExpireMessage;

        private IContainer components;
        private Label HeadingLabel;
        private Panel LowerPanel;
        private ImageButton ButtonOk;
        private Label SubheadingLabel;
        private Panel panel2;
        private ChangeRestoreLoginControl LoginControl;
        private Label label1;

        #region Public Properties
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public string AlternateChallengeAnswer
        {
            get => LoginControl.AlternateChallengeAnswer;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public string AlternateChallengeQuestion
        {
            get => LoginControl.AlternateChallengeQuestion;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public string ChallengeAnswer
        {
            get => LoginControl.ChallengeAnswer;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public string ChallengeQuestion
        {
            get => LoginControl.ChallengeQuestion;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public string[] Questions
        {
            get => LoginControl.Questions;
            // InitializeComponent sets the control's list to null, so assign the questions after
            // construction and before the form is shown.
            set => LoginControl.Questions = value;
        }

        [EditorBrowsableAttribute (EditorBrowsableState.Never)]
        public string UserName
        {
            get => LoginControl.UserName;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public string UserPassword
        {
            get => LoginControl.UserPassword;
        }
        #endregion

        #region Constructors
        public ChangeRestoreLoginForm()
        {
            InitializeComponent();
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Activated fires whenever the form regains focus, not only the first time, so the red
        /// message is reapplied and focus goes back to the login control each time the user
        /// switches back.
        /// </summary>
        private void ChangeRestoreLoginForm_Activated(object sender, EventArgs e)
        {
            if (_displayExpireMessage)
            {
                SubheadingLabel.Text = MessageResource.ExpiredPasswordMessage;
                SubheadingLabel.ForeColor = Color.Red;
            }

            LoginControl.Focus();
        }

        private void ButtonOk_Click(object sender, EventArgs e)
        {
            // ButtonOk has no DialogResult of its own, so invalid input leaves the result at None
            // and the form stays open; assigning OK to a modal form closes it.
            if (LoginControl.IsValid())
            {
                DialogResult = DialogResult.OK;
            }
        }

        private void ChangeRestoreLoginForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Every close other than a validated OK, such as the title-bar close button, goes
            // through the warning dialog.
            if (DialogResult != DialogResult.OK)
            {
                DialogResult dialogResult = DialogResult.None;
                using (WarnLoginNotChanged warnLoginNotChanged = new WarnLoginNotChanged())
                {
                    dialogResult = warnLoginNotChanged.ShowDialog();
                }

                // OK from the warning cancels the close and returns the user to the login fields;
                // any other answer lets the form close with its non-OK result.
                e.Cancel = dialogResult == DialogResult.OK;
            }
        }

        private void ComplexLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            QfmMessages.DisplayInfoMessage(MessageResource.ComplexPassword, MessageResource.ComplexPasswordCaption);
        }
        #endregion

        #region Designer
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ChangeRestoreLoginForm));
            HeadingLabel = new Label();
            LowerPanel = new Panel();
            ButtonOk = new ImageButton();
            SubheadingLabel = new Label();
            panel2 = new Panel();
            LoginControl = new ChangeRestoreLoginControl();
            label1 = new Label();
            LowerPanel.SuspendLayout();
            SuspendLayout();

            // HeadingLabel
            resources.ApplyResources(HeadingLabel, "HeadingLabel");
            HeadingLabel.ForeColor = Color.FromArgb(54, 94, 191);
            HeadingLabel.Name = "HeadingLabel";

            // LowerPanel
            resources.ApplyResources(LowerPanel, "LowerPanel");
            LowerPanel.BackColor = Color.WhiteSmoke;
            LowerPanel.Controls.Add(ButtonOk);
            LowerPanel.Name = "LowerPanel";

            // ButtonOk
            resources.ApplyResources(ButtonOk, "ButtonOk");
            ButtonOk.BackColor = Color.Transparent;
            ButtonOk.BackgroundImage = Resources.ButtonBlue80MedNormal;
            ButtonOk.ClickedImage = Resources.ButtonBlue80MedClicked;
            ButtonOk.DisabledImage = Resources.ButtonBlue80MedDisabled;
            ButtonOk.FlatAppearance.BorderColor = Color.WhiteSmoke;
            ButtonOk.FlatAppearance.MouseDownBackColor = Color.WhiteSmoke;
            ButtonOk.FlatAppearance.MouseOverBackColor = Color.WhiteSmoke;
            ButtonOk.ForeColor = Color.FromArgb(51, 51, 51);
            ButtonOk.HoverImage = Resources.ButtonBlue80MedHover;
            ButtonOk.Name = "ButtonOk";
            ButtonOk.NormalImage = Resources.ButtonBlue80MedNormal;
            ButtonOk.UseVisualStyleBackColor = true;
            ButtonOk.Click += ButtonOk_Click;

            // SubheadingLabel
            resources.ApplyResources(SubheadingLabel, "SubheadingLabel");
            SubheadingLabel.ForeColor = Color.FromArgb(51, 51, 51);
            SubheadingLabel.Name = "SubheadingLabel";

            // panel2
            resources.ApplyResources(panel2, "panel2");
            panel2.BackColor = Color.FromArgb(229, 229, 229);
            panel2.ForeColor = Color.FromArgb(51, 51, 51);
            panel2.Name = "panel2";

            // LoginControl
            resources.ApplyResources(LoginControl, "LoginControl");
            LoginControl.BackColor = Color.White;
            LoginControl.ForeColor = Color.FromArgb(51, 51, 51);
            LoginControl.Name = "LoginControl";
            LoginControl.Questions = null;

            // label1
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";

            // ChangeRestoreLoginForm
            AcceptButton = ButtonOk;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Dpi;
            BackColor = Color.White;
            Controls.Add(label1);
            Controls.Add(LoginControl);
            Controls.Add(panel2);
            Controls.Add(LowerPanel);
            Controls.Add(SubheadingLabel);
            Controls.Add(HeadingLabel);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ChangeRestoreLoginForm";
            SizeGripStyle = SizeGripStyle.Hide;
            Activated += ChangeRestoreLoginForm_Activated;
            FormClosing += ChangeRestoreLoginForm_FormClosing;
            LowerPanel.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
