/*
 * Edits the folder list of one client through an embedded EditClientControl, passing Client and
 * Folders straight through to it. Folders is converted between a Collection<string> and the
 * control's binding list. On load the heading shows the client name, and OK is enabled whenever
 * the control raises FolderListChanged. Accepting with a null or empty folder list first asks for
 * confirmation.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using FenriVexFileManager.Properties;
using FenriVexFileManager.UIComponents;

namespace FenriVexFileManager.Forms
{
    public class EditClientsForm : Form
    {
        private const string hyphen = "-";

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label HeadingLabel;
        private System.Windows.Forms.Label SubheadingLabel;
        private System.Windows.Forms.Panel CentralPanel;
        private System.Windows.Forms.Panel LowerPanel;
        private FenriVexFileManager.UIComponents.ImageButton ButtonCancel;
        private FenriVexFileManager.UIComponents.ImageButton ButtonOK;
        private FenriVexFileManager.UIComponents.EditClientControl ClientControl;
        private System.Windows.Forms.Panel panel2;

        #region Properties

        public string Client
        {
            get
            {
                return ClientControl.Client;
            }
            set
            {
                ClientControl.Client = value;
            }
        }

        public Collection<string> Folders
        {
            get
            {
                return ClientControl.Folders.ToStringCollection();
            }
            set
            {
                ClientControl.Folders = QfmController.ControllerInterface.StringItemBindingList.FromStringCollection(value);
            }
        }

        #endregion

        public EditClientsForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// DesignMode is checked so the designer does not run this setup. The FolderListChanged
        /// handler is attached only here, so list changes raised before Load do not enable OK.
        /// </summary>
        private void EditClientsForm_Load(object sender, EventArgs e)
        {
            if (DesignMode)
            {
                return;
            }

            // The client name may contain ampersands which must be escaped.
            string clientName = (Client != null ? Client : string.Empty);
            // Escaping stops the Label from treating an ampersand as a mnemonic prefix, so the
            // name shows as typed; a null Client gives an empty heading.
            clientName = QfmMessages.EscapeAmpersand(clientName);
            HeadingLabel.Text = clientName;
            
            ClientControl.FolderListChanged += this.ClientControl_FolderListChanged;
        }

        private void ClientControl_FolderListChanged(object sender, EventArgs e)
        {
            ButtonOK.Enabled = true;
        }

        private void ButtonOK_Click(object sender, EventArgs e)
        {
            // Each read of Folders converts the control's list again. The warning defaults to its
            // second button, No, so pressing Enter keeps the dialog open.
            if (Folders == null || Folders.Count == 0)
            {
                // Show confirmation dialog if no folders.
                DialogResult buttonClicked = QfmMessages.DisplayWarningMessage(MessageResource.ClientFoldersMissing, MessageResource.ClientFoldersMissingCaption, MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2);
                if (buttonClicked == DialogResult.No)
                {
                    // Do not accept the form.
                    return;
                }
            }
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// InitializeComponent here never assigns components, so it stays null and the check skips
        /// disposing it.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditClientsForm));
            this.HeadingLabel = new System.Windows.Forms.Label();
            this.SubheadingLabel = new System.Windows.Forms.Label();
            this.CentralPanel = new System.Windows.Forms.Panel();
            this.ClientControl = new FenriVexFileManager.UIComponents.EditClientControl();
            this.LowerPanel = new System.Windows.Forms.Panel();
            this.ButtonOK = new FenriVexFileManager.UIComponents.ImageButton();
            this.ButtonCancel = new FenriVexFileManager.UIComponents.ImageButton();
            this.panel2 = new System.Windows.Forms.Panel();
            this.CentralPanel.SuspendLayout();
            this.LowerPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // HeadingLabel
            // 
            resources.ApplyResources(this.HeadingLabel, "HeadingLabel");
            this.HeadingLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(54)))), ((int)(((byte)(94)))), ((int)(((byte)(191)))));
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
            this.CentralPanel.Controls.Add(this.ClientControl);
            this.CentralPanel.Name = "CentralPanel";
            // 
            // ClientControl
            // 
            this.ClientControl.BackColor = System.Drawing.Color.White;
            this.ClientControl.Client = null;
            resources.ApplyResources(this.ClientControl, "ClientControl");
            this.ClientControl.Name = "ClientControl";
            // 
            // LowerPanel
            // 
            resources.ApplyResources(this.LowerPanel, "LowerPanel");
            this.LowerPanel.BackColor = System.Drawing.Color.WhiteSmoke;
            this.LowerPanel.Controls.Add(this.ButtonOK);
            this.LowerPanel.Controls.Add(this.ButtonCancel);
            this.LowerPanel.Name = "LowerPanel";
            // 
            // ButtonOK
            // 
            resources.ApplyResources(this.ButtonOK, "ButtonOK");
            this.ButtonOK.BackColor = System.Drawing.Color.Transparent;
            this.ButtonOK.BackgroundImage = global::FenriVexFileManager.Properties.Resources.ButtonBlue80MedNormal;
            this.ButtonOK.ClickedImage = global::FenriVexFileManager.Properties.Resources.ButtonBlue80MedClicked;
            this.ButtonOK.DisabledImage = global::FenriVexFileManager.Properties.Resources.ButtonBlue80MedDisabled;
            this.ButtonOK.FlatAppearance.BorderColor = System.Drawing.Color.WhiteSmoke;
            this.ButtonOK.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.ButtonOK.HoverImage = global::FenriVexFileManager.Properties.Resources.ButtonBlue80MedHover;
            this.ButtonOK.Name = "ButtonOK";
            this.ButtonOK.NormalImage = global::FenriVexFileManager.Properties.Resources.ButtonBlue80MedNormal;
            this.ButtonOK.UseVisualStyleBackColor = false;
            this.ButtonOK.Click += new System.EventHandler(this.ButtonOK_Click);
            // 
            // ButtonCancel
            // 
            resources.ApplyResources(this.ButtonCancel, "ButtonCancel");
            this.ButtonCancel.BackColor = System.Drawing.Color.Transparent;
            this.ButtonCancel.ClickedImage = ((System.Drawing.Image)(resources.GetObject("ButtonCancel.ClickedImage")));
            this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ButtonCancel.DisabledImage = ((System.Drawing.Image)(resources.GetObject("ButtonCancel.DisabledImage")));
            this.ButtonCancel.FlatAppearance.BorderColor = System.Drawing.Color.WhiteSmoke;
            this.ButtonCancel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.ButtonCancel.HoverImage = ((System.Drawing.Image)(resources.GetObject("ButtonCancel.HoverImage")));
            this.ButtonCancel.Name = "ButtonCancel";
            this.ButtonCancel.NormalImage = ((System.Drawing.Image)(resources.GetObject("ButtonCancel.NormalImage")));
            this.ButtonCancel.UseVisualStyleBackColor = true;
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(229)))));
            this.panel2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.panel2.Name = "panel2";
            // 
            // EditClientsForm
            // 
            this.AcceptButton = this.ButtonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.ButtonCancel;
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.LowerPanel);
            this.Controls.Add(this.CentralPanel);
            this.Controls.Add(this.SubheadingLabel);
            this.Controls.Add(this.HeadingLabel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EditClientsForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(this.EditClientsForm_Load);
            this.CentralPanel.ResumeLayout(false);
            this.LowerPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
