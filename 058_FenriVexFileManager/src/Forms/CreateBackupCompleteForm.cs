/*
 * Shows a confirmation dialog naming the backup file and the folder that holds it. The caller sets
 * FileName and FolderLocation before showing the form, and the Activated handler copies them into
 * labels that truncate with an ellipsis. ButtonOk is the accept button and carries
 * DialogResult.OK, so clicking it or pressing Enter closes the dialog.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FenriVexFileManager.Properties;
using FenriVexFileManager.UIComponents;

namespace FenriVexFileManager.Forms
{
    public class CreateBackupCompleteForm : Form
    {
        private string _fileName;
        private string _folderLocation;

        private IContainer components;
        private Label HeadingLabel;
        private Panel LowerPanel;
        private ImageButton ButtonOk;
        private Panel panel1;
        private Label label4;
        private Label label1;
        private Label FileNameLabel;
        private Label label2;
        private Label LocationLabel;
        private Label label3;
        private Label label5;
        private Label label6;

        #region Public Properties
        public string FileName
        {
            get => _fileName;
            set => _fileName = value;
        }

        public string FolderLocation
        {
            get => _folderLocation;
            set => _folderLocation = value;
        }
        #endregion

        #region Constructors
        public CreateBackupCompleteForm()
        {
            InitializeComponent();
            // Empty defaults keep the labels blank when the caller sets neither property.
            _fileName = string.Empty;
            _folderLocation = string.Empty;
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Runs on each activation, so values changed before the form is next activated are shown;
        /// overly long paths end in an ellipsis because of AutoEllipsis.
        /// </summary>
        private void CreateBackupCompleteForm_Activated(object sender, EventArgs e)
        {
            FileNameLabel.Text = _fileName;
            LocationLabel.Text = _folderLocation;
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CreateBackupCompleteForm));
            HeadingLabel = new Label();
            LowerPanel = new Panel();
            ButtonOk = new ImageButton();
            panel1 = new Panel();
            label4 = new Label();
            label1 = new Label();
            FileNameLabel = new Label();
            label2 = new Label();
            LocationLabel = new Label();
            label3 = new Label();
            label5 = new Label();
            label6 = new Label();
            LowerPanel.SuspendLayout();
            SuspendLayout();

            // HeadingLabel
            resources.ApplyResources(HeadingLabel, "HeadingLabel");
            HeadingLabel.ForeColor = Color.FromArgb(54, 94, 191);
            HeadingLabel.Name = "HeadingLabel";

            // LowerPanel
            resources.ApplyResources(LowerPanel, "LowerPanel");
            LowerPanel.BackColor = Color.White;
            LowerPanel.Controls.Add(ButtonOk);
            LowerPanel.Name = "LowerPanel";

            // ButtonOk
            resources.ApplyResources(ButtonOk, "ButtonOk");
            ButtonOk.BackColor = Color.White;
            ButtonOk.BackgroundImage = Resources.ButtonBlue80MedNormal;
            ButtonOk.ClickedImage = Resources.ButtonGray80MedClicked;
            ButtonOk.DialogResult = DialogResult.OK;
            ButtonOk.DisabledImage = Resources.ButtonBlue80MedDisabled;
            ButtonOk.FlatAppearance.BorderColor = Color.White;
            ButtonOk.FlatAppearance.BorderSize = 0;
            ButtonOk.FlatAppearance.MouseDownBackColor = Color.White;
            ButtonOk.FlatAppearance.MouseOverBackColor = Color.White;
            ButtonOk.ForeColor = Color.FromArgb(51, 51, 51);
            ButtonOk.HoverImage = Resources.ButtonBlue80MedHover;
            ButtonOk.Name = "ButtonOk";
            ButtonOk.NormalImage = Resources.ButtonBlue80MedNormal;
            ButtonOk.UseVisualStyleBackColor = false;

            // panel1
            resources.ApplyResources(panel1, "panel1");
            panel1.BackColor = Color.White;
            panel1.ForeColor = Color.FromArgb(51, 51, 51);
            panel1.Name = "panel1";

            // label4
            resources.ApplyResources(label4, "label4");
            label4.Name = "label4";

            // label1
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";

            // FileNameLabel
            FileNameLabel.AutoEllipsis = true;
            resources.ApplyResources(FileNameLabel, "FileNameLabel");
            FileNameLabel.Name = "FileNameLabel";

            // label2
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";

            // LocationLabel
            LocationLabel.AutoEllipsis = true;
            resources.ApplyResources(LocationLabel, "LocationLabel");
            LocationLabel.Name = "LocationLabel";

            // label3
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";

            // label5
            resources.ApplyResources(label5, "label5");
            label5.Name = "label5";

            // label6
            resources.ApplyResources(label6, "label6");
            label6.Name = "label6";

            // CreateBackupCompleteForm
            AcceptButton = ButtonOk;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.White;
            Controls.Add(label6);
            Controls.Add(label5);
            Controls.Add(label3);
            Controls.Add(LocationLabel);
            Controls.Add(label2);
            Controls.Add(FileNameLabel);
            Controls.Add(label1);
            Controls.Add(label4);
            Controls.Add(panel1);
            Controls.Add(LowerPanel);
            Controls.Add(HeadingLabel);
            ForeColor = Color.FromArgb(51, 51, 51);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "CreateBackupCompleteForm";
            SizeGripStyle = SizeGripStyle.Hide;
            Activated += CreateBackupCompleteForm_Activated;
            LowerPanel.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
