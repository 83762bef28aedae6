/*
 * Dialog that asks for one client name: each edit to the text box enables OK only while it holds
 * text, and the caller reads the trimmed name from Client after OK or Enter closes it with
 * DialogResult.OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FenriVexFileManager.Properties;
using FenriVexFileManager.UIComponents;

namespace FenriVexFileManager.Forms
{
    public class AddClientsForm : Form
    {
        private IContainer components;
        private Label HeadingLabel;
        private Label SubheadingLabel;
        private Panel CentralPanel;
        private Panel LowerPanel;
        private ImageButton ButtonCancel;
        private ImageButton ButtonOK;
        private Label label1;
        private TextBox ClientNameTextBox;
        private Label label2;
        private Panel panel1;

        /// <summary>
        /// Whitespace-only input still enables OK but returns an empty string here; for example "
        /// " trims to "".
        /// </summary>
        public string Client { get { return string.IsNullOrEmpty(ClientNameTextBox.Text) ? string.Empty : ClientNameTextBox.Text.Trim(); } }

        public AddClientsForm()
        {
            // Creates the text box that Client reads, so it must run first.
            InitializeComponent();
        }

        private void ClientNameTextBox_TextChanged(object sender, EventArgs e)
        {
            ButtonOK.Enabled = !string.IsNullOrEmpty(ClientNameTextBox.Text);
        }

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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AddClientsForm));
            Color textColor = Color.FromArgb(51, 51, 51);

            this.HeadingLabel = new Label();
            this.SubheadingLabel = new Label();
            this.CentralPanel = new Panel();
            this.ClientNameTextBox = new TextBox();
            this.label1 = new Label();
            this.LowerPanel = new Panel();
            this.ButtonOK = new ImageButton();
            this.ButtonCancel = new ImageButton();
            this.label2 = new Label();
            this.panel1 = new Panel();
            this.CentralPanel.SuspendLayout();
            this.LowerPanel.SuspendLayout();
            this.SuspendLayout();

            // HeadingLabel
            resources.ApplyResources(this.HeadingLabel, "HeadingLabel");
            this.HeadingLabel.ForeColor = Color.FromArgb(54, 94, 191);
            this.HeadingLabel.Name = "HeadingLabel";

            // SubheadingLabel
            resources.ApplyResources(this.SubheadingLabel, "SubheadingLabel");
            this.SubheadingLabel.ForeColor = textColor;
            this.SubheadingLabel.Name = "SubheadingLabel";

            // CentralPanel
            resources.ApplyResources(this.CentralPanel, "CentralPanel");
            this.CentralPanel.Controls.Add(this.ClientNameTextBox);
            this.CentralPanel.Controls.Add(this.label1);
            this.CentralPanel.Name = "CentralPanel";

            // ClientNameTextBox
            resources.ApplyResources(this.ClientNameTextBox, "ClientNameTextBox");
            this.ClientNameTextBox.ForeColor = textColor;
            this.ClientNameTextBox.Name = "ClientNameTextBox";
            this.ClientNameTextBox.TextChanged += new EventHandler(this.ClientNameTextBox_TextChanged);

            // label1
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = textColor;
            this.label1.Name = "label1";

            // LowerPanel
            resources.ApplyResources(this.LowerPanel, "LowerPanel");
            this.LowerPanel.BackColor = Color.WhiteSmoke;
            this.LowerPanel.Controls.Add(this.ButtonOK);
            this.LowerPanel.Controls.Add(this.ButtonCancel);
            this.LowerPanel.Name = "LowerPanel";

            // ButtonOK
            resources.ApplyResources(this.ButtonOK, "ButtonOK");
            this.ButtonOK.BackColor = Color.Transparent;
            this.ButtonOK.BackgroundImage = Resources.ButtonBlue80MedNormal;
            this.ButtonOK.ClickedImage = Resources.ButtonBlue80MedClicked;
            this.ButtonOK.DialogResult = DialogResult.OK;
            this.ButtonOK.DisabledImage = Resources.ButtonBlue80MedDisabled;
            this.ButtonOK.FlatAppearance.BorderColor = Color.WhiteSmoke;
            this.ButtonOK.ForeColor = textColor;
            this.ButtonOK.HoverImage = Resources.ButtonBlue80MedHover;
            this.ButtonOK.Name = "ButtonOK";
            this.ButtonOK.NormalImage = Resources.ButtonBlue80MedNormal;
            this.ButtonOK.UseVisualStyleBackColor = true;

            // ButtonCancel
            resources.ApplyResources(this.ButtonCancel, "ButtonCancel");
            this.ButtonCancel.BackColor = Color.Transparent;
            this.ButtonCancel.BackgroundImage = Resources.ButtonGray80MedNormal;
            this.ButtonCancel.ClickedImage = Resources.ButtonGray80MedClicked;
            this.ButtonCancel.DialogResult = DialogResult.Cancel;
            this.ButtonCancel.DisabledImage = Resources.ButtonGray80MedDisabled;
            this.ButtonCancel.FlatAppearance.BorderColor = Color.WhiteSmoke;
            this.ButtonCancel.ForeColor = textColor;
            this.ButtonCancel.HoverImage = Resources.ButtonGray80MedHover;
            this.ButtonCancel.Name = "ButtonCancel";
            this.ButtonCancel.NormalImage = Resources.ButtonGray80MedNormal;
            this.ButtonCancel.UseVisualStyleBackColor = true;

            // label2
            resources.ApplyResources(this.label2, "label2");
            this.label2.ForeColor = textColor;
            this.label2.Name = "label2";

            // panel1
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = Color.FromArgb(229, 229, 229);
            this.panel1.ForeColor = textColor;
            this.panel1.Name = "panel1";

            // AddClientsForm
            this.AcceptButton = this.ButtonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.CancelButton = this.ButtonCancel;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.LowerPanel);
            this.Controls.Add(this.CentralPanel);
            this.Controls.Add(this.SubheadingLabel);
            this.Controls.Add(this.HeadingLabel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddClientsForm";
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.CentralPanel.ResumeLayout(false);
            this.CentralPanel.PerformLayout();
            this.LowerPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
