/*
 * A modal dialog edits a list of client entries held by the embedded AddClientControl. The Clients
 * property hands the control's binding list in and out. OK closes the dialog when the list is
 * non-empty, or when the user confirms a warning about the empty list. Cancel and Help close it at
 * once with their preset results.
 */
using System;
using System.Windows.Forms;

using QfmController.ControllerInterface;
using FenriVexFileManager.Properties;
using FenriVexFileManager.UIComponents;


namespace FenriVexFileManager.Forms
{
    /// <summary>
    /// Modal dialog used to modify a list of client files the user has specified.
    /// </summary>
    public class AddMyFoldersForm : Form
    {
        #region Constructors
        
        public AddMyFoldersForm()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Passes straight through, so the caller sees the control's own list and any edits made in
        /// it.
        /// </summary>
        public StringPairBindingList Clients { get => ClientControl.Clients; set => ClientControl.Clients = value; }
        #endregion


        #region Methods

        /// <summary>
        /// Checks that client files were added and closes the dialog with OK
        /// </summary>
        private void ButtonOk_Click(object sender, EventArgs e)
        {
            // check for null or count is 0, raise warning message and exit function if the user declines
            if (ClientControl.Clients == null || ClientControl.Clients.Count == 0)
            {
                // A null list is treated like an empty one; the default No button keeps the user
                // editing.
                var result = QfmMessages.DisplayWarningMessage(MessageResource.ClientFilesMissing, MessageResource.ClientFilesMissingCaption,
                    MessageBoxButtons.YesNo,
                    MessageBoxDefaultButton.Button2);
                // Leaving DialogResult unset keeps the modal form open.
                if (result == DialogResult.No) return;
            }
            // This closes the dialog, and the caller then reads Clients.
            DialogResult = DialogResult.OK;
        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose( disposing );
        }


        private Label HeadingLabel;
        private PictureBox BannerBox;
        private UIComponents.ImageButton ButtonOk;
        /// <summary>
        /// Its Cancel result closes the dialog without the check; the form's CancelButton also maps
        /// Escape here.
        /// </summary>
        private UIComponents.ImageButton ButtonCancel;
        private UIComponents.ImageButton ButtonHelp;
        private Panel LowerPanel;
        private Panel CentralPanel;
        private AddClientControl ClientControl;
        private Panel panel1;
        private Label label1;

        /// <summary>
        /// Enter goes through ButtonOk_Click through AcceptButton, so the empty-list warning also
        /// applies to the keyboard path.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddMyFoldersForm));
            this.HeadingLabel = new System.Windows.Forms.Label();
            this.BannerBox = new System.Windows.Forms.PictureBox();
            this.LowerPanel = new System.Windows.Forms.Panel();
            this.ButtonHelp = new UIComponents.ImageButton();
            this.ButtonCancel = new UIComponents.ImageButton();
            this.ButtonOk = new UIComponents.ImageButton();
            this.CentralPanel = new System.Windows.Forms.Panel();
            this.ClientControl = new UIComponents.AddClientControl();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.BannerBox)).BeginInit();
            this.LowerPanel.SuspendLayout();
            this.CentralPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // HeadingLabel
            // 
            resources.ApplyResources(this.HeadingLabel, "HeadingLabel");
            this.HeadingLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(54)))), ((int)(((byte)(94)))), ((int)(((byte)(191)))));
            this.HeadingLabel.Name = "HeadingLabel";
            // 
            // BannerBox
            // 
            resources.ApplyResources(this.BannerBox, "BannerBox");
            this.BannerBox.Image = global::FenriVexFileManager.Properties.Resources.WizardBanner;
            this.BannerBox.Name = "BannerBox";
            this.BannerBox.TabStop = false;
            // 
            // LowerPanel
            // 
            resources.ApplyResources(this.LowerPanel, "LowerPanel");
            this.LowerPanel.BackColor = System.Drawing.Color.WhiteSmoke;
            this.LowerPanel.Controls.Add(this.ButtonHelp);
            this.LowerPanel.Controls.Add(this.ButtonCancel);
            this.LowerPanel.Controls.Add(this.ButtonOk);
            this.LowerPanel.Name = "LowerPanel";
            // 
            // ButtonHelp
            // 
            resources.ApplyResources(this.ButtonHelp, "ButtonHelp");
            this.ButtonHelp.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ButtonHelp.BackgroundImage = global::FenriVexFileManager.Properties.Resources.ButtonGray80MedNormal;
            this.ButtonHelp.ClickedImage = global::FenriVexFileManager.Properties.Resources.ButtonGray80MedClicked;
            this.ButtonHelp.DialogResult = System.Windows.Forms.DialogResult.Retry;
            this.ButtonHelp.DisabledImage = global::FenriVexFileManager.Properties.Resources.ButtonGray80MedDisabled;
            this.ButtonHelp.FlatAppearance.BorderColor = System.Drawing.Color.WhiteSmoke;
            this.ButtonHelp.FlatAppearance.BorderSize = 0;
            this.ButtonHelp.FlatAppearance.MouseDownBackColor = System.Drawing.Color.WhiteSmoke;
            this.ButtonHelp.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
            this.ButtonHelp.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.ButtonHelp.HoverImage = global::FenriVexFileManager.Properties.Resources.ButtonGray80MedHover;
            this.ButtonHelp.Name = "ButtonHelp";
            this.ButtonHelp.NormalImage = global::FenriVexFileManager.Properties.Resources.ButtonGray80MedNormal;
            this.ButtonHelp.UseVisualStyleBackColor = false;
            // 
            // ButtonCancel
            // 
            resources.ApplyResources(this.ButtonCancel, "ButtonCancel");
            this.ButtonCancel.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ButtonCancel.BackgroundImage = global::FenriVexFileManager.Properties.Resources.ButtonGrayLongMedNormal;
            this.ButtonCancel.ClickedImage = global::FenriVexFileManager.Properties.Resources.ButtonGrayLongMedClicked;
            this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ButtonCancel.DisabledImage = global::FenriVexFileManager.Properties.Resources.ButtonGrayLongMedDisabled;
            this.ButtonCancel.FlatAppearance.BorderColor = System.Drawing.Color.WhiteSmoke;
            this.ButtonCancel.FlatAppearance.BorderSize = 0;
            this.ButtonCancel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.WhiteSmoke;
            this.ButtonCancel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
            this.ButtonCancel.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.ButtonCancel.HoverImage = global::FenriVexFileManager.Properties.Resources.ButtonGrayLongMedHover;
            this.ButtonCancel.Name = "ButtonCancel";
            this.ButtonCancel.NormalImage = global::FenriVexFileManager.Properties.Resources.ButtonGrayLongMedNormal;
            this.ButtonCancel.UseVisualStyleBackColor = false;
            // 
            // ButtonOk
            // 
            resources.ApplyResources(this.ButtonOk, "ButtonOk");
            this.ButtonOk.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ButtonOk.BackgroundImage = global::FenriVexFileManager.Properties.Resources.ButtonBlue80MedNormal;
            this.ButtonOk.ClickedImage = global::FenriVexFileManager.Properties.Resources.ButtonBlue80MedClicked;
            this.ButtonOk.DisabledImage = global::FenriVexFileManager.Properties.Resources.ButtonBlue80MedDisabled;
            this.ButtonOk.FlatAppearance.BorderColor = System.Drawing.Color.WhiteSmoke;
            this.ButtonOk.FlatAppearance.BorderSize = 0;
            this.ButtonOk.FlatAppearance.MouseDownBackColor = System.Drawing.Color.WhiteSmoke;
            this.ButtonOk.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
            this.ButtonOk.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.ButtonOk.HoverImage = global::FenriVexFileManager.Properties.Resources.ButtonBlue80MedHover;
            this.ButtonOk.Name = "ButtonOk";
            this.ButtonOk.NormalImage = global::FenriVexFileManager.Properties.Resources.ButtonBlue80MedNormal;
            this.ButtonOk.UseVisualStyleBackColor = false;
            this.ButtonOk.Click += new System.EventHandler(this.ButtonOk_Click);
            // 
            // CentralPanel
            // 
            resources.ApplyResources(this.CentralPanel, "CentralPanel");
            this.CentralPanel.Controls.Add(this.ClientControl);
            this.CentralPanel.Name = "CentralPanel";
            // 
            // ClientControl
            // 
            resources.ApplyResources(this.ClientControl, "ClientControl");
            this.ClientControl.BackColor = System.Drawing.Color.White;
            this.ClientControl.Name = "ClientControl";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(229)))));
            this.panel1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.panel1.Name = "panel1";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // AddMyFoldersForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.AcceptButton = this.ButtonOk;
            this.CancelButton = this.ButtonCancel;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.BannerBox);
            this.Controls.Add(this.LowerPanel);
            this.Controls.Add(this.CentralPanel);
            this.Controls.Add(this.HeadingLabel);
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddMyFoldersForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            ((System.ComponentModel.ISupportInitialize)(this.BannerBox)).EndInit();
            this.LowerPanel.ResumeLayout(false);
            this.CentralPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
