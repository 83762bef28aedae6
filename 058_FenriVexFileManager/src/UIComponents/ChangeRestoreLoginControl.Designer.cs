namespace FenriVexFileManager.UIComponents
{
    partial class ChangeRestoreLoginControl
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.CentralPanel = new System.Windows.Forms.Panel();
            this.label8 = new System.Windows.Forms.Label();
            this.UserNameTextBox = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.ComplexLinkLabel = new System.Windows.Forms.LinkLabel();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.AlternateTextBox = new System.Windows.Forms.TextBox();
            this.AlternateCombo = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.CurrentPasswordTextBox = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.ExplainLabel = new System.Windows.Forms.Label();
            this.AnswerTextBox = new System.Windows.Forms.TextBox();
            this.AnswerLabel = new System.Windows.Forms.Label();
            this.ChallengeCombo = new System.Windows.Forms.ComboBox();
            this.ChallengeLabel = new System.Windows.Forms.Label();
            this.CommentLabel = new System.Windows.Forms.Label();
            this.HowHelpLabel = new System.Windows.Forms.LinkLabel();
            this.ResetLabel = new System.Windows.Forms.Label();
            this.ConfirmTextBox = new System.Windows.Forms.TextBox();
            this.ConfirmLabel = new System.Windows.Forms.Label();
            this.PasswordTextBox = new System.Windows.Forms.TextBox();
            this.PasswordLabel = new System.Windows.Forms.Label();
            this.CurrentUserNameTextBox = new System.Windows.Forms.TextBox();
            this.UserLabel = new System.Windows.Forms.Label();
            this.UserErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.PasswordErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.AnswerErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.CentralPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.UserErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PasswordErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AnswerErrorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // CentralPanel
            // 
            this.CentralPanel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.CentralPanel.BackColor = System.Drawing.Color.White;
            this.CentralPanel.Controls.Add(this.label8);
            this.CentralPanel.Controls.Add(this.UserNameTextBox);
            this.CentralPanel.Controls.Add(this.label7);
            this.CentralPanel.Controls.Add(this.label6);
            this.CentralPanel.Controls.Add(this.ComplexLinkLabel);
            this.CentralPanel.Controls.Add(this.label5);
            this.CentralPanel.Controls.Add(this.label4);
            this.CentralPanel.Controls.Add(this.AlternateTextBox);
            this.CentralPanel.Controls.Add(this.AlternateCombo);
            this.CentralPanel.Controls.Add(this.label3);
            this.CentralPanel.Controls.Add(this.label2);
            this.CentralPanel.Controls.Add(this.CurrentPasswordTextBox);
            this.CentralPanel.Controls.Add(this.label1);
            this.CentralPanel.Controls.Add(this.ExplainLabel);
            this.CentralPanel.Controls.Add(this.AnswerTextBox);
            this.CentralPanel.Controls.Add(this.AnswerLabel);
            this.CentralPanel.Controls.Add(this.ChallengeCombo);
            this.CentralPanel.Controls.Add(this.ChallengeLabel);
            this.CentralPanel.Controls.Add(this.CommentLabel);
            this.CentralPanel.Controls.Add(this.HowHelpLabel);
            this.CentralPanel.Controls.Add(this.ResetLabel);
            this.CentralPanel.Controls.Add(this.ConfirmTextBox);
            this.CentralPanel.Controls.Add(this.ConfirmLabel);
            this.CentralPanel.Controls.Add(this.PasswordTextBox);
            this.CentralPanel.Controls.Add(this.PasswordLabel);
            this.CentralPanel.Controls.Add(this.CurrentUserNameTextBox);
            this.CentralPanel.Controls.Add(this.UserLabel);
            this.CentralPanel.Location = new System.Drawing.Point(0, 0);
            this.CentralPanel.Margin = new System.Windows.Forms.Padding(2);
            this.CentralPanel.Name = "CentralPanel";
            this.CentralPanel.Size = new System.Drawing.Size(500, 471);
            this.CentralPanel.TabIndex = 3;
            // 
            // label8
            // 
            this.label8.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.label8.AutoSize = true;
            this.label8.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.label8.Location = new System.Drawing.Point(4, 10);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(318, 13);
            this.label8.TabIndex = 1;
            this.label8.Text = "Enter the Restoration Password Vault Login Credentials";
            // 
            // UserNameTextBox
            // 
            this.UserNameTextBox.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.UserNameTextBox.Location = new System.Drawing.Point(131, 136);
            this.UserNameTextBox.Name = "UserNameTextBox";
            this.UserNameTextBox.Size = new System.Drawing.Size(215, 21);
            this.UserNameTextBox.TabIndex = 8;
            // 
            // label7
            // 
            this.label7.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(4, 139);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(83, 13);
            this.label7.TabIndex = 7;
            this.label7.Text = "New Username:";
            // 
            // label6
            // 
            this.label6.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.label6.Location = new System.Drawing.Point(4, 111);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(174, 13);
            this.label6.TabIndex = 6;
            this.label6.Text = "Specify New Login Credentials";
            // 
            // ComplexLinkLabel
            // 
            this.ComplexLinkLabel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.ComplexLinkLabel.AutoSize = true;
            this.ComplexLinkLabel.LinkColor = System.Drawing.Color.FromArgb(54, 94, 191);
            this.ComplexLinkLabel.Location = new System.Drawing.Point(285, 226);
            this.ComplexLinkLabel.Name = "ComplexLinkLabel";
            this.ComplexLinkLabel.Size = new System.Drawing.Size(138, 13);
            this.ComplexLinkLabel.TabIndex = 28;
            this.ComplexLinkLabel.TabStop = true;
            this.ComplexLinkLabel.Text = "complex password required";
            this.ComplexLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.ComplexLinkLabel_LinkClicked);
            // 
            // label5
            // 
            this.label5.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.label5.Location = new System.Drawing.Point(130, 226);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(152, 13);
            this.label5.TabIndex = 13;
            this.label5.Text = "Passwords are case-sensitive.";
            // 
            // label4
            // 
            this.label4.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.label4.AutoSize = true;
            this.label4.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.label4.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label4.Location = new System.Drawing.Point(128, 448);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(147, 13);
            this.label4.TabIndex = 25;
            this.label4.Text = "Answer is not case-sensitive.";
            // 
            // AlternateTextBox
            // 
            this.AlternateTextBox.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.AlternateTextBox.Location = new System.Drawing.Point(131, 424);
            this.AlternateTextBox.Name = "AlternateTextBox";
            this.AlternateTextBox.Size = new System.Drawing.Size(345, 21);
            this.AlternateTextBox.TabIndex = 24;
            // 
            // AlternateCombo
            // 
            this.AlternateCombo.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.AlternateCombo.FormattingEnabled = true;
            this.AlternateCombo.Location = new System.Drawing.Point(131, 393);
            this.AlternateCombo.Name = "AlternateCombo";
            this.AlternateCombo.Size = new System.Drawing.Size(345, 21);
            this.AlternateCombo.TabIndex = 22;
            this.AlternateCombo.Text = "Select";
            this.AlternateCombo.SelectedIndexChanged += new System.EventHandler(this.AlternateCombo_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(4, 427);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(47, 13);
            this.label3.TabIndex = 23;
            this.label3.Text = "Answer:";
            // 
            // label2
            // 
            this.label2.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(4, 396);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(102, 13);
            this.label2.TabIndex = 21;
            this.label2.Text = "Alternate Question:";
            // 
            // CurrentPasswordTextBox
            // 
            this.CurrentPasswordTextBox.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.CurrentPasswordTextBox.Location = new System.Drawing.Point(131, 67);
            this.CurrentPasswordTextBox.Name = "CurrentPasswordTextBox";
            this.CurrentPasswordTextBox.PasswordChar = '*';
            this.CurrentPasswordTextBox.Size = new System.Drawing.Size(215, 21);
            this.CurrentPasswordTextBox.TabIndex = 5;
            this.CurrentPasswordTextBox.UseSystemPasswordChar = true;
            this.CurrentPasswordTextBox.TextChanged += new System.EventHandler(this.CurrentPasswordTextBox_TextChanged);
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(4, 70);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(57, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "Password:";
            // 
            // ExplainLabel
            // 
            this.ExplainLabel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.ExplainLabel.AutoSize = true;
            this.ExplainLabel.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.ExplainLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.ExplainLabel.Location = new System.Drawing.Point(129, 363);
            this.ExplainLabel.Name = "ExplainLabel";
            this.ExplainLabel.Size = new System.Drawing.Size(147, 13);
            this.ExplainLabel.TabIndex = 20;
            this.ExplainLabel.Text = "Answer is not case-sensitive.";
            // 
            // AnswerTextBox
            // 
            this.AnswerTextBox.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.AnswerTextBox.BackColor = System.Drawing.Color.White;
            this.AnswerTextBox.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.AnswerTextBox.Location = new System.Drawing.Point(131, 339);
            this.AnswerTextBox.Name = "AnswerTextBox";
            this.AnswerTextBox.Size = new System.Drawing.Size(345, 21);
            this.AnswerTextBox.TabIndex = 19;
            this.AnswerTextBox.TextChanged += new System.EventHandler(this.AnswerTextBox_TextChanged);
            // 
            // AnswerLabel
            // 
            this.AnswerLabel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.AnswerLabel.AutoSize = true;
            this.AnswerLabel.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.AnswerLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.AnswerLabel.Location = new System.Drawing.Point(4, 342);
            this.AnswerLabel.Name = "AnswerLabel";
            this.AnswerLabel.Size = new System.Drawing.Size(47, 13);
            this.AnswerLabel.TabIndex = 18;
            this.AnswerLabel.Text = "Answer:";
            // 
            // ChallengeCombo
            // 
            this.ChallengeCombo.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.ChallengeCombo.BackColor = System.Drawing.Color.White;
            this.ChallengeCombo.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.ChallengeCombo.FormattingEnabled = true;
            this.ChallengeCombo.Items.AddRange(new object[] {
            "Name of oldest nephew",
            "Name of oldest niece",
            "City where you went to high school",
            "Name of your high school",
            "Best man's name at your wedding",
            "Maid of honor's name at your wedding",
            "Best friend's last of first name",
            "Name of the first company you worked for",
            "City where your vacation home is located",
            "First boyfriend or girlfriend's name",
            "Name of your first manager",
            "Name of your first pet",
            "Your high school mascot",
            "Favorite restaurant in college",
            "Where you met your spouse",
            "City where your father/mother grew up",
            "City where your father/mother went to high school",
            "Grandfather's nickname",
            "Favorite teacher's name",
            "Name of your junior high school",
            "Street where your best friend in high school lived",
            "First college roommate's name"});
            this.ChallengeCombo.Location = new System.Drawing.Point(131, 308);
            this.ChallengeCombo.Name = "ChallengeCombo";
            this.ChallengeCombo.Size = new System.Drawing.Size(345, 21);
            this.ChallengeCombo.TabIndex = 17;
            this.ChallengeCombo.Text = "Select";
            this.ChallengeCombo.SelectedIndexChanged += new System.EventHandler(this.ChallengeCombo_SelectedIndexChanged);
            // 
            // ChallengeLabel
            // 
            this.ChallengeLabel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.ChallengeLabel.AutoSize = true;
            this.ChallengeLabel.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.ChallengeLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.ChallengeLabel.Location = new System.Drawing.Point(4, 311);
            this.ChallengeLabel.Name = "ChallengeLabel";
            this.ChallengeLabel.Size = new System.Drawing.Size(104, 13);
            this.ChallengeLabel.TabIndex = 16;
            this.ChallengeLabel.Text = "Challenge Question:";
            // 
            // CommentLabel
            // 
            this.CommentLabel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.CommentLabel.AutoSize = true;
            this.CommentLabel.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.CommentLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.CommentLabel.Location = new System.Drawing.Point(4, 281);
            this.CommentLabel.Name = "CommentLabel";
            this.CommentLabel.Size = new System.Drawing.Size(270, 13);
            this.CommentLabel.TabIndex = 15;
            this.CommentLabel.Text = "Select two challenge questions and enter the answers.";
            // 
            // HowHelpLabel
            // 
            this.HowHelpLabel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.HowHelpLabel.AutoSize = true;
            this.HowHelpLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.HowHelpLabel.LinkColor = System.Drawing.Color.FromArgb(54, 94, 191);
            this.HowHelpLabel.Location = new System.Drawing.Point(275, 281);
            this.HowHelpLabel.Name = "HowHelpLabel";
            this.HowHelpLabel.Size = new System.Drawing.Size(204, 13);
            this.HowHelpLabel.TabIndex = 29;
            this.HowHelpLabel.TabStop = true;
            this.HowHelpLabel.Text = "How will this help me reset my password?";
            this.HowHelpLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.HowHelpLabel_LinkClicked);
            // 
            // ResetLabel
            // 
            this.ResetLabel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.ResetLabel.AutoSize = true;
            this.ResetLabel.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.ResetLabel.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.ResetLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.ResetLabel.Location = new System.Drawing.Point(4, 260);
            this.ResetLabel.Name = "ResetLabel";
            this.ResetLabel.Size = new System.Drawing.Size(137, 13);
            this.ResetLabel.TabIndex = 14;
            this.ResetLabel.Text = "Set Up Password Reset";
            // 
            // ConfirmTextBox
            // 
            this.ConfirmTextBox.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.ConfirmTextBox.BackColor = System.Drawing.Color.White;
            this.ConfirmTextBox.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.ConfirmTextBox.Location = new System.Drawing.Point(131, 200);
            this.ConfirmTextBox.Name = "ConfirmTextBox";
            this.ConfirmTextBox.PasswordChar = '*';
            this.ConfirmTextBox.Size = new System.Drawing.Size(215, 21);
            this.ConfirmTextBox.TabIndex = 12;
            this.ConfirmTextBox.UseSystemPasswordChar = true;
            this.ConfirmTextBox.TextChanged += new System.EventHandler(this.ConfirmTextBox_TextChanged);
            // 
            // ConfirmLabel
            // 
            this.ConfirmLabel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.ConfirmLabel.AutoSize = true;
            this.ConfirmLabel.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.ConfirmLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.ConfirmLabel.Location = new System.Drawing.Point(4, 203);
            this.ConfirmLabel.Name = "ConfirmLabel";
            this.ConfirmLabel.Size = new System.Drawing.Size(121, 13);
            this.ConfirmLabel.TabIndex = 11;
            this.ConfirmLabel.Text = "Confirm New Password:";
            // 
            // PasswordTextBox
            // 
            this.PasswordTextBox.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.PasswordTextBox.BackColor = System.Drawing.Color.White;
            this.PasswordTextBox.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.PasswordTextBox.Location = new System.Drawing.Point(131, 168);
            this.PasswordTextBox.Name = "PasswordTextBox";
            this.PasswordTextBox.PasswordChar = '*';
            this.PasswordTextBox.Size = new System.Drawing.Size(215, 21);
            this.PasswordTextBox.TabIndex = 10;
            this.PasswordTextBox.UseSystemPasswordChar = true;
            this.PasswordTextBox.TextChanged += new System.EventHandler(this.PasswordTextBox_TextChanged);
            // 
            // PasswordLabel
            // 
            this.PasswordLabel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.PasswordLabel.AutoSize = true;
            this.PasswordLabel.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.PasswordLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.PasswordLabel.Location = new System.Drawing.Point(4, 171);
            this.PasswordLabel.Name = "PasswordLabel";
            this.PasswordLabel.Size = new System.Drawing.Size(81, 13);
            this.PasswordLabel.TabIndex = 9;
            this.PasswordLabel.Text = "New Password:";
            // 
            // CurrentUserNameTextBox
            // 
            this.CurrentUserNameTextBox.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.CurrentUserNameTextBox.BackColor = System.Drawing.Color.White;
            this.CurrentUserNameTextBox.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.CurrentUserNameTextBox.Location = new System.Drawing.Point(131, 35);
            this.CurrentUserNameTextBox.Name = "CurrentUserNameTextBox";
            this.CurrentUserNameTextBox.Size = new System.Drawing.Size(215, 21);
            this.CurrentUserNameTextBox.TabIndex = 3;
            this.CurrentUserNameTextBox.TextChanged += new System.EventHandler(this.UserNameTextBox_TextChanged);
            // 
            // UserLabel
            // 
            this.UserLabel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.UserLabel.AutoSize = true;
            this.UserLabel.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.UserLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.UserLabel.Location = new System.Drawing.Point(4, 38);
            this.UserLabel.Name = "UserLabel";
            this.UserLabel.Size = new System.Drawing.Size(59, 13);
            this.UserLabel.TabIndex = 2;
            this.UserLabel.Text = "Username:";
            // 
            // UserErrorProvider
            // 
            this.UserErrorProvider.ContainerControl = this;
            // 
            // PasswordErrorProvider
            // 
            this.PasswordErrorProvider.ContainerControl = this;
            // 
            // AnswerErrorProvider
            // 
            this.AnswerErrorProvider.ContainerControl = this;
            // 
            // ChangeRestoreLoginControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.CentralPanel);
            this.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.Name = "ChangeRestoreLoginControl";
            this.Size = new System.Drawing.Size(500, 471);
            this.Load += new System.EventHandler(this.ChangeRestoreLoginControl_Load);
            this.CentralPanel.ResumeLayout(false);
            this.CentralPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.UserErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PasswordErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AnswerErrorProvider)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel CentralPanel;
        private System.Windows.Forms.Label ExplainLabel;
        private System.Windows.Forms.TextBox AnswerTextBox;
        private System.Windows.Forms.Label AnswerLabel;
        private System.Windows.Forms.ComboBox ChallengeCombo;
        private System.Windows.Forms.Label ChallengeLabel;
        private System.Windows.Forms.Label CommentLabel;
        private System.Windows.Forms.LinkLabel HowHelpLabel;
        private System.Windows.Forms.Label ResetLabel;
        private System.Windows.Forms.TextBox ConfirmTextBox;
        private System.Windows.Forms.Label ConfirmLabel;
        private System.Windows.Forms.TextBox PasswordTextBox;
        private System.Windows.Forms.Label PasswordLabel;
        private System.Windows.Forms.TextBox CurrentUserNameTextBox;
        private System.Windows.Forms.Label UserLabel;
        private System.Windows.Forms.ErrorProvider UserErrorProvider;
        private System.Windows.Forms.ErrorProvider PasswordErrorProvider;
        private System.Windows.Forms.ErrorProvider AnswerErrorProvider;
        private System.Windows.Forms.TextBox CurrentPasswordTextBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox AlternateTextBox;
        private System.Windows.Forms.ComboBox AlternateCombo;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.LinkLabel ComplexLinkLabel;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox UserNameTextBox;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
    }
}
