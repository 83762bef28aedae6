namespace FenriVexFileManager.Forms
{
    partial class UserLicenseValidationForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserLicenseValidationForm));
            this.HeadingLabel = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.LicenseTextBox = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.FirstNameTextBox = new System.Windows.Forms.TextBox();
            this.LastNameTextBox = new System.Windows.Forms.TextBox();
            this.EmailTextBox = new System.Windows.Forms.TextBox();
            this.ConfirmEmailTextBox = new System.Windows.Forms.TextBox();
            this.ZipCodeTextBox = new System.Windows.Forms.TextBox();
            this.PhoneTextBox3 = new System.Windows.Forms.TextBox();
            this.PhoneTextBox2 = new System.Windows.Forms.TextBox();
            this.PhoneTextBox1 = new System.Windows.Forms.TextBox();
            this.LowerPanel = new System.Windows.Forms.Panel();
            this.ButtonCancel = new FenriVexFileManager.UIComponents.ImageButton();
            this.ButtonOk = new FenriVexFileManager.UIComponents.ImageButton();
            this.UserAccountValidationErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.LowerPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.UserAccountValidationErrorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // HeadingLabel
            // 
            resources.ApplyResources(this.HeadingLabel, "HeadingLabel");
            this.HeadingLabel.ForeColor = System.Drawing.Color.FromArgb(54, 94, 191);
            this.HeadingLabel.Name = "HeadingLabel";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // LicenseTextBox
            // 
            this.LicenseTextBox.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            resources.ApplyResources(this.LicenseTextBox, "LicenseTextBox");
            this.LicenseTextBox.Name = "LicenseTextBox";
            this.LicenseTextBox.TextChanged += new System.EventHandler(this.LicenseTextBox_TextChanged);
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
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // FirstNameTextBox
            // 
            this.FirstNameTextBox.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            resources.ApplyResources(this.FirstNameTextBox, "FirstNameTextBox");
            this.FirstNameTextBox.Name = "FirstNameTextBox";
            this.FirstNameTextBox.TextChanged += new System.EventHandler(this.FirstNameTextBox_TextChanged);
            // 
            // LastNameTextBox
            // 
            this.LastNameTextBox.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            resources.ApplyResources(this.LastNameTextBox, "LastNameTextBox");
            this.LastNameTextBox.Name = "LastNameTextBox";
            this.LastNameTextBox.TextChanged += new System.EventHandler(this.LastNameTextBox_TextChanged);
            // 
            // EmailTextBox
            // 
            this.EmailTextBox.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            resources.ApplyResources(this.EmailTextBox, "EmailTextBox");
            this.EmailTextBox.Name = "EmailTextBox";
            this.EmailTextBox.TextChanged += new System.EventHandler(this.EmailTextBox_TextChanged);
            // 
            // ConfirmEmailTextBox
            // 
            this.ConfirmEmailTextBox.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            resources.ApplyResources(this.ConfirmEmailTextBox, "ConfirmEmailTextBox");
            this.ConfirmEmailTextBox.Name = "ConfirmEmailTextBox";
            this.ConfirmEmailTextBox.TextChanged += new System.EventHandler(this.ConfirmEmailTextBox_TextChanged);
            // 
            // ZipCodeTextBox
            // 
            this.ZipCodeTextBox.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            resources.ApplyResources(this.ZipCodeTextBox, "ZipCodeTextBox");
            this.ZipCodeTextBox.Name = "ZipCodeTextBox";
            this.ZipCodeTextBox.TextChanged += new System.EventHandler(this.ZipCodeTextBox_TextChanged);
            // 
            // PhoneTextBox3
            // 
            this.PhoneTextBox3.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            resources.ApplyResources(this.PhoneTextBox3, "PhoneTextBox3");
            this.PhoneTextBox3.Name = "PhoneTextBox3";
            this.PhoneTextBox3.TextChanged += new System.EventHandler(this.PhoneTextBox3_TextChanged);
            // 
            // PhoneTextBox2
            // 
            this.PhoneTextBox2.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            resources.ApplyResources(this.PhoneTextBox2, "PhoneTextBox2");
            this.PhoneTextBox2.Name = "PhoneTextBox2";
            this.PhoneTextBox2.TextChanged += new System.EventHandler(this.PhoneTextBox2_TextChanged);
            // 
            // PhoneTextBox1
            // 
            this.PhoneTextBox1.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            resources.ApplyResources(this.PhoneTextBox1, "PhoneTextBox1");
            this.PhoneTextBox1.Name = "PhoneTextBox1";
            this.PhoneTextBox1.TextChanged += new System.EventHandler(this.PhoneTextBox1_TextChanged);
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
            this.ButtonCancel.Click += new System.EventHandler(this.ButtonCancel_Click);
            // 
            // ButtonOk
            // 
            resources.ApplyResources(this.ButtonOk, "ButtonOk");
            this.ButtonOk.BackColor = System.Drawing.Color.Transparent;
            this.ButtonOk.BackgroundImage = global::FenriVexFileManager.Properties.Resources.ButtonBlue80MedNormal;
            this.ButtonOk.ClickedImage = global::FenriVexFileManager.Properties.Resources.ButtonGray80MedClicked;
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
            // UserAccountValidationErrorProvider
            // 
            this.UserAccountValidationErrorProvider.ContainerControl = this;
            // 
            // UserLicenseValidationForm
            // 
            this.AcceptButton = this.ButtonOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.ButtonCancel;
            this.Controls.Add(this.LowerPanel);
            this.Controls.Add(this.PhoneTextBox1);
            this.Controls.Add(this.PhoneTextBox2);
            this.Controls.Add(this.PhoneTextBox3);
            this.Controls.Add(this.ZipCodeTextBox);
            this.Controls.Add(this.ConfirmEmailTextBox);
            this.Controls.Add(this.EmailTextBox);
            this.Controls.Add(this.LastNameTextBox);
            this.Controls.Add(this.FirstNameTextBox);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.LicenseTextBox);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.HeadingLabel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UserLicenseValidationForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.LowerPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.UserAccountValidationErrorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label HeadingLabel;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox LicenseTextBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox FirstNameTextBox;
        private System.Windows.Forms.TextBox LastNameTextBox;
        private System.Windows.Forms.TextBox EmailTextBox;
        private System.Windows.Forms.TextBox ConfirmEmailTextBox;
        private System.Windows.Forms.TextBox ZipCodeTextBox;
        private System.Windows.Forms.TextBox PhoneTextBox3;
        private System.Windows.Forms.TextBox PhoneTextBox2;
        private System.Windows.Forms.TextBox PhoneTextBox1;
        private System.Windows.Forms.Panel LowerPanel;
        private FenriVexFileManager.UIComponents.ImageButton ButtonOk;
        private FenriVexFileManager.UIComponents.ImageButton ButtonCancel;
        private System.Windows.Forms.ErrorProvider UserAccountValidationErrorProvider;
    }
}
