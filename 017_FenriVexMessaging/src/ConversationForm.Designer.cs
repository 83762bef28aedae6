namespace FenriVexMessaging
{
    partial class ConversationForm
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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.SendBtn = new System.Windows.Forms.Button();
            this.MessageTextBox = new System.Windows.Forms.TextBox();
            this.timerLogOutCompany = new System.Windows.Forms.Timer(this.components);
            this.ConversationTextBox = new System.Windows.Forms.RichTextBox();
            this.tblLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.panelSaveWorkMsg = new System.Windows.Forms.Panel();
            this.rtxtAdminMessage = new System.Windows.Forms.RichTextBox();
            this.panelTimerMsg = new System.Windows.Forms.Panel();
            this.lblTimer = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.panelEstimateMsg = new System.Windows.Forms.Panel();
            this.rtxtBoxCustomMsg = new System.Windows.Forms.RichTextBox();
            this.tblLayoutPanel.SuspendLayout();
            this.panelSaveWorkMsg.SuspendLayout();
            this.panelTimerMsg.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panelEstimateMsg.SuspendLayout();
            this.SuspendLayout();
            // 
            // SendBtn
            // 
            this.SendBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.SendBtn.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(243)))), ((int)(((byte)(243)))), ((int)(((byte)(238)))));
            this.SendBtn.Enabled = false;
            this.SendBtn.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SendBtn.Location = new System.Drawing.Point(272, 353);
            this.SendBtn.Name = "SendBtn";
            this.SendBtn.Size = new System.Drawing.Size(75, 44);
            this.SendBtn.TabIndex = 2;
            this.SendBtn.Text = "Send";
            this.SendBtn.UseVisualStyleBackColor = false;
            this.SendBtn.Click += new System.EventHandler(this.SendBtn_Click);
            // 
            // MessageTextBox
            // 
            this.MessageTextBox.AllowDrop = true;
            this.MessageTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.MessageTextBox.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MessageTextBox.Location = new System.Drawing.Point(7, 353);
            this.MessageTextBox.MaxLength = 2048;
            this.MessageTextBox.Multiline = true;
            this.MessageTextBox.Name = "MessageTextBox";
            this.MessageTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.MessageTextBox.Size = new System.Drawing.Size(259, 44);
            this.MessageTextBox.TabIndex = 1;
            this.MessageTextBox.TextChanged += new System.EventHandler(this.MessageTextBox_TextChanged);
            // 
            // timerLogOutCompany
            // 
            this.timerLogOutCompany.Interval = 1000;
            this.timerLogOutCompany.Tick += new System.EventHandler(this.timerLogOutCompany_Tick);
            // 
            // ConversationTextBox
            // 
            this.ConversationTextBox.BackColor = System.Drawing.SystemColors.Window;
            this.ConversationTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ConversationTextBox.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ConversationTextBox.Location = new System.Drawing.Point(3, 132);
            this.ConversationTextBox.Name = "ConversationTextBox";
            this.ConversationTextBox.ReadOnly = true;
            this.ConversationTextBox.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.ForcedVertical;
            this.ConversationTextBox.Size = new System.Drawing.Size(330, 197);
            this.ConversationTextBox.TabIndex = 7;
            this.ConversationTextBox.TabStop = false;
            this.ConversationTextBox.Text = "";
            this.ConversationTextBox.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.ConversationTextBox_LinkClicked);
            // 
            // tblLayoutPanel
            // 
            this.tblLayoutPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tblLayoutPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(238)))), ((int)(((byte)(238)))));
            this.tblLayoutPanel.ColumnCount = 1;
            this.tblLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblLayoutPanel.Controls.Add(this.panelSaveWorkMsg, 0, 0);
            this.tblLayoutPanel.Controls.Add(this.panelTimerMsg, 0, 1);
            this.tblLayoutPanel.Controls.Add(this.panelEstimateMsg, 0, 2);
            this.tblLayoutPanel.Controls.Add(this.ConversationTextBox, 0, 3);
            this.tblLayoutPanel.Location = new System.Drawing.Point(7, 12);
            this.tblLayoutPanel.Name = "tblLayoutPanel";
            this.tblLayoutPanel.RowCount = 4;
            this.tblLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 12.65060F));
            this.tblLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 13.55422F));
            this.tblLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 13.55422F));
            this.tblLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 60.84337F));
            this.tblLayoutPanel.Size = new System.Drawing.Size(336, 332);
            this.tblLayoutPanel.TabIndex = 3;
            // 
            // panelSaveWorkMsg
            // 
            this.panelSaveWorkMsg.Controls.Add(this.rtxtAdminMessage);
            this.panelSaveWorkMsg.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelSaveWorkMsg.Location = new System.Drawing.Point(3, 3);
            this.panelSaveWorkMsg.Name = "panelSaveWorkMsg";
            this.panelSaveWorkMsg.Size = new System.Drawing.Size(330, 35);
            this.panelSaveWorkMsg.TabIndex = 8;
            // 
            // rtxtAdminMessage
            // 
            this.rtxtAdminMessage.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(238)))), ((int)(((byte)(238)))));
            this.rtxtAdminMessage.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.rtxtAdminMessage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtxtAdminMessage.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rtxtAdminMessage.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(2)))), ((int)(((byte)(27)))));
            this.rtxtAdminMessage.Location = new System.Drawing.Point(0, 0);
            this.rtxtAdminMessage.Name = "rtxtAdminMessage";
            this.rtxtAdminMessage.ReadOnly = true;
            this.rtxtAdminMessage.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.None;
            this.rtxtAdminMessage.Size = new System.Drawing.Size(330, 35);
            this.rtxtAdminMessage.TabIndex = 0;
            this.rtxtAdminMessage.TabStop = false;
            this.rtxtAdminMessage.Text = "[{0}] Save your work! [{1}] will switch to single-user and can log you out when t" +
    "he time is up.";
            // 
            // panelTimerMsg
            // 
            this.panelTimerMsg.Controls.Add(this.lblTimer);
            this.panelTimerMsg.Controls.Add(this.pictureBox1);
            this.panelTimerMsg.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelTimerMsg.Location = new System.Drawing.Point(3, 44);
            this.panelTimerMsg.Name = "panelTimerMsg";
            this.panelTimerMsg.Size = new System.Drawing.Size(330, 38);
            this.panelTimerMsg.TabIndex = 9;
            // 
            // lblTimer
            // 
            this.lblTimer.AutoSize = true;
            this.lblTimer.Font = new System.Drawing.Font("Arial", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTimer.Location = new System.Drawing.Point(42, 5);
            this.lblTimer.Name = "lblTimer";
            this.lblTimer.Size = new System.Drawing.Size(85, 32);
            this.lblTimer.TabIndex = 1;
            this.lblTimer.Text = "00:00";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBox1.Image = global::FenriVexMessaging.Properties.Resources.QBIM_Timer;
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(330, 38);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // panelEstimateMsg
            // 
            this.panelEstimateMsg.Controls.Add(this.rtxtBoxCustomMsg);
            this.panelEstimateMsg.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelEstimateMsg.Location = new System.Drawing.Point(3, 88);
            this.panelEstimateMsg.Name = "panelEstimateMsg";
            this.panelEstimateMsg.Size = new System.Drawing.Size(330, 38);
            this.panelEstimateMsg.TabIndex = 10;
            // 
            // rtxtBoxCustomMsg
            // 
            this.rtxtBoxCustomMsg.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(238)))), ((int)(((byte)(238)))));
            this.rtxtBoxCustomMsg.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.rtxtBoxCustomMsg.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtxtBoxCustomMsg.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rtxtBoxCustomMsg.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.rtxtBoxCustomMsg.Location = new System.Drawing.Point(0, 0);
            this.rtxtBoxCustomMsg.Name = "rtxtBoxCustomMsg";
            this.rtxtBoxCustomMsg.ReadOnly = true;
            this.rtxtBoxCustomMsg.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.None;
            this.rtxtBoxCustomMsg.Size = new System.Drawing.Size(330, 38);
            this.rtxtBoxCustomMsg.TabIndex = 0;
            this.rtxtBoxCustomMsg.TabStop = false;
            this.rtxtBoxCustomMsg.Text = "[{0}] thinks it\'ll take {1} minutes to switch back to multi-user.";
            // 
            // ConversationForm
            // 
            this.AcceptButton = this.SendBtn;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(231)))), ((int)(((byte)(235)))));
            this.ClientSize = new System.Drawing.Size(355, 404);
            this.Controls.Add(this.tblLayoutPanel);
            this.Controls.Add(this.MessageTextBox);
            this.Controls.Add(this.SendBtn);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = global::FenriVexMessaging.Properties.Resources.ChatBubbles_32x32_icon;
            this.KeyPreview = true;
            this.MinimumSize = new System.Drawing.Size(200, 200);
            this.Name = "ConversationForm";
            this.Activated += new System.EventHandler(this.ConversationForm_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ConversationForm_FormClosing);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ConversationForm_KeyPress);
            this.tblLayoutPanel.ResumeLayout(false);
            this.panelSaveWorkMsg.ResumeLayout(false);
            this.panelTimerMsg.ResumeLayout(false);
            this.panelTimerMsg.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panelEstimateMsg.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button SendBtn;
        private System.Windows.Forms.TextBox MessageTextBox;
        private System.Windows.Forms.Timer timerLogOutCompany;
        private System.Windows.Forms.RichTextBox ConversationTextBox;
        private System.Windows.Forms.TableLayoutPanel tblLayoutPanel;
        private System.Windows.Forms.Panel panelSaveWorkMsg;
        private System.Windows.Forms.RichTextBox rtxtAdminMessage;
        private System.Windows.Forms.Panel panelTimerMsg;
        private System.Windows.Forms.Label lblTimer;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Panel panelEstimateMsg;
        private System.Windows.Forms.RichTextBox rtxtBoxCustomMsg;
    }
}
