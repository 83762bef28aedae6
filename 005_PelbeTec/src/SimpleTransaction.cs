/*
 * Hosts one transaction for editing: payee, source account, read-only amount, and, when expanded,
 * date, number, memo and an expenses grid that splits the amount across several accounts. The
 * control starts in a compact layout built by MoveObjectsUp. ShowDetailsGrid reveals the detail
 * controls, re-lays them out with MoveObjectsDown and seeds the grid. HideDetailsGrid collapses
 * the control and turns the grid's accounts into either a single account or a disabled "splits"
 * combo box. m_bIsDetailsGridViewSet and m_bHasSplitLines tie the two layouts together, and every
 * grid cell change or leave recomputes the running total. Child control changes go to the host as
 * parameterless events and through public delegate fields, several of them queued with BeginInvoke
 * so they run after the current event has finished.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.XPath;
using System.Web;

using PelbeTec.Resources;

namespace PelbeTec
{
    /// <summary>
    /// The host supplies data through the Set...DataBindingAndDisplay methods and
    /// InitializeGridExpenses. Until then the grid combo tables that IsBillable and GetPayeeType
    /// scan have no rows to match.
    /// </summary>
    public class SimpleTransaction : UserControl
    {
        /// <summary>
        /// Host callback that SendPayeeChanged queues after a payee change made while tabbing. The
        /// argument is true for forward tabbing: it is the inverse of the combo's
        /// m_bBackwardTabbing flag.
        /// </summary>
        public delegate void D_TabToNextControl( bool bForward );
        /// <summary>
        /// Host callback that runs before a programmatic payee text change is handled, so the host
        /// can forget its previous payee first.
        /// </summary>
        public delegate void D_ClearPreviouslySelectedPayee();
        /// <summary>
        /// Host callback that runs at the end of HandlePayeeChanged, after m_strPayeeName and
        /// PayeeNameChanged have been updated.
        /// </summary>
        public delegate void D_HandlePossibleOpenBillsForChangedVendor();
        /// <summary>
        /// Per-row callback type; the constructor adds AutoCalcNewRow to
        /// m_FunHandleAutoCalcInNewRow.
        /// </summary>
        public delegate void D_HandleAutoCalcInNewRow(int nRowIndex);
        /// <summary>
        /// Top-index lookup keyed by a type and a column string. GetNameTopIndex passes
        /// "NAMES","VENDOR" and GetAccountTopIndex passes "ACCOUNTS","EXPENSE".
        /// </summary>
        public delegate int D_GetTopIndex(string type, string column);

        /// <summary>
        /// HideDetailsGrid compares the count of non-empty grid account cells against this value.
        /// Two or more puts the account combo into split mode; one or zero restores normal
        /// single-account editing.
        /// </summary>
        private static readonly int MINIMUM_LINES_FOR_A_SPLIT = 2;
        /// <summary>
        /// UpdateRemoveButton enables Remove only when the grid has more rows than this. With
        /// exactly one row, the last line can't be removed through the button.
        /// </summary>
        private static readonly int MINIMUM_ROW_COUNT = 1;

        /// <summary>
        /// Last payee and account seen by UpdateRowData. Both fields are shared by all grid rows,
        /// so the billable flag is recomputed only when a pair differs from the last pair seen in
        /// any row.
        /// </summary>
        private string m_strLastSelectedPayee = String.Empty;
        private string m_strLastSelectedAccount = String.Empty;
        /// <summary>
        /// True while the detail layout is shown. ShowDetailsGrid sets it; HideDetailsGrid and
        /// SetDefaultDisplay clear it. ShowDetailsGrid reads it so the layout change runs only once
        /// per expansion.
        /// </summary>
        private bool m_bIsDetailsGridViewSet = false;
        /// <summary>
        /// Sum of the grid's amount cells as of the last UpdateExpensesTotal. GetRunningTotal
        /// returns this cached value, and ClearGridExpenses resets it to zero.
        /// </summary>
        private decimal m_gridViewExpenseTotal = 0M;
        /// <summary>
        /// Row count of the account association view passed to SetAccountDataViewAndDisplay.
        /// </summary>
        private int m_acctAssociationCount = 0;
        /// <summary>
        /// True when the grid holds split lines, set either by more than one account association or
        /// by HideDetailsGrid finding two or more accounts. While true, ShowDetailsGrid adds no
        /// rows and Resize keeps the amount fields in the expanded position.
        /// </summary>
        private bool m_bHasSplitLines = false;
        /// <summary>
        /// Guards FillAmountInSplit so the header amount is copied into the grid's first row only
        /// once. ClearGridExpenses resets it, so the next expansion copies the amount again.
        /// </summary>
        public bool IsFirstTimeSplitAmountFilled = false;

        /// <summary>
        /// Public callbacks set by the host; each call site skips a callback that is null.
        /// </summary>
        public D_TabToNextControl m_FunTabToNextControl = null;
        public D_ClearPreviouslySelectedPayee m_FunClearPreviouslySelectedPayee = null;
        public D_HandlePossibleOpenBillsForChangedVendor m_FunHandlePossibleOpenBillsForChangedVendor = null;
        /// <summary>
        /// The constructor adds AutoCalcNewRow to this delegate, so it is never null after
        /// construction.
        /// </summary>
        public D_HandleAutoCalcInNewRow m_FunHandleAutoCalcInNewRow = null;

        // Location offset so everything's nice and pretty
        private int m_nOffsetX;
        /// <summary>
        /// Layout origin and spacing in pixels. The constructor sets them to 13, 53 and 10, and
        /// MoveObjectsUp and MoveObjectsDown read them.
        /// </summary>
        private int m_nOffsetY;
        private int m_nSpacerOffset;

        /// <summary>
        /// Cached payee name. SetPayeeName and DoProcessPayeeChanged set it, and GetPayeeName
        /// returns it instead of the live combo text.
        /// </summary>
        private String m_strPayeeName       = String.Empty;
        /// <summary>
        /// Cached account name. SetAccountName and the account combo's commit and leave handlers
        /// set it, and GetAccountName returns it.
        /// </summary>
        private String m_strAccount         = String.Empty;

        /// <summary>
        /// Private delegate type so HandlePayeeChanged and SendPayeeChanged can be stored as fields
        /// and passed to BeginInvoke.
        /// </summary>
        private delegate void D_HandlePayeeChanged();
        private D_HandlePayeeChanged m_pFuncHandlePayeeChanged = null;
        private D_HandlePayeeChanged m_pFuncSendPayeeChanged = null;

        /// <summary>
        /// True only while SetPayeeName runs, bracketing its programmatic update of the payee
        /// combo.
        /// </summary>
        private bool m_bQBNameInternalUpdate = false;
        /// <summary>
        /// Set by SendPayeeChanged when it queues a tab to the next control. The next
        /// SendPayeeChanged call, triggered by that tab's Leave, sees the flag, clears it and skips
        /// payee handling, so one change is handled once.
        /// </summary>
        private bool m_bIsentTab = false;

        // Construtor.
        public SimpleTransaction()
        {
            // Creates every child control, so it must run before any line below touches the combo
            // boxes or the grid.
            this.InitializeComponent();

            // With these values MoveObjectsUp places NameLabel at (13,53), and each gap between
            // controls is 10 pixels.
            this.m_nOffsetX = 13;
            this.m_nOffsetY = 53;
            this.m_nSpacerOffset = 10;
            // Set before ClearGridExpenses, which resets it again and writes the $0.00 label.
            m_gridViewExpenseTotal = 0.00M;

            // If these aren't set to the same value, the text in the TextBox isn't the same as
            // what is being displayed in the list - which is bad.
            this.m_ComboBoxAccounts.ValueMember = this.m_ComboBoxAccounts.DisplayMember;
            this.m_ComboBoxQBNames.ValueMember = this.m_ComboBoxQBNames.DisplayMember;

            // Both combos and the grid's account column ask for their top index through these
            // wrappers. The wrappers forward to the host's GetTopIndexDelegate, or return -1 when
            // it is unset.
            m_ComboBoxQBNames.FuncGetTopIndex   = new ComboBoxQB.D_GetComboBoxTopIndex(GetNameTopIndex);
            m_ComboBoxAccounts.FuncGetTopIndex = new ComboBoxQB.D_GetComboBoxTopIndex(GetAccountTopIndex);
            m_DataGridViewExpenses.AccountTopIndex              = new ComboBoxQB.D_GetComboBoxTopIndex(GetAccountTopIndex);
            // CellEndEdit later raises this event with BeginInvoke, so grid row upkeep runs
            // through MaintainRows.
            m_FuncMaintainGridRows         += new D_MaintainGridRows(MaintainRows);

            // Starts with an empty grid, a zero total and no split state.
            this.ClearGridExpenses();

            // The grid calls back into UpdateRowData so billable flags stay in step with cell
            // changes it makes itself.
            m_DataGridViewExpenses.m_pFuncUpdateRowData += new D_UpdateRowData(UpdateRowData);
            m_FunHandleAutoCalcInNewRow += new D_HandleAutoCalcInNewRow(AutoCalcNewRow);
            // Handler fields used by BeginInvoke calls in the payee combo events.
            m_pFuncHandlePayeeChanged += new D_HandlePayeeChanged(HandlePayeeChanged);
            m_pFuncSendPayeeChanged += new D_HandlePayeeChanged(SendPayeeChanged);

            // Initial layout is compact: payee, account and amount only.
            this.MoveObjectsUp();
        }

        #region Public Functions

        public void SetAccountName(String strVal)
        {
            // When OLBUIUtility.SetComboBoxValue reports false, the cache is emptied, so
            // GetAccountName returns "" instead of a value the combo didn't accept.
            if (false == OLBUIUtility.SetComboBoxValue(m_ComboBoxAccounts, strVal))
            {
                m_strAccount = String.Empty;
            }
            else
            {
                m_strAccount = strVal;
            }
           
        }
        public void EnableAccountName()
        {
            // Re-enables the combo, which HideDetailsGrid disables while the grid holds splits.
            m_ComboBoxAccounts.Enabled = true;
           
        }

        public void SetPayeeName(String strVal)
        {
            // Raised around the programmatic update and lowered only after HandlePayeeChanged has
            // run synchronously.
            m_bQBNameInternalUpdate = true;
            if (OLBUIUtility.SetComboBoxValue(m_ComboBoxQBNames, strVal) == false)
            {
                m_strPayeeName = String.Empty;
            }
            else
            {
                m_strPayeeName = strVal;
            }
            // DoProcessPayeeChanged overwrites m_strPayeeName with the combo's formatted text, or
            // with "" after an internal reset. It also raises PayeeNameChanged and the open-bills
            // callback, so the branch above only decides the value in between.
            HandlePayeeChanged();
            m_bQBNameInternalUpdate = false;
        }

        private void m_ComboBoxQBNames_TextProgrammaticallyChanged()
        {
            // Host clears its previous payee first. Payee handling is then queued with BeginInvoke
            // so it runs after the combo finishes its own text update.
            if (m_FunClearPreviouslySelectedPayee != null)
            {
                m_FunClearPreviouslySelectedPayee();
            }
            this.BeginInvoke(m_pFuncHandlePayeeChanged);
        }


        public String GetPayeeName()
        {
            return m_strPayeeName;
        }

        public String GetAccountName()
        {
            // Returns the cached name, not the combo's live text; see GetSelectedAccountLongName
            // for the live value.
            return m_strAccount;
        }

        public String GetPayeeType()
        {
            try
            {
                // The type is looked up by exact, case-sensitive match of the combo text against
                // the long-name column. Empty text returns "" without a scan.
                string strSelectedItem = m_ComboBoxQBNames.Text;

                if (string.IsNullOrEmpty(strSelectedItem))
                {
                    return string.Empty;
                }

                // If the combo's DataSource is not a DataTable, datatable is null and the loop
                // throws. The catch below then leads to "".
                DataTable datatable = m_ComboBoxQBNames.DataSource as DataTable;

                // Example: text "Smith" matches a row whose long name is "Smith", and that row's
                // type column is returned. With no matching row the method falls through to "".
                foreach (DataRow row in datatable.Rows)
                {
                    string str = row[Resource.StrColumnLongName].ToString();

                    if (strSelectedItem.Equals(str))
                    {
                        return row[Resource.StrColumnType].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any lookup failure is swallowed and the method returns "".
                ex.ToString();
            }

            return string.Empty;
        }

        #endregion
        #region Props

        /// <summary>
        /// Gets and sets the DownloadName string
        /// </summary>
        public string strDownloadName
        {
            get
            {
                return DownlaodNameLabel.Text;
            }
            set
            {
                // The "Downloaded payee name = " prefix label is hidden when there is no download
                // name, so it never shows alone.
                DownlaodNameLabel.Text = value;
                if (DownlaodNameLabel.Text == "")
                {
                    this.DownLoadEqualsLabel.Visible = false;    // Don't show downlaod name, if no download name is there.
                }
                else
                {
                    this.DownLoadEqualsLabel.Visible = true;
                }
            }
        }

        /// <summary>
        /// Gets and sets the Date string
        /// </summary>
        public string strDate
        {
            get
            {
                String strVal = String.Empty;

                try
                {
                    // Time of day is dropped, so the string always has the MM-dd-yyyy form. For
                    // example, 7 March 2008 gives "03-07-2008".
                    DateTime date = m_DateTimePicker.Value;

                    date = date.Date;
                    strVal = date.ToString("MM-dd-yyyy");
                }
                catch (Exception e)
                {
                    // On failure the user sees the exception and the getter returns "".
                    MessageBox.Show(e.ToString());
                }

                return strVal;
            }
            set
            {
                // A null or empty string resets the picker to today. Any value assignment that
                // changes the date raises ValueChanged and so DateChanged.
                if (String.IsNullOrEmpty(value))
                {
                    m_DateTimePicker.Value = DateTime.Today;
                }
                else
                {
                    try
                    {
                        // OLBUIUtility.GetDateTime parses the string. If it throws, the picker
                        // keeps its previous value and a message box shows the bad string.
                        m_DateTimePicker.Value = OLBUIUtility.GetDateTime(value);
                    }
                    catch (Exception e)
                    {
                        MessageBox.Show("Invalid date string: " + value + "\n\n" + e.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Gets and sets the Number string
        /// </summary>
        public string strNumber
        {
            get
            {
                return m_TextBoxNumber.Text;
            }
            set
            {
                // Setting the text box goes through its TextChanged handler, which raises
                // NumberChanged.
                m_TextBoxNumber.Text = value;
            }
        }

        /// <summary>
        /// Gets and sets the Amount string
        /// </summary>
        public string strAmount
        {
            get
            {
                // m_Amount is a Label, so the amount is display-only. FillAmountInSplit copies
                // this text into the grid's first row.
                return m_Amount.Text;
            }
            set
            {
                m_Amount.Text = value;
            }
        }

        /// <summary>
        /// Gets and sets the Memo string
        /// </summary>
        public string strMemo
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

        /// <summary>
        /// Gets the Source Account 
        /// </summary>
        public string strSourceAccount
        {
            get
            {
               // Uses the combo's formatted text rather than Text, unlike
               // GetSelectedAccountLongName; assignments through the setter are ignored.
               return m_ComboBoxAccounts.GetFormattedText();
            }
            set
            {
            }
        }

        public String GetSelectedPayeeLongName()
        {
            // Live combo text, which can differ from GetPayeeName's cached value until a payee
            // change has been processed.
            return m_ComboBoxQBNames.Text;
        }
        /// 
        /// used to get the selected account not the source account
        /// Be warned if you don't focus on the grid after a change this function will fail.
        /// the grids text isn't always updated properly.
        /// 
        /// <returns></returns>
        public String GetSelectedAccountLongName()
        {
            return m_ComboBoxAccounts.Text;
        }

        /// <summary>
        /// Get Account for the Single Transaction Details grid cell which is currently initializing for Add New. 
        /// When new row is added into grid, cursor does not focus in the new row automatically. To fix
        /// this issue, this function is added.
        /// </summary>
        /// <returns></returns>
        public String GetAccountNameForCurrentySelectedRow()
        {
            // The grid returns -1 when no cell is initializing an add-new row; that case, a null
            // cell or a null value all give "".
            int index = m_DataGridViewExpenses.GetRowIndexForCellInitiatingAddNew();

            if ( -1 != index )
            {
                ComboBoxQBCell cell = (ComboBoxQBCell)m_DataGridViewExpenses.Rows[index].Cells[Resource.StrAccountGridComboBox];

                if ( (cell != null) && (cell.Value != null) )
                {
                    return cell.Value.ToString();
                }
            }

            return string.Empty;
        }

        public void SetAmountReadonly()
        {
            // Only the border changes; m_Amount is already a Label and so never editable.
            m_Amount.BorderStyle = BorderStyle.None;
        }

        public void SetNumberReadonly()
        {
            m_TextBoxNumber.BorderStyle = BorderStyle.None;
            m_TextBoxNumber.BackColor   = Color.FromArgb( 230, 239, 243 );
            // Makes the number box look like a label and blocks typing; SetNumberReadWrite
            // restores the standard editable look.
            m_TextBoxNumber.ReadOnly    = true;
        }

        public void SetNumberReadWrite()
        {
            m_TextBoxNumber.BorderStyle = BorderStyle.Fixed3D;
            m_TextBoxNumber.BackColor   = SystemColors.Window;
            m_TextBoxNumber.ReadOnly    = false;
        }

        public decimal GetRunningTotal()
        {
            // No recalculation happens here; the value is only as fresh as the last grid cell
            // change, leave or row removal.
            return m_gridViewExpenseTotal;
        }

        public void SetPayeeDataBindingAndDisplay(BindingSource dataSource, string strDisplayMember)
        {
            try
            {
                // The BindingSource must wrap a DataView, or the cast throws. XML
                // invalid-character exceptions are ignored silently; any other failure is shown.
                OLBUIUtility.InitializeComboBox((DataView)dataSource.DataSource, m_ComboBoxQBNames);
            }
            catch (Exception e)
            {
                if (false == OLBUIUtility.IsXMLInvalidCharacterException(e))
                {
                    MessageBox.Show(e.ToString());
                }
            }
        }

        /// <summary>
        /// This function sets the PayeeTable Data binding and display.
        /// </summary>
        /// <param name="dataSource"></param>
        public void SetSplitTablePayeeDataAndDisplay( BindingSource dataSource, string strDisplayMember )
        {
            try
            {
                // Do not initialize when empty result is set.
                if ( dataSource.Count > 0 ) 
                {
                    string cbTableColumn = Resource.StrCustomerJobGridComboBox;
                    OLBUIUtility.InitializeGridComboBox(this.m_DataGridViewExpenses, (DataView)dataSource.DataSource, cbTableColumn, strDisplayMember);
                }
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
                // remove filter on binding source since we need all accounts
                dataSource.Filter = "";

                OLBUIUtility.InitializeComboBox((DataView)dataSource.DataSource, m_ComboBoxAccounts);

                // Tells the combo which account is this account, from
                // OLBUIUtility.GetThisAccountLongName.
                m_ComboBoxAccounts.SetThisAccountName(OLBUIUtility.GetThisAccountLongName());
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }

        /// <summary>
        /// This function sets the AccountTable Data binding and display.
        /// </summary>
        /// <param name="dataSource"></param>
        public void SetSplitTableAccountDataBindingAndDisplay( BindingSource dataSource, string strDisplayMember )
        {
            try
            {
                // Do not initialize when empty result is set.
                if ( dataSource.Count > 0 ) 
                {
                    // Same rule as the payee variant: an empty result keeps the current Account
                    // column list.
                    string cbTableColumn = Resource.StrAccountGridComboBox;
                    OLBUIUtility.InitializeGridComboBox(this.m_DataGridViewExpenses, (DataView)dataSource.DataSource, cbTableColumn, strDisplayMember);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }

        /// <summary>
        /// This function sets the ClassTable Data binding and display.
        /// </summary>
        /// <param name="dataSource"></param>
        public void SetSplitTableClassDataBindingAndDisplay( BindingSource dataSource, string strDisplayMember )
        {
            try
            {
                // Do not initialize when empty result is set.
                if ( dataSource.Count > 0 ) 
                {
                    // Fills the grid's Class column list; SetClassDataBindingandDisplay does the
                    // same thing.
                    string cbTableColumn = Resource.StrClassGridComboBox;
                    OLBUIUtility.InitializeGridComboBox(this.m_DataGridViewExpenses, (DataView)dataSource.DataSource, cbTableColumn, strDisplayMember);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }

        public void SetAccountDataViewAndDisplay(DataView acctAssocDataView, string dataViewMemberToExtract, string cellTagToCompareWith)
        {
            try
            {
                 // The grid is cleared for every count, because both checks below clear it, and
                 // the combo is re-enabled whenever associations exist. Zero associations leave
                 // only the clear.
                 m_acctAssociationCount = acctAssocDataView.Count;

                 // en/disable combo box
                 if ( m_acctAssociationCount > 0 )
                 {
                     ClearGridExpenses();
                     m_ComboBoxAccounts.Enabled = true;
                 }

                if (m_acctAssociationCount == 0)
                {
                    ClearGridExpenses();
                } 
                else if (m_acctAssociationCount == 1) // Just one settin' on the dial... display it
                {
                    DataRowView drv = (DataRowView)acctAssocDataView[0];
                    // FindString returns -1 when no item starts with the name. Selecting -1 then
                    // leaves no item selected, but SetFormattedText still writes the name into the
                    // text.
                    int index = m_ComboBoxAccounts.FindString(drv[dataViewMemberToExtract].ToString());
                    String strAccountName = drv[dataViewMemberToExtract].ToString();
                    // hack...cant set to a selected item that is already selected
                    m_ComboBoxAccounts.SelectedIndex = -1;
                    m_ComboBoxAccounts.SelectedIndex = index;
                    // Text is set explicitly because selecting an index alone may not show the
                    // formatted name.
                    m_ComboBoxAccounts.SetFormattedText(strAccountName);
                    m_ComboBoxAccounts.Refresh();
                }
                else // more than one so setup the detail view 
                {
                    // More than one association: one grid row per association, then each account
                    // is placed by its "Order" column. For example, 3 associations with Order 0, 1
                    // and 2 fill rows 0 to 2.
                    int count = m_acctAssociationCount;

                    m_DataGridViewExpenses.Rows.Add(count);

                    foreach (DataRowView drv in acctAssocDataView)
                    {
                        // An Order value outside the grid's row range throws here; the catch shows
                        // it and the remaining rows stay unfilled.
                        ComboBoxQBCell cell = (ComboBoxQBCell)m_DataGridViewExpenses.Rows[Convert.ToInt32(drv["Order"].ToString())].Cells[Resource.StrAccountGridComboBox];
                        cell.Value = drv[dataViewMemberToExtract].ToString();
                    }

                    // Marks the grid as split, so ShowDetailsGrid shows these rows without adding
                    // or overwriting lines.
                    m_bHasSplitLines = true;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }

        public void InitializeGridExpenses(XPathNodeIterator node, string strQBNamesFilter)
        {
            try
            {
                DataGridView myGrid = m_DataGridViewExpenses;
                
                // configure the table with the columns it needs
                OLBUIUtility.ConfigureTable(node, myGrid);

                // The filter goes to the grid before the clear, so the cleared grid starts with
                // it.
                m_DataGridViewExpenses.SetQBNamesFilter( strQBNamesFilter );

                // if we set our intial values we need to clear the grid table and 
                // set the default values for amounts and such.
                ClearGridExpenses(); 
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }
        
        public void ClearGridExpenses()
        {
            m_DataGridViewExpenses.ClearAllRows();
            // Allows the header amount to be copied into the first grid row again on the next
            // expansion.
            IsFirstTimeSplitAmountFilled = false;

            m_bHasSplitLines = false;

            try
            {
                m_gridViewExpenseTotal = 0.00M;
                // Literal text here, while UpdateExpensesTotal builds the label from
                // Resource.StrTotalExpenses and a currency-formatted total.
                this.labelTotalExpense.Text = "Total Expenses: $0.00";

                this.labelTotalExpense.Refresh();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }

        public void SetClassDataBindingandDisplay(BindingSource dataSource, string strDisplayMember)
        {
            try
            {
                // Do not initialize when empty result is set.
                if ( dataSource.Count > 0 ) 
                {
                    string cbTableColumn = Resource.StrClassGridComboBox;
                    // Empty binding sources are skipped, so an existing Class list survives an
                    // empty refresh.
                    OLBUIUtility.InitializeGridComboBox(this.m_DataGridViewExpenses, (DataView)dataSource.DataSource, cbTableColumn, strDisplayMember );
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }

        public void HideClassTableColumn( string strClassColumnName )
        {
            // Moves the current cell off the column first; see HideTableColumn.
            HideTableColumn( strClassColumnName);
        }

        public void ShowClassTableColumn(string strClassColumnName )
        {
            try
            {
                // A name that matches no column makes this line fail, and the catch reports it in
                // a message box.
                m_DataGridViewExpenses.Columns[strClassColumnName].Visible = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString() + "\n\nYou tried to set visible state for not existing column");
            }
        }
       
        #endregion

        #region Private Functions

        private void HideTableColumn(string strColToShow)
        {
            try
            {
                // Get the current cell  
                if (m_DataGridViewExpenses.CurrentCell != null)
                {
                    // When the current cell sits in the column about to be hidden, it moves to
                    // column 0 of the same row, so the current cell never stays in a hidden
                    // column.
                    if (m_DataGridViewExpenses.CurrentCell.ColumnIndex == m_DataGridViewExpenses.Columns[strColToShow].Index)
                    {
                        m_DataGridViewExpenses.CurrentCell = m_DataGridViewExpenses.Rows[m_DataGridViewExpenses.CurrentCell.RowIndex].Cells[0];
                    }
                }

                // update visibility
                this.m_DataGridViewExpenses.Columns[strColToShow].Visible = false;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString() + "\n\nYou tried to set a column to visible that does not exist");
            }
        }

        /// 
        /// This function aligns Name label, its combo box. FI Account lable, its combo box. Amount lable, its text 
        /// box and shows "Show Split ..." Link. 
        /// 
        private void MoveObjectsUp()
        {
            // Label: Name
            // 
            Point newPoint = new Point();

            // Each control is placed from the position of one placed before it, so the order of
            // these steps matters. With the initial sizes, NameLabel goes to (13,53), the payee
            // combo to X = 13+70+10 = 93, and the download labels to Y = 53+17+10 = 80.
            newPoint.Y = this.m_nOffsetY;
            newPoint.X = this.m_nOffsetX;
            this.NameLabel.Location = newPoint;

            // Combo box: Payee Name
            //
            newPoint.Y = this.NameLabel.Location.Y;
            newPoint.X = this.NameLabel.Location.X + this.NameLabel.Width + this.m_nSpacerOffset;
            this.m_ComboBoxQBNames.Location = newPoint;

            newPoint.Y = this.NameLabel.Location.Y + this.NameLabel.Height + this.m_nSpacerOffset;
            newPoint.X = this.m_ComboBoxQBNames.Location.X;
            this.DownLoadEqualsLabel.Location = newPoint;

            newPoint.Y = this.DownLoadEqualsLabel.Location.Y;
            newPoint.X = this.DownLoadEqualsLabel.Location.X + this.DownLoadEqualsLabel.Width;
            this.DownlaodNameLabel.Location = newPoint;

            // Label: FI Account
            // 
            newPoint.Y = this.DownLoadEqualsLabel.Location.Y + (this.m_nSpacerOffset * 4);
            newPoint.X = this.m_nOffsetX;
            this.AccountLabel.Location = newPoint;

            // Combo box: FI Account
            // 
            newPoint.Y = this.AccountLabel.Location.Y;
            // AccountLabel is 70 wide, so the account combo also lands at X = 93, lining up with
            // the payee combo.
            newPoint.X = this.AccountLabel.Location.X + this.AccountLabel.Width + this.m_nSpacerOffset;
            this.m_ComboBoxAccounts.Location = newPoint;

            // Only Y moves: the amount label and value keep their X and line up with the account
            // row.
            newPoint = MoveAmountFieldsUp( newPoint);

            // ShowSplit now points to "Hide details..." link

            newPoint.Y = this.AccountLabel.Location.Y + this.Amountlabel.Height + (3 * m_nSpacerOffset);
            newPoint.X = this.AccountLabel.Location.X;
            this.ShowDetailsLink.Location = newPoint;
        }

        /// <summary>
        /// This function aligns the Date label, combo box, number label and combo box, Name label, combo box,
        /// Memo label and its text box, Amount label and its text box and
        /// Expenses label, its data grid with Remove button down.
        /// </summary>
        private void MoveObjectsDown()
        {
            //Combo box: Date
            // 
            Point newPoint = new Point();

            // DateLabel keeps its position from InitializeComponent, (13,23), and every other step
            // chains from it. The picker goes to X = 13+70+10 = 93.
            newPoint.Y = this.DateLabel.Location.Y;
            newPoint.X = this.DateLabel.Location.X + this.DateLabel.Width + this.m_nSpacerOffset;
            this.m_DateTimePicker.Location = newPoint;

            // Label: Number
            // 
            newPoint.Y = this.DateLabel.Location.Y + this.DateLabel.Height + (this.m_nSpacerOffset * 2);
            newPoint.X = this.DateLabel.Location.X;
            this.Numberlabel.Location = newPoint;

            // Text box: Number
            // 

            newPoint.Y = this.Numberlabel.Location.Y;
            newPoint.X = this.Numberlabel.Location.X + this.Numberlabel.Width + this.m_nSpacerOffset;
            this.m_TextBoxNumber.Location = newPoint;

            // Label: Name
            // 
            newPoint.Y = this.Numberlabel.Location.Y + this.Numberlabel.Height + (this.m_nSpacerOffset * 2);
            newPoint.X = this.NameLabel.Location.X;
            this.NameLabel.Location = newPoint;

            // Combo box: Payee Name
            //
            newPoint.Y = this.NameLabel.Location.Y;
            // The payee combo keeps the X that MoveObjectsUp gave it and only moves down to the
            // Name row.
            newPoint.X = this.m_ComboBoxQBNames.Location.X;
            this.m_ComboBoxQBNames.Location = newPoint;

            newPoint.Y = this.NameLabel.Location.Y + this.NameLabel.Height + this.m_nSpacerOffset;
            newPoint.X = this.m_ComboBoxQBNames.Location.X;
            this.DownLoadEqualsLabel.Location = newPoint;

            newPoint.Y = this.DownLoadEqualsLabel.Location.Y;
            newPoint.X = this.DownLoadEqualsLabel.Location.X + this.DownLoadEqualsLabel.Width;
            this.DownlaodNameLabel.Location = newPoint;

            // Label: Memo
            // 
            newPoint.Y = this.DownLoadEqualsLabel.Location.Y + this.DownLoadEqualsLabel.Height + this.m_nSpacerOffset;
            newPoint.X = this.AccountLabel.Location.X;
            this.MemoLabel.Location = newPoint;

            // Text box: Memo
            //

            newPoint.Y = this.MemoLabel.Location.Y;
            newPoint.X = this.MemoLabel.Location.X + this.MemoLabel.Width + this.m_nSpacerOffset;
            this.m_TextBoxMemo.Location = newPoint;

            // Puts the amount label and value on the Memo row, to its right.
            newPoint = MoveAmountFieldsDown(newPoint);

            // Label: Expenses
            // 
            newPoint.Y = this.MemoLabel.Location.Y + this.MemoLabel.Height + this.m_nSpacerOffset;
            newPoint.X = this.MemoLabel.Location.X;
            this.ExpensesLabel.Location = newPoint;

            // Table: Expenses (datagrid view)
            // 
            newPoint.Y = this.ExpensesLabel.Location.Y + this.ExpensesLabel.Height + this.m_nSpacerOffset;
            newPoint.X = this.ExpensesLabel.Location.X;
            this.m_DataGridViewExpenses.Location = newPoint;

            // Footer: Expenses

            newPoint.Y = this.m_DataGridViewExpenses.Location.Y + this.m_DataGridViewExpenses.Height;
            newPoint.X = this.m_DataGridViewExpenses.Location.X;
            this.TableFooter.Location = newPoint;

            // Button: Remove
            //
            newPoint.Y = this.TableFooter.Location.Y + 3;
            newPoint.X = this.TableFooter.Location.X + m_nSpacerOffset;
            m_BtnRemove.Location = newPoint;

            // Label: Total Expenses
            // 
            newPoint.Y = this.m_BtnRemove.Location.Y;
            // Right-aligns the total inside the footer. With the initial widths, X = 514 - 10 -
            // 214 = 290.
            newPoint.X = this.TableFooter.Width - m_nSpacerOffset - this.labelTotalExpense.Width;
            this.labelTotalExpense.Location = newPoint;

            // Button: Hide
            //
            newPoint.Y = this.TableFooter.Location.Y + this.TableFooter.Height + (5 * this.m_nSpacerOffset);
            newPoint.X = this.TableFooter.Location.X;
            this.HideDetailsLink.Location = newPoint;
        }

        private Point MoveAmountFieldsUp(Point newPoint)
        {
            // Point is a struct, so this works on a copy. The caller gets the last position back,
            // and the returned value is overwritten by the caller's next step.
            newPoint.Y = AccountLabel.Location.Y;

            newPoint.X = Amountlabel.Location.X;
            this.Amountlabel.Location = newPoint;

            //Combo box: Amount
            //
            newPoint.Y = Amountlabel.Location.Y;
            newPoint.X = this.m_Amount.Location.X;
            this.m_Amount.Location = newPoint;

            return newPoint;
        }

        private Point MoveAmountFieldsDown(Point newPoint)
        {
            // Label: Amount
            // 
            newPoint.Y = MemoLabel.Location.Y;

            newPoint.X = Amountlabel.Location.X;
            this.Amountlabel.Location = newPoint;

            //Combo box: Amount
            //
            newPoint.Y = MemoLabel.Location.Y;
            newPoint.X = this.m_Amount.Location.X;
            this.m_Amount.Location = newPoint;

            return newPoint;
        }
        public void SetDefaultPositions()
        {
            // Only re-lays out the compact positions; visibility is left as it is.
            MoveObjectsUp();
        }

        #endregion

        public DataGridViewRow GetFirstRow()
        {
            return GetSplitRow(0);
        }

        public DataGridViewRow GetSplitRow(int iIndex)
        {
            DataGridViewRow row = null;

            // No row is returned while there is no current row or the current row is the new-row
            // placeholder, whatever iIndex is. Otherwise an index outside 0..Count-1 also gives
            // null; for example, index 2 with two rows gives null.
            if (m_DataGridViewExpenses.CurrentRow == null || m_DataGridViewExpenses.CurrentRow.IsNewRow)
            {
                row = null;
            }
            else if (iIndex < m_DataGridViewExpenses.Rows.Count && iIndex >= 0)
            {
                row = m_DataGridViewExpenses.Rows[iIndex];
            }

            return row;
        }

        public void SetDefaultDisplay()
        {
            // Resets layout and visibility to the compact view but keeps the grid's rows, so a
            // later ShowDetailsGrid shows them again.
            SetDefaultPositions();
            HideDetails();
            m_bIsDetailsGridViewSet = false;
            this.labelTotalExpense.Visible = false;
            m_ComboBoxAccounts.Enabled = true;
        }

        private void ShowMultipleListView()
        {
            m_ComboBoxAccounts.Visible = false;
            AccountLabel.Visible = false;
            ShowDetailsLink.Visible = false;

            m_DataGridViewExpenses.Show();
        }

        private void FillAmountInSplit()
        {
            try
            {
                // ShowDetailsGrid adds a row before calling this when the grid is empty. If row 0
                // still doesn't exist, the index throws, the catch shows it, and the flag stays
                // false so a later call retries.
                if (!IsFirstTimeSplitAmountFilled)
                {
                    m_DataGridViewExpenses.Rows[0].Cells[Resource.strSimpleTransactionGridAmountColumnName].Value = strAmount;
                    IsFirstTimeSplitAmountFilled = true;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }

        private void ShowSingleListView()
        {
            m_ComboBoxAccounts.Visible = true;
            AccountLabel.Visible = true;
            ShowDetailsLink.Visible = true;

            m_DataGridViewExpenses.Hide();
        }

        private void ShowDetails()
        {
            // The account combo and its link are replaced by the grid; the grid's accounts take
            // over from the single account while it is shown.
            m_ComboBoxAccounts.Visible = false;
            AccountLabel.Visible = false;
            ShowDetailsLink.Visible = false;

            m_DataGridViewExpenses.Show();

            // Date, number and memo
            // 
            DateLabel.Visible = true;
            m_DateTimePicker.Visible = true;
            
            Numberlabel.Visible = true;
            m_TextBoxNumber.Visible = true;
            
            MemoLabel.Visible = true;
            m_TextBoxMemo.Visible = true;
            
            // Expenses
            // 
            ExpensesLabel.Visible = true;
            m_BtnRemove.Visible = true;
            TableFooter.Visible = true;
        }

        private void HideDetails()
        {
            // Grid view visibility off
            //
            m_DataGridViewExpenses.Hide();
            
            // Date Visibility off
            //
            DateLabel.Visible = false;
            m_DateTimePicker.Visible = false;
            
            // Number Visibility off
            //
            Numberlabel.Visible = false;
            m_TextBoxNumber.Visible = false;
            
            // Memo visibility off
            //
            MemoLabel.Visible = false;
            m_TextBoxMemo.Visible = false;
            
            // Expenses visibility off
            //
            ExpensesLabel.Visible = false;
            HideDetailsLink.Visible = false;
            TableFooter.Visible = false;

            // FI Account visibility on
            //
            m_ComboBoxAccounts.Visible = true;
            AccountLabel.Visible = true;
            
            // Show Split Button visibility on
            //
            ShowDetailsLink.Visible = true;
            
            // remove visibility off
            //
            m_BtnRemove.Visible = false;
        }

        #region Public Event Declarations

        public delegate void PayeeNameChangedHandler();
        /// <summary>
        /// Raised from DoProcessPayeeChanged only when the payee combo's text was not internally
        /// reset.
        /// </summary>
        public event PayeeNameChangedHandler PayeeNameChanged;

        #endregion


        // these delegates get the text from the list view selctions that were changed and the sequence of 
        // events is what can kick off error checking.
        #region ComboboxQBNames
        private void m_ComboBoxQBNames_Leave(object sender, EventArgs e)
        {
            // Queued so SendPayeeChanged runs after the Leave processing completes, when the
            // combo's tabbing flags are final.
            this.BeginInvoke(m_pFuncSendPayeeChanged);
        }

        private void m_ComboBoxQBNames_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // Queued so the payee is read after the combo has committed the new selection.
            this.BeginInvoke(m_pFuncHandlePayeeChanged);
        }

        public void SendPayeeChanged()
        {
            // Two-pass tab handling. On a forward Tab, the first call handles the change,
            // refocuses the combo, sets m_bIsentTab and queues TabToNextControl(true). The host's
            // tab causes another Leave, and this call clears both flags without handling the
            // change again.
            if (m_bIsentTab)
            {
                m_bIsentTab = false;
                m_ComboBoxQBNames.m_bUserTabbing = false;
            }
            else
            {
                if (m_ComboBoxQBNames.m_bUserTabbing)
                {
                    // Focus returns to the combo while the change is handled; the queued
                    // TabToNextControl then moves it on in the tab direction.
                    m_ComboBoxQBNames.Focus();
                }
                HandlePayeeChanged();

            }

            if (m_ComboBoxQBNames.m_bUserTabbing)
            {
                // Set even when no tab callback is registered, so the next call through this
                // method skips payee handling.
                m_bIsentTab = true;
                if (m_FunTabToNextControl != null)
                {
                    object[] args = { !m_ComboBoxQBNames.m_bBackwardTabbing };
                    this.BeginInvoke(m_FunTabToNextControl, args);
                }
            }
        }

        public void HandlePayeeChanged()
        {
            // The name is updated and PayeeNameChanged raised before the open-bills callback runs,
            // so that callback sees the new payee.
            DoProcessPayeeChanged();

            if (m_FunHandlePossibleOpenBillsForChangedVendor != null)
            {
                m_FunHandlePossibleOpenBillsForChangedVendor();
            }
        }

        private void DoProcessPayeeChanged()
        {
            // After an internal text reset the cached name is emptied and no event is raised.
            if( m_ComboBoxQBNames.IsInternalTextReset() )
            {
                m_strPayeeName = String.Empty;
            }
            else
            {
                m_strPayeeName = m_ComboBoxQBNames.GetFormattedText();
                if (PayeeNameChanged != null)
                {
                    PayeeNameChanged();
                }
            }
        }
        #endregion
        #region Events

        public event AccountChangedHandler AccountChanged;
        public delegate void AccountChangedHandler();


        protected virtual void OnAccountChanged()
        {
            GetAccountName();

            // Keeps the grid's first line in step with the single account: row 0's account cell
            // takes the combo text and the edit is committed before AccountChanged is raised.
            ComboBoxQBCell cell = (m_DataGridViewExpenses.Rows.Count > 0) ? (ComboBoxQBCell)m_DataGridViewExpenses.Rows[0].Cells[Resource.StrAccountGridComboBox] : null;
            

            if (cell != null)
            {
                cell.Value = m_ComboBoxAccounts.Text;
                m_DataGridViewExpenses.EndEdit();
            }

            if (AccountChanged != null)
            {
                AccountChanged();
            }
        }

        private void m_ComboBoxAccounts_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // The cache is updated before OnAccountChanged, so AccountChanged handlers calling
            // GetAccountName see the new value.
            m_strAccount = m_ComboBoxAccounts.GetFormattedText();
            OnAccountChanged();
        }

        private void m_ComboBoxAccounts_Leave(object sender, EventArgs e)
        {
            // Leaving the combo notifies again, so a commit followed by a leave raises
            // AccountChanged twice.
            m_strAccount = m_ComboBoxAccounts.GetFormattedText();
            OnAccountChanged();
        }

        #endregion
        #region "DatePickerQB"

        public delegate void DateChangedHandler();
        public event DateChangedHandler DateChanged;

        protected virtual void OnDateChanged()
        {
            if (DateChanged != null)
            {
                DateChanged();
            }
        }

        private void DateDateTimePicker_ValueChanged(object sender, EventArgs e)
        {
            // Every picker value change, including assignments through strDate, reaches
            // DateChanged.
            OnDateChanged();
        }

        #endregion


        public delegate void NumberChangedHandler();
        public event NumberChangedHandler NumberChanged;

        protected virtual void OnNumberChanged()
        {
            if (NumberChanged != null)
            {
                NumberChanged();
            }
        }

        private void NumberTextBox_TextChanged(object sender, EventArgs e)
        {
            // Writes the box's own text back through strNumber, then raises NumberChanged.
            strNumber = m_TextBoxNumber.Text;
            OnNumberChanged();
        }

        public delegate void MemoChangedHandler();
        public event MemoChangedHandler MemoChanged;

        protected virtual void OnMemoChanged()
        {
            if (MemoChanged != null)
            {
                MemoChanged();
            }
        }

        private void MemoTextBox_TextChanged(object sender, EventArgs e)
        {
            // Same pattern as the number box: the text goes back through strMemo, then MemoChanged
            // is raised.
            strMemo = m_TextBoxMemo.Text;
            OnMemoChanged();
        }

        #region Details Grid View Show/Hide
        /// <summary>
        /// Ensures that the account combo box is selected, and that the split links 
        /// are put in the correct state depending on whether there are one or more 
        /// account associations.
        /// </summary>
        public void ShowDetailGridWithAccountAssociation()
        {
            // The grid is opened automatically only when splits exist or it is already shown.
            // Otherwise the only effect is the focus move below.
            if ( m_bHasSplitLines || m_bIsDetailsGridViewSet )
            {
                ShowDetailsGrid();
            }
            else
            {   // do nothing if there are no association and the grid hasn't been set yet

                // When the user clears the focus from the name field, moving the focus to the
                // account field did not work, because the name field gets FocusOut after the
                // GotFocus event in the account field is processed. So the focus is only moved
                // here when the name field still has it and the user is not tabbing.
                if (m_ComboBoxQBNames.Focused && !m_ComboBoxQBNames.m_bUserTabbing)
                {
                    m_ComboBoxAccounts.Focus();
                }
            }
        }

        public void ShowDetailsGrid()
        {
            // Visibility changes before MoveObjectsDown so the relayout happens with the detail
            // controls shown. Both are skipped while the detail view is already up.
            if ( m_bIsDetailsGridViewSet == false )
            {
                // Re layout controls. ( Add few controls to the End of the controls and move the existing 
                // controls down)
                ShowDetails();
                MoveObjectsDown();
            }

            // Get the number of rows in the list
            int nrows = m_DataGridViewExpenses.Rows.Count;

            // If there are split lines, don't append any row into the list. i.e. Show all the available lines.
            // Else add a row or two ( one if the grid is empty, a second one if only one row is there )

            if ( !m_bHasSplitLines )
            {
                
                // nrows was taken before this add. An empty grid therefore gets exactly one row
                // and skips the block below: row 0's account is not set and no second row is added
                // in the same call.
                if (nrows == 0)
                {
                    try
                    {
                        m_DataGridViewExpenses.Rows.Add(1);
                    }
                    catch (Exception ee)
                    {
                        ee.ToString();
                    }
                }

                
                // One existing row: row 0 takes the combo's account and a blank second row is
                // added, giving 2 rows. With two or more rows, only row 0's account is
                // overwritten.
                if (nrows > 0) 
                {
                    try
                    {
                        ((ComboBoxQBCell)m_DataGridViewExpenses.Rows[0].Cells[Resource.StrAccountGridComboBox]).Value = m_ComboBoxAccounts.Text;
                        m_DataGridViewExpenses.EndEdit();

                        // Counts rows by enumeration; the result equals Rows.Count.
                        nrows = 0;
                        foreach (DataGridViewRow row in m_DataGridViewExpenses.Rows)
                        {
                            nrows ++;
                        }

                        if (nrows == 1)
                        {
                            try
                            {
                                m_DataGridViewExpenses.Rows.Add(1);
                            }
                            catch (Exception ee)
                            {
                                ee.ToString();
                            }
                        }
                    }
                    catch (Exception eee)
                    {
                        eee.ToString();
                    }
                }
            }

            // Runs after the rows exist so row 0 can receive the header amount.
            FillAmountInSplit();

            m_bIsDetailsGridViewSet = true;
            this.labelTotalExpense.Visible = true;

            m_DataGridViewExpenses.EndEdit();


            try
            {


                if (m_DataGridViewExpenses.Rows != null && m_DataGridViewExpenses.Rows.Count > 0)
                {
                    DataGridViewRow row = m_DataGridViewExpenses.Rows[0];
                    row.Selected = true;
                    // Column index 1 is the Amount column in the control's initial column order.
                    // If that cell is hidden or not selectable, the assignment fails and the catch
                    // shows it.
                    m_DataGridViewExpenses.CurrentCell = row.Cells[1];
                    m_DataGridViewExpenses.CurrentRow.Selected = true;
                }
            
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }

        }

        public bool IsDetailedViewShown()
        {
            return m_bIsDetailsGridViewSet;
        }

        public void HideDetailsGrid()
        {
            // Nothing is re-laid out when the detail view isn't shown; only the flag and total
            // label are reset below.
            if (m_bIsDetailsGridViewSet == true)
            {
                // Re layout controls. ( Remove the detail controls and move the existing 
                // controls up)
                HideDetails();
                MoveObjectsUp();

                List<String> accountsList = new List<String>();

                foreach( DataGridViewRow rw in m_DataGridViewExpenses.Rows)
                {
                    ComboBoxQBCell acctCell = (ComboBoxQBCell)rw.Cells[Resource.StrAccountGridComboBox];

                    // Empty account cells are ignored. Duplicates count separately, so two rows
                    // both set to "Rent" give a count of 2 and split mode.
                    if ( (acctCell.Value != null ) && (!string.IsNullOrEmpty(acctCell.Value.ToString()) ) )
                    {
                        accountsList.Add(acctCell.Value.ToString());
                    }
                }

                // Example: rows "Rent", "", "Utilities" give 2, so the combo shows
                // Resource.StrSplits and is disabled. Rows "Rent", "" give 1, so the combo selects
                // "Rent".
                if ( accountsList.Count >= SimpleTransaction.MINIMUM_LINES_FOR_A_SPLIT )
                {
                    this.m_ComboBoxAccounts.Text = Resource.StrSplits;
                    this.m_ComboBoxAccounts.Enabled = false;

                    m_bHasSplitLines = true;
                }
                else
                {
                    m_bHasSplitLines = false;
                    
                    this.m_ComboBoxAccounts.Enabled = true;

                    try
                    {
                        if (1 == accountsList.Count)
                        {
                            this.m_ComboBoxAccounts.SelectedItem = accountsList[0];
                            this.m_ComboBoxAccounts.SetFormattedText(accountsList[0]);
                            this.m_ComboBoxAccounts.Focus();
                        }
                        else
                        {
                            // No account in the grid: the combo is cleared.
                            this.m_ComboBoxAccounts.SelectedIndex = -1;
                            this.m_ComboBoxAccounts.SetFormattedText("");
                        }
                        
                    }
                    catch (Exception e)
                    {
                        MessageBox.Show(e.ToString());
                    }

                    // ensure that the text updates
                    this.m_ComboBoxAccounts.Refresh();
                }

            }
            
            // Reset on every path, including when the detail view wasn't shown.
            m_bIsDetailsGridViewSet = false;
            this.labelTotalExpense.Visible = false;
        }

        public event ShowSplitHandler ShowSplitClicked;
        public delegate void ShowSplitHandler();

        /// <summary>
        /// The link only raises ShowSplitClicked; the host decides whether to call ShowDetailsGrid.
        /// </summary>
        protected virtual void OnShowSplitClicked()
        {
            if (ShowSplitClicked != null)
            {
                ShowSplitClicked();
            }
        }

        private void ShowDetailsLink_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            OnShowSplitClicked();
        }

        public event HideSplitHandler HideSplitClicked;
        public delegate void HideSplitHandler();

        /// <summary>
        /// The link only raises HideSplitClicked; the host decides whether to call HideDetailsGrid.
        /// </summary>
        protected virtual void OnHideSplitClicked()
        {
            if (HideSplitClicked != null)
            {
                HideSplitClicked();
            }
        }

        private void HideDetailsLink_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            OnHideSplitClicked();
        }
        #endregion

        #region Multiple List View

        private void dataGridViewExpenses_CellLeave(object sender, DataGridViewCellEventArgs e)
        {

            // The total comes first; it also writes each amount cell's edited text back to its
            // Value before the row's billable state is checked.
            UpdateExpensesTotal();
            UpdateRowData();
        }

        private void dataGridViewExpenses_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            UpdateExpensesTotal();
            UpdateRowData();

        }

        /// <summary>
        /// Totals every row from EditedFormattedValue, so an amount still being typed is counted.
        /// </summary>
        private void UpdateExpensesTotal()
        {
            decimal totalGridAmount = 0.00M;
            decimal rowAmount = 0.00M;

            m_gridViewExpenseTotal = 0.00M;

            foreach (DataGridViewRow row in m_DataGridViewExpenses.Rows)
            {
                // Rows add, addevent is disabled.
                rowAmount = 0.00M;
                try
                {
                    DataGridViewCell cell = row.Cells[Resource.StrAmountGridTextBox];

                    if (cell.EditedFormattedValue.ToString().Length != 0)
                    {
                        // Text that won't convert throws. The catch leaves that row at 0, and the
                        // write-back below is skipped for it. For example, "10.50", "" and "abc"
                        // total 10.50.
                        rowAmount = Convert.ToDecimal(cell.EditedFormattedValue);

                    }
                    cell.Value = cell.EditedFormattedValue;
                }
                catch (Exception e)
                {
                    e.ToString();
                }

                totalGridAmount += rowAmount;
            }

            m_gridViewExpenseTotal = totalGridAmount;

            // The "C" format uses the current culture's currency; under en-US, 10.50 becomes
            // "$10.50".
            String convertedAmt = m_gridViewExpenseTotal.ToString("C");

            labelTotalExpense.Text = Resource.StrTotalExpenses + convertedAmt;
            this.labelTotalExpense.Refresh();


            // Every recalculation also refreshes the Remove button's enabled state.
            UpdateRemoveButton();
        }

        /// <summary>
        /// Updates the billable flag of the current row when its customer or account changes
        /// </summary>
        public void UpdateRowData()
        {
            
            // Acts only when the current cell is the current row's Customer:Job or Account cell.
            if ( m_DataGridViewExpenses.CurrentRow != null )
            {
                try
                {

                    DataGridViewCell       billableCell      = m_DataGridViewExpenses.CurrentRow.Cells[Resource.StrColumnBillable];
                    DataGridViewCell       payeeCell         = m_DataGridViewExpenses.CurrentRow.Cells[Resource.StrCustomerJobGridComboBox];
                    DataGridViewCell       accountCell       = m_DataGridViewExpenses.CurrentRow.Cells[Resource.StrAccountGridComboBox];

                    if (m_DataGridViewExpenses.CurrentCell.Equals(payeeCell) || m_DataGridViewExpenses.CurrentCell.Equals(accountCell))
                    {
                        if (payeeCell.EditedFormattedValue != null && accountCell.EditedFormattedValue != null)
                        {
                            string strPayee = payeeCell.EditedFormattedValue.ToString();
                            string strAccount = accountCell.EditedFormattedValue.ToString();

                            // An incompatible payee and account pair clears the Customer:Job cell,
                            // and the billable check then runs with an empty payee.
                            if (IsPayeeTypeNotValidForSelectedAccountType(strPayee, strAccount))
                            {
                                // reset the combo and continue the logic below
                                payeeCell.Value = "";
                                strPayee = "";
                            }

                            bool bSelectionChanged = false;
                            if (!m_strLastSelectedPayee.Equals(strPayee))
                            {
                                bSelectionChanged = true;
                                m_strLastSelectedPayee = strPayee;
                            }

                            if (!m_strLastSelectedAccount.Equals(strAccount))
                            {
                                bSelectionChanged = true;
                                m_strLastSelectedAccount = strAccount;
                            }


                            // let us avoid the update if nothing has changed
                            if (bSelectionChanged)
                            {
                                // The checkbox is editable only when the pair is billable;
                                // otherwise it is forced to false and locked.
                                if (IsBillable(strPayee, strAccount))
                                {
                                    billableCell.Value = true;
                                    billableCell.ReadOnly = false;
                                }
                                else
                                {
                                    billableCell.Value = false;
                                    billableCell.ReadOnly = true;
                                }
                            }
                        }
                    }
                }
                catch( Exception e )
                {
                    MessageBox.Show(e.ToString());
                }
            }
        }

        private bool IsBillable(String strPayee, String strAccount)
        {
            // An empty payee or account is never billable.
            if (String.IsNullOrEmpty(strPayee))
            {
                return false;
            }

            if( String.IsNullOrEmpty(strAccount))
            {
                return false;
            }

                try
                {
                    // acct type valid?
                    foreach (DataRow row in this.m_DataGridViewExpenses.GetComboBoxDataTable(Resource.StrAccountGridComboBox).Rows)
                    {
                        string str = row[Resource.StrColumnLongName].ToString();

                        if (strAccount.Equals(str))
                        {
                            string strType = row[Resource.StrColumnType].ToString();

                            // Accepted account types: other current asset, expense, other expense,
                            // and COGS compared case-insensitively. A found account of any other
                            // type returns false. An account not found in the table is no
                            // disqualifier.
                            if ( (strType.Equals(Resource.StrAccntTypeOtherCurrentAsset)) ||
                                 (strType.Equals(Resource.StrAccntTypeExpense)) ||
                                 (strType.ToLower().Equals(Resource.StrAccntTypeCOGS.ToLower())) ||
                                 (strType.Equals(Resource.StrAccntTypeOtherExpense)))
                            {
                                break;
                            }
                            else
                            {
                                return false;
                            }
                        }
                    }

                    // payee type valid?
                    foreach ( DataRow row2 in this.m_DataGridViewExpenses.GetComboBoxDataTable(Resource.StrCustomerJobGridComboBox).Rows)
                    {
                        string str = row2[Resource.StrColumnLongName].ToString();

                        if (strPayee.Equals(str))
                        {
                            string strType = row2[Resource.StrColumnType].ToString();

                            // A payee qualifies when its type contains the customer or job
                            // resource text. A payee not found in the table is also no
                            // disqualifier.
                            if ( strType.Contains(Resource.StrCustomer) ||
                                 strType.Contains(Resource.StrJob) )
                            {
                                break;
                            }
                            else
                            {
                                return false;
                            }
                        }
                    }

                    // no disqualifiers found? it's billable!
                }
                catch ( Exception e )
                {
                    // A lookup failure is swallowed and the method falls through to true.
                    e.ToString();
                }

            // Example: an Expense account with a payee whose type contains the customer text gives
            // true; a Bank-type account gives false.
            return true;
        }

        /// <summary>
        /// Determines of the combo box selections are linking an account type
        /// and a payee type that aren't compatible
        /// </summary>
        /// <param name="strPayeeName"></param>
        /// <param name="strAccount"></param>
        /// <returns></returns>
        private bool IsPayeeTypeNotValidForSelectedAccountType( String strPayeeName, String strAccount )
        {

            if (String.IsNullOrEmpty(strPayeeName))
            {
                return false;
            }

            if (String.IsNullOrEmpty(strAccount))
            {
                return false;
            }

            // The account decides which name filter applies. The payee is looked up in the
            // Customer:Job list first and then in the vendors-only list when the first lookup
            // finds no type.
            DataGridViewQBEntry.enumQBNameFilterType eAccntFilterType = m_DataGridViewExpenses.GetQBNameFilterType( strAccount );
            DataGridViewQBEntry.enumQBNameType eNamesFilterType = m_DataGridViewExpenses.GetQBNameType( strPayeeName, Resource.StrCustomerJobGridComboBox );

            if (DataGridViewQBEntry.enumQBNameType.kQBNameTypeNone == eNamesFilterType)
            {
                eNamesFilterType = m_DataGridViewExpenses.GetQBNameType( strPayeeName, Resource.StrPayeeGridComboBoxVendorsOnly );
            }

            // Only two pairs are incompatible: a customers-only account with a vendor, or a
            // vendors-only account with a customer or job. Any other combination, including
            // unknown types, is allowed.
            if ( ( DataGridViewQBEntry.enumQBNameFilterType.kQBNameFilterTypeCustomersOnly == eAccntFilterType ) &&
                 ( DataGridViewQBEntry.enumQBNameType.kQBNameTypeVendor == eNamesFilterType ) )
            {
                return true;
            }
            else if ( ( DataGridViewQBEntry.enumQBNameFilterType.kQBNameFilterTypeVendorsOnly == eAccntFilterType ) &&
                      ( DataGridViewQBEntry.enumQBNameType.kQBNameTypeCustomerJob == eNamesFilterType ) )
            {
                return true;
            }
            else
            {
                return false;
            }

        }

        private void RemoveExpensesListCurrentRow()
        {

            // The new-row placeholder is never removed.
            if (m_DataGridViewExpenses.CurrentRow != null && 
                !m_DataGridViewExpenses.CurrentRow.IsNewRow)
            {
                m_DataGridViewExpenses.BeginEdit(true);

                // The current cell moves to column 0 of the row before the row is removed.
                m_DataGridViewExpenses.CurrentCell = m_DataGridViewExpenses.CurrentRow.Cells[0];
                m_DataGridViewExpenses.Rows.Remove(m_DataGridViewExpenses.CurrentRow);

                // When one row remains it becomes current and any edit is committed.
                if ( 1 == m_DataGridViewExpenses.Rows.Count )
                {
                    m_DataGridViewExpenses.CurrentCell = m_DataGridViewExpenses.Rows[0].Cells[0];
                    m_DataGridViewExpenses.EndEdit();
                }
            }
        }

        private void UpdateRemoveButton()
        {
            // enable the remove button only when there are more rows than the minimum row count

            if (m_DataGridViewExpenses.RowCount > SimpleTransaction.MINIMUM_ROW_COUNT)
            {
                m_BtnRemove.Enabled = true;
            }
            else
            {
                m_BtnRemove.Enabled = false;
            }
        }

        #region Event Handling

        private void RemoveButton_Click(object sender, EventArgs e)
        {
            DoRemoveRowFromExpenseGrid();
        }
        public void DoRemoveRowFromExpenseGrid()
        {
            // Removal, then the button state, then the total, which recalculates from the
            // remaining rows and checks the button again.
            RemoveExpensesListCurrentRow();

            UpdateRemoveButton();

            // update the totals
            UpdateExpensesTotal();
        }

        #endregion

        #region Row Maintenance

        public void MaintainRows()
        {
            // Row upkeep itself is done by OLBUIUtility.MaintainGridRows on the expenses grid.
            OLBUIUtility.MaintainGridRows(m_DataGridViewExpenses);
        }

        private void dataGridViewExpenses_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Queued so row upkeep runs after the grid has finished ending the edit.
            this.BeginInvoke(m_FuncMaintainGridRows);
        }

        /// <summary>
        /// Event field that the constructor fills with MaintainRows; CellEndEdit invokes it with
        /// BeginInvoke.
        /// </summary>
        public event D_MaintainGridRows m_FuncMaintainGridRows;

        #endregion
        private void SimpleTransaction_Load(object sender, EventArgs e)
        {
            // The Remove text from InitializeComponent is replaced by the resource string when the
            // control loads.
            this.m_BtnRemove.Text = Resource.StrBtnRemove;
        }

        private void m_DataGridViewExpenses_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            this.m_DataGridViewExpenses.Cursor = Cursors.Default;
        }

        private void SimpleTransaction_Resize(object sender, EventArgs e)
        {
            Point newPoint = new Point();

            // Only the amount fields move with a resize. The empty Point is irrelevant, because
            // both helpers take X and Y from other controls, and the returned point is ignored.
            if (m_bHasSplitLines || m_bIsDetailsGridViewSet)
                MoveAmountFieldsDown(newPoint);
            else
                MoveAmountFieldsUp(newPoint);

        }

        #endregion

        private void m_DataGridViewExpenses_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
        }

        private void AutoCalcNewRow(int nRowIndex)
        {
        }


        private bool IsNewRow(int nRowIndex)
        {
            if((nRowIndex == 0) && (m_DataGridViewExpenses.Rows.Count == 1))
            {
                return false;
            }

            if (m_DataGridViewExpenses.Rows.Count - 1 == nRowIndex)
            {
                foreach(DataGridViewCell cell in m_DataGridViewExpenses.Rows[nRowIndex].Cells)
                {
                    if ( (null != cell.Value) && ( !String.IsNullOrEmpty(cell.Value.ToString())) )
                    {
                        return false;
                    }
                }
            }
            else
            {
                return false;
            }

            return true;
        }

        private void ShowDetailsLink_MouseHover(object sender, EventArgs e)
        {
            // Tooltips are attached only while the link is visible and enabled.
            if ( ShowDetailsLink.Visible && ShowDetailsLink.Enabled)
            {
                m_ToolTipShowHideSplits.SetToolTip(ShowDetailsLink, Resource.StrShowSplitsMouseHoverMsg);
            }
        }

        private void HideDetailsLink_MouseHover(object sender, EventArgs e)
        {
            if ( HideDetailsLink.Visible && HideDetailsLink.Enabled )
            {
                m_ToolTipShowHideSplits.SetToolTip(HideDetailsLink, Resource.StrHideSplitsMouseHoverMsg);
            }
        }

        public delegate void RemoveButtonEnabledChangedHandler();
        public event RemoveButtonEnabledChangedHandler RemoveButtonEnabledChanged;

        private void m_BtnRemove_EnabledChanged(object sender, EventArgs e)
        {
            // Forwards every enabled-state change of the Remove button, whether set by
            // UpdateRemoveButton or elsewhere.
            if (RemoveButtonEnabledChanged != null)
            {
                RemoveButtonEnabledChanged();
            }
        }

        public bool IsRemoveButtonEnabled()
        {
            // Reflects the last UpdateRemoveButton decision unless the public button was changed
            // directly.
            return m_BtnRemove.Enabled;
        }

        public delegate void GridCellEnterHandler();
        public event GridCellEnterHandler GridCellEnter;

        protected virtual void OnGridCellEnterHandler()
        {
            if (GridCellEnter != null)
            {
                GridCellEnter();
            }
        }

        private void m_DataGridViewExpenses_Enter(object sender, EventArgs e)
        {
            // Raised when the grid as a whole gains focus, not on each cell entry.
            this.OnGridCellEnterHandler();
        }

        private void dataGridViewExpenses_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
        }

        public delegate void LeaveGridHandler();
        public event LeaveGridHandler LeaveGrid;

        protected virtual void OnLeaveGridHandler()
        {
            if (LeaveGrid != null)
            {
                LeaveGrid();
            }
        }

        private void m_DataGridViewExpenses_Leave(object sender, EventArgs e)
        {
            // The host is notified first, then the container's validation runs on leaving the
            // grid.
            this.OnLeaveGridHandler();

            this.Validate();
        }

        public delegate void EnterControlforTabbingHandler( Control ctrl );
        public event EnterControlforTabbingHandler EnterControlforTabbing;

        /// <summary>
        /// Each input control's Enter handler below reports itself, so the host can track where the
        /// focus is when tabbing.
        /// </summary>
        protected virtual void OnEnterControlforTabbing( Control ctrl)
        {
            if (EnterControlforTabbing != null)
            {
                EnterControlforTabbing(ctrl);
            }
        }

        private void m_DateTimePicker_Enter(object sender, EventArgs e)
        {
            this.OnEnterControlforTabbing( m_DateTimePicker );
        }

        private void m_TextBoxNumber_Enter(object sender, EventArgs e)
        {
            this.OnEnterControlforTabbing( m_TextBoxNumber );
        }

        private void m_ComboBoxQBNames_Enter(object sender, EventArgs e)
        {
            this.OnEnterControlforTabbing( m_ComboBoxQBNames );
        }

        private void m_TextBoxMemo_Enter(object sender, EventArgs e)
        {
            this.OnEnterControlforTabbing( m_TextBoxMemo );
        }

        private void m_ComboBoxAccounts_Enter(object sender, EventArgs e)
        {
            this.OnEnterControlforTabbing( m_ComboBoxAccounts );
        }

        private void m_BtnRemove_Enter(object sender, EventArgs e)
        {
            this.OnEnterControlforTabbing(m_BtnRemove);
        }

        public event TextSelectedHandler TextSelected;

        /// <summary>
        /// Forwarded from the number and memo boxes and both combo boxes, which InitializeComponent
        /// wires to these methods.
        /// </summary>
        private void OnTextSelected()
        {
            if (TextSelected != null)
            {
                TextSelected();
            }
        }

        public event TextUnSelectedHandler TextUnSelected;

        private void OnTextUnSelected()
        {
            if (TextUnSelected != null)
            {
                TextUnSelected();
            }
        }

        public event PastableComponentEnterHandler PastableComponentEnter;

        /// <summary>
        /// Raised when a control that can take clipboard paste gains focus; the Leave variant below
        /// mirrors it.
        /// </summary>
        private void OnPastableComponentEnter()
        {
            if (PastableComponentEnter != null)
            {
                PastableComponentEnter();
            }
        }

        public event PastableComponentLeaveHandler PastableComponentLeave;

        private void OnPastableComponentLeave()
        {
            if (PastableComponentLeave != null)
            {
                PastableComponentLeave();
            }
        }


        #region Get Top Index
        /// <summary>
        /// Host-supplied lookup behind both combo boxes' top-index requests; null makes both
        /// wrappers return -1.
        /// </summary>
        private D_GetTopIndex m_FuncGetTopIndex = null;

        public D_GetTopIndex GetTopIndexDelegate
        {
            get
            {
                return m_FuncGetTopIndex;
            }
            set
            {
                m_FuncGetTopIndex = value;
            }
        }

        public  int GetNameTopIndex()
        {
            // -1 is returned when no host lookup is set.
            int iRetVal = -1;

            if (m_FuncGetTopIndex != null)
            {
                iRetVal = m_FuncGetTopIndex("NAMES","VENDOR");
            }

            return iRetVal;
        }

        public  int GetAccountTopIndex()
        {
            int iRetVal = -1;

            if (m_FuncGetTopIndex != null)
            {
                // The grid's account column uses this wrapper too, so it shares the account
                // combo's answer.
                iRetVal = m_FuncGetTopIndex("ACCOUNTS","EXPENSE");
            }

            return iRetVal;
        }
        #endregion
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components holds the tooltip and the clipboard text boxes created with it, so
            // disposing it releases them with the control.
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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            this.NameLabel = new System.Windows.Forms.Label();
            this.DateLabel = new System.Windows.Forms.Label();
            this.Numberlabel = new System.Windows.Forms.Label();
            this.Amountlabel = new System.Windows.Forms.Label();
            this.MemoLabel = new System.Windows.Forms.Label();
            this.AccountLabel = new System.Windows.Forms.Label();
            this.DownlaodNameLabel = new System.Windows.Forms.Label();
            this.m_ToolTipShowHideSplits = new System.Windows.Forms.ToolTip(this.components);
            this.m_DataGridViewExpenses = new PelbeTec.DataGridViewQBEntry();
            this.AccountGridComboBox = new PelbeTec.DataGridViewColumnComboBoxQB();
            this.AmountGridTextBox = new PelbeTec.DataGridViewColumnTextBoxQBAmount();
            this.MemoGridTextBox = new PelbeTec.DataGridViewColumnTextBoxQB();
            this.CustomerJobGridComboBox = new PelbeTec.DataGridViewColumnComboBoxQB();
            this.BillableGridCheckBox = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.ClassGridComboBox = new PelbeTec.DataGridViewColumnComboBoxQB();
            this.ShowDetailsLink = new System.Windows.Forms.LinkLabel();
            this.DownLoadEqualsLabel = new System.Windows.Forms.Label();
            this.HideDetailsLink = new System.Windows.Forms.LinkLabel();
            this.ExpensesLabel = new System.Windows.Forms.Label();
            this.labelTotalExpense = new System.Windows.Forms.Label();
            this.m_BtnRemove = new System.Windows.Forms.Button();
            this.TableFooter = new System.Windows.Forms.Label();
            this.m_Amount = new System.Windows.Forms.Label();
            this.m_TextBoxNumber = new PelbeTec.ClipboardNotificationTextBox(this.components);
            this.m_DateTimePicker = new PelbeTec.DatePickerQB();
            this.m_ComboBoxQBNames = new PelbeTec.ComboBoxQB();
            this.m_ComboBoxAccounts = new PelbeTec.ComboBoxQB();
            this.m_TextBoxMemo = new PelbeTec.ClipboardNotificationTextBox(this.components);
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.m_DataGridViewExpenses)).BeginInit();
            this.SuspendLayout();
            // 
            // NameLabel
            // 
            this.NameLabel.Location = new System.Drawing.Point(13, 92);
            this.NameLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.NameLabel.Name = "NameLabel";
            this.NameLabel.Size = new System.Drawing.Size(70, 17);
            this.NameLabel.TabIndex = 0;
            this.NameLabel.Text = "Payee";
            this.m_ToolTipShowHideSplits.SetToolTip(this.NameLabel, "The person or company that you paid money to");
            // 
            // DateLabel
            // 
            this.DateLabel.Location = new System.Drawing.Point(13, 23);
            this.DateLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.DateLabel.Name = "DateLabel";
            this.DateLabel.Size = new System.Drawing.Size(70, 17);
            this.DateLabel.TabIndex = 2;
            this.DateLabel.Text = "Date";
            this.m_ToolTipShowHideSplits.SetToolTip(this.DateLabel, "Date when this transaction occured.");
            // 
            // Numberlabel
            // 
            this.Numberlabel.Location = new System.Drawing.Point(13, 55);
            this.Numberlabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.Numberlabel.Name = "Numberlabel";
            this.Numberlabel.Size = new System.Drawing.Size(70, 17);
            this.Numberlabel.TabIndex = 4;
            this.Numberlabel.Text = "Number";
            this.m_ToolTipShowHideSplits.SetToolTip(this.Numberlabel, "Check number or reference number for this transaction");
            // 
            // Amountlabel
            // 
            this.Amountlabel.AutoSize = true;
            this.Amountlabel.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Amountlabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.Amountlabel.Location = new System.Drawing.Point(384, 184);
            this.Amountlabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.Amountlabel.Name = "Amountlabel";
            this.Amountlabel.Size = new System.Drawing.Size(49, 13);
            this.Amountlabel.TabIndex = 6;
            this.Amountlabel.Text = "Amount";
            this.m_ToolTipShowHideSplits.SetToolTip(this.Amountlabel, "Read only field that comes from the bank.");
            // 
            // MemoLabel
            // 
            this.MemoLabel.Location = new System.Drawing.Point(16, 168);
            this.MemoLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.MemoLabel.Name = "MemoLabel";
            this.MemoLabel.Size = new System.Drawing.Size(70, 17);
            this.MemoLabel.TabIndex = 8;
            this.MemoLabel.Text = "Memo";
            this.m_ToolTipShowHideSplits.SetToolTip(this.MemoLabel, "A note so you can remember why this transaction took place");
            // 
            // AccountLabel
            // 
            this.AccountLabel.Location = new System.Drawing.Point(16, 184);
            this.AccountLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.AccountLabel.Name = "AccountLabel";
            this.AccountLabel.Size = new System.Drawing.Size(70, 17);
            this.AccountLabel.TabIndex = 12;
            this.AccountLabel.Text = "Account";
            this.m_ToolTipShowHideSplits.SetToolTip(this.AccountLabel, "Account you want to apply this payment towards");
            // 
            // DownlaodNameLabel
            // 
            this.DownlaodNameLabel.AutoSize = true;
            this.DownlaodNameLabel.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DownlaodNameLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(144)))), ((int)(((byte)(0)))));
            this.DownlaodNameLabel.Location = new System.Drawing.Point(267, 116);
            this.DownlaodNameLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.DownlaodNameLabel.Name = "DownlaodNameLabel";
            this.DownlaodNameLabel.Size = new System.Drawing.Size(181, 13);
            this.DownlaodNameLabel.TabIndex = 16;
            this.DownlaodNameLabel.Text = "OLB FI Download Payee Name";
            this.m_ToolTipShowHideSplits.SetToolTip(this.DownlaodNameLabel, "Downloaded name for the payee");
            this.DownlaodNameLabel.UseMnemonic = false;
            // 
            // m_DataGridViewExpenses
            // 
            this.m_DataGridViewExpenses.AllowUserToAddRows = false;
            this.m_DataGridViewExpenses.AllowUserToDeleteRows = false;
            this.m_DataGridViewExpenses.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_DataGridViewExpenses.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.m_DataGridViewExpenses.BackgroundColor = System.Drawing.Color.White;
            this.m_DataGridViewExpenses.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_DataGridViewExpenses.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(243)))));
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.m_DataGridViewExpenses.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.m_DataGridViewExpenses.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.m_DataGridViewExpenses.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.AccountGridComboBox,
            this.AmountGridTextBox,
            this.MemoGridTextBox,
            this.CustomerJobGridComboBox,
            this.BillableGridCheckBox,
            this.ClassGridComboBox});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(240)))), ((int)(((byte)(188)))));
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.m_DataGridViewExpenses.DefaultCellStyle = dataGridViewCellStyle2;
            this.m_DataGridViewExpenses.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.m_DataGridViewExpenses.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_DataGridViewExpenses.Location = new System.Drawing.Point(19, 228);
            this.m_DataGridViewExpenses.Margin = new System.Windows.Forms.Padding(4);
            this.m_DataGridViewExpenses.MultiSelect = false;
            this.m_DataGridViewExpenses.Name = "m_DataGridViewExpenses";
            this.m_DataGridViewExpenses.PastableComponentEnterHandler = null;
            this.m_DataGridViewExpenses.PastableComponentLeaveHandler = null;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.m_DataGridViewExpenses.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.m_DataGridViewExpenses.RowHeadersVisible = false;
            this.m_DataGridViewExpenses.RowTemplate.Height = 24;
            this.m_DataGridViewExpenses.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.m_DataGridViewExpenses.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.m_DataGridViewExpenses.Size = new System.Drawing.Size(514, 103);
            this.m_DataGridViewExpenses.TabIndex = 14;
            this.m_DataGridViewExpenses.TabStop = false;
            this.m_DataGridViewExpenses.TextSelectedHandler = null;
            this.m_DataGridViewExpenses.TextUnSelectedHandler = null;
            this.m_ToolTipShowHideSplits.SetToolTip(this.m_DataGridViewExpenses, "Split window where you can assign values to more than one account.");
            this.m_DataGridViewExpenses.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewExpenses_CellValueChanged);
            this.m_DataGridViewExpenses.CellLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewExpenses_CellLeave);
            this.m_DataGridViewExpenses.Enter += new System.EventHandler(this.m_DataGridViewExpenses_Enter);
            this.m_DataGridViewExpenses.RowEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.m_DataGridViewExpenses_RowEnter);
            this.m_DataGridViewExpenses.Leave += new System.EventHandler(this.m_DataGridViewExpenses_Leave);
            this.m_DataGridViewExpenses.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewExpenses_CellEndEdit);
            this.m_DataGridViewExpenses.ColumnWidthChanged += new System.Windows.Forms.DataGridViewColumnEventHandler(this.m_DataGridViewExpenses_ColumnWidthChanged);
            // 
            // AccountGridComboBox
            // 
            this.AccountGridComboBox.HeaderText = "Account";
            this.AccountGridComboBox.Name = "AccountGridComboBox";
            this.AccountGridComboBox.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // AmountGridTextBox
            // 
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.AmountGridTextBox.DefaultCellStyle = dataGridViewCellStyle4;
            this.AmountGridTextBox.HeaderText = "Amount";
            this.AmountGridTextBox.Name = "AmountGridTextBox";
            // 
            // MemoGridTextBox
            // 
            this.MemoGridTextBox.HeaderText = "Memo";
            this.MemoGridTextBox.Name = "MemoGridTextBox";
            this.MemoGridTextBox.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // CustomerJobGridComboBox
            // 
            this.CustomerJobGridComboBox.HeaderText = "Customer:Job";
            this.CustomerJobGridComboBox.Name = "CustomerJobGridComboBox";
            // 
            // BillableGridCheckBox
            // 
            this.BillableGridCheckBox.HeaderText = "Billable";
            this.BillableGridCheckBox.Name = "BillableGridCheckBox";
            this.BillableGridCheckBox.ReadOnly = true;
            // 
            // ClassGridComboBox
            // 
            this.ClassGridComboBox.HeaderText = "Class";
            this.ClassGridComboBox.Name = "ClassGridComboBox";
            this.ClassGridComboBox.Visible = false;
            // 
            // ShowDetailsLink
            // 
            this.ShowDetailsLink.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ShowDetailsLink.AutoSize = true;
            this.ShowDetailsLink.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.ShowDetailsLink.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(51)))), ((int)(((byte)(153)))));
            this.ShowDetailsLink.Location = new System.Drawing.Point(13, 146);
            this.ShowDetailsLink.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.ShowDetailsLink.Name = "ShowDetailsLink";
            this.ShowDetailsLink.Size = new System.Drawing.Size(174, 13);
            this.ShowDetailsLink.TabIndex = 17;
            this.ShowDetailsLink.TabStop = true;
            this.ShowDetailsLink.Text = "Show splits, memo, date, number ...";
            this.ShowDetailsLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.ShowDetailsLink_LinkClicked);
            this.ShowDetailsLink.MouseHover += new System.EventHandler(this.ShowDetailsLink_MouseHover);
            // 
            // DownLoadEqualsLabel
            // 
            this.DownLoadEqualsLabel.AutoSize = true;
            this.DownLoadEqualsLabel.Location = new System.Drawing.Point(81, 116);
            this.DownLoadEqualsLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.DownLoadEqualsLabel.Name = "DownLoadEqualsLabel";
            this.DownLoadEqualsLabel.Size = new System.Drawing.Size(140, 13);
            this.DownLoadEqualsLabel.TabIndex = 18;
            this.DownLoadEqualsLabel.Text = "Downloaded payee name = ";
            // 
            // HideDetailsLink
            // 
            this.HideDetailsLink.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.HideDetailsLink.AutoSize = true;
            this.HideDetailsLink.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.HideDetailsLink.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(51)))), ((int)(((byte)(153)))));
            this.HideDetailsLink.Location = new System.Drawing.Point(16, 402);
            this.HideDetailsLink.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.HideDetailsLink.Name = "HideDetailsLink";
            this.HideDetailsLink.Size = new System.Drawing.Size(169, 13);
            this.HideDetailsLink.TabIndex = 19;
            this.HideDetailsLink.TabStop = true;
            this.HideDetailsLink.Text = "Hide splits, memo, date, number ...";
            this.HideDetailsLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.HideDetailsLink_LinkClicked);
            this.HideDetailsLink.MouseHover += new System.EventHandler(this.HideDetailsLink_MouseHover);
            // 
            // ExpensesLabel
            // 
            this.ExpensesLabel.AutoSize = true;
            this.ExpensesLabel.BackColor = System.Drawing.Color.Transparent;
            this.ExpensesLabel.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ExpensesLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.ExpensesLabel.Location = new System.Drawing.Point(17, 204);
            this.ExpensesLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.ExpensesLabel.Name = "ExpensesLabel";
            this.ExpensesLabel.Size = new System.Drawing.Size(60, 13);
            this.ExpensesLabel.TabIndex = 20;
            this.ExpensesLabel.Text = "Expenses";
            // 
            // labelTotalExpense
            // 
            this.labelTotalExpense.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelTotalExpense.AutoEllipsis = true;
            this.labelTotalExpense.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(243)))));
            this.labelTotalExpense.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTotalExpense.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.labelTotalExpense.Location = new System.Drawing.Point(307, 336);
            this.labelTotalExpense.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelTotalExpense.Name = "labelTotalExpense";
            this.labelTotalExpense.Size = new System.Drawing.Size(214, 18);
            this.labelTotalExpense.TabIndex = 22;
            this.labelTotalExpense.Text = "Total Expenses: $0.00";
            this.labelTotalExpense.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.labelTotalExpense.Visible = false;
            // 
            // m_BtnRemove
            // 
            this.m_BtnRemove.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.m_BtnRemove.Location = new System.Drawing.Point(29, 335);
            this.m_BtnRemove.Margin = new System.Windows.Forms.Padding(4);
            this.m_BtnRemove.Name = "m_BtnRemove";
            this.m_BtnRemove.Size = new System.Drawing.Size(110, 21);
            this.m_BtnRemove.TabIndex = 23;
            this.m_BtnRemove.Text = "Remove Selected";
            this.m_BtnRemove.UseVisualStyleBackColor = false;
            this.m_BtnRemove.Visible = false;
            this.m_BtnRemove.Click += new System.EventHandler(this.RemoveButton_Click);
            this.m_BtnRemove.Enter += new System.EventHandler(this.m_BtnRemove_Enter);
            this.m_BtnRemove.EnabledChanged += new System.EventHandler(this.m_BtnRemove_EnabledChanged);
            // 
            // TableFooter
            // 
            this.TableFooter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TableFooter.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(243)))));
            this.TableFooter.Location = new System.Drawing.Point(19, 331);
            this.TableFooter.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.TableFooter.Name = "TableFooter";
            this.TableFooter.Size = new System.Drawing.Size(514, 28);
            this.TableFooter.TabIndex = 24;
            // 
            // m_Amount
            // 
            this.m_Amount.CausesValidation = false;
            this.m_Amount.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_Amount.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.m_Amount.Location = new System.Drawing.Point(445, 181);
            this.m_Amount.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.m_Amount.Name = "m_Amount";
            this.m_Amount.Size = new System.Drawing.Size(88, 20);
            this.m_Amount.TabIndex = 25;
            this.m_Amount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // m_TextBoxNumber
            // 
            this.m_TextBoxNumber.Location = new System.Drawing.Point(88, 54);
            this.m_TextBoxNumber.Margin = new System.Windows.Forms.Padding(4);
            this.m_TextBoxNumber.MaxLength = 11;
            this.m_TextBoxNumber.Name = "m_TextBoxNumber";
            this.m_TextBoxNumber.Size = new System.Drawing.Size(124, 20);
            this.m_TextBoxNumber.TabIndex = 5;
            this.m_TextBoxNumber.TabStop = false;
            this.m_TextBoxNumber.PastableComponentLeave += new PelbeTec.PastableComponentLeaveHandler(this.OnPastableComponentLeave);
            this.m_TextBoxNumber.TextUnSelected += new PelbeTec.TextUnSelectedHandler(this.OnTextUnSelected);
            this.m_TextBoxNumber.Enter += new System.EventHandler(this.m_TextBoxNumber_Enter);
            this.m_TextBoxNumber.PastableComponentEnter += new PelbeTec.PastableComponentEnterHandler(this.OnPastableComponentEnter);
            this.m_TextBoxNumber.TextSelected += new PelbeTec.TextSelectedHandler(this.OnTextSelected);
            this.m_TextBoxNumber.TextChanged += new System.EventHandler(this.NumberTextBox_TextChanged);
            // 
            // m_DateTimePicker
            // 
            this.m_DateTimePicker.CustomFormat = "mm/dd/yyyy";
            this.m_DateTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.m_DateTimePicker.Location = new System.Drawing.Point(88, 18);
            this.m_DateTimePicker.Margin = new System.Windows.Forms.Padding(4);
            this.m_DateTimePicker.Name = "m_DateTimePicker";
            this.m_DateTimePicker.Size = new System.Drawing.Size(124, 20);
            this.m_DateTimePicker.TabIndex = 3;
            this.m_DateTimePicker.TabStop = false;
            this.m_DateTimePicker.Value = new System.DateTime(2008, 3, 7, 0, 0, 0, 0);
            this.m_DateTimePicker.ValueChanged += new System.EventHandler(this.DateDateTimePicker_ValueChanged);
            this.m_DateTimePicker.Enter += new System.EventHandler(this.m_DateTimePicker_Enter);
            // 
            // m_ComboBoxQBNames
            // 
            this.m_ComboBoxQBNames.CausesValidation = false;
            this.m_ComboBoxQBNames.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.m_ComboBoxQBNames.DropDownHeight = 180;
            this.m_ComboBoxQBNames.IntegralHeight = false;
            this.m_ComboBoxQBNames.Location = new System.Drawing.Point(88, 86);
            this.m_ComboBoxQBNames.Margin = new System.Windows.Forms.Padding(4);
            this.m_ComboBoxQBNames.Name = "m_ComboBoxQBNames";
            this.m_ComboBoxQBNames.Size = new System.Drawing.Size(271, 21);
            this.m_ComboBoxQBNames.TabIndex = 1;
            this.m_ComboBoxQBNames.TabStop = false;
            this.m_ComboBoxQBNames.SelectionChangeCommitted += new System.EventHandler(this.m_ComboBoxQBNames_SelectionChangeCommitted);
            this.m_ComboBoxQBNames.PastableComponentLeave += new PelbeTec.PastableComponentLeaveHandler(this.OnPastableComponentLeave);
            this.m_ComboBoxQBNames.TextUnSelected += new PelbeTec.TextUnSelectedHandler(this.OnTextUnSelected);
            this.m_ComboBoxQBNames.Leave += new System.EventHandler(this.m_ComboBoxQBNames_Leave);
            this.m_ComboBoxQBNames.Enter += new System.EventHandler(this.m_ComboBoxQBNames_Enter);
            this.m_ComboBoxQBNames.PastableComponentEnter += new PelbeTec.PastableComponentEnterHandler(this.OnPastableComponentEnter);
            this.m_ComboBoxQBNames.TextSelected += new PelbeTec.TextSelectedHandler(this.OnTextSelected);
            this.m_ComboBoxQBNames.TextProgrammaticallyChanged += new PelbeTec.ComboBoxQB.D_TextProgrammaticallyChanged(this.m_ComboBoxQBNames_TextProgrammaticallyChanged);
            // 
            // m_ComboBoxAccounts
            // 
            this.m_ComboBoxAccounts.CausesValidation = false;
            this.m_ComboBoxAccounts.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.m_ComboBoxAccounts.DropDownHeight = 180;
            this.m_ComboBoxAccounts.IntegralHeight = false;
            this.m_ComboBoxAccounts.Location = new System.Drawing.Point(88, 176);
            this.m_ComboBoxAccounts.Margin = new System.Windows.Forms.Padding(4);
            this.m_ComboBoxAccounts.Name = "m_ComboBoxAccounts";
            this.m_ComboBoxAccounts.Size = new System.Drawing.Size(271, 21);
            this.m_ComboBoxAccounts.TabIndex = 13;
            this.m_ComboBoxAccounts.TabStop = false;
            this.m_ComboBoxAccounts.SelectionChangeCommitted += new System.EventHandler(this.m_ComboBoxAccounts_SelectionChangeCommitted);
            this.m_ComboBoxAccounts.PastableComponentLeave += new PelbeTec.PastableComponentLeaveHandler(this.OnPastableComponentLeave);
            this.m_ComboBoxAccounts.TextUnSelected += new PelbeTec.TextUnSelectedHandler(this.OnTextUnSelected);
            this.m_ComboBoxAccounts.Leave += new System.EventHandler(this.m_ComboBoxAccounts_Leave);
            this.m_ComboBoxAccounts.Enter += new System.EventHandler(this.m_ComboBoxAccounts_Enter);
            this.m_ComboBoxAccounts.PastableComponentEnter += new PelbeTec.PastableComponentEnterHandler(this.OnPastableComponentEnter);
            this.m_ComboBoxAccounts.TextSelected += new PelbeTec.TextSelectedHandler(this.OnTextSelected);
            // 
            // m_TextBoxMemo
            // 
            this.m_TextBoxMemo.Location = new System.Drawing.Point(87, 167);
            this.m_TextBoxMemo.Margin = new System.Windows.Forms.Padding(4);
            this.m_TextBoxMemo.Name = "m_TextBoxMemo";
            this.m_TextBoxMemo.Size = new System.Drawing.Size(271, 20);
            this.m_TextBoxMemo.TabIndex = 9;
            this.m_TextBoxMemo.PastableComponentLeave += new PelbeTec.PastableComponentLeaveHandler(this.OnPastableComponentLeave);
            this.m_TextBoxMemo.TextUnSelected += new PelbeTec.TextUnSelectedHandler(this.OnTextUnSelected);
            this.m_TextBoxMemo.Enter += new System.EventHandler(this.m_TextBoxMemo_Enter);
            this.m_TextBoxMemo.PastableComponentEnter += new PelbeTec.PastableComponentEnterHandler(this.OnPastableComponentEnter);
            this.m_TextBoxMemo.TextSelected += new PelbeTec.TextSelectedHandler(this.OnTextSelected);
            this.m_TextBoxMemo.TextChanged += new System.EventHandler(this.MemoTextBox_TextChanged);
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.HeaderText = "Memo";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.dataGridViewTextBoxColumn1.Width = 110;
            // 
            // SimpleTransaction
            // 
            this.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.DownlaodNameLabel);
            this.Controls.Add(this.m_Amount);
            this.Controls.Add(this.m_BtnRemove);
            this.Controls.Add(this.labelTotalExpense);
            this.Controls.Add(this.ExpensesLabel);
            this.Controls.Add(this.HideDetailsLink);
            this.Controls.Add(this.DownLoadEqualsLabel);
            this.Controls.Add(this.ShowDetailsLink);
            this.Controls.Add(this.m_TextBoxNumber);
            this.Controls.Add(this.Numberlabel);
            this.Controls.Add(this.m_DateTimePicker);
            this.Controls.Add(this.DateLabel);
            this.Controls.Add(this.m_ComboBoxQBNames);
            this.Controls.Add(this.NameLabel);
            this.Controls.Add(this.m_DataGridViewExpenses);
            this.Controls.Add(this.m_ComboBoxAccounts);
            this.Controls.Add(this.m_TextBoxMemo);
            this.Controls.Add(this.Amountlabel);
            this.Controls.Add(this.TableFooter);
            this.Controls.Add(this.AccountLabel);
            this.Controls.Add(this.MemoLabel);
            this.DoubleBuffered = true;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MinimumSize = new System.Drawing.Size(550, 446);
            this.Name = "SimpleTransaction";
            this.Size = new System.Drawing.Size(550, 446);
            this.Load += new System.EventHandler(this.SimpleTransaction_Load);
            this.Resize += new System.EventHandler(this.SimpleTransaction_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.m_DataGridViewExpenses)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        /// <summary>
        /// Container passed to the tooltip and both clipboard-aware text boxes; Dispose releases
        /// it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label NameLabel;
        private System.Windows.Forms.Label DateLabel;
        private System.Windows.Forms.Label Numberlabel;
        private System.Windows.Forms.Label Amountlabel;
        private System.Windows.Forms.Label MemoLabel;
        private System.Windows.Forms.Label AccountLabel;
        private System.Windows.Forms.Label DownlaodNameLabel;
        private System.Windows.Forms.ToolTip m_ToolTipShowHideSplits;
        public System.Windows.Forms.LinkLabel ShowDetailsLink;
        private System.Windows.Forms.Label DownLoadEqualsLabel;
        public System.Windows.Forms.LinkLabel HideDetailsLink;
        private System.Windows.Forms.Label ExpensesLabel;
        private System.Windows.Forms.Label labelTotalExpense;
        public System.Windows.Forms.Button m_BtnRemove;
        private System.Windows.Forms.Label TableFooter;
        /// <summary>
        /// A Label, so the amount can only be shown and copied into the grid, never typed in this
        /// control.
        /// </summary>
        public System.Windows.Forms.Label m_Amount;
        public ComboBoxQB m_ComboBoxQBNames;
        public DatePickerQB m_DateTimePicker;
        public ClipboardNotificationTextBox m_TextBoxNumber;
        public ClipboardNotificationTextBox m_TextBoxMemo;
        public ComboBoxQB m_ComboBoxAccounts;
        /// <summary>
        /// Public so the host can reach the grid directly; the resource column names used
        /// throughout must match its columns.
        /// </summary>
        public DataGridViewQBEntry m_DataGridViewExpenses;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        /// <summary>
        /// Columns are added in this order, so Amount is index 1, the cell ShowDetailsGrid makes
        /// current.
        /// </summary>
        private DataGridViewColumnComboBoxQB AccountGridComboBox;
        private DataGridViewColumnTextBoxQBAmount AmountGridTextBox;
        private DataGridViewColumnTextBoxQB MemoGridTextBox;
        private DataGridViewColumnComboBoxQB CustomerJobGridComboBox;
        /// <summary>
        /// Read-only when the control is created; UpdateRowData unlocks individual cells when a row
        /// is billable.
        /// </summary>
        private System.Windows.Forms.DataGridViewCheckBoxColumn BillableGridCheckBox;
        /// <summary>
        /// Hidden when the control is created; ShowClassTableColumn and HideClassTableColumn toggle
        /// it by name.
        /// </summary>
        private DataGridViewColumnComboBoxQB ClassGridComboBox;
        #endregion
    }
}
