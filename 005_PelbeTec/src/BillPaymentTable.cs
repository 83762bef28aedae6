using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Xml.XPath;
using PelbeTec.Resources;

namespace PelbeTec
{
    public partial class BillPaymentTable : UserControl
    {
        /// <summary>
        /// Set around programmatic changes to the vendor combo so HandleVendorChanged doesn't
        /// notify a second time.
        /// </summary>
        private bool m_bQBNameInternalUpdate;

        public delegate void VendorComboBoxChangedHandler();
        public delegate void AccountComboBoxChangedHandler();
        public delegate bool ValidateNameAndSelectedBills();

        public ValidateNameAndSelectedBills m_DelegateValidateNameAndSelectedBills;

        private int m_lastSelectedVendorRecNum;
        private string m_strLastSelectedVendor;
        private string m_strPayeeName = "";
        private string m_strAccount = "";
        /// <summary>
        /// Guards UpdateAmountToPayTotal against re-entry from its own cell writes.
        /// </summary>
        private bool m_updatingAmount;
        private bool m_bGridBoundToData;
        private int m_AmountToPayColumnIndex;
        private int m_SelectBillColumnIndex;
        /// <summary>
        /// True while notifying listeners, during the grid's internal sort, and in UpdateRowsState.
        /// While set, totals are not recomputed and CellEndEdit skips validation.
        /// </summary>
        private bool m_bProcessing;
        /// <summary>
        /// Set by any change to the row collection and cleared by LoadData and after a sort. While set,
        /// CellEndEdit validation is skipped.
        /// </summary>
        private bool m_baseSortProcessing;
        /// <summary>
        /// Maps a RecNum string to the amount string entered for a selected bill.
        /// </summary>
        private Hashtable m_selectedBillsRecNumAndAmount;
        
        public BillPaymentTable()
        {
            InitializeComponent();

            m_lastSelectedVendorRecNum = -1;
            m_strLastSelectedVendor = "";

            m_updatingAmount = false;

            m_bGridBoundToData = false;

            m_selectedBillsRecNumAndAmount = new Hashtable();

            // Set passed in columns in DataGridView to where we no longer need to update currentCell to show changes
            m_DataGridView.SetPrimaryKeyColumnName(@"RecNum");

            // Set up grid to set sorting based on compares instead of default string, which sorts lexcographically
            m_DataGridView.AddCustomSortColumnInfo(@"Date", typeof(DateTime));
            m_DataGridView.AddCustomSortColumnInfo(@"AmountDue", typeof(decimal));

            // Add an Event Handling for the Grid's internal sort.  This will be used to keep from catching CellEditEnd events in the middle of the 
            // sorting work
            m_bProcessing = false; 
            // The grid reports true when its internal processing starts and false when it ends.
            m_DataGridView.m_FuncInternalProcessing += GridInternalProcessingHandler;
            m_DataGridView.Rows.CollectionChanged += dataGridView1_Rows_CollectionChanged;

            // Setting up the delegate that replaces all events for the ComboBoxes.  They are set to call on the BeginInvoke instead 
            // of the the handle change functions directly.  those won't be called until all events leave the pipe thus allowing
            // us to handle processes in an order instead of just random events being triggered.
            m_FuncDoHandleVendorChange = DoHandleVendorChange;
            m_FuncDoHandleAccountChange = DoHandleAccountChange;
        }

        private void GridInternalProcessingHandler(bool bStarted)
        {
            if (bStarted)
            {
                m_bProcessing = true;
            }
            else
            {
                m_bProcessing = false;
            }
        }

        private void dataGridView1_Rows_CollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            m_baseSortProcessing = true;
        }

        public string Date
        {
            set
            {
                try
                {
                    // An unparsable string shows a message and the picker keeps its previous
                    // value.
                    m_DateTimePicker.Value = OLBUIUtility.GetDateTime(value);
                }
                catch (Exception e)
                {
                    MessageBox.Show(@"Invalid date string: " + value + "\n\n" + e);
                }
            }

            get
            {
                DateTime dt = m_DateTimePicker.Value;
                dt = dt.Date;

                // The time part is dropped. Month and day are zero-padded and separated by dashes,
                // as in "MM-dd-yyyy".
                return dt.ToString(@"MM-dd-yyyy");
            }
        }

        public string Amount
        {
            set
            {
                // The text is stored as given. A recompute with -1 then refreshes the total and
                // the match labels.
                DownloadAmount.Text = value;

                // Don't update if nothing was downloaded.  This will clear the column anyway.
                if (!string.IsNullOrEmpty(DownloadAmount.Text))
                {
                    // Update all of the amounts to pay.
                    UpdateAmountToPayTotal(-1);
                }
            }

            get
            {
                return DownloadAmount.Text;
            }
        }

        public string TotalPayment
        {
            get
            {
                return TotalLabel.Text;
            }
            set
            {
                TotalLabel.Text = value;
            }
        }

        public string Number
        {
            get
            {
                return m_TextBoxNumber.Text;
            }
            set
            {
                m_TextBoxNumber.Text = value;
            }
        }

        public string Memo
        {
            get
            {
                return m_TextBoxMemo.Text;
            }
            set
            {
                m_TextBoxMemo.Text = value;
            }
        }

        public String GetVendor()
        {
            return m_strPayeeName;
        }


        // this sets another components value without triggering the ItemChanged event
        public void SetVendor(string value)
        {
            // With the flag set, HandleVendorChanged won't notify again while the combo value
            // changes. The notify below is forced so listeners hear of it even without a valid
            // entry.
            m_bQBNameInternalUpdate = true;
            if (!OLBUIUtility.SetComboBoxValue(m_ComboBoxQBNames, value))
            {
                // A value the combo can't select clears the stored payee.
                m_strPayeeName = "";
            }
            else
            {
                m_strPayeeName = value;
            }
            OnVendorComboBoxChanged(true);
            m_bQBNameInternalUpdate = false;
        }

        // this sets the Account without triggering the ItemChanged event
        public void SetAccount(String strVal)
        {
            if (!OLBUIUtility.SetComboBoxValue(m_ComboBoxQBAccounts, strVal))
            {
                m_strAccount = "";
            }
            else
            {
                m_strAccount = strVal;
            }
            OnAccountComboBoxChanged();
        }

        public String GetAccount()
        {
            return m_strAccount;
        }

        public string GetSelectedVendorLongName()
        {
            return m_ComboBoxQBNames.Text;
        }

        public string GetSelectedAccountLongName()
        {
            return m_ComboBoxQBAccounts.Text;
        }

        public string DownloadedName
        {
            get
            {
                return DownlaodNameLabel.Text;
            }
            set
            {
                DownlaodNameLabel.Text = value;
            }
        }

        public void LoadVendors(BindingSource bsVendors, string displayName)
        {
            m_ComboBoxQBNames.DataSource = bsVendors;
            m_ComboBoxQBNames.DisplayMember = displayName;
        }

        public void UnloadData()
        {
            // The flag is cleared first so the cell writes in ClearGrid don't trigger a recompute
            // through CellValueChanged.
            m_bGridBoundToData = false;
            ClearGrid();
        }

        public void UpdateAccountEditState()
        {
            // Two entries means the leading entry plus a single account, so the combo is locked.
            if (2 == m_ComboBoxQBAccounts.Items.Count)
            {
                m_ComboBoxQBAccounts.Enabled = false;
            }
            else
            {
                m_ComboBoxQBAccounts.Enabled = true;
            }
        }

        public void LoadData(BindingSource bsOpenBills)
        {
            m_bGridBoundToData = true;
            m_DataGridView.DataSource = bsOpenBills;

            // This must follow the DataSource assignment. Binding raises Rows.CollectionChanged,
            // which sets the flag. Clearing it afterwards lets CellEndEdit validation run again.
            m_baseSortProcessing = false; 
        }

        public void SetNumberBoxEditState(bool isEnabled)
        {
            m_TextBoxNumber.Enabled = isEnabled;
        }

        public void SetUpOpenBillsTableColumnsByDictionary(XPathNodeIterator obXpathIterator)
        {
            if (null == obXpathIterator)
            {
                // nothing to do. 
                return;
            }

            // Setup the grid table style.
            DataGridView dgv = m_DataGridView;

            OLBUIUtility.ConfigureTable(obXpathIterator, dgv);

            // If We have at least 1 column from xml file using. If not, it will try to set up columns that don't exist.
            if(dgv.Columns.Count > 2)
            {
                try
                {
                    dgv.Columns["SelectBill"].DisplayIndex = 0;

                    // Add logic to make these columns read only
                    dgv.Columns["AmountPaid"].ReadOnly = true;
                    dgv.Columns["AmountDue"].ReadOnly = true;
                    dgv.Columns["Date"].ReadOnly = true;
                    dgv.Columns["Name"].ReadOnly = true;
                    dgv.Columns["Number"].ReadOnly = true;
                    dgv.Columns["RecNum"].ReadOnly = true;

                    dgv.Columns["AmountPaid"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                    dgv.Columns["AmountDue"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.ToString());
                }
            }
            else
            {
                dgv.Visible = false;
            }

            // SelectBill and AmountPaid come from the designer, so these lookups succeed even when
            // the grid is hidden.
            m_AmountToPayColumnIndex = m_DataGridView.Columns["AmountPaid"].Index;
            m_SelectBillColumnIndex = m_DataGridView.Columns["SelectBill"].Index;
        }

        public void HideTableColumn(string strColumnNameToHide)
        {
            m_DataGridView.Columns[strColumnNameToHide].Visible = false;
        }

        public void Save()
        {
            foreach (DataGridViewRow oneRow in m_DataGridView.Rows)
            {
            }
        }

        public void SetAccountDataBindingAndDisplay(BindingSource dataSource, string strDisplayMember)
        {
            try
            {
                OLBUIUtility.InitializeComboBox((DataView)dataSource.DataSource, m_ComboBoxQBAccounts);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }

        public void SetVendorDataBindingAndDisplay(BindingSource dataSource, string strDisplayMember)
        {
            try
            {
                OLBUIUtility.InitializeComboBox((DataView)dataSource.DataSource, m_ComboBoxQBNames);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }

        public void HandlePayeeChanged()
        {
            NotifyVendorChanged(true);
            UpdateAccountEditState();
        }

        #region Notification for Vendor or Account ComboBox Change

        private delegate void D_HandleVendorChange();
        private event D_HandleVendorChange m_FuncDoHandleVendorChange;

        private delegate void D_HandleAccountChange();
        private event D_HandleAccountChange m_FuncDoHandleAccountChange;

        public event VendorComboBoxChangedHandler VendorComboBoxChanged;

        protected virtual void OnVendorComboBoxChanged(bool bForceChange)
        {
            // notify interested parties.
            NotifyVendorChanged(bForceChange);
        }

        /// <summary>
        /// Notifies listeners that the selected vendor changed.
        /// </summary>
        /// <param name="bForceChange">Notify even when no valid vendor entry is selected</param>
        private void NotifyVendorChanged(bool bForceChange)
        {
            // Every return path below clears this again. A missed reset would stop totals and
            // validation.
            m_bProcessing = true;

            // If we have a valid vendor (not the first entry)
            if (m_ComboBoxQBNames.SelectedIndex > 0)
            {
                // don't update if we've already selected the vendor
                if (!NeedToRefreshBills())
                {
                    m_bProcessing = false;
                    return;
                }

                // for tracking sake
                m_strPayeeName = m_ComboBoxQBNames.GetFormattedText();

                if (null != VendorComboBoxChanged)
                {
                    VendorComboBoxChanged();
                }
            }
            else
            {
                // reset the editable text to match the default callback
                if (m_ComboBoxQBNames.IsInternalTextReset())
                {
                    m_strPayeeName = string.Empty;
                }
                else if (!String.IsNullOrEmpty(m_strPayeeName))
                {
                    // default action will clear this as we set the index to -1, so set it back.
                    // if this was blank before, the default will have cleared it and everything is already blank
                    m_bQBNameInternalUpdate = true;
                    m_ComboBoxQBNames.SetFormattedText(m_strPayeeName);
                    m_bQBNameInternalUpdate = false;
                }

                if (bForceChange)
                {
                    // check to see if the payeename hasn't changed since the last time we downloaded, compare formatted text
                    if (!String.IsNullOrEmpty(m_strPayeeName) &&
                    (m_strPayeeName.Equals(m_ComboBoxQBNames.GetFormattedText())))
                    {
                        m_bProcessing = false;
                        return;
                    }

                    if (null != VendorComboBoxChanged)
                    {
                        VendorComboBoxChanged();
                    }
                }
            }

            m_bProcessing = false;
        }

        private bool NeedToRefreshBills()
        {
            bool bRet = true;
            // Refresh is skipped only when the name is unchanged and the validation delegate
            // exists and returns true. With no delegate it always refreshes.
            if (m_strPayeeName.Equals(m_ComboBoxQBNames.GetFormattedText()) &&
                (null != m_DelegateValidateNameAndSelectedBills) &&
                (true == m_DelegateValidateNameAndSelectedBills()))
            {
                bRet = false;
            }
            return bRet;
        }

        public event AccountComboBoxChangedHandler AccountComboBoxChanged;

        protected virtual void OnAccountComboBoxChanged()
        {
            // notify interested parties.
            NotifyAccountChanged();
        }

        private void NotifyAccountChanged()
        {
            m_bProcessing = true;

            if (null != AccountComboBoxChanged)
            {
                AccountComboBoxChanged();
            }

            m_bProcessing = false;
        }

        #endregion

        private void DataGridView_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            decimal amountToPay = (decimal)0.00;

            if (Convert.ToBoolean(m_DataGridView.CurrentRow.Cells["SelectBill"].Value))
            {
                amountToPay = Convert.ToDecimal(m_DataGridView.CurrentRow.Cells["AmountDue"].Value.ToString());

                m_DataGridView.CurrentRow.Cells["AmountPaid"].Value = Convert.ToString(amountToPay);
            }
        }

        private void DownloadAmount_Click(object sender, EventArgs e)
        {

        }

        private void InThisDepositHeaderLabel_Click(object sender, EventArgs e)
        {

        }

        #region Internal Functions

        private void HandleVendorChanged(bool bForceChange)
        {
            // If the current name is "", set the last selected vendor Rec number to -1
            if (m_ComboBoxQBNames.Text == string.Empty)
            {
                m_lastSelectedVendorRecNum = -1;
                m_strLastSelectedVendor = string.Empty;
            }

            // only if NameComboBox isn't in internal processing mode and also we don't have an internal update
            if (!m_ComboBoxQBNames.IsInInternalProcessingMode() && !m_bQBNameInternalUpdate)
            {
                NotifyVendorChanged(bForceChange);
            }

            // The total is zeroed only when nothing is ticked and no recompute is running.
            if (NoneSelected() && !m_updatingAmount)
            {
                TotalPayment = @"0.00";
            }

            MatchedToAmountWasChanged();
        }

        private void NameComboBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // BeginInvoke runs the handler after the combo's own pending events. Commit and Leave
            // can each queue it, and queued calls run in posting order.
            BeginInvoke(m_FuncDoHandleVendorChange);
        }

        private void NameComboBox_Leave(object sender, EventArgs e)
        {
            BeginInvoke(m_FuncDoHandleVendorChange);
        }

        private void DoHandleVendorChange()
        {
            // The raw combo text becomes the payee before the comparisons in NotifyVendorChanged.
            m_strPayeeName = m_ComboBoxQBNames.Text;
            // Perform Action
            HandleVendorChanged(true);
        }

        private void NameComboBox_TextChanged(object sender, EventArgs e)
        {

        }

        private void ClearGrid()
        {
            try
            {
                foreach (DataGridViewRow row in m_DataGridView.Rows)
                {
                    // The RecNum table is left intact, so a later UpdateRowsState re-ticks these
                    // bills.
                    row.Cells["SelectBill"].Value = false;
                    row.Cells["AmountPaid"].Value = "";
                    row.Cells["AmountPaid"].ReadOnly = true;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }

        /// <summary>
        /// Recomputes the total from every row. A whichColumnChanged of -1 sums only ticked rows
        /// with a committed amount. The SelectBill index handles a tick or untick, and the
        /// AmountPaid index handles an edited amount. Example: ticked rows of 100.00 and 25.5 give
        /// "125.50".
        /// </summary>
        private void UpdateAmountToPayTotal(int whichColumnChanged)
        {
            // CellValueChanged triggers when the grid is populated because of a sort too.
            // Don't update then.  It will make it look messed up.
            if (m_updatingAmount || m_bProcessing)
            {
                return;
            }
            // This is set before any cell is written. Writing AmountPaid below raises
            // CellValueChanged, which calls back into this method and would otherwise recurse.
            m_updatingAmount = true;

            decimal amountToPay = (decimal)0.00;
            decimal totalAmountBeingPaid = (decimal)0.00;

            {
                foreach (DataGridViewRow row in m_DataGridView.Rows)
                {
                    amountToPay = (decimal)0.00;

                    try
                    {
                        if (null == row.Cells
                            || null == row.Cells["SelectBill"]
                            || null == row.Cells["AmountPaid"]
                            || null == row.Cells["AmountDue"])
                        {
                            if (row.Cells["RecNum"] != null && row.Cells["RecNum"].Value != null)
                            {
                                m_selectedBillsRecNumAndAmount.Remove(row.Cells["RecNum"].Value.ToString());
                            }
                            // The break ends the whole loop, so rows after this one are left out
                            // of the total.
                            break;
                        }


                        // See if amountpaid getting changed
                        if (whichColumnChanged == m_SelectBillColumnIndex) // row checkbox was clicked.
                        {
                            //  if selected, set it to amountdue unless there was some amount there.
                            if (row.Cells["SelectBill"].EditedFormattedValue != null
                                && Convert.ToBoolean(row.Cells["SelectBill"].EditedFormattedValue.ToString()))
                            {
                                //Check for blank, and set to AmountDue; else keep the edited value;
                                if (row.Cells["AmountPaid"].EditedFormattedValue.ToString().Length == 0)
                                {
                                    // A tick on a row with a blank amount fills it with AmountDue.
                                    // A tick on a row with an amount already typed keeps that
                                    // amount.
                                    amountToPay = Convert.ToDecimal(row.Cells["AmountDue"].Value.ToString());
                                    row.Cells["AmountPaid"].Value = Convert.ToString(amountToPay);
                                }

                                amountToPay = Convert.ToDecimal(row.Cells["AmountPaid"].EditedFormattedValue);

                                if (row.Cells["RecNum"] != null && row.Cells["RecNum"].Value != null)
                                {
                                    // The amount is remembered by RecNum so UpdateRowsState can
                                    // restore it after a sort or rebind rebuilds the rows.
                                    m_selectedBillsRecNumAndAmount[row.Cells["RecNum"].Value.ToString()] =
                                                                        row.Cells["AmountPaid"].EditedFormattedValue.ToString();
                                }
                            }
                            else
                                if (row.Cells["SelectBill"].EditedFormattedValue != null
                                    && !Convert.ToBoolean(row.Cells["SelectBill"].EditedFormattedValue.ToString()))
                                {
                                    row.Cells["AmountPaid"].Value = "";
                                    if (row.Cells["RecNum"] != null && row.Cells["RecNum"].Value != null)
                                    {
                                        m_selectedBillsRecNumAndAmount.Remove(row.Cells["RecNum"].Value.ToString());
                                    }
                                }
                        } // Amount Paid column was modified.
                        else if (whichColumnChanged == m_AmountToPayColumnIndex) // Amount edited
                        {
                            if (row.Cells["AmountPaid"].EditedFormattedValue.ToString().Length > 0)
                            {
                                amountToPay = Convert.ToDecimal(row.Cells["AmountPaid"].EditedFormattedValue);

                                // Every row with a non-blank amount is recorded under its RecNum,
                                // not only the row being edited.
                                m_selectedBillsRecNumAndAmount[row.Cells["RecNum"].Value.ToString()] =
                                                                    row.Cells["AmountPaid"].EditedFormattedValue.ToString();
                            }
                        }
                        else if (-1 == whichColumnChanged
                            && row.Cells["SelectBill"].Value != null
                            && Convert.ToBoolean(row.Cells["SelectBill"].Value.ToString())
                            && row.Cells["AmountPaid"].Value != null
                            && row.Cells["AmountPaid"].Value.ToString() != string.Empty)
                        {
                            // Uses the committed Value, so only ticked rows with a non-empty
                            // amount add to the total.
                            amountToPay = Convert.ToDecimal(row.Cells["AmountPaid"].Value.ToString());
                        }
                    }
                    catch (Exception e)
                    {
                        MessageBox.Show(e.ToString());
                    }


                    totalAmountBeingPaid = totalAmountBeingPaid + amountToPay;
                }

                // Decimal keeps the largest scale of its operands, so 100.00 + 25.5 prints as
                // "125.50" in the current culture.
                TotalPayment = totalAmountBeingPaid.ToString();

                MatchedToAmountWasChanged();

                m_updatingAmount = false;
            }
        }

        private void UpdateVendor()
        {
            if (null == m_ComboBoxQBNames)
            {
                return;
            }

            if (m_strLastSelectedVendor != null)
            {
                // Puts the last selected vendor back and notifies without forcing, then re-ticks
                // its remembered bill.
                if (m_ComboBoxQBNames.Text != m_strLastSelectedVendor)
                {
                    m_ComboBoxQBNames.Text = m_strLastSelectedVendor;

                    NotifyVendorChanged(false);
                    CheckLastSelected();
                }
            }
        }

        private void CheckLastSelected()
        {

            // -1 means no bill is remembered.
            if (-1 == m_lastSelectedVendorRecNum)
            {
                return;
            }

            foreach (DataGridViewRow row in m_DataGridView.Rows)
            {
                // Assumes every row has a non-null RecNum.
                if (m_lastSelectedVendorRecNum.ToString() == row.Cells["RecNum"].Value.ToString())
                {
                    row.Cells["SelectBill"].Value = true;

                    return;
                }
            }
        }
        /// <summary>
        /// Difference is downloaded minus total. With 130.00 and 125.50 it shows 4.50 and neither
        /// label. With a total of 140.00 it shows -10.00 and "Amount Over". An empty label counts
        /// as zero. Any other text must parse as a decimal.
        /// </summary>
        private void MatchedToAmountWasChanged()
        {
            decimal sizeOfDifferenceBox = (decimal)0.00;
            decimal amountDownloaded = (decimal)0.00;
            decimal totalPayment = (decimal)0.00;

            // An empty downloaded amount counts as zero.
            if (Amount != string.Empty)
            {
                amountDownloaded = Convert.ToDecimal(Amount);
            }

            if (TotalPayment != string.Empty)
            {
                totalPayment = Convert.ToDecimal(TotalPayment);
            }

            sizeOfDifferenceBox = sizeOfDifferenceBox + (amountDownloaded - totalPayment);

            DifferenceAmountLabel.Text = sizeOfDifferenceBox.ToString();

            // Decimal equality ignores scale, so 0.00 and 0 both count as matched.
            if (sizeOfDifferenceBox == Convert.ToDecimal(0.00))
            {
                ShowMatchedLabel(true);
                ShowTooMuchLabel(false);
            }
            else if (sizeOfDifferenceBox < Convert.ToDecimal(0.00))
            {
                ShowTooMuchLabel(true);
                ShowMatchedLabel(false);
            }
            else
            {
                ShowMatchedLabel(false);
                ShowTooMuchLabel(false);
            }
        }

        private void ShowMatchedLabel(bool show)
        {
            MatchLabel.Visible = show;
        }

        private void ShowTooMuchLabel(bool show)
        {
            TooMuchAmountLabel.Visible = show;
        }

        #endregion

        #region Public Functions

        public DataGridViewRow GetRow(int iIndex)
        {
            DataGridViewRow drRet = null;

            // Returns null for an index out of range or for the new-row placeholder.
            if (iIndex < m_DataGridView.Rows.Count && iIndex >= 0)
            {
                if (null == m_DataGridView.Rows[iIndex] || m_DataGridView.Rows[iIndex].IsNewRow)
                {
                    drRet = null;
                }
                else
                {
                    drRet = m_DataGridView.Rows[iIndex];
                }
            }

            return drRet;
        }

        public int GetNumRows()
        {
            return m_DataGridView.Rows.Count;
        }
        #endregion

        #region Events management

        private void BillPaymentGrid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Nothing is totalled until LoadData binds the grid, and nothing after UnloadData.
            if (m_bGridBoundToData)
            {
                if (m_DataGridView.CurrentRow != null)
                {
                    if (e.ColumnIndex == this.m_SelectBillColumnIndex ||
                        e.ColumnIndex == this.m_AmountToPayColumnIndex)
                    {
                        UpdateAmountToPayTotal(e.ColumnIndex);
                    }
                }
            }
        }

        private bool NoneSelected()
        {
            foreach (DataGridViewRow row in m_DataGridView.Rows)
            {
                if (null != row.Cells["SelectBill"].Value
                    && Convert.ToBoolean(row.Cells["SelectBill"].Value.ToString()))
                {
                    return false;
                }
            }
            return true;
        }

        private void DataGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == m_SelectBillColumnIndex && e.RowIndex >= 0)
            {
                // Hack to make the check mark show up right away;  the switch back to the same column
                // sets the checked state to be shown in the grid.
                m_DataGridView.CurrentCell = m_DataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex + 1];

                m_DataGridView.CurrentCell = m_DataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex];

                // The select column index makes the recompute read the new tick state and fill or
                // clear the amount.
                UpdateAmountToPayTotal(e.ColumnIndex);

                // Makes the amount editable for rows now held in the RecNum table.
                UpdateRowsState();
            }
        }

        private void m_DataGridView_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            // If we are processing we don't want to catch this event since all events will need to wait for a major section to complete.
            if (m_bProcessing)
            {
                return;
            }

            UpdateRowsState();
        }

        // Check for invalid data entered.  
        // DataGridViewColumnTextBoxQBAmount doesn't check for the following:
        //  - a blank amount to pay value from having the SelectedBill entry but no value;
        //  - a negative value or value equal or less than 0.
        // If those exist, error is thrown and the old value is used.
        private void m_DataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // avoid catching this event is we're processing internal state changes
            if (m_bProcessing || m_baseSortProcessing)
            {
                return;
            }

            DataGridViewRow curRow = m_DataGridView.CurrentRow;

            if (curRow != null)
            {
                DataGridViewCell selectCell = curRow.Cells["SelectBill"];
                DataGridViewCell amountPaidCell = curRow.Cells["AmountPaid"];

                // Only a ticked row whose amount cell was the one edited is checked.
                if ((amountPaidCell != null) && (selectCell != null) && 
                    (e.ColumnIndex == m_AmountToPayColumnIndex) &&
                    (selectCell.Value != null) && (Convert.ToBoolean(selectCell.Value.ToString())) &&
                    (amountPaidCell.Value != null))
                {
                    if (amountPaidCell.Value.ToString().Trim().Equals(string.Empty))
                    {
                        MessageBox.Show(@"Payment amount cannot be left blank! Resetting value to amount owed.");

                        // A blank amount is replaced by the bill's AmountDue.
                        amountPaidCell.Value = m_DataGridView.CurrentRow.Cells["AmountDue"].Value;
                    }
                    else if (Convert.ToDecimal(amountPaidCell.EditedFormattedValue) <= decimal.Zero)
                    {
                        MessageBox.Show(@"Payment amount must be positive and greater than zero! Resetting value to amount owed.");

                        amountPaidCell.Value = m_DataGridView.CurrentRow.Cells["AmountDue"].Value;
                    }
                }
            }
        }

        private void m_DataGridView_Sorted(object sender, EventArgs e)
        {
            m_baseSortProcessing = false;
            UpdateRowsState();
        }

        private void UpdateRowsState()
        {
            try
            {
                // Always set Processing to true to make sure nothing triggers from a Cell_Edit_End
                m_bProcessing = true;

                // Sorting or rebinding recreates the rows. Ticks and amounts are restored from the
                // RecNum table, and only restored rows get an editable amount.
                foreach (DataGridViewRow row in m_DataGridView.Rows)
                {
                    if (m_selectedBillsRecNumAndAmount.Contains(row.Cells["RecNum"].Value.ToString()))
                    {
                        row.Cells["SelectBill"].Value = true;
                        row.Cells["AmountPaid"].Value = m_selectedBillsRecNumAndAmount[row.Cells["RecNum"].Value.ToString()];
                        row.Cells["AmountPaid"].ReadOnly = false;
                    }
                    else
                    {
                        row.Cells["AmountPaid"].ReadOnly = true;
                    }
                }

                // Set it back to false to allow other external functions to resume work as usual
                m_bProcessing = false;

                // Force an update to make sure the label contains the right values.
                UpdateAmountToPayTotal(-1);
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.ToString());
            }
        }

        private void DoHandleAccountChange()
        {
            // notify interested parties
            NotifyAccountChanged();

            // After listeners run, the combo text is put back to the stored account.
            if (!m_ComboBoxQBAccounts.Text.Equals(m_strAccount))
            {
                // reset this again
                m_ComboBoxQBAccounts.Text = m_strAccount;
            }

            // When nothing is ticked this returns early, so the vendor text below is not restored.
            if (NoneSelected() && !m_updatingAmount)
            {
                TotalPayment = @"0.00";
                return;
            }
            else
            {
                MatchedToAmountWasChanged();
            }

            // next, see if we have a vendor selected; if so go back to this category
            if (!String.IsNullOrEmpty(m_strLastSelectedVendor))
            {
                m_ComboBoxQBNames.SetFormattedText(m_strLastSelectedVendor);
            }
        }

        private void AccountComboBox_Leave(object sender, EventArgs e)
        {
            HandleAccountComboBoxChange();
        }

        private void AccountComboBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            HandleAccountComboBoxChange();
        }

        private void HandleAccountComboBoxChange()
        {
            try
            {
                // If we have a valid account (not the first entry, which is ADD NEW), add
                if (0 < m_ComboBoxQBAccounts.SelectedIndex)
                {
                    // The combo's DataSource must be a DataTable whose row order matches the item
                    // order, since the row is taken by SelectedIndex.
                    string newAccount = (m_ComboBoxQBAccounts.DataSource as DataTable).Rows[m_ComboBoxQBAccounts.SelectedIndex][Resource.StrColumnLongName].ToString();

                    // this is the same selection as last time, ok to skip.
                    if (m_strAccount.Equals(newAccount))
                    {
                        return;
                    }

                    // set the current account to the selected.
                    m_strAccount = newAccount;

                    // Deferred like the vendor change, so the combo's own events finish first.
                    BeginInvoke(m_FuncDoHandleAccountChange);
                }
                else if ((-1 == m_ComboBoxQBAccounts.SelectedIndex))
                {
                    // Do this for any activity except while a new account is being added; that matches the exact same signal
                    // as no item having been selected from the drop down, so it is filtered out here.
                    if (!String.IsNullOrEmpty(m_strAccount) && !m_ComboBoxQBAccounts.IsAddNewInProgress())
                    {
                        m_strAccount = string.Empty;

                        BeginInvoke(m_FuncDoHandleAccountChange);
                    }
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.ToString());
            }
        }

        public delegate void D_BillPaymentGridEnterHandler();
        public event D_BillPaymentGridEnterHandler BillPaymentGridEnter;

        private void OnBillPaymentGridEnter()
        {
            if (null != BillPaymentGridEnter)
            {
                BillPaymentGridEnter();
            }
        }

        private void m_DataGridView_Enter(object sender, EventArgs e)
        {
            OnBillPaymentGridEnter();
        }

        public delegate void D_BillPaymentGridLeaveHandler();
        public event D_BillPaymentGridLeaveHandler BillPaymentGridLeave;

        private void OnBillPaymentGridLeave()
        {
            if (null != BillPaymentGridLeave)
            {
                BillPaymentGridLeave();
            }
        }

        private void m_DataGridView_Leave(object sender, EventArgs e)
        {
            OnBillPaymentGridLeave();
        }

        public delegate void D_BillPaymentGridMouseCellClickedHandler(int nRowIndex, int nColIndex);
        public event D_BillPaymentGridMouseCellClickedHandler BillPaymentGridMouseCellClicked;

        private void OnBillPaymentGridMouseCellClicked(int nRowIndex, int nColIndex)
        {
            if (null != BillPaymentGridMouseCellClicked)
            {
                BillPaymentGridMouseCellClicked(nRowIndex, nColIndex);
            }
        }

        private void m_DataGridView_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            OnBillPaymentGridMouseCellClicked(e.RowIndex, e.ColumnIndex);
        }

        public event TextSelectedHandler TextSelected;

        private void OnTextSelected()
        {
            if (null != TextSelected)
            {
                TextSelected();
            }
        }

        public event TextUnSelectedHandler TextUnSelected;

        private void OnTextUnSelected()
        {
            if (null != TextUnSelected)
            {
                TextUnSelected();
            }
        }

        public event PastableComponentEnterHandler PastableComponentEnter;

        private void OnPastableComponentEnter()
        {
            if (null != PastableComponentEnter)
            {
                PastableComponentEnter();
            }
        }

        public event PastableComponentLeaveHandler PastableComponentLeave;

        private void OnPastableComponentLeave()
        {
            if (null != PastableComponentLeave)
            {
                PastableComponentLeave();
            }
        }

        public delegate void D_BillPaymentGridArrowKeyDownHandler(bool bForward, int nRowIndex, int nColIndex);
        public event D_BillPaymentGridArrowKeyDownHandler BillPaymentGridArrowKeyDown;

        private void OnBillPaymentGridArrowKeyDown(bool bForward, int nRowIndex, int nColIndex)
        {
            if (null != BillPaymentGridArrowKeyDown)
            {
                BillPaymentGridArrowKeyDown(bForward, nRowIndex, nColIndex);
            }
        }

        private void m_DataGridView_KeyDown(object sender, KeyEventArgs e)
        {
            Keys key = e.KeyCode;
            switch (key)
            {
                case Keys.Left:
                    {
                        // Listeners are told only when the grid has a current cell.
                        DataGridViewCell curCell = m_DataGridView.CurrentCell;
                        if (null != curCell)
                        {
                            OnBillPaymentGridArrowKeyDown(false, curCell.RowIndex, curCell.ColumnIndex);
                        }
                        // Marked handled so the grid doesn't move the cell itself; listeners
                        // decide where focus goes.
                        e.Handled = true;
                    }
                    break;

                case Keys.Right:
                    {
                        DataGridViewCell curCell = m_DataGridView.CurrentCell;
                        if (null != curCell)
                        {
                            OnBillPaymentGridArrowKeyDown(true, curCell.RowIndex, curCell.ColumnIndex);
                        }
                        e.Handled = true;
                    }
                    break;
            }
        }

        private void OnTextProgrammaticallyChanged()
        {
            // we get this call on the ADD NEW the first time this control is filled with data.  If we handle it here, it will behave exactly
            // the same as if a new account has been chosen.  We only handle it when no new account is being added.
            if (!m_ComboBoxQBAccounts.IsAddNewInProgress())
            {
                HandleAccountComboBoxChange();
            }
        }

        #endregion
    }
}
