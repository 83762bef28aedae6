namespace PelbeTec
{
    partial class BillPaymentTable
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.DownlaodNameLabel = new System.Windows.Forms.Label();
            this.NameLabel = new System.Windows.Forms.Label();
            this.MemoLabel = new System.Windows.Forms.Label();
            this.Numberlabel = new System.Windows.Forms.Label();
            this.DateLabel = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.DownloadAmount = new System.Windows.Forms.Label();
            this.DifferenceAmountLabel = new System.Windows.Forms.Label();
            this.DownloadAmountLabel = new System.Windows.Forms.Label();
            this.DifferenceRemainingLabel = new System.Windows.Forms.Label();
            this.TotalLabel = new System.Windows.Forms.Label();
            this.TotalDescriptionLabel = new System.Windows.Forms.Label();
            this.InThisDepositHeaderLabel = new System.Windows.Forms.Label();
            this.InThisDepositFooter = new System.Windows.Forms.Label();
            this.MatchLabel = new System.Windows.Forms.Label();
            this.TooMuchAmountLabel = new System.Windows.Forms.Label();
            this.m_ComboBoxQBAccounts = new PelbeTec.ComboBoxQB();
            this.m_DataGridView = new PelbeTec.DataGridViewQBEntry();
            this.SelectBill = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.AmountPaid = new PelbeTec.DataGridViewColumnTextBoxQBAmount();
            this.m_TextBoxMemo = new PelbeTec.ClipboardNotificationTextBox(this.components);
            this.m_TextBoxNumber = new PelbeTec.ClipboardNotificationTextBox(this.components);
            this.m_DateTimePicker = new PelbeTec.DatePickerQB();
            this.m_ComboBoxQBNames = new PelbeTec.ComboBoxQB();
            ((System.ComponentModel.ISupportInitialize)(this.m_DataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // DownlaodNameLabel
            // 
            this.DownlaodNameLabel.AutoSize = true;
            this.DownlaodNameLabel.BackColor = System.Drawing.Color.Transparent;
            this.DownlaodNameLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(144)))), ((int)(((byte)(0)))));
            this.DownlaodNameLabel.Location = new System.Drawing.Point(277, 22);
            this.DownlaodNameLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.DownlaodNameLabel.Name = "DownlaodNameLabel";
            this.DownlaodNameLabel.Size = new System.Drawing.Size(180, 13);
            this.DownlaodNameLabel.TabIndex = 19;
            this.DownlaodNameLabel.Text = "OLB FI DOWNLOAD PAYEE NAME";
            this.toolTip1.SetToolTip(this.DownlaodNameLabel, "Downloaded name from the Bank for this Vendor");
            this.DownlaodNameLabel.UseMnemonic = false;
            this.DownlaodNameLabel.Visible = false;
            // 
            // NameLabel
            // 
            this.NameLabel.AutoSize = true;
            this.NameLabel.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.NameLabel.Location = new System.Drawing.Point(10, 22);
            this.NameLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.NameLabel.Name = "NameLabel";
            this.NameLabel.Size = new System.Drawing.Size(41, 13);
            this.NameLabel.TabIndex = 17;
            this.NameLabel.Text = "Vendor";
            this.toolTip1.SetToolTip(this.NameLabel, "Person or Company for which you have open bills.");
            // 
            // MemoLabel
            // 
            this.MemoLabel.AutoSize = true;
            this.MemoLabel.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MemoLabel.Location = new System.Drawing.Point(249, 108);
            this.MemoLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.MemoLabel.Name = "MemoLabel";
            this.MemoLabel.Size = new System.Drawing.Size(35, 13);
            this.MemoLabel.TabIndex = 26;
            this.MemoLabel.Text = "Memo";
            this.toolTip1.SetToolTip(this.MemoLabel, "Note to help you remember why this transaction exists ");
            // 
            // Numberlabel
            // 
            this.Numberlabel.AutoSize = true;
            this.Numberlabel.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Numberlabel.Location = new System.Drawing.Point(10, 143);
            this.Numberlabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.Numberlabel.Name = "Numberlabel";
            this.Numberlabel.Size = new System.Drawing.Size(44, 13);
            this.Numberlabel.TabIndex = 24;
            this.Numberlabel.Text = "Number";
            this.toolTip1.SetToolTip(this.Numberlabel, "Reference number for this bill payment.");
            // 
            // DateLabel
            // 
            this.DateLabel.AutoSize = true;
            this.DateLabel.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DateLabel.Location = new System.Drawing.Point(10, 108);
            this.DateLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.DateLabel.Name = "DateLabel";
            this.DateLabel.Size = new System.Drawing.Size(30, 13);
            this.DateLabel.TabIndex = 22;
            this.DateLabel.Text = "Date";
            this.toolTip1.SetToolTip(this.DateLabel, "Date of the Bill Payment");
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ForeColor = System.Drawing.Color.Red;
            this.label1.Location = new System.Drawing.Point(57, 22);
            this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(14, 13);
            this.label1.TabIndex = 40;
            this.label1.Text = "*";
            this.toolTip1.SetToolTip(this.label1, "Person or Company for which you have open bills.");
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(10, 174);
            this.label2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(349, 13);
            this.label2.TabIndex = 41;
            this.label2.Text = "Select bill(s) paid with this transaction and enter amount paid for each. ";
            this.toolTip1.SetToolTip(this.label2, "Reference number for this bill payment.");
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(10, 62);
            this.label3.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(46, 13);
            this.label3.TabIndex = 42;
            this.label3.Text = "Account";
            this.toolTip1.SetToolTip(this.label3, "Person or Company for which you have open bills.");
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.ForeColor = System.Drawing.Color.Red;
            this.label4.Location = new System.Drawing.Point(57, 62);
            this.label4.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(14, 13);
            this.label4.TabIndex = 44;
            this.label4.Text = "*";
            this.toolTip1.SetToolTip(this.label4, "Person or Company for which you have open bills.");
            // 
            // DownloadAmount
            // 
            this.DownloadAmount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.DownloadAmount.BackColor = System.Drawing.Color.Transparent;
            this.DownloadAmount.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DownloadAmount.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.DownloadAmount.Location = new System.Drawing.Point(393, 344);
            this.DownloadAmount.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.DownloadAmount.Name = "DownloadAmount";
            this.DownloadAmount.Size = new System.Drawing.Size(81, 14);
            this.DownloadAmount.TabIndex = 35;
            this.DownloadAmount.Text = "0.00";
            this.DownloadAmount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.DownloadAmount.Click += new System.EventHandler(this.DownloadAmount_Click);
            // 
            // DifferenceAmountLabel
            // 
            this.DifferenceAmountLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.DifferenceAmountLabel.BackColor = System.Drawing.Color.Transparent;
            this.DifferenceAmountLabel.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DifferenceAmountLabel.ForeColor = System.Drawing.Color.Firebrick;
            this.DifferenceAmountLabel.Location = new System.Drawing.Point(393, 328);
            this.DifferenceAmountLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.DifferenceAmountLabel.Name = "DifferenceAmountLabel";
            this.DifferenceAmountLabel.Size = new System.Drawing.Size(81, 14);
            this.DifferenceAmountLabel.TabIndex = 34;
            this.DifferenceAmountLabel.Text = "0.00";
            this.DifferenceAmountLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // DownloadAmountLabel
            // 
            this.DownloadAmountLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.DownloadAmountLabel.AutoSize = true;
            this.DownloadAmountLabel.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DownloadAmountLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.DownloadAmountLabel.Location = new System.Drawing.Point(245, 344);
            this.DownloadAmountLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.DownloadAmountLabel.Name = "DownloadAmountLabel";
            this.DownloadAmountLabel.Size = new System.Drawing.Size(152, 13);
            this.DownloadAmountLabel.TabIndex = 33;
            this.DownloadAmountLabel.Text = "Match to downloaded amount ";
            // 
            // DifferenceRemainingLabel
            // 
            this.DifferenceRemainingLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.DifferenceRemainingLabel.AutoSize = true;
            this.DifferenceRemainingLabel.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DifferenceRemainingLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.DifferenceRemainingLabel.Location = new System.Drawing.Point(245, 328);
            this.DifferenceRemainingLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.DifferenceRemainingLabel.Name = "DifferenceRemainingLabel";
            this.DifferenceRemainingLabel.Size = new System.Drawing.Size(106, 13);
            this.DifferenceRemainingLabel.TabIndex = 32;
            this.DifferenceRemainingLabel.Text = "Difference remaining";
            // 
            // TotalLabel
            // 
            this.TotalLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TotalLabel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(243)))));
            this.TotalLabel.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TotalLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.TotalLabel.Location = new System.Drawing.Point(392, 301);
            this.TotalLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.TotalLabel.Name = "TotalLabel";
            this.TotalLabel.Size = new System.Drawing.Size(81, 14);
            this.TotalLabel.TabIndex = 31;
            this.TotalLabel.Text = "0.00";
            this.TotalLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // TotalDescriptionLabel
            // 
            this.TotalDescriptionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TotalDescriptionLabel.AutoSize = true;
            this.TotalDescriptionLabel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(243)))));
            this.TotalDescriptionLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.TotalDescriptionLabel.Location = new System.Drawing.Point(244, 301);
            this.TotalDescriptionLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.TotalDescriptionLabel.Name = "TotalDescriptionLabel";
            this.TotalDescriptionLabel.Size = new System.Drawing.Size(96, 13);
            this.TotalDescriptionLabel.TabIndex = 30;
            this.TotalDescriptionLabel.Text = "Total payments";
            // 
            // InThisDepositHeaderLabel
            // 
            this.InThisDepositHeaderLabel.BackColor = System.Drawing.Color.Transparent;
            this.InThisDepositHeaderLabel.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.InThisDepositHeaderLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.InThisDepositHeaderLabel.Location = new System.Drawing.Point(10, 191);
            this.InThisDepositHeaderLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.InThisDepositHeaderLabel.Name = "InThisDepositHeaderLabel";
            this.InThisDepositHeaderLabel.Size = new System.Drawing.Size(456, 17);
            this.InThisDepositHeaderLabel.TabIndex = 28;
            this.InThisDepositHeaderLabel.Text = "Open Bills for selected vendor";
            this.InThisDepositHeaderLabel.Click += new System.EventHandler(this.InThisDepositHeaderLabel_Click);
            // 
            // InThisDepositFooter
            // 
            this.InThisDepositFooter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.InThisDepositFooter.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(243)))));
            this.InThisDepositFooter.Location = new System.Drawing.Point(10, 296);
            this.InThisDepositFooter.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.InThisDepositFooter.Name = "InThisDepositFooter";
            this.InThisDepositFooter.Size = new System.Drawing.Size(464, 26);
            this.InThisDepositFooter.TabIndex = 36;
            // 
            // MatchLabel
            // 
            this.MatchLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.MatchLabel.AutoSize = true;
            this.MatchLabel.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MatchLabel.ForeColor = System.Drawing.Color.SeaGreen;
            this.MatchLabel.Location = new System.Drawing.Point(95, 332);
            this.MatchLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.MatchLabel.Name = "MatchLabel";
            this.MatchLabel.Size = new System.Drawing.Size(102, 23);
            this.MatchLabel.TabIndex = 38;
            this.MatchLabel.Text = "Matched >";
            this.MatchLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // TooMuchAmountLabel
            // 
            this.TooMuchAmountLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TooMuchAmountLabel.AutoSize = true;
            this.TooMuchAmountLabel.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TooMuchAmountLabel.ForeColor = System.Drawing.Color.Firebrick;
            this.TooMuchAmountLabel.Location = new System.Drawing.Point(48, 332);
            this.TooMuchAmountLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.TooMuchAmountLabel.Name = "TooMuchAmountLabel";
            this.TooMuchAmountLabel.Size = new System.Drawing.Size(140, 23);
            this.TooMuchAmountLabel.TabIndex = 39;
            this.TooMuchAmountLabel.Text = "Amount Over >";
            this.TooMuchAmountLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // m_ComboBoxQBAccounts
            // 
            this.m_ComboBoxQBAccounts.CausesValidation = false;
            this.m_ComboBoxQBAccounts.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.m_ComboBoxQBAccounts.DropDownHeight = 180;
            this.m_ComboBoxQBAccounts.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_ComboBoxQBAccounts.FormattingEnabled = true;
            this.m_ComboBoxQBAccounts.FuncGetTopIndex = null;
            this.m_ComboBoxQBAccounts.IntegralHeight = false;
            this.m_ComboBoxQBAccounts.Location = new System.Drawing.Point(71, 58);
            this.m_ComboBoxQBAccounts.Margin = new System.Windows.Forms.Padding(2);
            this.m_ComboBoxQBAccounts.Name = "m_ComboBoxQBAccounts";
            this.m_ComboBoxQBAccounts.Size = new System.Drawing.Size(199, 22);
            this.m_ComboBoxQBAccounts.TabIndex = 43;
            this.m_ComboBoxQBAccounts.TabStop = false;
            this.m_ComboBoxQBAccounts.SelectionChangeCommitted += new System.EventHandler(this.AccountComboBox_SelectionChangeCommitted);
            this.m_ComboBoxQBAccounts.PastableComponentLeave += new PelbeTec.PastableComponentLeaveHandler(this.OnPastableComponentLeave);
            this.m_ComboBoxQBAccounts.TextUnSelected += new PelbeTec.TextUnSelectedHandler(this.OnTextUnSelected);
            this.m_ComboBoxQBAccounts.Leave += new System.EventHandler(this.AccountComboBox_Leave);
            this.m_ComboBoxQBAccounts.PastableComponentEnter += new PelbeTec.PastableComponentEnterHandler(this.OnPastableComponentEnter);
            this.m_ComboBoxQBAccounts.TextSelected += new PelbeTec.TextSelectedHandler(this.OnTextSelected);
            this.m_ComboBoxQBAccounts.TextProgrammaticallyChanged += new PelbeTec.ComboBoxQB.D_TextProgrammaticallyChanged(this.OnTextProgrammaticallyChanged);
            // 
            // m_DataGridView
            // 
            this.m_DataGridView.AccountTopIndex = null;
            this.m_DataGridView.AllowUserToAddRows = false;
            this.m_DataGridView.AllowUserToDeleteRows = false;
            this.m_DataGridView.AllowUserToResizeRows = false;
            this.m_DataGridView.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_DataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.m_DataGridView.BackgroundColor = System.Drawing.Color.White;
            this.m_DataGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_DataGridView.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(243)))));
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.m_DataGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.m_DataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.m_DataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.SelectBill,
            this.AmountPaid});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(240)))), ((int)(((byte)(188)))));
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.m_DataGridView.DefaultCellStyle = dataGridViewCellStyle2;
            this.m_DataGridView.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.m_DataGridView.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_DataGridView.Location = new System.Drawing.Point(10, 205);
            this.m_DataGridView.Margin = new System.Windows.Forms.Padding(2);
            this.m_DataGridView.MultiSelect = false;
            this.m_DataGridView.Name = "m_DataGridView";
            this.m_DataGridView.PastableComponentEnterHandler = null;
            this.m_DataGridView.PastableComponentLeaveHandler = null;
            this.m_DataGridView.RowHeadersVisible = false;
            this.m_DataGridView.RowTemplate.Height = 24;
            this.m_DataGridView.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.m_DataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.m_DataGridView.Size = new System.Drawing.Size(464, 93);
            this.m_DataGridView.TabIndex = 37;
            this.m_DataGridView.TabStop = false;
            this.m_DataGridView.TextSelectedHandler = null;
            this.m_DataGridView.TextUnSelectedHandler = null;
            this.toolTip1.SetToolTip(this.m_DataGridView, "List of all undeposited funds (recieved payments or cash sales)");
            this.m_DataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.BillPaymentGrid_CellValueChanged);
            this.m_DataGridView.Sorted += new System.EventHandler(this.m_DataGridView_Sorted);
            this.m_DataGridView.Enter += new System.EventHandler(this.m_DataGridView_Enter);
            this.m_DataGridView.Leave += new System.EventHandler(this.m_DataGridView_Leave);
            this.m_DataGridView.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.m_DataGridView_CellEndEdit);
            this.m_DataGridView.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.m_DataGridView_CellClick);
            this.m_DataGridView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_DataGridView_KeyDown);
            this.m_DataGridView.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.m_DataGridView_DataBindingComplete);
            this.m_DataGridView.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DataGridView_CellContentClick);
            // 
            // SelectBill
            // 
            this.SelectBill.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.SelectBill.FalseValue = "false";
            this.SelectBill.HeaderText = "";
            this.SelectBill.IndeterminateValue = "false";
            this.SelectBill.MinimumWidth = 30;
            this.SelectBill.Name = "SelectBill";
            this.SelectBill.TrueValue = "true";
            this.SelectBill.Width = 30;
            // 
            // AmountPaid
            // 
            this.AmountPaid.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.AmountPaid.HeaderText = "Amount To Pay";
            this.AmountPaid.Name = "AmountPaid";
            // 
            // m_TextBoxMemo
            // 
            this.m_TextBoxMemo.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_TextBoxMemo.Location = new System.Drawing.Point(311, 106);
            this.m_TextBoxMemo.Margin = new System.Windows.Forms.Padding(2);
            this.m_TextBoxMemo.Name = "m_TextBoxMemo";
            this.m_TextBoxMemo.Size = new System.Drawing.Size(130, 21);
            this.m_TextBoxMemo.TabIndex = 27;
            this.m_TextBoxMemo.TabStop = false;
            this.m_TextBoxMemo.PastableComponentLeave += new PelbeTec.PastableComponentLeaveHandler(this.OnPastableComponentLeave);
            this.m_TextBoxMemo.TextUnSelected += new PelbeTec.TextUnSelectedHandler(this.OnTextUnSelected);
            this.m_TextBoxMemo.PastableComponentEnter += new PelbeTec.PastableComponentEnterHandler(this.OnPastableComponentEnter);
            this.m_TextBoxMemo.TextSelected += new PelbeTec.TextSelectedHandler(this.OnTextSelected);
            // 
            // m_TextBoxNumber
            // 
            this.m_TextBoxNumber.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_TextBoxNumber.Location = new System.Drawing.Point(71, 138);
            this.m_TextBoxNumber.Margin = new System.Windows.Forms.Padding(2);
            this.m_TextBoxNumber.MaxLength = 11;
            this.m_TextBoxNumber.Name = "m_TextBoxNumber";
            this.m_TextBoxNumber.Size = new System.Drawing.Size(94, 21);
            this.m_TextBoxNumber.TabIndex = 25;
            this.m_TextBoxNumber.TabStop = false;
            this.m_TextBoxNumber.PastableComponentLeave += new PelbeTec.PastableComponentLeaveHandler(this.OnPastableComponentLeave);
            this.m_TextBoxNumber.TextUnSelected += new PelbeTec.TextUnSelectedHandler(this.OnTextUnSelected);
            this.m_TextBoxNumber.PastableComponentEnter += new PelbeTec.PastableComponentEnterHandler(this.OnPastableComponentEnter);
            this.m_TextBoxNumber.TextSelected += new PelbeTec.TextSelectedHandler(this.OnTextSelected);
            // 
            // m_DateTimePicker
            // 
            this.m_DateTimePicker.CustomFormat = "mm/dd/yyyy";
            this.m_DateTimePicker.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_DateTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.m_DateTimePicker.Location = new System.Drawing.Point(70, 103);
            this.m_DateTimePicker.Margin = new System.Windows.Forms.Padding(2);
            this.m_DateTimePicker.Name = "m_DateTimePicker";
            this.m_DateTimePicker.Size = new System.Drawing.Size(130, 21);
            this.m_DateTimePicker.TabIndex = 23;
            this.m_DateTimePicker.TabStop = false;
            // 
            // m_ComboBoxQBNames
            // 
            this.m_ComboBoxQBNames.CausesValidation = false;
            this.m_ComboBoxQBNames.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.m_ComboBoxQBNames.DropDownHeight = 180;
            this.m_ComboBoxQBNames.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_ComboBoxQBNames.FormattingEnabled = true;
            this.m_ComboBoxQBNames.FuncGetTopIndex = null;
            this.m_ComboBoxQBNames.IntegralHeight = false;
            this.m_ComboBoxQBNames.Location = new System.Drawing.Point(70, 20);
            this.m_ComboBoxQBNames.Margin = new System.Windows.Forms.Padding(2);
            this.m_ComboBoxQBNames.Name = "m_ComboBoxQBNames";
            this.m_ComboBoxQBNames.Size = new System.Drawing.Size(199, 22);
            this.m_ComboBoxQBNames.TabIndex = 18;
            this.m_ComboBoxQBNames.TabStop = false;
            this.m_ComboBoxQBNames.SelectionChangeCommitted += new System.EventHandler(this.NameComboBox_SelectionChangeCommitted);
            this.m_ComboBoxQBNames.PastableComponentLeave += new PelbeTec.PastableComponentLeaveHandler(this.OnPastableComponentLeave);
            this.m_ComboBoxQBNames.TextUnSelected += new PelbeTec.TextUnSelectedHandler(this.OnTextUnSelected);
            this.m_ComboBoxQBNames.Leave += new System.EventHandler(this.NameComboBox_Leave);
            this.m_ComboBoxQBNames.PastableComponentEnter += new PelbeTec.PastableComponentEnterHandler(this.OnPastableComponentEnter);
            this.m_ComboBoxQBNames.TextSelected += new PelbeTec.TextSelectedHandler(this.OnTextSelected);
            // 
            // BillPaymentTable
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.label4);
            this.Controls.Add(this.m_ComboBoxQBAccounts);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.MatchLabel);
            this.Controls.Add(this.TooMuchAmountLabel);
            this.Controls.Add(this.m_DataGridView);
            this.Controls.Add(this.DownloadAmount);
            this.Controls.Add(this.DifferenceAmountLabel);
            this.Controls.Add(this.DownloadAmountLabel);
            this.Controls.Add(this.DifferenceRemainingLabel);
            this.Controls.Add(this.TotalLabel);
            this.Controls.Add(this.TotalDescriptionLabel);
            this.Controls.Add(this.InThisDepositHeaderLabel);
            this.Controls.Add(this.InThisDepositFooter);
            this.Controls.Add(this.m_TextBoxMemo);
            this.Controls.Add(this.MemoLabel);
            this.Controls.Add(this.m_TextBoxNumber);
            this.Controls.Add(this.Numberlabel);
            this.Controls.Add(this.m_DateTimePicker);
            this.Controls.Add(this.DateLabel);
            this.Controls.Add(this.DownlaodNameLabel);
            this.Controls.Add(this.m_ComboBoxQBNames);
            this.Controls.Add(this.NameLabel);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(2);
            this.MinimumSize = new System.Drawing.Size(500, 400);
            this.Name = "BillPaymentTable";
            this.Size = new System.Drawing.Size(500, 400);
            ((System.ComponentModel.ISupportInitialize)(this.m_DataGridView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label DownlaodNameLabel;
        public ComboBoxQB m_ComboBoxQBNames;
        private System.Windows.Forms.Label NameLabel;
        public ClipboardNotificationTextBox m_TextBoxMemo;
        private System.Windows.Forms.Label MemoLabel;
        public ClipboardNotificationTextBox m_TextBoxNumber;
        private System.Windows.Forms.Label Numberlabel;
        public DatePickerQB m_DateTimePicker;
        private System.Windows.Forms.Label DateLabel;
        private System.Windows.Forms.ToolTip toolTip1;
        public System.Windows.Forms.Label DownloadAmount;
        public System.Windows.Forms.Label DifferenceAmountLabel;
        public System.Windows.Forms.Label DownloadAmountLabel;
        public System.Windows.Forms.Label DifferenceRemainingLabel;
        private System.Windows.Forms.Label TotalLabel;
        private System.Windows.Forms.Label TotalDescriptionLabel;
        private System.Windows.Forms.Label InThisDepositHeaderLabel;
        private System.Windows.Forms.Label InThisDepositFooter;
        public System.Windows.Forms.Label MatchLabel;
        public System.Windows.Forms.Label TooMuchAmountLabel;
        public DataGridViewQBEntry m_DataGridView;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        public ComboBoxQB m_ComboBoxQBAccounts;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.DataGridViewCheckBoxColumn SelectBill;
        private DataGridViewColumnTextBoxQBAmount AmountPaid;
    }
}
