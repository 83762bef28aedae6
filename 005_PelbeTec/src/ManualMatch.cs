/*
 * A Windows Forms user control that shows one downloaded transaction as a row of read-only labels
 * and lists candidate register transactions in a sortable grid, so the user can pick the match.
 * Callers bind the grid through LoadData, fill the downloaded values through the string
 * properties, and read the chosen row back through GetSelectedRow and the GetSelectedQBRegTxn
 * methods. The grid's SelectionChanged and Sorted handlers share m_strCurrent_ID and
 * m_bProcessing: after a sort, the remembered ID is looked up and reselected, and m_bProcessing
 * mutes selection notifications while that happens or while the grid reports internal processing.
 * The radio buttons raise their events only when they become checked, and the grid is then
 * re-sorted by date, newest first.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.XPath;

namespace PelbeTec
{
    public partial class ManualMatch : UserControl
    {
        /// <summary>
        /// ID cell text of the row the user last selected, kept so that row can be selected again
        /// after a sort. An empty string means there is nothing to restore.
        /// </summary>
        string m_strCurrent_ID = "";

        /// <summary>
        /// True while the grid or ReselectSelectedRow is changing the selection in code.
        /// SelectionChanged ignores changes during that time, so those moves neither overwrite
        /// m_strCurrent_ID nor notify listeners.
        /// </summary>
        bool m_bProcessing = false;
        bool m_baseSortProcessing = false;

        /// <summary>
        /// These events carry no arguments. Handlers read the state back through the public
        /// getters, such as GetSelectedRow or Is30DayChecked.
        /// </summary>
        public delegate void GridSelectionChangedHandler();

        public delegate void ShowAllCheckBoxChangedHandler();

        public delegate void ThirtyDayCheckBoxChangedHandler();

        public ManualMatch()
        {
            InitializeComponent();
            // Positions are computed from the sizes set in InitializeComponent, so that call must
            // run first.
            SetDefaultPositions();
            // Clears the designer placeholder text so no error shows at start.
            m_ErrorLabel.Text = "";
            m_baseSortProcessing = false;
            SetSortColumns();
            // Keeps m_bProcessing in step with the grid's own start and end notifications.
            this.m_DataGridView.m_FuncInternalProcessing += new DataGridViewCustomSort.InternalProcessingHandler(GridInternalProcessingHandler);
            this.m_DataGridView.Rows.CollectionChanged += new CollectionChangeEventHandler(dataGridView1_Rows_CollectionChanged);
        }

        /// <summary>
        /// Names ID as the grid's primary-key column and registers Date as DateTime and Deposit,
        /// Payment and Number as decimal in the grid's custom sort setup.
        /// </summary>
        public void SetSortColumns()
        {
            m_DataGridView.SetPrimaryKeyColumnName("ID");
            m_DataGridView.AddCustomSortColumnInfo("Date", typeof(DateTime));
            m_DataGridView.AddCustomSortColumnInfo("Deposit", typeof(decimal));
            m_DataGridView.AddCustomSortColumnInfo("Payment", typeof(decimal));
            m_DataGridView.AddCustomSortColumnInfo("Number", typeof(decimal));
        }

        /// <summary>
        /// Lays the controls out in a chain: each location comes from an earlier control's location
        /// plus its size, so resizing one header shifts everything after it. Each value label sits
        /// directly under its header, and columns are separated by nHoriGap. Example: DateLabel at
        /// X=10, width 89, puts m_Number at 10+89+3=102; with m_Number at width 70, PayeeLabel
        /// lands at 102+70+3=175.
        /// </summary>
        public void SetDefaultPositions()
        {
            Point point = new Point();
            int nDiffSpace = 5;
            int nHoriGap = 3;
            int nLeftmostIndent = 10;

            // Intro level
            point.Y = IntroTextLabel.Location.Y;
            point.X = nLeftmostIndent;
            IntroTextLabel.Location = point;

            // Leaves a blank band one label2 height tall between the intro text and label2.
            point.Y = IntroTextLabel.Location.Y + IntroTextLabel.Height + label2.Height;
            point.X = nLeftmostIndent + nDiffSpace;
            label2.Location = point;

            point.Y = label2.Location.Y + label2.Height;
            point.X = nLeftmostIndent;
            DateLabel.Location = point;

            point.Y = DateLabel.Location.Y + DateLabel.Height;
            point.X = nLeftmostIndent;
            m_DateTimePicker.Location = point;

            point.Y = DateLabel.Location.Y;
            point.X = DateLabel.Location.X + DateLabel.Width + nHoriGap;
            m_Number.Location = point;

            point.Y = m_DateTimePicker.Location.Y;
            point.X = m_DateTimePicker.Location.X + m_DateTimePicker.Width + nHoriGap;
            m_NumberTextBox.Location = point;

            point.Y = DateLabel.Location.Y;
            point.X = m_Number.Location.X + m_Number.Width + nHoriGap;
            PayeeLabel.Location = point;

            point.Y = m_DateTimePicker.Location.Y;
            point.X = m_NumberTextBox.Location.X + m_NumberTextBox.Width + nHoriGap;
            m_TextBoxDescription.Location = point;

            point.Y = DateLabel.Location.Y;
            point.X = PayeeLabel.Location.X + PayeeLabel.Width + nHoriGap;
            Paymentabel.Location = point;

            point.Y = m_DateTimePicker.Location.Y;
            point.X = m_TextBoxDescription.Location.X + m_TextBoxDescription.Width + nHoriGap;
            m_TextBoxPaymentAmount.Location = point;

            point.Y = DateLabel.Location.Y;
            point.X = Paymentabel.Location.X + Paymentabel.Width + nHoriGap;
            Deposit.Location = point;

            point.Y = m_DateTimePicker.Location.Y;
            point.X = m_TextBoxPaymentAmount.Location.X + m_TextBoxPaymentAmount.Width + nHoriGap;
            m_TextBoxDepositAmount.Location = point;

            // Two label1 heights below the top of the value row: with a 20-pixel value label and a
            // 15-pixel label1, this leaves a 10-pixel gap.
            point.Y = m_DateTimePicker.Location.Y + label1.Height * 2;
            point.X = nLeftmostIndent + nDiffSpace;
            label1.Location = point;

            point.Y = label1.Location.Y + label1.Height;
            point.X = nLeftmostIndent;
            ManualMatchHeaderLabel.Location = point;

            // Centres the radio buttons vertically in the header: (29-17)/2 = 6. X is measured
            // from the header's width, so both buttons end up at its right side. With width 515,
            // this one lands at 515-85-65-10 = 355 and Show all at 515-65-5 = 445.
            point.Y = ManualMatchHeaderLabel.Location.Y + (ManualMatchHeaderLabel.Height - m_RadioButtonLast30Days.Height) / 2;
            point.X = ManualMatchHeaderLabel.Width - m_RadioButtonLast30Days.Width - m_RadioButtonAll.Width - 2 * nDiffSpace;
            m_RadioButtonLast30Days.Location = point;

            point.Y = m_RadioButtonLast30Days.Location.Y;
            point.X = ManualMatchHeaderLabel.Width - m_RadioButtonAll.Width - nDiffSpace;
            m_RadioButtonAll.Location = point;

            point.Y = ManualMatchHeaderLabel.Location.Y + ManualMatchHeaderLabel.Height;
            point.X = nLeftmostIndent;
            m_DataGridView.Location = point;

            // Puts the error label half its own height below the grid, 20 pixels at the designer
            // height of 40.
            point.Y = m_DataGridView.Location.Y + m_DataGridView.Height + m_ErrorLabel.Height / 2;
            point.X = nLeftmostIndent;
            m_ErrorLabel.Location = point;
        }

        /// <summary>
        /// Called by the grid with true when its internal processing starts and false when it ends.
        /// </summary>
        private void GridInternalProcessingHandler(bool bStarted)
        {
            if(bStarted)
            {
                m_bProcessing = true;
                return;
            }

            m_bProcessing = false;
        }

        private void dataGridView1_Rows_CollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            m_baseSortProcessing = true;
        }

        /// <summary>
        /// Each setter here and in the four properties below also sets the tooltip to the value, so
        /// text cut off by AutoEllipsis can still be read in full.
        /// </summary>
        public string Date
        {
            get
            {
                return m_DateTimePicker.Text;
            }
            set
            {
                m_DateTimePicker.Text = value;
                toolTip2.SetToolTip(m_DateTimePicker, value);
            }
        }

        public string DepositAmount
        {
            get
            {
                return m_TextBoxDepositAmount.Text;
            }
            set
            {
                m_TextBoxDepositAmount.Text = value;
                toolTip2.SetToolTip(m_TextBoxDepositAmount, value);
            }
        }

        public string PaymentAmount
        {
            get
            {
                return m_TextBoxPaymentAmount.Text;
            }
            set
            {
                m_TextBoxPaymentAmount.Text = value;
                toolTip2.SetToolTip(m_TextBoxPaymentAmount, value);
            }
        }

        public string PayeeName
        {
            get
            {
                return m_TextBoxDescription.Text;
            }
            set
            {
                m_TextBoxDescription.Text = value;
                toolTip2.SetToolTip(m_TextBoxDescription, value);
            }
        }

        public string Number
        {
            get
            {
                return m_NumberTextBox.Text;
            }
            set
            {
                m_NumberTextBox.Text = value;
                toolTip2.SetToolTip(m_NumberTextBox, value);
            }
        }

        /// <summary>
        /// Returns the deposit text unless it is exactly "", in which case it returns the payment
        /// text. Example: deposit "" and payment "12.50" give "12.50". Whitespace counts as
        /// non-empty.
        /// </summary>
        public string GetDLAmount()
        {
            string strDLAmount;
            if (DepositAmount == "")
            {
                strDLAmount = PaymentAmount;
            }
            else
            {
                strDLAmount = DepositAmount;
            }
            return strDLAmount;
        }

        /// <summary>
        /// Binding replaces the grid's rows. Date-descending order is then applied to the new rows.
        /// </summary>
        public void LoadData(BindingSource bsQBTransactions)
        {
            m_DataGridView.DataSource = bsQBTransactions;
            SetDefaultSortToDate();
        }

        /// <summary>
        /// Does nothing when the bound data has no Date column. Errors appear in a message box and
        /// are not thrown.
        /// </summary>
        private void SetDefaultSortToDate()
        {
            try
            {
                if (m_DataGridView.Columns["Date"] != null)
                {
                    DataGridViewColumn datecolumn = m_DataGridView.Columns["Date"];
                    m_DataGridView.Sort(datecolumn, ListSortDirection.Descending);
                }
            }catch(Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }

        /// <summary>
        /// Only columns that exist are changed, so it can be called before or after binding.
        /// </summary>
        public void SetAmountColumnsRightJustified()
        {
            if (m_DataGridView.Columns["Deposit"] != null)
            {
                m_DataGridView.Columns["Deposit"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            }
            if (m_DataGridView.Columns["Payment"] != null)
            {
                m_DataGridView.Columns["Payment"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            }
        }

        /// <summary>
        /// Unlike ResizeTableColumn, there is no existence check here, so the column name must be
        /// present in the grid.
        /// </summary>
        public void HideTableColumn(string columnToHide)
        {
            m_DataGridView.Columns[columnToHide].Visible = false;
        }

        /// <summary>
        /// Removes the grid's current row, so a row must be current when this is called.
        /// </summary>
        public void Save()
        {
            m_DataGridView.Rows.RemoveAt(m_DataGridView.CurrentRow.Index);
        }

        /// <summary>
        /// Changes only the caption above the downloaded payment amount.
        /// </summary>
        public void SetDLPaymentName(string strName)
        {
            Paymentabel.Text = strName;
        }

        public void SetDLDepositName(string strName)
        {
            Deposit.Text = strName;
        }

        /// <summary>
        /// Uses the same test as GetDLAmount: any non-empty deposit text makes the downloaded
        /// transaction a deposit.
        /// </summary>
        public bool IsDeposit()
        {
            bool flag = true;
            if (DepositAmount == "")
            {
                flag = false;
            }
            return flag;
        }

       
        /// <summary>
        /// Passes the XPath node and the grid to OLBUIUtility.ConfigureTable. Any exception appears
        /// in a message box.
        /// </summary>
        public void InitializeGrid(XPathNodeIterator node)
        {
            try
            {
                DataGridView tableView = m_DataGridView;
                OLBUIUtility.ConfigureTable(node, tableView);
                ClearGrid();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }

       
        public void ClearGrid()
        {
        }

        /// <summary>
        /// Any row counts. Because AllowUserToAddRows is false, there is no blank new-row entry to
        /// miscount.
        /// </summary>
        public bool IsTableEmpty()
        {
            bool flag = true;
            if (m_DataGridView.Rows.Count > 0)
            {
                flag = false;
            }

            return flag;
        }

        /// <summary>
        /// Returns the selected row's ID cell as text, or "" when no row is selected.
        /// </summary>
        public string GetSelectedQBRegTxnID()
        {
            string txnId;
            DataGridViewRow aDataGridViewRow = GetSelectedRow();
            if (aDataGridViewRow != null)
            {
                txnId = aDataGridViewRow.Cells["ID"].Value.ToString();
            }
            else
            {
                txnId = "";
            }
            return txnId;
        }

        /// <summary>
        /// Prefers the row's Deposit text and falls back to Payment when it is empty, mirroring
        /// GetDLAmount for the grid side.
        /// </summary>
        public string GetSelectedQBRegTxnAmount()
        {
            string strValue;

            DataGridViewRow aDataGridViewRow = GetSelectedRow();
            if (aDataGridViewRow != null)
            {
                if (aDataGridViewRow.Cells["Deposit"].Value.ToString() != "")
                {
                    strValue = aDataGridViewRow.Cells["Deposit"].Value.ToString();
                }
                else
                {
                    strValue = aDataGridViewRow.Cells["Payment"].Value.ToString();
                }
            }
            else
            {
                strValue = "";
            }
            return strValue;
        }

        /// <summary>
        /// Returns "" when no row is selected. Otherwise the column name must exist in the grid.
        /// </summary>
        public string GetSelectedQBRegTxnValue(string strColumnName)
        {
            string strValue = "";
            DataGridViewRow aDataGridViewRow = GetSelectedRow();
            if (aDataGridViewRow != null)
            {
                strValue = aDataGridViewRow.Cells[strColumnName].Value.ToString();
            }
            return strValue;
        }

        /// <summary>
        /// MultiSelect is false and selection is by full row, so at most one row is selected and
        /// index 0 is that row. Returns null when none is selected, or after showing an exception.
        /// </summary>
        public DataGridViewRow GetSelectedRow()
        {
            DataGridViewRow aDataGridViewRow = null;
            try
            {
                if (m_DataGridView != null)
                {
                    if (m_DataGridView.Rows.GetRowCount(DataGridViewElementStates.Selected) > 0)
                    {
                        aDataGridViewRow = m_DataGridView.SelectedRows[0];
                        return aDataGridViewRow;
                    }
                }
            }catch(Exception e)
            {
                MessageBox.Show(e.ToString());
            }
            return aDataGridViewRow;
        }

        public void SelectNothing()
        {
            // Counting with the None filter counts every row, so this block runs whenever the grid
            // has any rows.
            if (m_DataGridView.Rows.GetRowCount(DataGridViewElementStates.None) > 0)
            {
                foreach (DataGridViewRow selectedRow in m_DataGridView.SelectedRows)
                {
                    selectedRow.Selected = false;
                }

                // Clearing CurrentCell as well leaves no focus rectangle on a row that is no
                // longer selected.
                m_DataGridView.CurrentCell = null;
                m_DataGridView.Refresh();
            }
            // Runs even on an empty grid, so the error text is always cleared.
            SetErrorMessage("");
        }

        /// <summary>
        /// Setting Checked raises CheckedChanged only when the value changes.
        /// ThirtyDayCheckBoxChanged therefore fires only if the button was not already checked.
        /// </summary>
        public void Set30dayRadio()
        {
            m_RadioButtonLast30Days.Checked = true;
        }

        public bool Is30DayChecked()
        {
            return m_RadioButtonLast30Days.Checked;
        }

        /// <summary>
        /// Missing columns are skipped silently.
        /// </summary>
        public void ResizeTableColumn(string strColumnName, int nSize)
        {
            if (m_DataGridView.Columns[strColumnName] != null)
            {
                m_DataGridView.Columns[strColumnName].Width = nSize;
            }
        }

        /// <summary>
        /// Missing columns are skipped silently.
        /// </summary>
        public void RenameTableColumn(string strColumnName, string strNewDisplayName)
        {
            if (m_DataGridView.Columns[strColumnName] != null)
            {
                m_DataGridView.Columns[strColumnName].HeaderText = strNewDisplayName;
            }
        }

        public void SetErrorMessage(string strErrorMsg)
        {
            m_ErrorLabel.Text = strErrorMsg;
        }

        /// <summary>
        /// First resets both columns' default selection colour to black, then makes Deposit and
        /// then Payment the current cell to give each a Firebrick selection colour. The current
        /// cell ends on Payment, and a current row is required.
        /// </summary>
        public void SetAmountRed()
        {            
            SetAmountBlack();
            m_DataGridView.CurrentCell = m_DataGridView.CurrentRow.Cells["Deposit"];
            m_DataGridView.CurrentCell.Style.SelectionForeColor = Color.Firebrick;
            m_DataGridView.CurrentCell = m_DataGridView.CurrentRow.Cells["Payment"];
            m_DataGridView.CurrentCell.Style.SelectionForeColor = Color.Firebrick;
            m_DataGridView.Refresh();
        }

        /// <summary>
        /// Both columns must exist; they are indexed without a check.
        /// </summary>
        public void SetAmountBlack()
        {
            m_DataGridView.Columns["Deposit"].DefaultCellStyle.SelectionForeColor = Color.Black;
            m_DataGridView.Columns["Payment"].DefaultCellStyle.SelectionForeColor = Color.Black;
            m_DataGridView.Refresh();
        }

        public event ThirtyDayCheckBoxChangedHandler ThirtyDayCheckBoxChanged;
        /// <summary>
        /// Re-sorts only when someone has subscribed. The sort runs after the subscribers, so it
        /// applies to whatever the grid holds once they return.
        /// </summary>
        protected virtual void OnThirtyDayCheckBoxChanged()
        {
            if (ThirtyDayCheckBoxChanged != null)
            {
                ThirtyDayCheckBoxChanged();
                SetDefaultSortToDate();
            }
        }
        
        /// <summary>
        /// Checking one radio button unchecks the other, so CheckedChanged fires on both. This test
        /// lets only the newly checked button raise its event.
        /// </summary>
        private void m_RadioButtonLast30Days_CheckedChanged(object sender, EventArgs e)
        {
            if (m_RadioButtonLast30Days.Checked)
            {
                OnThirtyDayCheckBoxChanged();                
            }
        }

        public event ShowAllCheckBoxChangedHandler ShowAllCheckBoxChanged;
        protected virtual void OnShowAllCheckBoxChanged()
        {
            if (ShowAllCheckBoxChanged != null)
            {
                ShowAllCheckBoxChanged();
                SetDefaultSortToDate();
            }
        }

        private void m_RadioButtonAll_CheckedChanged(object sender, EventArgs e)
        {
            if (m_RadioButtonAll.Checked)
            {
                OnShowAllCheckBoxChanged();
            }
        }

        public event GridSelectionChangedHandler GridSelectionChanged;
        protected virtual void OnGridSelectionChanged()
        {
            if (GridSelectionChanged != null)
            {
                GridSelectionChanged();
            }
        }

        /// <summary>
        /// When no row is selected, indexing SelectedRows[0] throws, and the empty catch leaves
        /// m_strCurrent_ID unchanged and raises no event.
        /// </summary>
        private void m_DataGridView_SelectionChanged(object sender, EventArgs e)
        {
            try
            {
                if (!m_bProcessing)
                {
                    if (m_DataGridView.SelectedRows[0] != null)
                    {
                        m_strCurrent_ID = m_DataGridView.SelectedRows[0].Cells["ID"].Value.ToString();
                    }
                    
                    OnGridSelectionChanged();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Takes the key of the selected row from the grid, selects that row again in its new
        /// position, then notifies listeners, even though ReselectSelectedRow's own selection
        /// changes were muted.
        /// </summary>
        private void m_DataGridView_Sorted(object sender, EventArgs e)
        {
            m_strCurrent_ID = m_DataGridView.GetCurrentlySelectedRowPrimaryKeyValue();
            ReselectSelectedRow();
            OnGridSelectionChanged();
        }

        /// <summary>
        /// Sets m_bProcessing so the selection changes made here don't reach the SelectionChanged
        /// logic. An empty ID, or an ID no longer in the grid, clears the current cell instead.
        /// </summary>
        public void ReselectSelectedRow()
        {            
            m_bProcessing=true;
            try
            {
                if (string.IsNullOrEmpty(m_strCurrent_ID))
                {
                    DoSelectRow(null);
                    m_bProcessing=false;
                    return;
                }

                DataGridViewRow aRow = FindRow(m_strCurrent_ID);
                                
                DoSelectRow(aRow);                
            }catch(Exception e)
            {
                MessageBox.Show(e.ToString());
            }
            m_bProcessing=false;
        }

        /// <summary>
        /// Making the row's first cell current also scrolls the grid to that row. Passing null
        /// leaves no current cell.
        /// </summary>
        private void DoSelectRow(DataGridViewRow r)
        {
            try
            {
                if (r == null)
                {
                    m_DataGridView.CurrentCell = null;
                    return;
                }

                r.Selected = true;
                m_DataGridView.CurrentCell = r.Cells[0];
            }catch(Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        } 

        /// <summary>
        /// Linear scan comparing ID text. With duplicate IDs the first row wins, and null is
        /// returned when nothing matches.
        /// </summary>
        private DataGridViewRow FindRow(string strOLBTxnID)
        {
            try
            {
                foreach (DataGridViewRow aRow in m_DataGridView.Rows)
                {
                    if (aRow.Cells["ID"].Value.ToString() == strOLBTxnID)
                    {
                        return aRow;
                    }
                }
            }
            catch(Exception e)
            {
                MessageBox.Show(e.ToString());
            }
            return null;
        }

        /// <summary>
        /// Keeps a 20-pixel margin: a width of 570 gives a 550-pixel grid and header. The layout is
        /// then redone because the radio button positions depend on the header width.
        /// </summary>
        private void ManualMatch_Resize(object sender, EventArgs e)
        {
            int nDiffSpace = 20;
            m_DataGridView.Width = this.Width - nDiffSpace;
            ManualMatchHeaderLabel.Width = this.Width - nDiffSpace;
            
            SetDefaultPositions();
        }
    }
}
