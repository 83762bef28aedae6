/*
 * Collects a new login through an embedded GlobalLoginControl and exposes the user name, password,
 * challenge questions and answers as read-only pass-through properties; Questions can also be set.
 * The Next button closes the dialog with OK only when the control reports its input valid. Cancel
 * closes it through its own DialogResult and the form's CancelButton. Three ErrorProviders are
 * created on the components container, so Dispose releases them with it.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using FenriVexFileManager.Properties;
using FenriVexFileManager.UIComponents;

namespace FenriVexFileManager.Forms
{
    public class CreateLoginForm : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label HeadingLabel;
        private System.Windows.Forms.Label SubheadingLabel;
        private System.Windows.Forms.Panel LowerPanel;
        private FenriVexFileManager.UIComponents.ImageButton ButtonNext;
        private FenriVexFileManager.UIComponents.ImageButton ButtonCancel;
        private System.Windows.Forms.ErrorProvider PasswordErrorProvider;
        private System.Windows.Forms.ErrorProvider UserErrorProvider;
        private System.Windows.Forms.ErrorProvider AnswerErrorProvider;
        private FenriVexFileManager.UIComponents.GlobalLoginControl LoginControl;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Panel panel2;

        #region Properties

        [EditorBrowsable(EditorBrowsableState.Never)]
        public string AlternateChallengeAnswer
        {
            get
            {
                return LoginControl.AlternateChallengeAnswer;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public string AlternateChallengeQuestion
        {
            get
            {
                return LoginControl.AlternateChallengeQuestion;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public string ChallengeAnswer
        {
            get
            {
                return LoginControl.ChallengeAnswer;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public string ChallengeQuestion
        {
            get
            {
                return LoginControl.ChallengeQuestion;
            }
        }

        /// <summary>
        /// Forwards to LoginControl. InitializeComponent sets LoginControl.Questions to null, so a
        /// caller must assign this after construction and before showing the form.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string[] Questions
        {
            get
            {
                return LoginControl.Questions;
            }
            set
            {
                LoginControl.Questions = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public string UserName
        {
            get
            {
                return LoginControl.UserName;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public string UserPassword
        {
            get
            {
                return LoginControl.UserPassword;
            }
        }

        #endregion

        public CreateLoginForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Setting DialogResult closes a modal form, so when IsValid returns false nothing is set
        /// and the dialog stays open for correction. Pressing Enter also lands here because
        /// ButtonNext is the AcceptButton.
        /// </summary>
        private void ButtonNext_Click(object sender, EventArgs e)
        {
            if (LoginControl.IsValid())
            {
                this.DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Shows the complex-password guidance from MessageResource as an information message with
        /// its own caption.
        /// </summary>
        private void ComplexLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            QfmMessages.DisplayInfoMessage(MessageResource.ComplexPassword, MessageResource.ComplexPasswordCaption);
        }

        /// <summary>
        /// components owns the three ErrorProviders, which were constructed with it as their
        /// container, so disposing it releases them.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CreateLoginForm));
            this.HeadingLabel = new System.Windows.Forms.Label();
            this.SubheadingLabel = new System.Windows.Forms.Label();
            this.LowerPanel = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.ButtonCancel = new FenriVexFileManager.UIComponents.ImageButton();
            this.ButtonNext = new FenriVexFileManager.UIComponents.ImageButton();
            this.PasswordErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.LoginControl = new FenriVexFileManager.UIComponents.GlobalLoginControl();
            this.panel2 = new System.Windows.Forms.Panel();
            this.UserErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.AnswerErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.LowerPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PasswordErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.UserErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AnswerErrorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // HeadingLabel
            // 
            this.HeadingLabel.AccessibleDescription = null;
            this.HeadingLabel.AccessibleName = null;
            resources.ApplyResources(this.HeadingLabel, "HeadingLabel");
            this.AnswerErrorProvider.SetError(this.HeadingLabel, resources.GetString("HeadingLabel.Error"));
            this.PasswordErrorProvider.SetError(this.HeadingLabel, resources.GetString("HeadingLabel.Error1"));
            this.UserErrorProvider.SetError(this.HeadingLabel, resources.GetString("HeadingLabel.Error2"));
            this.HeadingLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(54)))), ((int)(((byte)(94)))), ((int)(((byte)(191)))));
            this.AnswerErrorProvider.SetIconAlignment(this.HeadingLabel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("HeadingLabel.IconAlignment"))));
            this.UserErrorProvider.SetIconAlignment(this.HeadingLabel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("HeadingLabel.IconAlignment1"))));
            this.PasswordErrorProvider.SetIconAlignment(this.HeadingLabel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("HeadingLabel.IconAlignment2"))));
            this.AnswerErrorProvider.SetIconPadding(this.HeadingLabel, ((int)(resources.GetObject("HeadingLabel.IconPadding"))));
            this.PasswordErrorProvider.SetIconPadding(this.HeadingLabel, ((int)(resources.GetObject("HeadingLabel.IconPadding1"))));
            this.UserErrorProvider.SetIconPadding(this.HeadingLabel, ((int)(resources.GetObject("HeadingLabel.IconPadding2"))));
            this.HeadingLabel.Name = "HeadingLabel";
            // 
            // SubheadingLabel
            // 
            this.SubheadingLabel.AccessibleDescription = null;
            this.SubheadingLabel.AccessibleName = null;
            resources.ApplyResources(this.SubheadingLabel, "SubheadingLabel");
            this.PasswordErrorProvider.SetError(this.SubheadingLabel, resources.GetString("SubheadingLabel.Error"));
            this.UserErrorProvider.SetError(this.SubheadingLabel, resources.GetString("SubheadingLabel.Error1"));
            this.AnswerErrorProvider.SetError(this.SubheadingLabel, resources.GetString("SubheadingLabel.Error2"));
            this.SubheadingLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.UserErrorProvider.SetIconAlignment(this.SubheadingLabel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("SubheadingLabel.IconAlignment"))));
            this.PasswordErrorProvider.SetIconAlignment(this.SubheadingLabel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("SubheadingLabel.IconAlignment1"))));
            this.AnswerErrorProvider.SetIconAlignment(this.SubheadingLabel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("SubheadingLabel.IconAlignment2"))));
            this.AnswerErrorProvider.SetIconPadding(this.SubheadingLabel, ((int)(resources.GetObject("SubheadingLabel.IconPadding"))));
            this.UserErrorProvider.SetIconPadding(this.SubheadingLabel, ((int)(resources.GetObject("SubheadingLabel.IconPadding1"))));
            this.PasswordErrorProvider.SetIconPadding(this.SubheadingLabel, ((int)(resources.GetObject("SubheadingLabel.IconPadding2"))));
            this.SubheadingLabel.Name = "SubheadingLabel";
            // 
            // LowerPanel
            // 
            this.LowerPanel.AccessibleDescription = null;
            this.LowerPanel.AccessibleName = null;
            resources.ApplyResources(this.LowerPanel, "LowerPanel");
            this.LowerPanel.BackColor = System.Drawing.Color.WhiteSmoke;
            this.LowerPanel.BackgroundImage = null;
            this.LowerPanel.Controls.Add(this.label2);
            this.LowerPanel.Controls.Add(this.ButtonCancel);
            this.LowerPanel.Controls.Add(this.ButtonNext);
            this.AnswerErrorProvider.SetError(this.LowerPanel, resources.GetString("LowerPanel.Error"));
            this.UserErrorProvider.SetError(this.LowerPanel, resources.GetString("LowerPanel.Error1"));
            this.PasswordErrorProvider.SetError(this.LowerPanel, resources.GetString("LowerPanel.Error2"));
            this.LowerPanel.Font = null;
            this.AnswerErrorProvider.SetIconAlignment(this.LowerPanel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("LowerPanel.IconAlignment"))));
            this.UserErrorProvider.SetIconAlignment(this.LowerPanel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("LowerPanel.IconAlignment1"))));
            this.PasswordErrorProvider.SetIconAlignment(this.LowerPanel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("LowerPanel.IconAlignment2"))));
            this.AnswerErrorProvider.SetIconPadding(this.LowerPanel, ((int)(resources.GetObject("LowerPanel.IconPadding"))));
            this.UserErrorProvider.SetIconPadding(this.LowerPanel, ((int)(resources.GetObject("LowerPanel.IconPadding1"))));
            this.PasswordErrorProvider.SetIconPadding(this.LowerPanel, ((int)(resources.GetObject("LowerPanel.IconPadding2"))));
            this.LowerPanel.Name = "LowerPanel";
            // 
            // label2
            // 
            this.label2.AccessibleDescription = null;
            this.label2.AccessibleName = null;
            resources.ApplyResources(this.label2, "label2", System.Globalization.CultureInfo.CurrentCulture);
            this.AnswerErrorProvider.SetError(this.label2, resources.GetString("label2.Error"));
            this.PasswordErrorProvider.SetError(this.label2, resources.GetString("label2.Error1"));
            this.UserErrorProvider.SetError(this.label2, resources.GetString("label2.Error2"));
            this.label2.Font = null;
            this.AnswerErrorProvider.SetIconAlignment(this.label2, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label2.IconAlignment"))));
            this.UserErrorProvider.SetIconAlignment(this.label2, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label2.IconAlignment1"))));
            this.PasswordErrorProvider.SetIconAlignment(this.label2, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("label2.IconAlignment2"))));
            this.AnswerErrorProvider.SetIconPadding(this.label2, ((int)(resources.GetObject("label2.IconPadding"))));
            this.PasswordErrorProvider.SetIconPadding(this.label2, ((int)(resources.GetObject("label2.IconPadding1"))));
            this.UserErrorProvider.SetIconPadding(this.label2, ((int)(resources.GetObject("label2.IconPadding2"))));
            this.label2.Name = "label2";
            // 
            // ButtonCancel
            // 
            this.ButtonCancel.AccessibleDescription = null;
            this.ButtonCancel.AccessibleName = null;
            resources.ApplyResources(this.ButtonCancel, "ButtonCancel");
            this.ButtonCancel.BackColor = System.Drawing.Color.Transparent;
            this.ButtonCancel.BackgroundImage = global::FenriVexFileManager.Properties.Resources.ButtonGray80MedNormal;
            this.ButtonCancel.ClickedImage = global::FenriVexFileManager.Properties.Resources.ButtonGray80MedClicked;
            this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ButtonCancel.DisabledImage = global::FenriVexFileManager.Properties.Resources.ButtonGray80MedDisabled;
            this.AnswerErrorProvider.SetError(this.ButtonCancel, resources.GetString("ButtonCancel.Error"));
            this.UserErrorProvider.SetError(this.ButtonCancel, resources.GetString("ButtonCancel.Error1"));
            this.PasswordErrorProvider.SetError(this.ButtonCancel, resources.GetString("ButtonCancel.Error2"));
            this.ButtonCancel.FlatAppearance.BorderColor = System.Drawing.Color.WhiteSmoke;
            this.ButtonCancel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.WhiteSmoke;
            this.ButtonCancel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.ButtonCancel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.ButtonCancel.HoverImage = global::FenriVexFileManager.Properties.Resources.ButtonGray80MedHover;
            this.AnswerErrorProvider.SetIconAlignment(this.ButtonCancel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("ButtonCancel.IconAlignment"))));
            this.UserErrorProvider.SetIconAlignment(this.ButtonCancel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("ButtonCancel.IconAlignment1"))));
            this.PasswordErrorProvider.SetIconAlignment(this.ButtonCancel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("ButtonCancel.IconAlignment2"))));
            this.UserErrorProvider.SetIconPadding(this.ButtonCancel, ((int)(resources.GetObject("ButtonCancel.IconPadding"))));
            this.AnswerErrorProvider.SetIconPadding(this.ButtonCancel, ((int)(resources.GetObject("ButtonCancel.IconPadding1"))));
            this.PasswordErrorProvider.SetIconPadding(this.ButtonCancel, ((int)(resources.GetObject("ButtonCancel.IconPadding2"))));
            this.ButtonCancel.Name = "ButtonCancel";
            this.ButtonCancel.NormalImage = global::FenriVexFileManager.Properties.Resources.ButtonGray80MedNormal;
            this.ButtonCancel.UseVisualStyleBackColor = true;
            // 
            // ButtonNext
            // 
            this.ButtonNext.AccessibleDescription = null;
            this.ButtonNext.AccessibleName = null;
            resources.ApplyResources(this.ButtonNext, "ButtonNext");
            this.ButtonNext.BackColor = System.Drawing.Color.Transparent;
            this.ButtonNext.BackgroundImage = global::FenriVexFileManager.Properties.Resources.ButtonBlue80MedNormal;
            this.ButtonNext.ClickedImage = global::FenriVexFileManager.Properties.Resources.ButtonBlue80MedClicked;
            this.ButtonNext.DisabledImage = global::FenriVexFileManager.Properties.Resources.ButtonBlue80MedDisabled;
            this.AnswerErrorProvider.SetError(this.ButtonNext, resources.GetString("ButtonNext.Error"));
            this.UserErrorProvider.SetError(this.ButtonNext, resources.GetString("ButtonNext.Error1"));
            this.PasswordErrorProvider.SetError(this.ButtonNext, resources.GetString("ButtonNext.Error2"));
            this.ButtonNext.FlatAppearance.BorderColor = System.Drawing.Color.WhiteSmoke;
            this.ButtonNext.FlatAppearance.MouseDownBackColor = System.Drawing.Color.WhiteSmoke;
            this.ButtonNext.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
            this.ButtonNext.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.ButtonNext.HoverImage = global::FenriVexFileManager.Properties.Resources.ButtonBlue80MedHover;
            this.AnswerErrorProvider.SetIconAlignment(this.ButtonNext, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("ButtonNext.IconAlignment"))));
            this.UserErrorProvider.SetIconAlignment(this.ButtonNext, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("ButtonNext.IconAlignment1"))));
            this.PasswordErrorProvider.SetIconAlignment(this.ButtonNext, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("ButtonNext.IconAlignment2"))));
            this.UserErrorProvider.SetIconPadding(this.ButtonNext, ((int)(resources.GetObject("ButtonNext.IconPadding"))));
            this.AnswerErrorProvider.SetIconPadding(this.ButtonNext, ((int)(resources.GetObject("ButtonNext.IconPadding1"))));
            this.PasswordErrorProvider.SetIconPadding(this.ButtonNext, ((int)(resources.GetObject("ButtonNext.IconPadding2"))));
            this.ButtonNext.Name = "ButtonNext";
            this.ButtonNext.NormalImage = global::FenriVexFileManager.Properties.Resources.ButtonBlue80MedNormal;
            this.ButtonNext.UseVisualStyleBackColor = true;
            this.ButtonNext.Click += new System.EventHandler(this.ButtonNext_Click);
            // 
            // PasswordErrorProvider
            // 
            this.PasswordErrorProvider.ContainerControl = this;
            resources.ApplyResources(this.PasswordErrorProvider, "PasswordErrorProvider");
            // 
            // LoginControl
            // 
            this.LoginControl.AccessibleDescription = null;
            this.LoginControl.AccessibleName = null;
            resources.ApplyResources(this.LoginControl, "LoginControl");
            this.LoginControl.BackColor = System.Drawing.Color.White;
            this.LoginControl.BackgroundImage = null;
            this.UserErrorProvider.SetError(this.LoginControl, resources.GetString("LoginControl.Error"));
            this.PasswordErrorProvider.SetError(this.LoginControl, resources.GetString("LoginControl.Error1"));
            this.AnswerErrorProvider.SetError(this.LoginControl, resources.GetString("LoginControl.Error2"));
            this.LoginControl.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.AnswerErrorProvider.SetIconAlignment(this.LoginControl, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("LoginControl.IconAlignment"))));
            this.PasswordErrorProvider.SetIconAlignment(this.LoginControl, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("LoginControl.IconAlignment1"))));
            this.UserErrorProvider.SetIconAlignment(this.LoginControl, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("LoginControl.IconAlignment2"))));
            this.UserErrorProvider.SetIconPadding(this.LoginControl, ((int)(resources.GetObject("LoginControl.IconPadding"))));
            this.PasswordErrorProvider.SetIconPadding(this.LoginControl, ((int)(resources.GetObject("LoginControl.IconPadding1"))));
            this.AnswerErrorProvider.SetIconPadding(this.LoginControl, ((int)(resources.GetObject("LoginControl.IconPadding2"))));
            this.LoginControl.Name = "LoginControl";
            this.LoginControl.Questions = null;
            // 
            // panel2
            // 
            this.panel2.AccessibleDescription = null;
            this.panel2.AccessibleName = null;
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(229)))));
            this.panel2.BackgroundImage = null;
            this.AnswerErrorProvider.SetError(this.panel2, resources.GetString("panel2.Error"));
            this.UserErrorProvider.SetError(this.panel2, resources.GetString("panel2.Error1"));
            this.PasswordErrorProvider.SetError(this.panel2, resources.GetString("panel2.Error2"));
            this.panel2.Font = null;
            this.panel2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.AnswerErrorProvider.SetIconAlignment(this.panel2, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("panel2.IconAlignment"))));
            this.UserErrorProvider.SetIconAlignment(this.panel2, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("panel2.IconAlignment1"))));
            this.PasswordErrorProvider.SetIconAlignment(this.panel2, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("panel2.IconAlignment2"))));
            this.AnswerErrorProvider.SetIconPadding(this.panel2, ((int)(resources.GetObject("panel2.IconPadding"))));
            this.UserErrorProvider.SetIconPadding(this.panel2, ((int)(resources.GetObject("panel2.IconPadding1"))));
            this.PasswordErrorProvider.SetIconPadding(this.panel2, ((int)(resources.GetObject("panel2.IconPadding2"))));
            this.panel2.Name = "panel2";
            // 
            // UserErrorProvider
            // 
            this.UserErrorProvider.ContainerControl = this;
            resources.ApplyResources(this.UserErrorProvider, "UserErrorProvider");
            // 
            // AnswerErrorProvider
            // 
            this.AnswerErrorProvider.ContainerControl = this;
            resources.ApplyResources(this.AnswerErrorProvider, "AnswerErrorProvider");
            // 
            // CreateLoginForm
            // 
            this.AcceptButton = this.ButtonNext;
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImage = null;
            this.CancelButton = this.ButtonCancel;
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.LoginControl);
            this.Controls.Add(this.LowerPanel);
            this.Controls.Add(this.SubheadingLabel);
            this.Controls.Add(this.HeadingLabel);
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CreateLoginForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.LowerPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.PasswordErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.UserErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AnswerErrorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
