/*
 * A WinForms user control for viewing and editing one credit-card payment. It holds a paid-from
 * account combo box and a payee combo box, both filled from DataViews, plus a date picker, number
 * and memo text boxes, and a read-only amount label. Most properties read and write the child
 * controls directly; Date also keeps the raw string in m_date and returns it while the picker is
 * hidden. The number and memo boxes raise NumberChanged and MemoChanged on each text change. The
 * selection, focus-enter and focus-leave events of those two boxes and both combo boxes are
 * funnelled into this control's own four events, so a host can follow clipboard state for
 * whichever field has focus.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Documents;

namespace PelbeTec
{
    public class CCPaymentTransaction : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Raw string last passed to the Date setter; the getter returns it only while the picker
        /// is hidden, so its format is whatever the caller supplied.
        /// </summary>
        private string m_date;
        private IContainer components;

        System.Windows.Forms.Label NameLabel;
        System.Windows.Forms.Label DateLabel;
        System.Windows.Forms.Label Numberlabel;
        System.Windows.Forms.Label Amountlabel;
        System.Windows.Forms.Label MemoLabel;
        private ToolTip toolTip1;
        Label AccountLabel;
        Label DownLoadEqualsLabel;
        Label DownlaodNameLabel;
        /// <summary>
        /// Public, so host code can reach the child controls directly; the properties below are
        /// thin wrappers over these same controls.
        /// </summary>
        public DatePickerQB m_DateTimePicker;
        public ClipboardNotificationTextBox m_TextBoxNumber;
        public ClipboardNotificationTextBox m_TextBoxMemo;
        public ComboBoxQB m_ComboBoxQBName;
        public ComboBoxQB m_ComboBoxQBAccount;

        public Label m_Amount;

        public CCPaymentTransaction()
        {
            InitializeComponent();
        }

        // properties
        public string PayeeName
        {
            get { return m_ComboBoxQBName.Text; }
            set { m_ComboBoxQBName.Text = value; }
        }


        /// <summary>
        /// While the picker is visible, the getter formats its date, so 7 March 2008 gives
        /// "03-07-2008". The setter stores the string before parsing it. If
        /// OLBUIUtility.GetDateTime throws, a message box is shown and the picker keeps its old
        /// value, but m_date already holds the string that failed to parse.
        /// </summary>
        public string Date
        {
            get 
            { 
                if (m_DateTimePicker.Visible)
                    return m_DateTimePicker.Value.Date.ToString("MM-dd-yyyy");
                else
                    return m_date;
            }
            set 
            { 
                m_date = value;
                
              
                try
                {
                    m_DateTimePicker.Value = OLBUIUtility.GetDateTime(value);
                }
                catch (Exception e)
                {
                    MessageBox.Show("Invalid date string: " + value + "\n\n" + e.ToString());
                }
            }
        }

        public string Number
        {
            get { return m_TextBoxNumber.Text; }
            set { m_TextBoxNumber.Text = value; }
        }

        public string Amount
        {
            get { return m_Amount.Text; }
            set { m_Amount.Text = value; }
        }

        public string Memo
        {
            get { return m_TextBoxMemo.Text; }
            set { m_TextBoxMemo.Text = value; }
        }

        public string Account
        {
            get { return m_ComboBoxQBAccount.Text; }
            set { m_ComboBoxQBAccount.Text = value; }
        }

        /// <summary>
        /// Reads and writes the same combo box as Account, so the two properties always hold the
        /// same text.
        /// </summary>
        public string SourceAccount
        {
            get { return m_ComboBoxQBAccount.Text; }
            set { m_ComboBoxQBAccount.Text = value; }
        }

        public string DownloadName
        {
            get { return DownlaodNameLabel.Text; }

            // An empty name hides the "Downloaded payee name = " prefix label; any other text
            // shows it.
            set
            {
                DownlaodNameLabel.Text = value;
                if (DownlaodNameLabel.Text == "")
                    DownLoadEqualsLabel.Visible = false;
                else
                    DownLoadEqualsLabel.Visible = true;
            }
        }

        // get selected entry       
        public string GetSelectedPayeeLongName()
        {
            // SelectedItem is cast to DataRowView, so the items must be DataView rows with a
            // LongName column; the method returns "" when nothing is selected.
            if (m_ComboBoxQBName.SelectedItem != null)
                return ((DataRowView)m_ComboBoxQBName.SelectedItem).Row["LongName"].ToString();
            else
                return "";
        }

        public string GetSelectedAccountLongName()
        {
            if (m_ComboBoxQBAccount.SelectedItem != null)
                return ((DataRowView)m_ComboBoxQBAccount.SelectedItem).Row["LongName"].ToString();
            else
                return ""; 
        }

        public void SetAmountReadonly()
        {
        }

        /// <summary>
        /// Besides setting ReadOnly, this gives the box a borderless look with a fixed background;
        /// SetNumberReadWrite restores the 3D border and the window colour.
        /// </summary>
        public void SetNumberReadonly()
        {
            m_TextBoxNumber.BorderStyle = BorderStyle.None;
            m_TextBoxNumber.BackColor = Color.FromArgb(230, 239, 243);
            m_TextBoxNumber.ReadOnly = true;
        }

        public void SetNumberReadWrite()
        {
            m_TextBoxNumber.BorderStyle = BorderStyle.Fixed3D;
            m_TextBoxNumber.BackColor = SystemColors.Window;
            m_TextBoxNumber.ReadOnly = false;
        }

        // initialize
        public void SetPayeeDataBindingAndDisplay(BindingSource dataSource, string strDisplayMember)
        {
            try
            {
                // The cast throws if the BindingSource does not wrap a DataView; that exception,
                // and any thrown by InitializeComboBox, is shown in a message box instead of
                // propagating.
                OLBUIUtility.InitializeComboBox((DataView) dataSource.DataSource, m_ComboBoxQBName);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }

        }

        public void SetAccountDataBindingAndDisplay(BindingSource dataSource, string strDisplayMember)
        {
            try
            {
                // The filter is set before InitializeComboBox reads the DataView, so the combo box
                // only sees rows whose Type is listed in GetAccountDataFilter. BindingSource
                // passes the filter on to the DataView, so the view stays filtered afterwards.
                dataSource.Filter = GetAccountDataFilter();
                
                OLBUIUtility.InitializeComboBox((DataView) dataSource.DataSource, m_ComboBoxQBAccount);
                // Clears any text left by the initialisation, then passes the current account's
                // long name to the combo box.
                m_ComboBoxQBAccount.Text = "";
                string strThisAccountLongName = OLBUIUtility.GetThisAccountLongName();
                m_ComboBoxQBAccount.SetThisAccountName(strThisAccountLongName);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }

        private string GetAccountDataFilter()
        {

            // DataView row-filter expression: a row stays visible only if its Type equals one of
            // these strings exactly.
            return "Type='Bank'"                          
                          + " OR Type='Other Current Asset'"
                          + " OR Type='Fixed Asset'"
                          + " OR Type='Other Asset'"
                          + " OR Type='Credit Card'"
                          + " OR Type='Other Current Liability'"
                          + " OR Type='Long Term Liability'"
                          + " OR Type='Equity'"
                          + " OR Type='AddNew'";
        }

        // NotifyChange
        public delegate void PayeeNameChangedHandler();
        public event PayeeNameChangedHandler PayeeNameChanged;
        protected virtual void OnPayeeNameChanged()
        {
            if (PayeeNameChanged != null)
                PayeeNameChanged();
        }


        private void NameComboBox_SelectedValueChanged(object sender, EventArgs e)
        {
        }

        public delegate void AccountChangedHandler();
        public event AccountChangedHandler AccountChanged;
        protected virtual void OnAccountChanged()
        {
            if (AccountChanged != null)
                AccountChanged();
        }

        private void AccountComboBox_SelectedValueChanged(object sender, EventArgs e)
        {
        }

        public delegate void DateChangedHandler();
        public event DateChangedHandler DateChanged;
        protected virtual void OnDateChanged()
        {
            if (DateChanged != null)
                DateChanged();
        }
        private void DateDateTimePicker_ValueChanged(object sender, EventArgs e)
        {
        }

        public delegate void NumberChangedHandler();
        public event NumberChangedHandler NumberChanged;
        protected virtual void OnNumberChanged()
        {
            if (NumberChanged != null)
                NumberChanged();
        }

        /// <summary>
        /// Fires on every edit of the number box, including text set through the Number property,
        /// so NumberChanged listeners see programmatic changes too.
        /// </summary>
        private void NumberTextBox_TextChanged(object sender, EventArgs e)
        {
            this.Number = this.m_TextBoxNumber.Text;
            OnNumberChanged();
        }

        public delegate void MemoChangedHandler();
        public event MemoChangedHandler MemoChanged;
        protected virtual void OnMemoChanged()
        {
            if (MemoChanged != null)
                MemoChanged();
        }
        /// <summary>
        /// Like the number handler, this raises MemoChanged for every text change, whether typed or
        /// set through Memo.
        /// </summary>
        private void MemoTextBox_TextChanged(object sender, EventArgs e)
        {
            this.Memo = this.m_TextBoxMemo.Text;
            OnMemoChanged();
        }

     


        /// <summary>
        /// These four events re-raise the matching events from the number box, the memo box and
        /// both combo boxes, as wired in InitializeComponent; the date picker is not wired to them.
        /// </summary>
        public event TextSelectedHandler TextSelected;

        private void OnTextSelected()
        {
            if (TextSelected != null)
                TextSelected();
        }

        public event TextUnSelectedHandler TextUnSelected;

        private void OnTextUnSelected()
        {
            if (TextUnSelected != null)
                TextUnSelected();
        }


        public event PastableComponentEnterHandler PastableComponentEnter;

        private void OnPastableComponentEnter()
        {
            if (PastableComponentEnter != null)
                PastableComponentEnter();
        }

        public event PastableComponentLeaveHandler PastableComponentLeave;

        private void OnPastableComponentLeave()
        {
            if (PastableComponentLeave != null)
                PastableComponentLeave();
        }

        /// <summary>
        /// The components container owns the tooltip and the two text boxes created with it;
        /// base.Dispose disposes the remaining child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates, positions and adds the child controls, and hooks each pastable child's
        /// selection and focus events to the private forwarding methods above.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.NameLabel = new System.Windows.Forms.Label();
            this.DateLabel = new System.Windows.Forms.Label();
            this.Numberlabel = new System.Windows.Forms.Label();
            this.m_TextBoxNumber = new PelbeTec.ClipboardNotificationTextBox(this.components);
            this.Amountlabel = new System.Windows.Forms.Label();
            this.MemoLabel = new System.Windows.Forms.Label();
            this.m_TextBoxMemo = new PelbeTec.ClipboardNotificationTextBox(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.AccountLabel = new System.Windows.Forms.Label();
            this.DownlaodNameLabel = new System.Windows.Forms.Label();
            this.DownLoadEqualsLabel = new System.Windows.Forms.Label();
            this.m_Amount = new System.Windows.Forms.Label();
            this.m_ComboBoxQBAccount = new PelbeTec.ComboBoxQB();
            this.m_ComboBoxQBName = new PelbeTec.ComboBoxQB();
            this.m_DateTimePicker = new PelbeTec.DatePickerQB();
            this.SuspendLayout();
            // 
            // NameLabel
            // 
            this.NameLabel.AutoSize = true;
            this.NameLabel.Location = new System.Drawing.Point(21, 65);
            this.NameLabel.Name = "NameLabel";
            this.NameLabel.Size = new System.Drawing.Size(37, 13);
            this.NameLabel.TabIndex = 22;
            this.NameLabel.Text = "Payee";
            // 
            // DateLabel
            // 
            this.DateLabel.AutoSize = true;
            this.DateLabel.Location = new System.Drawing.Point(21, 113);
            this.DateLabel.Name = "DateLabel";
            this.DateLabel.Size = new System.Drawing.Size(30, 13);
            this.DateLabel.TabIndex = 24;
            this.DateLabel.Text = "Date";
            // 
            // Numberlabel
            // 
            this.Numberlabel.AutoSize = true;
            this.Numberlabel.Location = new System.Drawing.Point(21, 150);
            this.Numberlabel.Name = "Numberlabel";
            this.Numberlabel.Size = new System.Drawing.Size(44, 13);
            this.Numberlabel.TabIndex = 26;
            this.Numberlabel.Text = "Number";
            // 
            // m_TextBoxNumber
            // 
            this.m_TextBoxNumber.Location = new System.Drawing.Point(92, 147);
            this.m_TextBoxNumber.Name = "m_TextBoxNumber";
            this.m_TextBoxNumber.Size = new System.Drawing.Size(94, 20);
            this.m_TextBoxNumber.TabIndex = 27;
            this.m_TextBoxNumber.TabStop = false;
            
            this.m_TextBoxNumber.PastableComponentLeave +=new PastableComponentLeaveHandler(OnPastableComponentLeave);
            this.m_TextBoxNumber.TextUnSelected +=new TextUnSelectedHandler(OnTextUnSelected);
            this.m_TextBoxNumber.PastableComponentEnter +=new PastableComponentEnterHandler(OnPastableComponentEnter);
            this.m_TextBoxNumber.TextSelected +=new TextSelectedHandler(OnTextSelected);
            this.m_TextBoxNumber.TextChanged += new EventHandler(NumberTextBox_TextChanged);

            // 
            // Amountlabel
            // 
            this.Amountlabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Amountlabel.AutoSize = true;
            this.Amountlabel.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Amountlabel.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.Amountlabel.Location = new System.Drawing.Point(415, 184);
            this.Amountlabel.Name = "Amountlabel";
            this.Amountlabel.Size = new System.Drawing.Size(49, 13);
            this.Amountlabel.TabIndex = 28;
            this.Amountlabel.Text = "Amount";
            // 
            // MemoLabel
            // 
            this.MemoLabel.AutoSize = true;
            this.MemoLabel.Location = new System.Drawing.Point(21, 188);
            this.MemoLabel.Name = "MemoLabel";
            this.MemoLabel.Size = new System.Drawing.Size(36, 13);
            this.MemoLabel.TabIndex = 30;
            this.MemoLabel.Text = "Memo";
            // 
            // m_TextBoxMemo
            // 
            this.m_TextBoxMemo.Location = new System.Drawing.Point(92, 184);
            this.m_TextBoxMemo.Name = "m_TextBoxMemo";
            this.m_TextBoxMemo.Size = new System.Drawing.Size(212, 20);
            this.m_TextBoxMemo.TabIndex = 31;
            this.m_TextBoxMemo.TabStop = false;
            
            this.m_TextBoxMemo.PastableComponentLeave +=new PastableComponentLeaveHandler(OnPastableComponentLeave);
            this.m_TextBoxMemo.TextUnSelected +=new TextUnSelectedHandler(OnTextUnSelected);
            this.m_TextBoxMemo.PastableComponentEnter +=new PastableComponentEnterHandler(OnPastableComponentEnter);
            this.m_TextBoxMemo.TextSelected +=new TextSelectedHandler(OnTextSelected);
            this.m_TextBoxMemo.TextChanged += new EventHandler(MemoTextBox_TextChanged);

            // 
            // AccountLabel
            // 
            this.AccountLabel.AutoSize = true;
            this.AccountLabel.Location = new System.Drawing.Point(21, 28);
            this.AccountLabel.Name = "AccountLabel";
            this.AccountLabel.Size = new System.Drawing.Size(54, 13);
            this.AccountLabel.TabIndex = 41;
            this.AccountLabel.Text = "Paid From";
            this.toolTip1.SetToolTip(this.AccountLabel, "Account you want to apply this payment towards");
            // 
            // DownlaodNameLabel         
            // 
            this.DownlaodNameLabel.AutoSize = true;
            this.DownlaodNameLabel.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DownlaodNameLabel.ForeColor = System.Drawing.Color.FromArgb(191, 144, 0);
            this.DownlaodNameLabel.Location = new System.Drawing.Point(238, 83);
            this.DownlaodNameLabel.Name = "DownlaodNameLabel";
            this.DownlaodNameLabel.Size = new System.Drawing.Size(205, 13);
            this.DownlaodNameLabel.TabIndex = 42;
            this.DownlaodNameLabel.Text = "OLB FI DOWNLOAD PAYEE NAME";
            this.toolTip1.SetToolTip(this.DownlaodNameLabel, "Downloaded name for the payee");
            this.DownlaodNameLabel.UseMnemonic = false;
            // 
            // DownLoadEqualsLabel
            // 
            this.DownLoadEqualsLabel.AutoSize = true;
            this.DownLoadEqualsLabel.Location = new System.Drawing.Point(89, 83);
            this.DownLoadEqualsLabel.Name = "DownLoadEqualsLabel";
            this.DownLoadEqualsLabel.Size = new System.Drawing.Size(140, 13);
            this.DownLoadEqualsLabel.TabIndex = 43;
            this.DownLoadEqualsLabel.Text = "Downloaded payee name = ";

            // 
            // m_Amount
            // 
            this.m_Amount.BackColor = System.Drawing.Color.Transparent;            
            this.m_Amount.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_Amount.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.m_Amount.Location = new System.Drawing.Point(466, 184);
            this.m_Amount.Name = "m_Amount";
            this.m_Amount.Size = new System.Drawing.Size(90, 13);
            this.m_Amount.TabIndex = 46;
            // 
            // m_ComboBoxQBAccount
            // 
            this.m_ComboBoxQBAccount.CausesValidation = false;
            this.m_ComboBoxQBAccount.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.m_ComboBoxQBAccount.DropDownHeight = 180;
            this.m_ComboBoxQBAccount.IntegralHeight = false;
            this.m_ComboBoxQBAccount.Location = new System.Drawing.Point(92, 20);
            this.m_ComboBoxQBAccount.Name = "m_ComboBoxQBAccount";
            this.m_ComboBoxQBAccount.Size = new System.Drawing.Size(212, 21);
            this.m_ComboBoxQBAccount.TabIndex = 45;
            this.m_ComboBoxQBAccount.TabStop = false;
            
            this.m_ComboBoxQBAccount.PastableComponentLeave +=new PastableComponentLeaveHandler(OnPastableComponentLeave);
            this.m_ComboBoxQBAccount.TextUnSelected +=new TextUnSelectedHandler(OnTextUnSelected);
            this.m_ComboBoxQBAccount.PastableComponentEnter +=new PastableComponentEnterHandler(OnPastableComponentEnter);
            this.m_ComboBoxQBAccount.TextSelected +=new TextSelectedHandler(OnTextSelected);
            this.m_ComboBoxQBAccount.SelectedValueChanged += new EventHandler(AccountComboBox_SelectedValueChanged);
            
            // 
            // m_ComboBoxQBName
            // 
            this.m_ComboBoxQBName.CausesValidation = false;
            this.m_ComboBoxQBName.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.m_ComboBoxQBName.DropDownHeight = 180;
            this.m_ComboBoxQBName.IntegralHeight = false;
            this.m_ComboBoxQBName.Location = new System.Drawing.Point(92, 57);
            this.m_ComboBoxQBName.Name = "m_ComboBoxQBName";
            this.m_ComboBoxQBName.Size = new System.Drawing.Size(212, 21);
            this.m_ComboBoxQBName.TabIndex = 44;
            this.m_ComboBoxQBName.TabStop = false;

            this.m_ComboBoxQBName.PastableComponentLeave +=new PastableComponentLeaveHandler(OnPastableComponentLeave);
            this.m_ComboBoxQBName.TextUnSelected +=new TextUnSelectedHandler(OnTextUnSelected);
            this.m_ComboBoxQBName.PastableComponentEnter +=new PastableComponentEnterHandler(OnPastableComponentEnter);
            this.m_ComboBoxQBName.TextSelected +=new TextSelectedHandler(OnTextSelected);
            this.m_ComboBoxQBName.SelectedValueChanged += new EventHandler(NameComboBox_SelectedValueChanged);
           
            // 
            // m_DateTimePicker
            // 
            this.m_DateTimePicker.CustomFormat = "mm/dd/yyyy";
            this.m_DateTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.m_DateTimePicker.Location = new System.Drawing.Point(92, 109);
            this.m_DateTimePicker.Name = "m_DateTimePicker";
            this.m_DateTimePicker.Size = new System.Drawing.Size(94, 20);
            this.m_DateTimePicker.TabIndex = 25;
            this.m_DateTimePicker.TabStop = false;
			this.m_DateTimePicker.Value = new DateTime(2008, 3, 7, 0, 0, 0, 0);
            // 
            // CCPaymentTransaction
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_Amount);            
            this.Controls.Add(this.m_ComboBoxQBAccount);
            this.Controls.Add(this.m_ComboBoxQBName);
            this.Controls.Add(this.DownLoadEqualsLabel);
            this.Controls.Add(this.DownlaodNameLabel);
            this.Controls.Add(this.AccountLabel);
            this.Controls.Add(this.m_TextBoxMemo);
            this.Controls.Add(this.MemoLabel);
            this.Controls.Add(this.Amountlabel);
            this.Controls.Add(this.m_TextBoxNumber);
            this.Controls.Add(this.Numberlabel);
            this.Controls.Add(this.m_DateTimePicker);
            this.Controls.Add(this.DateLabel);
            this.Controls.Add(this.NameLabel);
            this.DoubleBuffered = true;
            this.MinimumSize = new System.Drawing.Size(570, 341);
            this.Name = "CCPaymentTransaction";
            this.Size = new System.Drawing.Size(570, 341);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
