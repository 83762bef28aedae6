namespace EvvoNex.UI
{
    partial class SupportingDocumentsDialog
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SupportingDocumentsDialog));
            this._createButton = new System.Windows.Forms.Button();
            this._cancelButton = new System.Windows.Forms.Button();
            this._libraryTemplateListBox = new System.Windows.Forms.CheckedListBox();
            this._userTemplateListBox = new System.Windows.Forms.CheckedListBox();
            this._helpButton = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this._howDoILink = new System.Windows.Forms.LinkLabel();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this._userTemplateDirectoryTextBox = new System.Windows.Forms.TextBox();
            this._browseTemplatesButton = new System.Windows.Forms.Button();
            this._browseSaveButton = new System.Windows.Forms.Button();
            this._userSaveDirectoryTextBox = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // _createButton
            // 
            resources.ApplyResources(this._createButton, "_createButton");
            this._createButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._createButton.Name = "_createButton";
            this._createButton.UseVisualStyleBackColor = true;
            this._createButton.Click += new System.EventHandler(this.CreateButton_Click);
            // 
            // _cancelButton
            // 
            resources.ApplyResources(this._cancelButton, "_cancelButton");
            this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.UseVisualStyleBackColor = true;
            // 
            // _libraryTemplateListBox
            // 
            resources.ApplyResources(this._libraryTemplateListBox, "_libraryTemplateListBox");
            this._libraryTemplateListBox.CheckOnClick = true;
            this._libraryTemplateListBox.FormattingEnabled = true;
            this._libraryTemplateListBox.Name = "_libraryTemplateListBox";
            // 
            // _userTemplateListBox
            // 
            resources.ApplyResources(this._userTemplateListBox, "_userTemplateListBox");
            this._userTemplateListBox.CheckOnClick = true;
            this._userTemplateListBox.FormattingEnabled = true;
            this._userTemplateListBox.Name = "_userTemplateListBox";
            // 
            // _helpButton
            // 
            resources.ApplyResources(this._helpButton, "_helpButton");
            this._helpButton.Name = "_helpButton";
            this._helpButton.UseVisualStyleBackColor = true;
            this._helpButton.Click += new System.EventHandler(this.HelpButton_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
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
            // _howDoILink
            // 
            resources.ApplyResources(this._howDoILink, "_howDoILink");
            this._howDoILink.Name = "_howDoILink";
            this._howDoILink.TabStop = true;
            this._howDoILink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.HowDoILink_LinkClicked);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // _userTemplateDirectoryTextBox
            // 
            resources.ApplyResources(this._userTemplateDirectoryTextBox, "_userTemplateDirectoryTextBox");
            this._userTemplateDirectoryTextBox.Name = "_userTemplateDirectoryTextBox";
            this._userTemplateDirectoryTextBox.Leave += new System.EventHandler(this.TemplateLocationTextBox_Leave);
            // 
            // _browseTemplatesButton
            // 
            resources.ApplyResources(this._browseTemplatesButton, "_browseTemplatesButton");
            this._browseTemplatesButton.Name = "_browseTemplatesButton";
            this._browseTemplatesButton.UseVisualStyleBackColor = true;
            this._browseTemplatesButton.Click += new System.EventHandler(this.BrowseTemplatesButton_Click);
            // 
            // _browseSaveButton
            // 
            resources.ApplyResources(this._browseSaveButton, "_browseSaveButton");
            this._browseSaveButton.Name = "_browseSaveButton";
            this._browseSaveButton.UseVisualStyleBackColor = true;
            this._browseSaveButton.Click += new System.EventHandler(this.BrowseSaveButton_Click);
            // 
            // _userSaveDirectoryTextBox
            // 
            resources.ApplyResources(this._userSaveDirectoryTextBox, "_userSaveDirectoryTextBox");
            this._userSaveDirectoryTextBox.Name = "_userSaveDirectoryTextBox";
            this._userSaveDirectoryTextBox.Leave += new System.EventHandler(this.UserSaveDirectoryTextBox_Leave);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // SupportingDocumentsDialog
            // 
            this.AcceptButton = this._createButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._cancelButton;
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label9);
            this.Controls.Add(this._browseSaveButton);
            this.Controls.Add(this._userSaveDirectoryTextBox);
            this.Controls.Add(this.label7);
            this.Controls.Add(this._browseTemplatesButton);
            this.Controls.Add(this._userTemplateDirectoryTextBox);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this._howDoILink);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this._helpButton);
            this.Controls.Add(this._userTemplateListBox);
            this.Controls.Add(this._libraryTemplateListBox);
            this.Controls.Add(this._cancelButton);
            this.Controls.Add(this._createButton);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SupportingDocumentsDialog";
            this.ShowIcon = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button _createButton;
        private System.Windows.Forms.Button _cancelButton;
        private System.Windows.Forms.CheckedListBox _libraryTemplateListBox;
        private System.Windows.Forms.CheckedListBox _userTemplateListBox;
        private System.Windows.Forms.Button _helpButton;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.LinkLabel _howDoILink;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox _userTemplateDirectoryTextBox;
        private System.Windows.Forms.Button _browseTemplatesButton;
        private System.Windows.Forms.Button _browseSaveButton;
        private System.Windows.Forms.TextBox _userSaveDirectoryTextBox;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
    }
}
