/*
 * Dialog for changing the login password, built around a ChangeLoginControl that holds every entry
 * field. The caller may set Questions and DisplayExpireMessage before showing it, then reads the
 * user's entries through the read-only properties, each of which returns the control's current
 * value. OK closes the dialog only after the control's IsValid check passes; Cancel closes it with
 * DialogResult.Cancel through the form's CancelButton. Each time the form is activated, it can
 * show an expired-password notice and puts focus back on the entry control.
 */
namespace FenriVexFileManager.Forms
{
   using System;
   using System.ComponentModel;
   using System.Drawing;
   using System.Security;
   using System.Windows.Forms;

   /// <summary>
   /// This class represents the dialog for changing the login password for FenriVex File Manager.
   /// </summary>
   public class ChangeLoginForm : Form
   {
      /// <summary>
      /// Read only in the Activated handler, so it must be set before the dialog is shown for the
      /// red notice to appear.
      /// </summary>
      private bool _displayExpireMessage;

      /// <summary>
      /// Initializes a new instance of the ChangeLoginForm class.
      /// </summary>
      public ChangeLoginForm()
      {
         InitializeComponent();
      }

      /// <summary>
      /// Gets the answer to the alternate challenge question.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public string AlternateChallengeAnswer
      {
         get
         {
            // Returns the control's value at the moment of reading, so callers normally read it
            // after ShowDialog returns OK.
            return LoginControl.AlternateChallengeAnswer;
         }
      }

      /// <summary>
      /// Gets the alternate challenge question.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public string AlternateChallengeQuestion
      {
         get
         {
            return LoginControl.AlternateChallengeQuestion;
         }
      }

      /// <summary>
      /// Gets the answer to the challenge question.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public string ChallengeAnswer
      {
         get
         {
            return LoginControl.ChallengeAnswer;
         }
      }

      /// <summary>
      /// Gets the challenge question.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public string ChallengeQuestion
      {
         get
         {
            return LoginControl.ChallengeQuestion;
         }
      }

      /// <summary>
      /// Gets or sets a value indicating whether to display the expire message.
      /// </summary>
      public bool DisplayExpireMessage
      {
         get
         {
            return _displayExpireMessage;
         }

         set
         {
            _displayExpireMessage = value;
         }
      }

      /// <summary>
      /// Gets or sets the list of questions.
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
            // InitializeComponent sets the control's list to null, so a caller must assign the
            // question list after construction.
            LoginControl.Questions = value;
         }
      }

      /// <summary>
      /// Gets the user name.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public string UserName
      {
         get
         {
            return LoginControl.UserName;
         }
      }

      /// <summary>
      /// Gets the user password.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public string UserPassword
      {
         get
         {
            return LoginControl.UserPassword;
         }
      }

      /// <summary>
      /// Gets the current password.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public string CurrentPassword
      {
         get
         {
            return LoginControl.CurrentPassword;
         }
      }

      /// <summary>
      /// Handles the Activated event of ChangeLoginForm.
      /// </summary>
      /// <param name="sender">The source of the event.</param>
      /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
      private void ChangeLoginForm_Activated(object sender, EventArgs e)
      {
         // Activated fires every time the form regains focus, so this runs more than once;
         // clearing the flag later does not restore the original subheading text.
         if (_displayExpireMessage)
         {
            SubheadingLabel.Text = FenriVexFileManager.Properties.MessageResource.ExpiredPasswordMessage;
            SubheadingLabel.ForeColor = Color.Red;
         }
         // Focus goes back to the entry control on every activation, so typing lands in its fields
         // rather than on a button.
         LoginControl.Focus();
      }

      /// <summary>
      /// Handles the Click event of ButtonOk.
      /// </summary>
      /// <param name="sender">The source of the event.</param>
      /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
      private void ButtonOk_Click(object sender, EventArgs e)
      {
         // ButtonOk has no designer DialogResult, so the dialog stays open while IsValid returns
         // false; assigning OK here is what closes a modal dialog.
         if (LoginControl.IsValid())
         {
            DialogResult = DialogResult.OK;
         }
      }

      private void ComplexLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
      {
         // Shows the password-rule text in an information box without changing any dialog state.
         QfmMessages.DisplayInfoMessage(Properties.MessageResource.ComplexPassword, Properties.MessageResource.ComplexPasswordCaption);
      }


      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         if (disposing && components != null)
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      #region Windows Form Designer generated code

      private IContainer components;
      private Label HeadingLabel;
      private Panel LowerPanel;
      private UIComponents.ImageButton ButtonOk;
      private UIComponents.ImageButton ButtonCancel;
      private UIComponents.ChangeLoginControl LoginControl;
      private Label SubheadingLabel;
      private Panel panel2;

      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChangeLoginForm));
            this.HeadingLabel = new System.Windows.Forms.Label();
            this.LowerPanel = new System.Windows.Forms.Panel();
            this.ButtonCancel = new FenriVexFileManager.UIComponents.ImageButton();
            this.ButtonOk = new FenriVexFileManager.UIComponents.ImageButton();
            this.LoginControl = new FenriVexFileManager.UIComponents.ChangeLoginControl();
            this.SubheadingLabel = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.LowerPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // HeadingLabel
            // 
            resources.ApplyResources(this.HeadingLabel, "HeadingLabel");
            this.HeadingLabel.ForeColor = System.Drawing.Color.FromArgb(54, 94, 191);
            this.HeadingLabel.Name = "HeadingLabel";
            // 
            // LowerPanel
            // 
            resources.ApplyResources(this.LowerPanel, "LowerPanel");
            this.LowerPanel.BackColor = System.Drawing.Color.WhiteSmoke;
            this.LowerPanel.Controls.Add(this.ButtonCancel);
            this.LowerPanel.Controls.Add(this.ButtonOk);
            this.LowerPanel.Name = "LowerPanel";
            // 
            // ButtonCancel
            // 
            resources.ApplyResources(this.ButtonCancel, "ButtonCancel");
            this.ButtonCancel.BackColor = System.Drawing.Color.Transparent;
            this.ButtonCancel.BackgroundImage = global::FenriVexFileManager.Properties.Resources.ButtonGray80MedNormal;
            this.ButtonCancel.ClickedImage = global::FenriVexFileManager.Properties.Resources.ButtonGray80MedClicked;
            this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ButtonCancel.DisabledImage = global::FenriVexFileManager.Properties.Resources.ButtonGray80MedDisabled;
            this.ButtonCancel.FlatAppearance.BorderColor = System.Drawing.Color.WhiteSmoke;
            this.ButtonCancel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.WhiteSmoke;
            this.ButtonCancel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
            this.ButtonCancel.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.ButtonCancel.HoverImage = global::FenriVexFileManager.Properties.Resources.ButtonGray80MedHover;
            this.ButtonCancel.Name = "ButtonCancel";
            this.ButtonCancel.NormalImage = global::FenriVexFileManager.Properties.Resources.ButtonGray80MedNormal;
            this.ButtonCancel.UseVisualStyleBackColor = true;
            // 
            // ButtonOk
            // 
            resources.ApplyResources(this.ButtonOk, "ButtonOk");
            this.ButtonOk.BackColor = System.Drawing.Color.Transparent;
            this.ButtonOk.BackgroundImage = global::FenriVexFileManager.Properties.Resources.ButtonBlue80MedNormal;
            this.ButtonOk.ClickedImage = global::FenriVexFileManager.Properties.Resources.ButtonBlue80MedClicked;
            this.ButtonOk.DisabledImage = global::FenriVexFileManager.Properties.Resources.ButtonBlue80MedDisabled;
            this.ButtonOk.FlatAppearance.BorderColor = System.Drawing.Color.WhiteSmoke;
            this.ButtonOk.FlatAppearance.MouseDownBackColor = System.Drawing.Color.WhiteSmoke;
            this.ButtonOk.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
            this.ButtonOk.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.ButtonOk.HoverImage = global::FenriVexFileManager.Properties.Resources.ButtonBlue80MedHover;
            this.ButtonOk.Name = "ButtonOk";
            this.ButtonOk.NormalImage = global::FenriVexFileManager.Properties.Resources.ButtonBlue80MedNormal;
            this.ButtonOk.UseVisualStyleBackColor = true;
            this.ButtonOk.Click += new System.EventHandler(this.ButtonOk_Click);
            // 
            // LoginControl
            // 
            this.LoginControl.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.LoginControl, "LoginControl");
            this.LoginControl.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.LoginControl.Name = "LoginControl";
            this.LoginControl.Questions = null;
            // 
            // SubheadingLabel
            // 
            resources.ApplyResources(this.SubheadingLabel, "SubheadingLabel");
            this.SubheadingLabel.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.SubheadingLabel.Name = "SubheadingLabel";
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.BackColor = System.Drawing.Color.FromArgb(229, 229, 229);
            this.panel2.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.panel2.Name = "panel2";
            // 
            // ChangeLoginForm
            // 
            this.AcceptButton = this.ButtonOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.ButtonCancel;
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.LoginControl);
            this.Controls.Add(this.LowerPanel);
            this.Controls.Add(this.SubheadingLabel);
            this.Controls.Add(this.HeadingLabel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ChangeLoginForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Activated += new System.EventHandler(this.ChangeLoginForm_Activated);
            this.LowerPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
      }
      #endregion
   }
}
