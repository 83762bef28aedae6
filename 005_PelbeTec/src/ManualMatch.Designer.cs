namespace PelbeTec
{
    partial class ManualMatch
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
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.ManualMatchHeaderLabel = new System.Windows.Forms.Label();
            this.DateLabel = new System.Windows.Forms.Label();
            this.PayeeLabel = new System.Windows.Forms.Label();
            this.Deposit = new System.Windows.Forms.Label();
            this.Paymentabel = new System.Windows.Forms.Label();
            this.IntroTextLabel = new System.Windows.Forms.Label();
            this.m_RadioButtonLast30Days = new System.Windows.Forms.RadioButton();
            this.m_RadioButtonAll = new System.Windows.Forms.RadioButton();
            this.m_TextBoxDescription = new System.Windows.Forms.Label();
            this.m_Number = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.m_ErrorLabel = new System.Windows.Forms.Label();
            this.m_DateTimePicker = new System.Windows.Forms.Label();
            this.m_NumberTextBox = new System.Windows.Forms.Label();
            this.m_TextBoxDepositAmount = new System.Windows.Forms.Label();
            this.m_TextBoxPaymentAmount = new System.Windows.Forms.Label();
            this.toolTip2 = new System.Windows.Forms.ToolTip(this.components);
            this.m_DataGridView = new DataGridViewQBEntry();
            ((System.ComponentModel.ISupportInitialize)(this.m_DataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // ManualMatchHeaderLabel
            // 
            this.ManualMatchHeaderLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ManualMatchHeaderLabel.BackColor = System.Drawing.Color.FromArgb(233, 242, 243);
            this.ManualMatchHeaderLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ManualMatchHeaderLabel.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ManualMatchHeaderLabel.Location = new System.Drawing.Point(14, 129);
            this.ManualMatchHeaderLabel.Name = "ManualMatchHeaderLabel";
            this.ManualMatchHeaderLabel.Size = new System.Drawing.Size(515, 29);
            this.ManualMatchHeaderLabel.TabIndex = 1;
            // 
            // DateLabel
            // 
            this.DateLabel.BackColor = System.Drawing.Color.FromArgb(233, 242, 243);
            this.DateLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.DateLabel.Location = new System.Drawing.Point(22, 63);
            this.DateLabel.Name = "DateLabel";
            this.DateLabel.Size = new System.Drawing.Size(89, 18);
            this.DateLabel.TabIndex = 7;
            this.DateLabel.Text = "Date";
            // 
            // PayeeLabel
            // 
            this.PayeeLabel.BackColor = System.Drawing.Color.FromArgb(233, 242, 243);
            this.PayeeLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.PayeeLabel.Location = new System.Drawing.Point(183, 63);
            this.PayeeLabel.Name = "PayeeLabel";
            this.PayeeLabel.Size = new System.Drawing.Size(172, 18);
            this.PayeeLabel.TabIndex = 8;
            this.PayeeLabel.Text = "Description";
            // 
            // Deposit
            // 
            this.Deposit.BackColor = System.Drawing.Color.FromArgb(233, 242, 243);
            this.Deposit.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Deposit.Location = new System.Drawing.Point(441, 63);
            this.Deposit.Name = "Deposit";
            this.Deposit.Size = new System.Drawing.Size(90, 18);
            this.Deposit.TabIndex = 9;
            this.Deposit.Text = "Deposit";
            // 
            // Paymentabel
            // 
            this.Paymentabel.BackColor = System.Drawing.Color.FromArgb(233, 242, 243);
            this.Paymentabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Paymentabel.Location = new System.Drawing.Point(358, 63);
            this.Paymentabel.Name = "Paymentabel";
            this.Paymentabel.Size = new System.Drawing.Size(82, 18);
            this.Paymentabel.TabIndex = 10;
            this.Paymentabel.Text = "Payment";
            // 
            // IntroTextLabel
            // 
            this.IntroTextLabel.Location = new System.Drawing.Point(26, 28);
            this.IntroTextLabel.Name = "IntroTextLabel";
            this.IntroTextLabel.Size = new System.Drawing.Size(528, 20);
            this.IntroTextLabel.TabIndex = 11;
            this.IntroTextLabel.Text = "Select the FenriVex transaction that matches this downloaded transaction. ";
            // 
            // m_RadioButtonLast30Days
            // 
            this.m_RadioButtonLast30Days.AutoSize = true;
            this.m_RadioButtonLast30Days.BackColor = System.Drawing.Color.FromArgb(233, 242, 243);
            this.m_RadioButtonLast30Days.Location = new System.Drawing.Point(321, 135);
            this.m_RadioButtonLast30Days.Name = "m_RadioButtonLast30Days";
            this.m_RadioButtonLast30Days.Size = new System.Drawing.Size(85, 17);
            this.m_RadioButtonLast30Days.TabIndex = 14;
            this.m_RadioButtonLast30Days.Text = "Last 30 days";
            this.m_RadioButtonLast30Days.UseVisualStyleBackColor = false;
            this.m_RadioButtonLast30Days.CheckedChanged += new System.EventHandler(this.m_RadioButtonLast30Days_CheckedChanged);
            // 
            // m_RadioButtonAll
            // 
            this.m_RadioButtonAll.AutoSize = true;
            this.m_RadioButtonAll.BackColor = System.Drawing.Color.FromArgb(233, 242, 243);
            this.m_RadioButtonAll.Location = new System.Drawing.Point(428, 135);
            this.m_RadioButtonAll.Name = "m_RadioButtonAll";
            this.m_RadioButtonAll.Size = new System.Drawing.Size(65, 17);
            this.m_RadioButtonAll.TabIndex = 15;
            this.m_RadioButtonAll.Text = "Show all";
            this.m_RadioButtonAll.UseVisualStyleBackColor = false;
            this.m_RadioButtonAll.CheckedChanged += new System.EventHandler(this.m_RadioButtonAll_CheckedChanged);
            // 
            // m_TextBoxDescription
            // 
            this.m_TextBoxDescription.AutoEllipsis = true;
            this.m_TextBoxDescription.BackColor = System.Drawing.Color.White;
            this.m_TextBoxDescription.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_TextBoxDescription.Location = new System.Drawing.Point(183, 81);
            this.m_TextBoxDescription.Name = "m_TextBoxDescription";
            this.m_TextBoxDescription.Size = new System.Drawing.Size(172, 20);
            this.m_TextBoxDescription.TabIndex = 16;
            this.m_TextBoxDescription.Text = "1";
            this.toolTip2.SetToolTip(this.m_TextBoxDescription, "this.text");
            this.m_TextBoxDescription.UseMnemonic = false;
            // 
            // m_Number
            // 
            this.m_Number.BackColor = System.Drawing.Color.FromArgb(233, 242, 243);
            this.m_Number.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.m_Number.Location = new System.Drawing.Point(112, 63);
            this.m_Number.Name = "m_Number";
            this.m_Number.Size = new System.Drawing.Size(70, 18);
            this.m_Number.TabIndex = 18;
            this.m_Number.Text = "Number";
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold);
            this.label1.ForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
            this.label1.Location = new System.Drawing.Point(13, 112);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(528, 15);
            this.label1.TabIndex = 19;
            this.label1.Text = "Unmatched transactions in FenriVex";
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold);
            this.label2.ForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
            this.label2.Location = new System.Drawing.Point(19, 48);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(528, 15);
            this.label2.TabIndex = 20;
            this.label2.Text = "Downloaded transaction";
            // 
            // m_ErrorLabel
            // 
            this.m_ErrorLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ErrorLabel.ForeColor = System.Drawing.Color.Maroon;
            this.m_ErrorLabel.Location = new System.Drawing.Point(19, 349);
            this.m_ErrorLabel.Name = "m_ErrorLabel";
            this.m_ErrorLabel.Size = new System.Drawing.Size(522, 40);
            this.m_ErrorLabel.TabIndex = 21;
            this.m_ErrorLabel.Text = "Error Text goes here";
            // 
            // m_DateTimePicker
            // 
            this.m_DateTimePicker.AutoEllipsis = true;
            this.m_DateTimePicker.BackColor = System.Drawing.Color.White;
            this.m_DateTimePicker.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_DateTimePicker.Location = new System.Drawing.Point(22, 81);
            this.m_DateTimePicker.Name = "m_DateTimePicker";
            this.m_DateTimePicker.Size = new System.Drawing.Size(89, 20);
            this.m_DateTimePicker.TabIndex = 22;
            this.m_DateTimePicker.Text = "1";
            this.toolTip2.SetToolTip(this.m_DateTimePicker, "this.text");
            // 
            // m_NumberTextBox
            // 
            this.m_NumberTextBox.AutoEllipsis = true;
            this.m_NumberTextBox.BackColor = System.Drawing.Color.White;
            this.m_NumberTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_NumberTextBox.Location = new System.Drawing.Point(112, 81);
            this.m_NumberTextBox.Name = "m_NumberTextBox";
            this.m_NumberTextBox.Size = new System.Drawing.Size(70, 20);
            this.m_NumberTextBox.TabIndex = 17;
            this.m_NumberTextBox.Text = "1";
            this.toolTip2.SetToolTip(this.m_NumberTextBox, "this.text");
            // 
            // m_TextBoxDepositAmount
            // 
            this.m_TextBoxDepositAmount.AutoEllipsis = true;
            this.m_TextBoxDepositAmount.BackColor = System.Drawing.Color.White;
            this.m_TextBoxDepositAmount.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_TextBoxDepositAmount.Location = new System.Drawing.Point(441, 81);
            this.m_TextBoxDepositAmount.Name = "m_TextBoxDepositAmount";
            this.m_TextBoxDepositAmount.Size = new System.Drawing.Size(90, 20);
            this.m_TextBoxDepositAmount.TabIndex = 6;
            this.m_TextBoxDepositAmount.Text = "1";
            this.m_TextBoxDepositAmount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolTip2.SetToolTip(this.m_TextBoxDepositAmount, "this.text");
            // 
            // m_TextBoxPaymentAmount
            // 
            this.m_TextBoxPaymentAmount.AutoEllipsis = true;
            this.m_TextBoxPaymentAmount.BackColor = System.Drawing.Color.White;
            this.m_TextBoxPaymentAmount.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_TextBoxPaymentAmount.Location = new System.Drawing.Point(358, 81);
            this.m_TextBoxPaymentAmount.Name = "m_TextBoxPaymentAmount";
            this.m_TextBoxPaymentAmount.Size = new System.Drawing.Size(82, 20);
            this.m_TextBoxPaymentAmount.TabIndex = 4;
            this.m_TextBoxPaymentAmount.Text = "1";
            this.m_TextBoxPaymentAmount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolTip2.SetToolTip(this.m_TextBoxPaymentAmount, "this.text");
            // 
            // m_DataGridView
            // 
            this.m_DataGridView.AccountTopIndex = null;
            this.m_DataGridView.AllowUserToAddRows = false;
            this.m_DataGridView.AllowUserToDeleteRows = false;
            this.m_DataGridView.AllowUserToResizeRows = false;
            this.m_DataGridView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_DataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.m_DataGridView.BackgroundColor = System.Drawing.Color.White;
            this.m_DataGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_DataGridView.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(233, 242, 243);
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.m_DataGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.m_DataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(247, 240, 188);
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.m_DataGridView.DefaultCellStyle = dataGridViewCellStyle2;
            this.m_DataGridView.GridColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.m_DataGridView.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_DataGridView.Location = new System.Drawing.Point(15, 157);
            this.m_DataGridView.Margin = new System.Windows.Forms.Padding(2);
            this.m_DataGridView.MultiSelect = false;
            this.m_DataGridView.Name = "m_DataGridView";
            this.m_DataGridView.PastableComponentEnterHandler = null;
            this.m_DataGridView.PastableComponentLeaveHandler = null;
            this.m_DataGridView.ReadOnly = true;
            this.m_DataGridView.RowHeadersVisible = false;
            this.m_DataGridView.RowTemplate.Height = 24;
            this.m_DataGridView.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.m_DataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.m_DataGridView.Size = new System.Drawing.Size(514, 175);
            this.m_DataGridView.TabIndex = 38;
            this.m_DataGridView.TabStop = false;
            this.m_DataGridView.TextSelectedHandler = null;
            this.m_DataGridView.TextUnSelectedHandler = null;
            this.m_DataGridView.SelectionChanged += new System.EventHandler(this.m_DataGridView_SelectionChanged);
            this.m_DataGridView.Sorted += new System.EventHandler(this.m_DataGridView_Sorted);
            // 
            // ManualMatch
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.m_DataGridView);
            this.Controls.Add(this.m_DateTimePicker);
            this.Controls.Add(this.m_ErrorLabel);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.m_NumberTextBox);
            this.Controls.Add(this.m_Number);
            this.Controls.Add(this.m_RadioButtonAll);
            this.Controls.Add(this.m_RadioButtonLast30Days);
            this.Controls.Add(this.Deposit);
            this.Controls.Add(this.m_TextBoxDepositAmount);
            this.Controls.Add(this.IntroTextLabel);
            this.Controls.Add(this.m_TextBoxPaymentAmount);
            this.Controls.Add(this.Paymentabel);
            this.Controls.Add(this.PayeeLabel);
            this.Controls.Add(this.DateLabel);
            this.Controls.Add(this.ManualMatchHeaderLabel);
            this.Controls.Add(this.m_TextBoxDescription);
            this.DoubleBuffered = true;
            this.Name = "ManualMatch";
            this.Size = new System.Drawing.Size(570, 408);
            this.Resize += new System.EventHandler(this.ManualMatch_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.m_DataGridView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label ManualMatchHeaderLabel;
        private System.Windows.Forms.Label DateLabel;
        private System.Windows.Forms.Label PayeeLabel;
        private System.Windows.Forms.Label Deposit;
        private System.Windows.Forms.Label Paymentabel;
        private System.Windows.Forms.Label IntroTextLabel;
        public System.Windows.Forms.Label m_TextBoxPaymentAmount;
        public System.Windows.Forms.Label m_TextBoxDepositAmount;
        public System.Windows.Forms.RadioButton m_RadioButtonLast30Days;
        public System.Windows.Forms.RadioButton m_RadioButtonAll;
        public System.Windows.Forms.Label m_TextBoxDescription;
        public System.Windows.Forms.Label m_NumberTextBox;
        public System.Windows.Forms.Label m_Number;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label m_ErrorLabel;
        public System.Windows.Forms.Label m_DateTimePicker;
        public DataGridViewQBEntry m_DataGridView;
        private System.Windows.Forms.ToolTip toolTip2;
    }
}
