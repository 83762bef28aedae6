/*
 * Dialog that asks for a client name. A caller sets ClientName before showing it, Load copies that
 * name into the text box, and each edit stores the trimmed text back into _clientName and enables
 * ButtonOk only when the box is not empty. OK closes the dialog only when the stored name is
 * non-empty; otherwise an error message is shown and the dialog stays open. After OK, the caller
 * reads ClientName to get the trimmed name.
 */
namespace FenriVexFileManager.Forms
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    /// <summary>
    /// This class represents the dialog box for combine work.
    /// </summary>
    public class CombineForm : Form
    {
        private string _clientName;  // The client name to base the file name on.

        /// <summary>
        /// Initializes a new instance of the CombineForm class.
        /// </summary>
        public CombineForm()
        {
            InitializeComponent();
            _clientName = string.Empty;
        }

        /// <summary>
        /// Gets or sets the client name.
        /// </summary>
        public string ClientName
        {
            get
            {
                return _clientName;
            }
            set
            {
                // Null is stored as an empty string, so the rest of the form never has to handle
                // null.
                _clientName = value == null ? string.Empty : value;
            }
        }

        /// <summary>
        /// Loads the combine form.
        /// </summary>
        /// <param name="sender">The sending object.</param>
        /// <param name="e">The event arguments.</param>
        private void CombineForm_Load(object sender, EventArgs e)
        {
            // Skipped in the designer so the design surface does not run the copy below.
            if (DesignMode)
            {
                return;
            }
            // Assigning Text raises TextChanged only when it differs from the box's current text;
            // in that case the handler below trims the name and sets ButtonOk's enabled state.
            ClientNameTextBox.Text = _clientName;
        }

        /// <summary>
        /// Fired when the text changes in the proposed client name text box.
        /// </summary>
        /// <param name="sender">The sending object.</param>
        /// <param name="e">The event arguments.</param>
        private void ClientNameTextBox_TextChanged(object sender, EventArgs e)
        {
            // The check runs on the untrimmed text, so "   " enables OK but stores an empty name;
            // ButtonOk_Click then reports an error for it.
            if (!string.IsNullOrEmpty(ClientNameTextBox.Text))
            {
                ButtonOk.Enabled = true;
                _clientName = ClientNameTextBox.Text.Trim();
            }
            else
            {
                ButtonOk.Enabled = false;
                _clientName = string.Empty;
            }
        }

        /// <summary>
        /// Handles the Click event of ButtonOk.
        /// </summary>
        /// <param name="sender">The sending object.</param>
        /// <param name="e">The event arguments.</param>
        private void ButtonOk_Click(object sender, EventArgs e)
        {
            // This catches the whitespace-only case the text handler lets through, for example "
            // " trimmed to "".
            if (!string.IsNullOrEmpty(_clientName))
            {
                DialogResult = DialogResult.OK;
            }
            else
            {
                // No DialogResult is set here, so the modal dialog stays open for another try.
                QfmMessages.DisplayErrorMessage(Properties.MessageResource.ChooseClientName, Properties.MessageResource.ChooseClientNameCaption);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private IContainer components;
        private Label HeadingLabel;
        private Label SubheadingLabel;
        private Panel CentralPanel;
        private Panel LowerPanel;
        private UIComponents.ImageButton ButtonOk;
        private UIComponents.ImageButton ButtonCancel;
        private TextBox ClientNameTextBox;
        private Label label1;
        private Panel panel1;
        private Label label3;
        private Label label2;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CombineForm));
            HeadingLabel = new Label();
            SubheadingLabel = new Label();
            CentralPanel = new Panel();
            ClientNameTextBox = new TextBox();
            label1 = new Label();
            LowerPanel = new Panel();
            ButtonCancel = new UIComponents.ImageButton();
            ButtonOk = new UIComponents.ImageButton();
            panel1 = new Panel();
            label3 = new Label();
            label2 = new Label();
            CentralPanel.SuspendLayout();
            LowerPanel.SuspendLayout();
            SuspendLayout();
            // 
            // HeadingLabel
            // 
            resources.ApplyResources(HeadingLabel, "HeadingLabel");
            HeadingLabel.ForeColor = System.Drawing.Color.FromArgb(54, 94, 191);
            HeadingLabel.Name = "HeadingLabel";
            // 
            // SubheadingLabel
            // 
            resources.ApplyResources(SubheadingLabel, "SubheadingLabel");
            SubheadingLabel.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            SubheadingLabel.Name = "SubheadingLabel";
            // 
            // CentralPanel
            // 
            CentralPanel.Controls.Add(ClientNameTextBox);
            CentralPanel.Controls.Add(label1);
            CentralPanel.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            resources.ApplyResources(CentralPanel, "CentralPanel");
            CentralPanel.Name = "CentralPanel";
            // 
            // ClientNameTextBox
            // 
            resources.ApplyResources(ClientNameTextBox, "ClientNameTextBox");
            ClientNameTextBox.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            ClientNameTextBox.Name = "ClientNameTextBox";
            ClientNameTextBox.TextChanged += new EventHandler(ClientNameTextBox_TextChanged);
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            label1.Name = "label1";
            // 
            // LowerPanel
            // 
            resources.ApplyResources(LowerPanel, "LowerPanel");
            LowerPanel.BackColor = System.Drawing.Color.WhiteSmoke;
            LowerPanel.Controls.Add(ButtonCancel);
            LowerPanel.Controls.Add(ButtonOk);
            LowerPanel.Name = "LowerPanel";
            // 
            // ButtonCancel
            // 
            resources.ApplyResources(ButtonCancel, "ButtonCancel");
            ButtonCancel.BackColor = System.Drawing.Color.Transparent;
            ButtonCancel.BackgroundImage = global::FenriVexFileManager.Properties.Resources.ButtonGray80MedNormal;
            ButtonCancel.ClickedImage = global::FenriVexFileManager.Properties.Resources.ButtonGray80MedClicked;
            ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            ButtonCancel.DisabledImage = global::FenriVexFileManager.Properties.Resources.ButtonGray80MedDisabled;
            ButtonCancel.FlatAppearance.BorderColor = System.Drawing.Color.WhiteSmoke;
            ButtonCancel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.WhiteSmoke;
            ButtonCancel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
            ButtonCancel.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            ButtonCancel.HoverImage = global::FenriVexFileManager.Properties.Resources.ButtonGray80MedHover;
            ButtonCancel.Name = "ButtonCancel";
            ButtonCancel.NormalImage = global::FenriVexFileManager.Properties.Resources.ButtonGray80MedNormal;
            ButtonCancel.UseVisualStyleBackColor = true;
            // 
            // ButtonOk
            // 
            resources.ApplyResources(ButtonOk, "ButtonOk");
            ButtonOk.BackColor = System.Drawing.Color.Transparent;
            ButtonOk.BackgroundImage = global::FenriVexFileManager.Properties.Resources.ButtonBlue80MedNormal;
            ButtonOk.ClickedImage = global::FenriVexFileManager.Properties.Resources.ButtonBlue80MedClicked;
            ButtonOk.DisabledImage = global::FenriVexFileManager.Properties.Resources.ButtonBlue80MedDisabled;
            ButtonOk.FlatAppearance.BorderColor = System.Drawing.Color.WhiteSmoke;
            ButtonOk.FlatAppearance.MouseDownBackColor = System.Drawing.Color.WhiteSmoke;
            ButtonOk.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
            ButtonOk.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            ButtonOk.HoverImage = global::FenriVexFileManager.Properties.Resources.ButtonBlue80MedHover;
            ButtonOk.Name = "ButtonOk";
            ButtonOk.NormalImage = global::FenriVexFileManager.Properties.Resources.ButtonBlue80MedNormal;
            ButtonOk.UseVisualStyleBackColor = true;
            ButtonOk.Click += new EventHandler(ButtonOk_Click);
            // 
            // panel1
            // 
            resources.ApplyResources(panel1, "panel1");
            panel1.BackColor = System.Drawing.Color.FromArgb(229, 229, 229);
            panel1.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            panel1.Name = "panel1";
            // 
            // label3
            // 
            label3.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            label2.Name = "label2";
            // 
            // CombineForm
            // 
            AcceptButton = ButtonOk;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.Color.White;
            CancelButton = ButtonCancel;
            Controls.Add(label2);
            Controls.Add(label3);
            Controls.Add(panel1);
            Controls.Add(LowerPanel);
            Controls.Add(CentralPanel);
            Controls.Add(SubheadingLabel);
            Controls.Add(HeadingLabel);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "CombineForm";
            Load += new EventHandler(CombineForm_Load);
            CentralPanel.ResumeLayout(false);
            CentralPanel.PerformLayout();
            LowerPanel.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
