/*
 * Asks for a backup folder and file name. The caller sets DefaultExtension, FileName and
 * FolderLocation before showing the form. On each Shown event the text boxes are filled once, with
 * a date-based name when no FileName is given, and the _initialized flag stops a second fill until
 * OnVisibleChanged clears it on hide. OK stays disabled until both boxes hold text. Its click
 * stores the trimmed text back into the properties before ButtonOk's DialogResult.OK closes the
 * dialog.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using FenriVexFileManager.Properties;
using FenriVexFileManager.UIComponents;

namespace FenriVexFileManager.Forms
{
    public class CreateBackupLocationForm : Form
    {
        /// <summary>
        /// Extension forced onto the file name box when non-empty; when empty, the name is left as
        /// built.
        /// </summary>
        private string _defaultExtension;
        private string _fileName;
        private string _folderLocation;
        /// <summary>
        /// Set by the first fill after showing and cleared when the form is hidden, so a reused
        /// instance refills its boxes each time it is shown again.
        /// </summary>
        private bool _initialized;

        private IContainer components;
        private Label HeadingLabel;
        private Label SubheadingLabel;
        private Panel LowerPanel;
        private ImageButton ButtonOk;
        private ImageButton ButtonCancel;
        private TextBox FolderLocationTextBox;
        private TextBox FileNameTextBox;
        private Panel panel1;
        private Label label4;
        private Label label1;
        private ImageButton ButtonBrowse;
        private Label label2;
        private FolderBrowserDialog FolderBrowser;

        #region Public Properties
        public string DefaultExtension
        {
            get => _defaultExtension;
            set => _defaultExtension = value;
        }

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
        public CreateBackupLocationForm()
        {            
            InitializeComponent();
            _defaultExtension = string.Empty;
            _fileName = string.Empty;
            _folderLocation = string.Empty;
        }
        #endregion

        #region Event Handlers
        private void CreateBackupLocationForm_Activated(object sender, EventArgs e)
        {
            // The boxes are filled once each time the form is shown, so returning from another
            // window keeps what the user typed.
            if (_initialized)
            {
                return;
            }
            _initialized = true;
            string backupFileName = string.Empty;
            // The format receives month, day and year in that order, so en-GB swaps the first two
            // slots: month 3 and day 5 give "…5.3.<year>" for en-GB and "…3.5.<year>" otherwise.
            if (string.Equals(CultureInfo.CurrentCulture.Name, "en-GB", StringComparison.OrdinalIgnoreCase))
            {
                backupFileName = "File Manager Backup - {1}.{0}.{2}";
            }
            else
            {
                backupFileName = "File Manager Backup - {0}.{1}.{2}";
            }
            DateTime dateNow = DateTime.Today;
            // A caller-supplied FileName wins over the date-based default.
            string fileName = !string.IsNullOrEmpty(_fileName) ? _fileName : string.Format(CultureInfo.CurrentCulture, backupFileName, dateNow.Month, dateNow.Day, dateNow.Year);
            FileNameTextBox.Text = fileName;
            // With DefaultExtension "bak", the default "…3.5.<year>" gets a dot and becomes
            // "…3.5.<year>.bak". A supplied "data.old" becomes "data.bak", and a supplied "data"
            // becomes "data.bak".
            if (!string.IsNullOrEmpty(_defaultExtension))
            {
                // Path.ChangeExtension treats the text after the last dot as the extension and
                // replaces it. The date-based name gets a trailing dot so its year is kept.
                FileNameTextBox.Text = Path.ChangeExtension(!string.IsNullOrEmpty(_fileName) ? fileName : fileName + ".", _defaultExtension);
            }
            FolderLocationTextBox.Text = _folderLocation;
            // TextChanged fires only when the text actually changes, so this direct call covers
            // boxes whose text was already equal to the new value.
            EnableOKButton();
            FolderLocationTextBox.Focus();
        }

        /// <summary>
        /// Starts the picker at the typed folder only when that folder exists; otherwise the dialog
        /// keeps its previous SelectedPath, and cancelling leaves the box unchanged.
        /// </summary>
        private void ButtonBrowse_Click(object sender, EventArgs e)
        {
            string selectedPath = !string.IsNullOrEmpty(FolderLocationTextBox.Text) ? FolderLocationTextBox.Text.Trim() : string.Empty;
            if (!string.IsNullOrEmpty(selectedPath) && Directory.Exists(selectedPath))
            {
                FolderBrowser.SelectedPath = selectedPath;
            }
            if (DialogResult.OK == FolderBrowser.ShowDialog())
            {
                FolderLocationTextBox.Text = FolderBrowser.SelectedPath;
            }
        }

        private void ButtonOk_Click(object sender, EventArgs e)
        {
            // Click handlers run before the modal form closes, so the trimmed values are in
            // FileName and FolderLocation when ShowDialog returns OK.
            _folderLocation = FolderLocationTextBox.Text.Trim();
            _fileName = FileNameTextBox.Text.Trim();            
        }

        private void EnableOKButton()
        {
            // Re-evaluated on every TextChanged of either box and after the boxes are filled, so
            // OK is enabled only while both hold text.
            ButtonOk.Enabled = !string.IsNullOrEmpty(FolderLocationTextBox.Text) && !string.IsNullOrEmpty(FileNameTextBox.Text);
        }

        private void FolderLocationTextBox_TextChanged(object sender, EventArgs e)
        {
            EnableOKButton();
        }

        private void FileNameTextBox_TextChanged(object sender, EventArgs e)
        {
            EnableOKButton();
        }

        /// <summary>
        /// Hiding the form, which also happens when a ShowDialog call ends, clears the flag so the
        /// next Shown event refills the boxes from the properties.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            if (!Visible)
            {
                _initialized = false;
            }
            base.OnVisibleChanged(e);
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CreateBackupLocationForm));
            HeadingLabel = new Label();
            SubheadingLabel = new Label();
            LowerPanel = new Panel();
            ButtonCancel = new ImageButton();
            ButtonOk = new ImageButton();
            FolderLocationTextBox = new TextBox();
            FileNameTextBox = new TextBox();
            panel1 = new Panel();
            label4 = new Label();
            label1 = new Label();
            ButtonBrowse = new ImageButton();
            label2 = new Label();
            FolderBrowser = new FolderBrowserDialog();
            LowerPanel.SuspendLayout();
            SuspendLayout();

            // HeadingLabel
            resources.ApplyResources(HeadingLabel, "HeadingLabel");
            HeadingLabel.ForeColor = Color.FromArgb(54, 94, 191);
            HeadingLabel.Name = "HeadingLabel";

            // SubheadingLabel
            resources.ApplyResources(SubheadingLabel, "SubheadingLabel");
            SubheadingLabel.ForeColor = Color.FromArgb(51, 51, 51);
            SubheadingLabel.Name = "SubheadingLabel";

            // LowerPanel
            resources.ApplyResources(LowerPanel, "LowerPanel");
            LowerPanel.BackColor = Color.WhiteSmoke;
            LowerPanel.Controls.Add(ButtonCancel);
            LowerPanel.Controls.Add(ButtonOk);
            LowerPanel.Name = "LowerPanel";

            // ButtonCancel
            resources.ApplyResources(ButtonCancel, "ButtonCancel");
            ButtonCancel.BackColor = Color.WhiteSmoke;
            ButtonCancel.BackgroundImage = Resources.ButtonGray80MedNormal;
            ButtonCancel.ClickedImage = Resources.ButtonGray80MedClicked;
            ButtonCancel.DialogResult = DialogResult.Cancel;
            ButtonCancel.DisabledImage = Resources.ButtonGray80MedDisabled;
            ButtonCancel.FlatAppearance.BorderColor = Color.WhiteSmoke;
            ButtonCancel.FlatAppearance.BorderSize = 0;
            ButtonCancel.FlatAppearance.MouseDownBackColor = Color.WhiteSmoke;
            ButtonCancel.FlatAppearance.MouseOverBackColor = Color.WhiteSmoke;
            ButtonCancel.ForeColor = Color.FromArgb(51, 51, 51);
            ButtonCancel.HoverImage = Resources.ButtonGray80MedHover;
            ButtonCancel.Name = "ButtonCancel";
            ButtonCancel.NormalImage = Resources.ButtonGray80MedNormal;
            ButtonCancel.UseVisualStyleBackColor = false;

            // ButtonOk
            resources.ApplyResources(ButtonOk, "ButtonOk");
            ButtonOk.BackColor = Color.WhiteSmoke;
            ButtonOk.BackgroundImage = Resources.ButtonBlue80MedNormal;
            ButtonOk.ClickedImage = Resources.ButtonGray80MedClicked;
            ButtonOk.DialogResult = DialogResult.OK;
            ButtonOk.DisabledImage = Resources.ButtonBlue80MedDisabled;
            ButtonOk.FlatAppearance.BorderColor = Color.WhiteSmoke;
            ButtonOk.FlatAppearance.BorderSize = 0;
            ButtonOk.FlatAppearance.MouseDownBackColor = Color.WhiteSmoke;
            ButtonOk.FlatAppearance.MouseOverBackColor = Color.WhiteSmoke;
            ButtonOk.ForeColor = Color.FromArgb(51, 51, 51);
            ButtonOk.HoverImage = Resources.ButtonBlue80MedHover;
            ButtonOk.Name = "ButtonOk";
            ButtonOk.NormalImage = Resources.ButtonBlue80MedNormal;
            ButtonOk.UseVisualStyleBackColor = false;
            ButtonOk.Click += ButtonOk_Click;

            // FolderLocationTextBox
            resources.ApplyResources(FolderLocationTextBox, "FolderLocationTextBox");
            FolderLocationTextBox.Name = "FolderLocationTextBox";
            FolderLocationTextBox.TextChanged += FolderLocationTextBox_TextChanged;

            // FileNameTextBox
            resources.ApplyResources(FileNameTextBox, "FileNameTextBox");
            FileNameTextBox.Name = "FileNameTextBox";
            FileNameTextBox.TextChanged += FileNameTextBox_TextChanged;

            // panel1
            resources.ApplyResources(panel1, "panel1");
            panel1.BackColor = Color.FromArgb(229, 229, 229);
            panel1.ForeColor = Color.FromArgb(51, 51, 51);
            panel1.Name = "panel1";

            // label4
            resources.ApplyResources(label4, "label4");
            label4.Name = "label4";

            // label1
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";

            // ButtonBrowse
            resources.ApplyResources(ButtonBrowse, "ButtonBrowse");
            ButtonBrowse.BackColor = Color.Transparent;
            ButtonBrowse.BackgroundImage = Resources.ButtonGray80MedNormal;
            ButtonBrowse.ClickedImage = Resources.ButtonGray80MedClicked;
            ButtonBrowse.DisabledImage = Resources.ButtonGray80MedDisabled;
            ButtonBrowse.FlatAppearance.BorderColor = Color.WhiteSmoke;
            ButtonBrowse.FlatAppearance.MouseDownBackColor = Color.WhiteSmoke;
            ButtonBrowse.FlatAppearance.MouseOverBackColor = Color.WhiteSmoke;
            ButtonBrowse.ForeColor = Color.FromArgb(51, 51, 51);
            ButtonBrowse.HoverImage = Resources.ButtonGray80MedHover;
            ButtonBrowse.Name = "ButtonBrowse";
            ButtonBrowse.NormalImage = Resources.ButtonGray80MedNormal;
            ButtonBrowse.UseVisualStyleBackColor = true;
            ButtonBrowse.Click += ButtonBrowse_Click;

            // label2
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";

            // CreateBackupLocationForm
            AcceptButton = ButtonOk;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.White;
            CancelButton = ButtonCancel;
            Controls.Add(label2);
            Controls.Add(ButtonBrowse);
            Controls.Add(label1);
            Controls.Add(label4);
            Controls.Add(panel1);
            Controls.Add(FileNameTextBox);
            Controls.Add(FolderLocationTextBox);
            Controls.Add(LowerPanel);
            Controls.Add(SubheadingLabel);
            Controls.Add(HeadingLabel);
            ForeColor = Color.FromArgb(51, 51, 51);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "CreateBackupLocationForm";
            SizeGripStyle = SizeGripStyle.Hide;
            Shown += CreateBackupLocationForm_Activated;
            LowerPanel.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
