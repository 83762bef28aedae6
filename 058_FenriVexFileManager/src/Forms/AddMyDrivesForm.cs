/*
 * A modal dialog edits the drive list, which lives in the embedded AddDriveControl and is reached
 * through the Drives property. The caller fills Drives, shows the dialog, and reads Drives back
 * when the result is OK. OK closes the dialog only when at least one entry is flagged, or when the
 * user agrees in a warning to go on without one. Cancel and Help close it at once through their
 * preset dialog results.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using FenriVexFileManager.Properties;
using QfmController.ControllerInterface;

namespace FenriVexFileManager.Forms
{
    /// <summary>
    /// Modal dialog used to modify a list of drives the user has specified are on their network.
    /// </summary>
    public class AddMyDrivesForm : Form
    {
        /// <summary>
        /// Passes straight through to DrivesControl, so the caller and the control work on the same
        /// list object.
        /// </summary>
        public StringTrioBindingList Drives { get => DrivesControl.Drives; set => DrivesControl.Drives = value; }

        #region Constructors

        public AddMyDrivesForm()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Checks that a client drive is designated and closes the dialog with OK
        /// </summary>
        private void ButtonOk_Click(object sender, EventArgs e)
        {
            // check if any client folder is designated
            var isClientFolderDesignated = false;
            // Stops at the first entry whose FourthValue is true; an empty list leaves the flag
            // false and leads to the warning.
            foreach (var drive in Drives)
            {
                if (drive.FourthValue)
                {
                    isClientFolderDesignated = true;
                    break;
                }
            }

            // if client drive not designated, show warning and quit function
            if (!isClientFolderDesignated)
            {
                // The default is Button2 (No), so pressing Enter on the warning keeps the user in
                // the dialog.
                var result = QfmMessages.DisplayWarningMessage(MessageResource.ClientDrivesMissing, MessageResource.ClientDrivesMissingCaption, 
                    MessageBoxButtons.YesNo, 
                    MessageBoxDefaultButton.Button2);
                // Returning without setting DialogResult keeps the modal dialog open so the list
                // can still be edited.
                if (result == DialogResult.No) return;
            }
            // Setting DialogResult on a form shown with ShowDialog closes it, so this is the only
            // way ButtonOk ends the dialog.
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
            // The designer's components container may be null; the child controls are released by
            // base.Dispose.
            if (disposing && components != null)
                components.Dispose();
            base.Dispose( disposing );
        }

        private Label HeadingLabel;
        private Label SubheadingLabel;
        private Panel CentralPanel;
        private Panel LowerPanel;
        private UIComponents.ImageButton ButtonOk;
        private UIComponents.ImageButton ButtonCancel;
        private System.Windows.Forms.Label label1;
        private UIComponents.AddDriveControl DrivesControl;
        private System.Windows.Forms.PictureBox pictureBox1;
        /// <summary>
        /// DialogResult.Retry closes the dialog without going through the OK check; what Retry
        /// means is left to the caller.
        /// </summary>
        private UIComponents.ImageButton ButtonHelp;

        /// <summary>
        /// AcceptButton sends Enter through ButtonOk_Click, and CancelButton maps Escape to
        /// ButtonCancel's Cancel result.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddMyDrivesForm));
            this.HeadingLabel = new System.Windows.Forms.Label();
            this.SubheadingLabel = new System.Windows.Forms.Label();
            this.CentralPanel = new System.Windows.Forms.Panel();
            this.DrivesControl = new UIComponents.AddDriveControl();
            this.LowerPanel = new System.Windows.Forms.Panel();
            this.ButtonHelp = new UIComponents.ImageButton();
            this.ButtonCancel = new UIComponents.ImageButton();
            this.ButtonOk = new UIComponents.ImageButton();
            this.label1 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.CentralPanel.SuspendLayout();
            this.LowerPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // HeadingLabel
            // 
            resources.ApplyResources(this.HeadingLabel, "HeadingLabel");
            this.HeadingLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(102)))), ((int)(((byte)(255)))));
            this.HeadingLabel.Name = "HeadingLabel";
            // 
            // SubheadingLabel
            // 
            resources.ApplyResources(this.SubheadingLabel, "SubheadingLabel");
            this.SubheadingLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.SubheadingLabel.Name = "SubheadingLabel";
            // 
            // CentralPanel
            // 
            resources.ApplyResources(this.CentralPanel, "CentralPanel");
            this.CentralPanel.Controls.Add(this.DrivesControl);
            this.CentralPanel.Name = "CentralPanel";
            // 
            // DrivesControl
            // 
            this.DrivesControl.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.DrivesControl, "DrivesControl");
            this.DrivesControl.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.DrivesControl.Name = "DrivesControl";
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
            this.ButtonHelp.BackColor = System.Drawing.Color.Transparent;
            this.ButtonHelp.BackgroundImage = global::FenriVexFileManager.Properties.Resources.ButtonGray80MedNormal;
            this.ButtonHelp.ClickedImage = global::FenriVexFileManager.Properties.Resources.ButtonGray80MedClicked;
            this.ButtonHelp.DialogResult = System.Windows.Forms.DialogResult.Retry;
            this.ButtonHelp.DisabledImage = global::FenriVexFileManager.Properties.Resources.ButtonGray80MedDisabled;
            this.ButtonHelp.FlatAppearance.BorderColor = Color.WhiteSmoke;
            this.ButtonHelp.FlatAppearance.MouseDownBackColor = Color.WhiteSmoke;
            this.ButtonHelp.FlatAppearance.MouseOverBackColor = Color.WhiteSmoke;
            this.ButtonHelp.ForeColor = Color.FromArgb(51, 51, 51);
            this.ButtonHelp.HoverImage = global::FenriVexFileManager.Properties.Resources.ButtonGray80MedHover;
            this.ButtonHelp.Name = "ButtonHelp";
            this.ButtonHelp.NormalImage = global::FenriVexFileManager.Properties.Resources.ButtonGray80MedNormal;
            this.ButtonHelp.UseVisualStyleBackColor = true;
            // 
            // ButtonCancel
            // 
            resources.ApplyResources(this.ButtonCancel, "ButtonCancel");
            this.ButtonCancel.BackColor = System.Drawing.Color.Transparent;
            this.ButtonCancel.BackgroundImage = global::FenriVexFileManager.Properties.Resources.ButtonGray80MedNormal;
            this.ButtonCancel.ClickedImage = global::FenriVexFileManager.Properties.Resources.ButtonGray80MedClicked;
            this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ButtonCancel.DisabledImage = global::FenriVexFileManager.Properties.Resources.ButtonGray80MedDisabled;
            this.ButtonCancel.FlatAppearance.BorderColor = Color.WhiteSmoke;
            this.ButtonCancel.FlatAppearance.MouseDownBackColor = Color.WhiteSmoke;
            this.ButtonCancel.FlatAppearance.MouseOverBackColor = Color.WhiteSmoke;
            this.ButtonCancel.ForeColor = Color.FromArgb(51, 51, 51);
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
            this.ButtonOk.FlatAppearance.BorderColor = Color.WhiteSmoke;
            this.ButtonOk.FlatAppearance.MouseDownBackColor = Color.WhiteSmoke;
            this.ButtonOk.FlatAppearance.MouseOverBackColor = Color.WhiteSmoke;
            this.ButtonOk.ForeColor = Color.FromArgb(51, 51, 51);
            this.ButtonOk.HoverImage = global::FenriVexFileManager.Properties.Resources.ButtonBlue80MedHover;
            this.ButtonOk.Name = "ButtonOk";
            this.ButtonOk.NormalImage = global::FenriVexFileManager.Properties.Resources.ButtonBlue80MedNormal;
            this.ButtonOk.UseVisualStyleBackColor = true;
            this.ButtonOk.Click += new System.EventHandler(this.ButtonOk_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::FenriVexFileManager.Properties.Resources.WizardBanner;
            this.pictureBox1.InitialImage = null;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // AddMyDrivesForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.AcceptButton = this.ButtonOk;
            this.CancelButton = this.ButtonCancel;
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.LowerPanel);
            this.Controls.Add(this.CentralPanel);
            this.Controls.Add(this.SubheadingLabel);
            this.Controls.Add(this.HeadingLabel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddMyDrivesForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.CentralPanel.ResumeLayout(false);
            this.LowerPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
