/*
 * A modal dialog edits a list of folder paths held by the embedded AddFolderControl. The Folders
 * property converts between a plain string collection and the control's binding list in both
 * directions. OK closes the dialog when the list has entries, or when the user confirms a warning
 * about the empty list. Skip and Help close it directly with Cancel and Retry.
 */
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

using QfmController.ControllerInterface;
using FenriVexFileManager.Properties;
using FenriVexFileManager.UIComponents;

namespace FenriVexFileManager.Forms
{
    /// <summary>
    /// Modal dialog used to modify a list of folders the user commonly stores files in.
    /// </summary>
    public class AddMyFilesForm : Form
    {
        #region Constructors

        public AddMyFilesForm()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Set Folders before showing the dialog and read it after an OK result; each access runs
        /// the conversion again.
        /// </summary>
        public Collection<string> Folders
        {
            get => AddFoldersControl.Folders.ToStringCollection();
            set => AddFoldersControl.Folders = StringItemBindingList.FromStringCollection(value);
        }

        /// <summary>
        /// Checks that folders were added and closes the dialog with OK
        /// </summary>
        private void ButtonOk_Click(object sender, EventArgs e)
        {
            // check for null or count is 0, raise warning message and exit function if the user declines
            if (AddFoldersControl.Folders == null || AddFoldersControl.Folders.Count == 0)
            {
                // Both a null list and an empty list lead here; the default No button keeps the
                // dialog open.
                var result = QfmMessages.DisplayWarningMessage(MessageResource.ClientFoldersMissing, MessageResource.ClientFoldersMissingCaption,
                    MessageBoxButtons.YesNo,
                    MessageBoxDefaultButton.Button2);
                // DialogResult stays unset, so the form does not close.
                if (result == DialogResult.No) return;
            }
            // This closes the dialog with OK and lets the caller read Folders.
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
        private UIComponents.ImageButton ButtonHelp;
        private Panel LowerPanel;
        private Panel CentralPanel;
        private AddFolderControl AddFoldersControl;
        private Label label1;
        private Panel panel1;
        private Label label2;
        private Label label3;
        /// <summary>
        /// DialogResult.Cancel closes the dialog with no folder check. No CancelButton is assigned
        /// to the form, so Escape is not mapped to Skip.
        /// </summary>
        private UIComponents.ImageButton ButtonSkip;

        /// <summary>
        /// Only ButtonOk has a Click handler; the other buttons close the dialog through their
        /// DialogResult values.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddMyFilesForm));
            this.HeadingLabel = new System.Windows.Forms.Label();
            this.BannerBox = new System.Windows.Forms.PictureBox();
            this.LowerPanel = new System.Windows.Forms.Panel();
            this.ButtonSkip = new UIComponents.ImageButton();
            this.ButtonHelp = new UIComponents.ImageButton();
            this.ButtonOk = new UIComponents.ImageButton();
            this.CentralPanel = new System.Windows.Forms.Panel();
            this.AddFoldersControl = new UIComponents.AddFolderControl();
            this.label1 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.BannerBox)).BeginInit();
            this.LowerPanel.SuspendLayout();
            this.CentralPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // HeadingLabel
            // 
            resources.ApplyResources(this.HeadingLabel, "HeadingLabel");
            this.HeadingLabel.ForeColor = Color.FromArgb(((int)(((byte)(54)))), ((int)(((byte)(94)))), ((int)(((byte)(191)))));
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
            this.LowerPanel.Controls.Add(this.ButtonSkip);
            this.LowerPanel.Controls.Add(this.ButtonHelp);
            this.LowerPanel.Controls.Add(this.ButtonOk);
            this.LowerPanel.Name = "LowerPanel";
            // 
            // ButtonSkip
            // 
            this.ButtonSkip.BackgroundImage = global::FenriVexFileManager.Properties.Resources.ButtonGrayLongMedNormal;
            resources.ApplyResources(this.ButtonSkip, "ButtonSkip");
            this.ButtonSkip.ClickedImage = global::FenriVexFileManager.Properties.Resources.ButtonGrayLongMedClicked;
            this.ButtonSkip.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ButtonSkip.DisabledImage = global::FenriVexFileManager.Properties.Resources.ButtonGrayLongMedDisabled;
            this.ButtonSkip.FlatAppearance.BorderColor = System.Drawing.Color.WhiteSmoke;
            this.ButtonSkip.FlatAppearance.BorderSize = 0;
            this.ButtonSkip.FlatAppearance.MouseDownBackColor = System.Drawing.Color.WhiteSmoke;
            this.ButtonSkip.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
            this.ButtonSkip.ForeColor = Color.FromArgb(51, 51, 51);
            this.ButtonSkip.HoverImage = global::FenriVexFileManager.Properties.Resources.ButtonGrayLongMedHover;
            this.ButtonSkip.Name = "ButtonSkip";
            this.ButtonSkip.NormalImage = global::FenriVexFileManager.Properties.Resources.ButtonGrayLongMedNormal;
            this.ButtonSkip.UseVisualStyleBackColor = true;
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
            this.ButtonHelp.ForeColor = Color.FromArgb(51, 51, 51);
            this.ButtonHelp.HoverImage = global::FenriVexFileManager.Properties.Resources.ButtonGray80MedHover;
            this.ButtonHelp.Name = "ButtonHelp";
            this.ButtonHelp.NormalImage = global::FenriVexFileManager.Properties.Resources.ButtonGray80MedNormal;
            this.ButtonHelp.UseVisualStyleBackColor = false;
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
            this.ButtonOk.ForeColor = Color.FromArgb(51, 51, 51);
            this.ButtonOk.HoverImage = global::FenriVexFileManager.Properties.Resources.ButtonBlue80MedHover;
            this.ButtonOk.Name = "ButtonOk";
            this.ButtonOk.NormalImage = global::FenriVexFileManager.Properties.Resources.ButtonBlue80MedNormal;
            this.ButtonOk.UseVisualStyleBackColor = false;
            this.ButtonOk.Click += new System.EventHandler(this.ButtonOk_Click);
            // 
            // CentralPanel
            // 
            resources.ApplyResources(this.CentralPanel, "CentralPanel");
            this.CentralPanel.Controls.Add(this.AddFoldersControl);
            this.CentralPanel.Name = "CentralPanel";
            // 
            // AddFoldersControl
            // 
            this.AddFoldersControl.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.AddFoldersControl, "AddFoldersControl");
            this.AddFoldersControl.ForeColor = Color.FromArgb(51, 51, 51);
            this.AddFoldersControl.Name = "AddFoldersControl";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(229)))));
            this.panel1.ForeColor = Color.FromArgb(51, 51, 51);
            this.panel1.Name = "panel1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // AddMyFilesForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.AcceptButton = this.ButtonOk;
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.BannerBox);
            this.Controls.Add(this.LowerPanel);
            this.Controls.Add(this.CentralPanel);
            this.Controls.Add(this.HeadingLabel);
            this.ForeColor = Color.FromArgb(51, 51, 51);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddMyFilesForm";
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
