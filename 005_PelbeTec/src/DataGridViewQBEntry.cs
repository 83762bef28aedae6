/*
 * Extends a data grid so that combo-box and amount cells are checked when the user leaves them,
 * with lookup tables kept in one hashtable keyed by combo data name. Registering a table through
 * AddComboBoxDataTable also stores filtered copies. GetComboBoxDataTable then picks one of them
 * from the account and name already in the current row, so what counts as a match depends on the
 * rest of that row. CellLeave does not act on bad input at once: it records a pending invalid cell
 * or a pending add-new request in member fields. The next CellEnter or Leave consumes that state
 * through BeginInvoke, so reselection or the add-new handler runs after the grid finishes its
 * current focus change.
 */
using System;
using System.Collections;
using System.Data;
using System.Security.Permissions;
using System.Windows.Forms;

namespace PelbeTec
{
    public class DataGridViewQBEntry : DataGridViewCustomSort
    {
        #region Delegate Declarations
        /// <summary>
        /// These delegates take no parameters, so each can be queued with BeginInvoke without an
        /// argument array and run later on the UI thread.
        /// </summary>
        delegate void D_EndEdit();
        delegate void D_FuncSetFocusBackToGrid();
        delegate void D_MoveToCellAndRunAddNew();
        delegate void D_MoveToCellWithInvalidData();
        delegate void D_SendTab();

        #endregion

        #region Enums
        /// <summary>
        /// Returned by GetQBNameType and GetSelectedQBNameType. kQBNameTypeNone covers an empty
        /// name, a name with no matching row and any failed lookup.
        /// </summary>
        public enum enumQBNameType
        {
            kQBNameTypeNone = 0,
            kQBNameTypeCustomerJob,
            kQBNameTypeVendor
        }
        /// <summary>
        /// Returned by GetQBNameFilterType. In GetComboBoxDataTable, each value other than
        /// kQBNameFilterTypeAll selects one of the filtered payee tables that AddFilteredDataTables
        /// builds.
        /// </summary>
        public enum enumQBNameFilterType
        {
            kQBNameFilterTypeAll = 0,
            kQBNameFilterTypeCustomersOnly,
            kQBNameFilterTypeVendorsOnly,
            kQBNameFilterTypeCustomersAndVendorsOnly
        }
        #endregion
        
        // Text box in grid gains focus can cause delegates for text changed event invoked more than once
        // added check for this
        #region Member Variables

        string m_strQBNamesFilter = "";

        /// <summary>
        /// Holds the last text that DoValidateComboBoxEntry rejected. MoveToCellAndRunAddNew reads
        /// it, resets it and passes it to the editing control as the text for the new item, so it
        /// must survive from CellLeave until the posted add-new runs.
        /// </summary>
        string m_strInvalidEntryItemText = "";

        /// <summary>
        /// Guard against re-entry: CellEnter returns at once while a previous CellEnter is still
        /// running. Every exit path resets it to false.
        /// </summary>
        bool m_bProcessingCellEnter = false;

        /// <summary>
        /// Maps a combo data name to its DataTable. The same map also holds the filtered copies
        /// built by AddFilteredDataTables under their own resource keys. Hashtable.Add throws on a
        /// duplicate key, so every insert is preceded by a Remove.
        /// </summary>
        Hashtable m_ComboBoxesDataTables = null;

        /// <summary>
        /// Set by CellLeave when an entry fails validation and no add-new is possible. While it is
        /// non-null, CellEnter and Leave queue MoveToCellWithInvalidData instead of their normal
        /// work.
        /// </summary>
        DataGridViewCell m_CellWithInvalidData = null;

        /// <summary>
        /// A non-null value means an add-new request is pending. IsInAddNewMode reports exactly
        /// this, and CellEnter and Leave both start the add-new while it is set.
        /// </summary>
        ComboBoxQBCell m_CellWhichInitiatedAddNew = null;

        /// <summary>
        /// Column name that MoveToCellAndRunAddNew compares against fixed strings to choose the
        /// name, account or class add-new handler.
        /// </summary>
        string m_strColumnNameForAddNew = null;

        /// <summary>
        /// The editing control that was active when the add-new was requested.
        /// MoveToCellAndRunAddNew passes it to the handler and then reads the chosen item back from
        /// it.
        /// </summary>
        ComboBoxQBEditingControl m_ComboBoxQBEditingControlForAddNew = null;

        /// <summary>
        /// Set by Leave just before it queues the end-edit. The next CellEnter clears it and
        /// returns without starting an edit.
        /// </summary>
        bool m_bLeavingGrid = false;

        ComboBoxQB.D_AddNewInProgress m_DelegateAddNewInProgress = null;
        D_FuncSetFocusBackToGrid m_FuncSetFocusBackToGrid = null;

        public D_UpdateRowData m_pFuncUpdateRowData = null;

        ComboBoxUserData m_ComboBoxUserDataAccount = null;

        ComboBoxUserData m_ComboBoxUserDataName = null;

        ComboBoxUserData m_ComboBoxUserDataClass = null;

        ComboBoxQB.D_AddNew m_FuncAddNewQBAccount = null;

        ComboBoxQB.D_AddNew m_FuncAddNewQBClass = null;

        ComboBoxQB.D_AddNew m_FuncAddNewQBName = null;

        ComboBoxQB.D_SetIgnoreKey m_FuncSetIgnoreKey = null;

        /// <summary>
        /// Declared as private events but used inside the class as plain delegates. The constructor
        /// fills them, and they are passed straight to BeginInvoke.
        /// </summary>
        event D_MoveToCellWithInvalidData m_FuncMoveToCellWithInvalidData = null;

        event D_MoveToCellAndRunAddNew m_FuncMoveToCellAndRunAddNew = null;

        event D_EndEdit m_FuncEndEdit = null;

        TextSelectedHandler m_FuncNotifyTextSelected = null;

        TextUnSelectedHandler m_FuncNotifyTextUnSelected = null;

        PastableComponentEnterHandler m_FuncNotifyPastableComponentEnter = null;

        PastableComponentLeaveHandler m_FuncNotifyPastableComponentLeave = null;

        public ComboBoxQB.D_AddNew GetAddNewQBAccountHandler()
        {
            return m_FuncAddNewQBAccount;
        }
        public ComboBoxQB.D_AddNew GetAddNewQBClassHandler()
        {
            return m_FuncAddNewQBClass;
        }

        public ComboBoxQB.D_AddNew GetAddNewQBNameHandler()
        {
            return m_FuncAddNewQBName;
        }

        public ComboBoxQB.D_SetIgnoreKey GetDelegateSetIgnoreKey()
        {
            return m_FuncSetIgnoreKey;
        }

        /// <summary>
        /// Each setter stores a handler together with the user data for its kind. Callers read the
        /// data back through the matching GetComboBoxUserData method. MoveToCellAndRunAddNew calls
        /// the name, account and class handlers without a null check, so these must be set before
        /// an add-new can fire.
        /// </summary>
        public void SetAddNewQBAccountHandler(ComboBoxQB.D_AddNew d,
                                              ComboBoxUserData userData)
        {
            m_FuncAddNewQBAccount = d;
            m_ComboBoxUserDataAccount = userData;
        }

        public void SetAddNewQBClassHandler(ComboBoxQB.D_AddNew d,
                                            ComboBoxUserData userData)
        {
            m_FuncAddNewQBClass = d;
            m_ComboBoxUserDataClass = userData;
        }

        public void SetAddNewInProgressHandler(ComboBoxQB.D_AddNewInProgress handler)
        {
            m_DelegateAddNewInProgress = handler;
        }

        public ComboBoxQB.D_AddNewInProgress GetDelegateAddNewInProgressHandler()
        {
            return m_DelegateAddNewInProgress;
        }

        public void SetDelegateSetIgnoreKey(ComboBoxQB.D_SetIgnoreKey d)
        {
            m_FuncSetIgnoreKey = d;
        }

        public void SetAddNewQBNameHandler(ComboBoxQB.D_AddNew d,
                                           ComboBoxUserData userData)
        {
            m_FuncAddNewQBName = d;
            m_ComboBoxUserDataName = userData;
        }

        public ComboBoxUserData GetComboBoxUserDataAccount()
        {
            return m_ComboBoxUserDataAccount;
        }

        public ComboBoxUserData GetComboBoxUserDataName()
        {
            return m_ComboBoxUserDataName;
        }

        public ComboBoxUserData GetComboBoxUserDataClass()
        {
            return m_ComboBoxUserDataClass;
        }

        D_SendTab m_FuncSendTab = null;

        public TextSelectedHandler TextSelectedHandler
        {
            get
            {
                return m_FuncNotifyTextSelected;
            }
            set
            {
                m_FuncNotifyTextSelected = value;
            }
        }

        public TextUnSelectedHandler TextUnSelectedHandler
        {
            get
            {
                return m_FuncNotifyTextUnSelected;
            }
            set
            {
                m_FuncNotifyTextUnSelected = value;
            }
        }

        public PastableComponentEnterHandler PastableComponentEnterHandler
        {
            get
            {
                return m_FuncNotifyPastableComponentEnter;
            }
            set
            {
                m_FuncNotifyPastableComponentEnter = value;
            }
        }

        public PastableComponentLeaveHandler PastableComponentLeaveHandler
        {
            get
            {
                return m_FuncNotifyPastableComponentLeave;
            }
            set
            {
                m_FuncNotifyPastableComponentLeave = value;
            }
        }

        ComboBoxQB.D_GetComboBoxTopIndex D_AccountTopIndex = null;

        public ComboBoxQB.D_GetComboBoxTopIndex AccountTopIndex
        {
            get
            {
                return D_AccountTopIndex;
            }
            set
            {
                D_AccountTopIndex = value;
            }
        }

        #endregion Member Variables

        #region Constructor

        /// <summary>
        /// Users cannot add or delete rows through the grid itself. Rows come only from code such
        /// as ClearAllRows, which always leaves at least one.
        /// </summary>
        public DataGridViewQBEntry()
        {
            InitializeComponent();
            // Created before any table registration, because AddComboBoxDataTable and every lookup
            // index this map directly.
            m_ComboBoxesDataTables = new Hashtable();
            this.AllowUserToAddRows = false;

            this.AllowUserToDeleteRows = false;

            // Binds each queued callback to its method once, here. From then on the handlers only
            // pass these delegates to BeginInvoke.
            m_FuncMoveToCellWithInvalidData += MoveToCellWithInvalidData;
            m_FuncMoveToCellAndRunAddNew += MoveToCellAndRunAddNew;
            m_FuncEndEdit += this.DoEndEdit;

            // Used to set focus back to grid after a delegate has 
            // been used to open another window.
            m_FuncSetFocusBackToGrid += SetFocusBackToGrid;

            // Used by ProcessDataGridViewKey to turn Return into a posted Tab keystroke.
            m_FuncSendTab = SendTab;
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// The stored text is compared with the StrAllQBNames resource in GetQBNameFilterType. It
        /// decides whether an account with no customer or vendor filter offers all names or
        /// customers only.
        /// </summary>
        public void SetQBNamesFilter(string strFilter)
        {
            m_strQBNamesFilter = strFilter;
        }

        /// <summary>
        /// Resolves pending state before starting an edit, in this order: a pending invalid cell is
        /// reselected, then a pending add-new is started, and only then is an edit begun. Because
        /// of this order, an invalid entry blocks a pending add-new until it has been dealt with.
        /// </summary>
        private void DataGridViewQBEntry_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (m_bProcessingCellEnter == true)
            {
                return;
            }
            m_bProcessingCellEnter = true;
            // This consumes the flag that Leave set, so the CellEnter caused by the grid losing
            // focus does not reopen an edit on the cell being left.
            if (m_bLeavingGrid == true)
            {
                m_bLeavingGrid = false;
                m_bProcessingCellEnter = false;
                return;
            }
            try
            {
                if (m_CellWithInvalidData != null)
                {
                    // Queued rather than called, so the cell is reselected after the grid has
                    // finished moving the current cell.
                    BeginInvoke(m_FuncMoveToCellWithInvalidData);
                    m_bProcessingCellEnter = false;
                    return;
                }

                if (m_CellWhichInitiatedAddNew != null)
                {
                    DoMoveToCellAndRunAddNew();
                    m_bProcessingCellEnter = false;
                    return;
                }

                // Without this check, a cell already in edit mode would get a second BeginEdit.
                if (IsCurrentCellInEditMode == true)
                {
                    m_bProcessingCellEnter = false;
                    return;
                }

                // The false argument starts editing without selecting all of the cell's text. The
                // caret is placed where the user can keep typing.
                BeginEdit(false);
            }
            catch (System.Exception exception)
            {
                MessageBox.Show(exception.ToString());
            }
            m_bProcessingCellEnter = false;
        }

        /// <summary>
        /// Always reached through BeginInvoke from CellEnter or Leave. If selecting the cell
        /// throws, the pending field is still cleared, so the grid does not keep queuing the same
        /// reselection.
        /// </summary>
        void MoveToCellWithInvalidData()
        {
            try
            {
                DataGridViewCell cell = m_CellWithInvalidData;
                // this needs to be before the selected flag is set
                // changes the value of the text box to the
                // original value when the text selected is set
                m_CellWithInvalidData = null;
                if (cell != null)
                {
                    cell.Selected = true;
                }
            }
            catch (System.Exception)
            {
                m_CellWithInvalidData = null;
            }

        }

        /// <summary>
        /// The table for a payee or customer-job column depends on the account in the current row.
        /// For example, when that account's filter marks it for vendors, the vendors-only copy is
        /// returned instead of the full name list. The account column instead depends on the type
        /// of the name in the row. Any other name is a direct lookup. A missing key gives null.
        /// </summary>
        public DataTable GetComboBoxDataTable(string strComboDataName)
        {
            if ((strComboDataName.Equals(PelbeTec.Resources.Resource.StrPayeeGridComboBox)) ||
                (strComboDataName.Equals(PelbeTec.Resources.Resource.StrCustomerJobGridComboBox)))
            {
                switch (GetQBNameFilterTypeForSelectedAccount())
                {
                    case enumQBNameFilterType.kQBNameFilterTypeCustomersOnly:
                        {
                            return m_ComboBoxesDataTables
                                [PelbeTec.Resources.Resource.
                                  StrPayeeGridComboBoxCustomersOnly] as DataTable;
                        }
                    case enumQBNameFilterType.kQBNameFilterTypeVendorsOnly:
                        {
                            return m_ComboBoxesDataTables
                                [PelbeTec.Resources.Resource.
                                  StrPayeeGridComboBoxVendorsOnly] as DataTable;
                        }
                    case enumQBNameFilterType.kQBNameFilterTypeCustomersAndVendorsOnly:
                        {
                            return m_ComboBoxesDataTables
                                [PelbeTec.Resources.Resource.
                                  StrPayeeGridComboBoxCustomersAndVendorsOnly] as DataTable;
                        }
                    default:
                        {
                            return m_ComboBoxesDataTables[strComboDataName] as DataTable;
                        }
                }
            }
            else if (strComboDataName.Equals(PelbeTec.Resources.Resource.StrAccountGridComboBox))
            {
                // Just use all accounts for matching account name to what ever was entered
                // This block is just to prevent the combo boxes from being filtered to only accounts
                // associated with the selected name.
                // This is because the selected index forces the combo box to show the currently
                // matched index instead of the user typed entry.
                enumQBNameType eType;
                eType = GetSelectedQBNameType();
                switch (eType)
                {
                    case enumQBNameType.kQBNameTypeCustomerJob:
                        {
                            return m_ComboBoxesDataTables[PelbeTec.Resources.
                                               Resource.StrAccountGridComboBoxAccountsPayableFilteredOut] as DataTable;
                        }
                    case enumQBNameType.kQBNameTypeVendor:
                        {
                            return m_ComboBoxesDataTables[PelbeTec.Resources.
                                   Resource.
                                     StrAccountGridComboBoxAccountsReceivableFilteredOut] as DataTable;
                        }
                    default:
                        {
                            return m_ComboBoxesDataTables[strComboDataName] as DataTable;
                        }
                }
            }
            // Reached only for names that are neither payee, customer-job nor account.
            return m_ComboBoxesDataTables[strComboDataName] as DataTable;
        }

        /// <summary>
        /// Gets the QB name filter type for the account the fits the expense category being
        /// edited.
        /// </summary>
        /// <returns></returns>
        enumQBNameFilterType GetQBNameFilterTypeForSelectedAccount()
        {
            // Reads the account cell of the current row. An empty or null cell is passed on as
            // String.Empty. With no current row, or on any exception, the result falls back to
            // kQBNameFilterTypeAll.
            try
            {
                DataGridViewRow row = this.CurrentRow;
                if (row != null)
                {
                    string strAccount = String.Empty;
                    if (row.Cells[PelbeTec.Resources.Resource.
                                  StrAccountGridComboBox].Value != null)
                    {
                        strAccount = row.Cells[PelbeTec.Resources.Resource.
                                     StrAccountGridComboBox].Value.ToString();
                    }
                    return GetQBNameFilterType(strAccount);
                }
            }
            catch (System.Exception e)
            {
                e.ToString();
            }
            return enumQBNameFilterType.kQBNameFilterTypeAll;
        }

        /// <summary>
        /// Uses the payee column when the grid has one, otherwise the customer-job column. If
        /// neither exists, the empty column name makes the cell lookup throw. That exception is
        /// caught, the name stays empty, and GetQBNameType returns kQBNameTypeNone.
        /// </summary>
        enumQBNameType GetSelectedQBNameType()
        {
            try
            {
                DataGridViewRow row = CurrentRow;
                if (row != null)
                {
                    string strQBName = "";
                    string columnName = "";
                    try
                    {
                        if (Columns.Contains(PelbeTec.Resources.Resource.StrPayeeGridComboBox))
                        {
                            columnName = PelbeTec.Resources.
                                         Resource.StrPayeeGridComboBox;
                        }
                        else if (Columns.Contains(PelbeTec.Resources.Resource.
                                                  StrCustomerJobGridComboBox))
                        {
                            columnName = PelbeTec.Resources.
                                         Resource.StrCustomerJobGridComboBox;
                        }
                        if (row.Cells[columnName].Value != null)
                        {
                            strQBName = row.Cells[columnName].Value.ToString();
                        }
                    }
                    catch (System.Exception exception1)
                    {
                        exception1.ToString();
                    }
                    return GetQBNameType(strQBName, columnName);
                }
            }
            catch (System.Exception e)
            {
                e.ToString();
            }
            return enumQBNameType.kQBNameTypeNone;
        }
        /// <summary>
        /// With no account given, the answer depends only on the names filter: it equals
        /// StrAllQBNames gives All, anything else gives CustomersOnly. Otherwise the account rows
        /// are searched by long name. The first match's filter column decides the result: the
        /// vendors filter gives VendorsOnly, the customers-jobs filter gives CustomersOnly, and any
        /// other value falls back to the names-filter rule.
        /// </summary>
        public enumQBNameFilterType GetQBNameFilterType(string strAccount)
        {
            try
            {
                if (string.IsNullOrEmpty(strAccount))
                {
                    if (m_strQBNamesFilter.Equals(PelbeTec.Resources.Resource.StrAllQBNames))
                    {
                        return enumQBNameFilterType.kQBNameFilterTypeAll;
                    }
                    return enumQBNameFilterType.kQBNameFilterTypeCustomersOnly;
                }

                // If no account table has been registered, dt is null and the loop throws. The
                // catch below turns that into kQBNameFilterTypeAll, the same result as an account
                // that is not found.
                DataTable dt = m_ComboBoxesDataTables[PelbeTec.Resources.
                               Resource.StrAccountGridComboBox] as DataTable;
                foreach (DataRow row in dt.Rows)
                {
                    string strAccountLongName = row[PelbeTec.Resources.Resource.StrColumnLongName].ToString();
                    if (strAccount.Equals(strAccountLongName))
                    {
                        string strFilter = row[PelbeTec.Resources.
                                                 Resource.StrColumnFilter].ToString();
                        if (strFilter.Equals(PelbeTec.Resources.Resource.
                                             StrFilterVendors))
                        {
                            return enumQBNameFilterType.kQBNameFilterTypeVendorsOnly;
                        }
                        else if (strFilter.Equals(PelbeTec.Resources.Resource.
                                                  StrFilterCustomersJobs))
                        {
                            return enumQBNameFilterType.kQBNameFilterTypeCustomersOnly;
                        }
                        if (m_strQBNamesFilter.Equals(PelbeTec.Resources.
                                                      Resource.StrAllQBNames))
                        {
                            return enumQBNameFilterType.kQBNameFilterTypeAll;
                        }
                        return enumQBNameFilterType.kQBNameFilterTypeCustomersOnly;
                    }
                }
            }
            catch (System.Exception e)
            {
                e.ToString();
            }
            return enumQBNameFilterType.kQBNameFilterTypeAll;
        }

        /// <summary>
        /// Scans the table registered under the column name for a row whose long name equals
        /// strQBName exactly. The first match decides: a type equal to StrVendor gives
        /// kQBNameTypeVendor, and every other type gives kQBNameTypeCustomerJob.
        /// </summary>
        public enumQBNameType GetQBNameType(string strQBName, string strColumnName)
        {
            try
            {
                if (string.IsNullOrEmpty(strQBName))
                {
                    return enumQBNameType.kQBNameTypeNone;
                }

                DataTable dt = m_ComboBoxesDataTables[strColumnName] as DataTable;
                foreach (DataRow row in dt.Rows)
                {
                    string strQBNameLongName = row[PelbeTec.Resources.
                                                   Resource.StrColumnLongName].ToString();
                    if (strQBName.Equals(strQBNameLongName))
                    {
                        if (row[PelbeTec.Resources.Resource.StrColumnType].ToString().Equals(PelbeTec.Resources.Resource.StrVendor))
                        {
                            return enumQBNameType.kQBNameTypeVendor;
                        }
                        else
                        {
                            return enumQBNameType.kQBNameTypeCustomerJob;
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                e.ToString();
            }
            return enumQBNameType.kQBNameTypeNone;
        }

        /// <summary>
        /// The filtered copies are built from dt before dt itself is stored. After this call the
        /// map holds dt under its own name plus any derived copies. These are copies, so later
        /// edits to dt do not reach them. Failures are shown in a message box rather than thrown.
        /// </summary>
        public void AddComboBoxDataTable(string strComboDataName,
                                         DataTable dt)
        {
            try
            {
                AddFilteredDataTables(strComboDataName, dt);
                if (m_ComboBoxesDataTables.ContainsKey(strComboDataName))
                {
                    m_ComboBoxesDataTables.Remove(strComboDataName);
                }
                m_ComboBoxesDataTables.Add(strComboDataName, dt);
            }
            catch (System.Exception exception1)
            {
                MessageBox.Show(exception1.ToString());
            }
        }

        void AddFilteredDataTableForExpenseGrid(string strComboDataName, DataTable dt)
        {
            DataTable dtFiltered = dt.Copy();
            dtFiltered.AcceptChanges();
            foreach (DataRow dtRow in dtFiltered.Rows)
            {
                string strType = dtRow[PelbeTec.Resources.
                                          Resource.StrColumnType].ToString();
                if ((strType.Contains(PelbeTec.Resources.Resource.StrJob)) ||
                    (strType.Contains(PelbeTec.Resources.Resource.StrCustomer))
                    || (strType.Contains(PelbeTec.Resources.Resource.StrTypeAddNew)))
                {
                }
                else
                {
                    dtRow.Delete();
                }
            }
            dtFiltered.AcceptChanges();
            m_ComboBoxesDataTables.Add(strComboDataName, dtFiltered);
        }

        /// <summary>
        /// For payee or customer-job data this builds three copies: customers only keeps types
        /// containing StrJob, vendors only keeps types equal to StrVendor, and the combined copy
        /// keeps both. Every copy also keeps types containing StrTypeAddNew, so the add-new entry
        /// stays in each list. Account data gets two copies, one for each accounts type that is
        /// removed. Any other name adds nothing.
        /// </summary>
        void AddFilteredDataTables(string strComboDataName,
                                   DataTable dt)
        {
            if ((strComboDataName.Equals(PelbeTec.Resources.Resource.
                                         StrPayeeGridComboBox)) ||
                (strComboDataName.Equals(PelbeTec.Resources.Resource.
                                         StrCustomerJobGridComboBox)))
            {
                string strPayeeGridComboBoxCustomersOnly = PelbeTec.Resources.
                                                           Resource.StrPayeeGridComboBoxCustomersOnly;

                string strPayeeGridComboBoxVendorsOnly = PelbeTec.Resources.
                                                         Resource.StrPayeeGridComboBoxVendorsOnly;

                string strPayeeGridComboBoxCustomersAndVendorsOnly = PelbeTec.
                                                                     Resources.Resource.
                                                                     StrPayeeGridComboBoxCustomersAndVendorsOnly;

                // Previous copies from an earlier registration are removed first, because the
                // Hashtable.Add calls below would throw on existing keys.
                if (m_ComboBoxesDataTables.ContainsKey(strPayeeGridComboBoxCustomersOnly))
                {
                    m_ComboBoxesDataTables.Remove(strPayeeGridComboBoxCustomersOnly);
                }
                if (m_ComboBoxesDataTables.ContainsKey(strPayeeGridComboBoxVendorsOnly))
                {
                    m_ComboBoxesDataTables.Remove(strPayeeGridComboBoxVendorsOnly);
                }
                if (m_ComboBoxesDataTables.ContainsKey(strPayeeGridComboBoxCustomersAndVendorsOnly))
                {
                    m_ComboBoxesDataTables.Remove(strPayeeGridComboBoxCustomersAndVendorsOnly);
                }
                DataTable dtCustomersOnly = dt.Copy();
                // DataTable.Copy keeps row states. Rows still in the Added state would be removed
                // outright by Delete and break the foreach below. AcceptChanges first makes them
                // Unchanged, so Delete only marks them and the enumeration stays valid.
                dtCustomersOnly.AcceptChanges();

                DataTable dtVendorsOnly = dt.Copy();
                dtVendorsOnly.AcceptChanges();

                DataTable dtCustomersAndVendorsOnly = dt.Copy();

                dtCustomersAndVendorsOnly.AcceptChanges();

                foreach (DataRow dtRow in dtCustomersOnly.Rows)
                {
                    string strType = dtRow[PelbeTec.Resources.
                                              Resource.StrColumnType].ToString();
                    if ((strType.Contains(PelbeTec.Resources.Resource.StrJob)) ||
                        (strType.Contains(PelbeTec.Resources.Resource.
                                          StrTypeAddNew)))
                    {
                    }
                    else
                    {
                        dtRow.Delete();
                    }
                }
                // Deleted rows stay in the Rows collection until this AcceptChanges removes them.
                // After that, every later enumeration and DataView of the copy sees only the kept
                // rows.
                dtCustomersOnly.AcceptChanges();
                foreach (DataRow dtRow in dtVendorsOnly.Rows)
                {
                    string strType = dtRow[PelbeTec.Resources.
                                              Resource.StrColumnType].ToString();
                    if ((strType.Equals(PelbeTec.Resources.Resource.
                                        StrVendor)) || (strType.Contains(
                                                        PelbeTec.Resources.
                                                        Resource.StrTypeAddNew)))
                    {
                    }
                    else
                    {
                        dtRow.Delete();
                    }
                }
                dtVendorsOnly.AcceptChanges();

                foreach (DataRow dtRow in dtCustomersAndVendorsOnly.Rows)
                {
                    string strType = dtRow[PelbeTec.Resources.Resource.
                                              StrColumnType].ToString();
                    if ((strType.Equals(PelbeTec.Resources.Resource.StrVendor))
                        || (strType.Contains(PelbeTec.Resources.Resource.
                                             StrJob)) || (strType.Contains(PelbeTec.
                                                                           Resources.Resource.
                                                                           StrTypeAddNew)))
                    {
                    }
                    else
                    {
                        dtRow.Delete();
                    }
                }
                dtCustomersAndVendorsOnly.AcceptChanges();

                m_ComboBoxesDataTables.Add(strPayeeGridComboBoxCustomersOnly,
                                           dtCustomersOnly);
                m_ComboBoxesDataTables.Add(strPayeeGridComboBoxVendorsOnly,
                                          dtVendorsOnly);
                m_ComboBoxesDataTables.Add(strPayeeGridComboBoxCustomersAndVendorsOnly,
                                           dtCustomersAndVendorsOnly);

                return;
            }

            if (strComboDataName.Equals(PelbeTec.Resources.Resource.
                                        StrAccountGridComboBox))
            {
                string strAccountGridComboBoxAccountsPayableFilteredOut = PelbeTec.
                                                                          Resources.Resource.StrAccountGridComboBoxAccountsPayableFilteredOut;

                string strAccountGridComboBoxAccountsReceivableFilteredOut = PelbeTec.
                                                                             Resources.Resource.StrAccountGridComboBoxAccountsReceivableFilteredOut;
                if (m_ComboBoxesDataTables.ContainsKey(strAccountGridComboBoxAccountsPayableFilteredOut))
                {
                    m_ComboBoxesDataTables.Remove(strAccountGridComboBoxAccountsPayableFilteredOut);
                }
                if (m_ComboBoxesDataTables.ContainsKey(strAccountGridComboBoxAccountsReceivableFilteredOut))
                {
                    m_ComboBoxesDataTables.Remove(strAccountGridComboBoxAccountsReceivableFilteredOut);
                }
                DataTable dtAccountsPayableFilteredOut = dt.Copy();
                dtAccountsPayableFilteredOut.AcceptChanges();
                DataTable dtAccountsReceivableFilteredOut = dt.Copy();
                dtAccountsReceivableFilteredOut.AcceptChanges();

                // Copy for payable accounts: rows whose type equals the accounts-receivable type
                // are marked for deletion. Rows whose type contains the add-new marker are kept.
                foreach (DataRow dtRow in dtAccountsPayableFilteredOut.Rows)
                {
                    string strType = dtRow[PelbeTec.Resources.
                                              Resource.StrColumnType].ToString();
                    if ((strType.Equals
                         (PelbeTec.Resources.Resource.
                          StrTypeAccountsReceivable)) &&
                        (!strType.Contains(PelbeTec.Resources.Resource.
                                          StrTypeAddNew)))
                    {
                        dtRow.Delete();
                    }
                }

                dtAccountsPayableFilteredOut.AcceptChanges();

                // Copy for receivable accounts: rows whose type equals the accounts-payable type
                // are deleted, and continue skips the filter-column check for them.
                foreach (DataRow dtRow in dtAccountsReceivableFilteredOut.Rows)
                {
                    string strType = dtRow[PelbeTec.Resources.
                                              Resource.StrColumnType].ToString();
                    if ((strType.Equals
                         (PelbeTec.Resources.
                          Resource.StrTypeAccountsPayable))
                        && (!strType.Contains(PelbeTec.Resources.
                                             Resource.StrTypeAddNew)))
                    {
                        dtRow.Delete();
                        continue;
                    }

                    strType = dtRow[PelbeTec.Resources.
                                              Resource.StrColumnFilter].ToString();
                    if ((strType.Equals(PelbeTec.Resources.Resource.StrFilterVendors)) && (!strType.Contains(PelbeTec.Resources.Resource.StrTypeAddNew)))
                    {
                        dtRow.Delete();
                    }
                }
                dtAccountsReceivableFilteredOut.AcceptChanges();

                m_ComboBoxesDataTables.Add(strAccountGridComboBoxAccountsPayableFilteredOut,
                                           dtAccountsReceivableFilteredOut);
                m_ComboBoxesDataTables.Add(strAccountGridComboBoxAccountsReceivableFilteredOut,
                                           dtAccountsPayableFilteredOut);
            }
        }

        /// <summary>
        /// Empty text always counts as valid. Leading colons are removed before matching, so
        /// ":Rent" is looked up as "Rent". Text made only of colons, such as "::", trims to nothing
        /// and is rejected. Every rejected text is kept in m_strInvalidEntryItemText for a later
        /// add-new.
        /// </summary>
        bool DoValidateComboBoxEntry(string strColumnName, string strTxt)
        {
            if (string.IsNullOrEmpty(strTxt))
            {
                return true;
            }
            bool bFound = false;
            try
            {
                char[] charsToTrim = { ':' };
                string strTextTrimmed = strTxt.TrimStart(charsToTrim);
                if (strTextTrimmed.Length > 0)
                {
                    if (FindMatchingName(strColumnName, strTextTrimmed))
                    {
                        bFound = true;
                    }
                    else
                    {
                        bFound = false;
                    }
                }
            }
            catch (System.Exception exception1)
            {
                MessageBox.Show(exception1.ToString());
            }
            if (bFound == false)
            {
                m_strInvalidEntryItemText = strTxt;
            }
            return bFound;
        }

        /// <summary>
        /// Builds a row filter of the form "&lt;long name column&gt; LIKE '&lt;escaped text&gt;'"
        /// over the table that GetComboBoxDataTable picks for this column. So the match follows the
        /// filtered variant chosen for the current row. CurrentRows excludes rows marked deleted.
        /// Any error is shown and counts as no match.
        /// </summary>
        bool FindMatchingName(string strColumnName, string strTxt)
        {
            try
            {
                DataTable dt = GetComboBoxDataTable(strColumnName);
                string escapedChars = OLBUIUtility.EscapeSpecialCharacters(strTxt);
                System.Text.StringBuilder strbld = new System.Text.StringBuilder();
                strbld.Append(ComboBoxQB.m_strColumnKeyLongName);
                strbld.Append(" LIKE '");
                strbld.Append(escapedChars);
                strbld.Append("'");
                DataView dv = new DataView(dt, strbld.ToString(),
                                           ComboBoxQB.m_strColumnKeyLongName, DataViewRowState.
                                           CurrentRows);
                if (0 < dv.Count)
                {
                    return true;
                }
            }
            catch (System.Exception exception1)
            {
                MessageBox.Show(exception1.ToString());
            }
            return false;
        }

        /// <summary>
        /// Runs only through BeginInvoke from DoMoveToCellAndRunAddNew. It hands the rejected text
        /// to the editing control and calls the add-new handler chosen by column name. It then
        /// writes the control's formatted text back to the cell, or the typed text if that is
        /// empty. The pending cell is cleared before this write, so a CellEnter triggered by the
        /// selection below does not start the add-new again.
        /// </summary>
        void MoveToCellAndRunAddNew()
        {
            if ((m_CellWhichInitiatedAddNew != null) && (m_ComboBoxQBEditingControlForAddNew != null))
            {
                try
                {
                    // The invalid text is saved and the field reset before the handler runs. A
                    // validation failure raised while the handler's window is open can then record
                    // fresh text without being mixed with this request.
                    string strSavedInvalidText = m_strInvalidEntryItemText;
                    m_strInvalidEntryItemText = "";
                    m_ComboBoxQBEditingControlForAddNew.SetUserTypedTextForAddNew(strSavedInvalidText);

                    // Restore the cell value so that upon entry into page when the added new is not 
                    // accepted the value does not become ""
                    m_CellWhichInitiatedAddNew.Value = strSavedInvalidText;

                    if (m_strColumnNameForAddNew.Equals("CustomerJobGridComboBox") ||
                        m_strColumnNameForAddNew.Equals("PayeeGridComboBox") ||
                        m_strColumnNameForAddNew.Equals("UnmatchedPayee"))
                    {
                        m_FuncAddNewQBName(m_ComboBoxQBEditingControlForAddNew);
                    }
                    else if (m_strColumnNameForAddNew.Equals("AccountGridComboBox") ||
                        m_strColumnNameForAddNew.Equals("UnmatchedAccount"))
                    {
                        m_FuncAddNewQBAccount(m_ComboBoxQBEditingControlForAddNew);
                    }
                    else if (m_strColumnNameForAddNew.Equals("ClassGridComboBox") ||
                        m_strColumnNameForAddNew.Equals("UnmatchedClass"))
                    {
                        m_FuncAddNewQBClass(m_ComboBoxQBEditingControlForAddNew);
                    }
                    ComboBoxQBCell cell = m_CellWhichInitiatedAddNew;
                    m_CellWhichInitiatedAddNew = null;
                    if ((cell != null) && (m_ComboBoxQBEditingControlForAddNew != null))
                    {
                        // An empty formatted text here means the handler did not produce a
                        // selection. The user's typed text is used instead, so the cell does not
                        // go blank.
                        string strSelectedItem = m_ComboBoxQBEditingControlForAddNew.GetFormattedText();
                        if (string.IsNullOrEmpty(strSelectedItem))
                        {
                            strSelectedItem = m_ComboBoxQBEditingControlForAddNew.GetUserTypedTextForAddNew();
                        }
                        cell.Value = strSelectedItem;
                        // This has to be here because the grid has trouble refreshing itself 
                        // after a new name is generated. The way the control
                        // refresh itself is to change the cells visibility or
                        // scroll down and then back or to change the selection.
                        // This is here so you don't have scroll down and then back
                        // to have the grid refresh properly after the name is added.
                        if (cell.DataGridView != null)
                        {
                            if (cell.Visible)
                            {
                                cell.Selected = true;
                            }
                        }
                        // This sets the formatted text inside grid to be same as selected 
                        // item because changing the selection in cell is not enough
                        ComboBoxQBEditingControl ctrl = EditingControl as ComboBoxQBEditingControl;
                        if (ctrl != null)
                        {
                            ctrl.SetFormattedTextInsideGrid(strSelectedItem);
                        }
                    }
                }
                catch (System.Exception exception1)
                {
                    // Both pending fields are cleared, so a failed add-new is not retried on every
                    // later CellEnter or Leave.
                    MessageBox.Show(exception1.ToString());
                    m_CellWithInvalidData = null;
                    m_CellWhichInitiatedAddNew = null;
                }
            }
        }

        /// <summary>
        /// The pending add-new cell comes first because the editing control may already belong to
        /// another row. If there is neither, -1 is returned.
        /// </summary>
        public int GetRowIndexForCellInitiatingAddNew()
        {
            if (m_CellWhichInitiatedAddNew != null)
            {
                return m_CellWhichInitiatedAddNew.RowIndex;
            }
            else
            {
                ComboBoxQBEditingControl ctrl = EditingControl as ComboBoxQBEditingControl;
                if (ctrl != null)
                {
                    return ctrl.EditingControlRowIndex;
                }
            }
            return -1;
        }

        /// <summary>
        /// Used to process the enter key before navigating away from the
        /// form. The method checks to see if a new item was added or not.
        /// </summary>
        /// <returns>True if an item was added else false</returns>
        public bool DoProcessEnterKey()
        {
            // The flag is read before the control processes the key. The result therefore reflects
            // whether the Enter confirms an add-new item or new typed text, not the state
            // afterwards.
            bool bItemAdded = false;
            ComboBoxQBEditingControl ctrl = this.EditingControl as ComboBoxQBEditingControl;
            if (ctrl != null)
            {
                if (ctrl.Focused)
                {
                    bItemAdded = (ctrl.IsAddNewItemSelected() || ctrl.IsTypedTextNew());
                    ctrl.DoProcessEnterKey();
                }
            }
            return bItemAdded;
        }

        /// <summary>
        /// Decides what happens to the text typed into the combo editing control when the user
        /// leaves a cell. Valid text is written to the cell. Invalid text either queues an add-new
        /// or blanks the cell and marks it for reselection, depending on whether the control allows
        /// add-new. Amount cells are checked by their own control. An exception anywhere in this
        /// handler is shown in a message box.
        /// </summary>
        private void DataGridViewQBEntry_CellLeave(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                int columnIndex = e.ColumnIndex;
                int rowIndex = e.RowIndex;
                DataGridViewCell cell = this.Rows[rowIndex].Cells[columnIndex];
                string strTxt = cell.EditedFormattedValue.ToString();
                string columnName = this.Columns[columnIndex].Name;
                ComboBoxQBEditingControl ctrl = this.EditingControl as ComboBoxQBEditingControl;

                if (ctrl != null)
                {
                    // Reset on every leave, so a stale control from an earlier cell is never used
                    // for a new request.
                    m_ComboBoxQBEditingControlForAddNew = null;
                    // An empty displayed value can still carry text the user typed for an add-new.
                    // That text is validated in its place. Only when both are empty is the cell
                    // cleared, and an add-new is queued only if the add-new item is selected and
                    // add-new is allowed.
                    if (string.IsNullOrEmpty(strTxt))
                    {
                        string strUserTypedTextForAddNew = ctrl.GetUserTypedTextForAddNew();
                        if (string.IsNullOrEmpty(strUserTypedTextForAddNew))
                        {
                            ctrl.SetFormattedText(strTxt);
                            cell.Value = null;
                            if ((ctrl.IsAddNewItemSelected()) && (ctrl.IsAddNewEnabled()))
                            {
                                m_CellWhichInitiatedAddNew = cell as ComboBoxQBCell;
                                m_strColumnNameForAddNew = columnName;
                                m_ComboBoxQBEditingControlForAddNew = ctrl;
                            }
                            return;
                        }
                        strTxt = strUserTypedTextForAddNew;
                    }

                    // Colons are trimmed at both ends, so "Utilities:" becomes "Utilities". When
                    // trimming changes the text, the control and the cell are updated so that what
                    // the user sees matches what is validated.
                    char[] charsToTrim = { ':' };
                    string strTxtCleaned = strTxt.TrimEnd(charsToTrim);
                    strTxtCleaned = strTxtCleaned.TrimStart(charsToTrim);
                    if (!strTxtCleaned.Equals(strTxt))
                    {
                        strTxt = strTxtCleaned;
                        ctrl.SetFormattedText(strTxt);
                        cell.Value = strTxt;
                    }

                    bool bValid = DoValidateComboBoxEntry(columnName, strTxt);

                    // When add-new is allowed, an unmatched entry is not rejected. The cell is
                    // recorded and the add-new runs on the next CellEnter or Leave. The cell value
                    // is not written here, which leaves it to MoveToCellAndRunAddNew.
                    if (ctrl.IsAddNewEnabled())
                    {
                        if (!bValid)
                        {
                            m_CellWhichInitiatedAddNew = cell as ComboBoxQBCell;
                            m_strColumnNameForAddNew = columnName;
                            m_ComboBoxQBEditingControlForAddNew = ctrl;
                            return;
                        }
                        else if (ctrl.SelectedIndex == 0)
                        {
                            // 0 is the add new empty item (this is a workaround for setting the 
                            // selected index to -1 to clear the selection it still loads up a 
                            // blank item instead of clearing the selection.
                            m_CellWhichInitiatedAddNew = cell as ComboBoxQBCell;
                            m_strColumnNameForAddNew = columnName;
                            m_ComboBoxQBEditingControlForAddNew = ctrl;
                            return;

                        }
                    }
                    else
                    {
                        // Without add-new, an unmatched entry is cleared from both control and
                        // cell. The cell is marked so the next CellEnter or Leave reselects it.
                        if (!bValid)
                        {
                            m_CellWithInvalidData = cell;
                            strTxt = "";
                            ctrl.SetFormattedText(strTxt);
                            cell.Value = null;
                            return;
                        }
                    }
                }
                else
                {
                    // Amount cells use their own validation. A failure leaves the typed value in
                    // place and only marks the cell for reselection.
                    TextBoxQBAmountEditingControl ctrlAmount =
                        EditingControl as TextBoxQBAmountEditingControl;
                    if (ctrlAmount != null)
                    {
                        if (!ctrlAmount.DoValidate())
                        {
                            m_CellWithInvalidData = cell;
                            return;
                        }
                        else
                        {
                            ctrlAmount.ClearLimits();
                        }
                    }
                }
                // Reached only for valid entries. The value is written and the cell redrawn.
                cell.Value = strTxt;
                UpdateCellValue(columnIndex, rowIndex);
            }
            catch (System.Exception exception1)
            {
                MessageBox.Show(exception1.ToString());
            }
        }

        private void DataGridViewQBEntry_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            int colIndex = e.ColumnIndex;
        }

        private string FindQBLongName(DataTable dt,
                                      string strTxt)
        {
            try
            {
                foreach (DataRow row in dt.Rows)
                {
                    string strQBLongName = row[PelbeTec.Resources.Resource.StrColumnLongName].ToString().TrimStart(new char[] { });
                    string strJustName = row[PelbeTec.Resources.Resource.StrColumnName].ToString().TrimStart(new char[] { });
                    System.Text.StringBuilder strbld = new System.Text.StringBuilder();
                    strbld.Append(strJustName);
                    strbld.Append(PelbeTec.Resources.Resource.StrNameTypeSeparator);
                    strbld.Append(row[PelbeTec.Resources.Resource.StrColumnType]);
                    if (strbld.ToString().Trim().Equals(strTxt.Trim(), System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        return strQBLongName;
                    }
                }
            }
            catch (System.Exception e)
            {
                e.ToString();
            }
            return null;
        }

        void DataGridViewQBEntry_KeyDown(object sender,
                                         KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Down)
            {
                if (e.Alt == false)
                {
                }
            }
        }

        /// <summary>
        /// Ends any edit and clears the current cell before wiping values, so no editing control
        /// writes old text back afterwards. Removal runs backwards from the second-to-last row, so
        /// earlier indices do not shift. With 5 rows it removes indices 3, 2, 1 and 0 and keeps the
        /// last row. If the grid has no rows, one is added.
        /// </summary>
        public void ClearAllRows()
        {
            try
            {
                this.EndEdit();
                this.CurrentCell = null;
                foreach (DataGridViewRow row in this.Rows)
                {
                    foreach (DataGridViewCell cell in row.Cells)
                    {
                        cell.Value = null;
                    }
                }
                this.EndEdit();
                for (int row = this.Rows.Count - 2; row > -1; row--)
                {
                    this.Rows.RemoveAt(row);
                }
            }
            catch (System.Exception e)
            {
                e.ToString();
            }
            try
            {
                if (Rows.Count == 0)
                {
                    // There always has to be atleast one row in this grid
                    Rows.Add(1);
                }
            }
            catch (System.Exception e1)
            {
                e1.ToString();
            }
        }

        /// <summary>
        /// True exactly while CellLeave has recorded an add-new request that MoveToCellAndRunAddNew
        /// has not yet consumed.
        /// </summary>
        public bool IsInAddNewMode()
        {
            if (m_CellWhichInitiatedAddNew == null)
            {
                return false;
            }
            return true;
        }

        void DataGridViewQBEntry_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.Down)
            {
                if (e.Alt == false)
                {
                }
            }
        }

        /// <summary>
        /// When focus leaves the grid during an edit, pending state is handled in the same order as
        /// in CellEnter: invalid cell first, then add-new. Otherwise m_bLeavingGrid is set so the
        /// next CellEnter is ignored, and the end-edit is queued. Outside edit mode only a pending
        /// add-new is started.
        /// </summary>
        private void DataGridViewQBEntry_Leave(object sender, System.EventArgs e)
        {
            try
            {
                if (IsCurrentCellInEditMode == true)
                {
                    if (m_CellWithInvalidData != null)
                    {
                        BeginInvoke(m_FuncMoveToCellWithInvalidData);
                        return;
                    }
                    if (m_CellWhichInitiatedAddNew != null)
                    {
                        DoMoveToCellAndRunAddNew();
                        return;
                    }
                    m_bLeavingGrid = true;
                    BeginInvoke(m_FuncEndEdit);
                }
                else
                {
                    if (m_CellWhichInitiatedAddNew != null)
                    {
                        DoMoveToCellAndRunAddNew();
                    }
                }
            }
            catch (System.Exception exception1)
            {
                MessageBox.Show(exception1.ToString());
            }
        }

        #region Invoked Methods

        // Method added to make the grid regain focus
        // when coming back from a child window
        public void InvokeSetFocusBackToGrid()
        {
            // BeginInvoke needs a window handle for this control. The check reads Handle, which
            // creates one if it does not exist yet, and then queues the focus call.
            if (IntPtr.Zero != this.Handle)
            {
                BeginInvoke(m_FuncSetFocusBackToGrid);
            }
        }
        void SetFocusBackToGrid()
        {
            this.Focus();
        }

        /// <summary>
        /// Subscribers are told synchronously that an add-new is starting. The add-new itself is
        /// queued, so it runs after the current cell or focus change completes.
        /// </summary>
        void DoMoveToCellAndRunAddNew()
        {
            // Notify the subscriber that an add new item is in progress
            if (m_DelegateAddNewInProgress != null)
            {
                m_DelegateAddNewInProgress(true);
            }
            if (m_FuncMoveToCellAndRunAddNew != null)
            {
                BeginInvoke(m_FuncMoveToCellAndRunAddNew);
            }
        }

        void DoEndEdit()
        {
        }
        #endregion Invoked Methods

        #region Override Methods
        /// <summary>
        /// Return is handled entirely here and never reaches the base handler. When
        /// Enter-acts-as-Tab is on, a Tab keystroke is queued and the key is reported as processed.
        /// Otherwise Return is reported as not processed. Every other key goes to the grid's
        /// default handling.
        /// </summary>
        [UIPermission(SecurityAction.LinkDemand, Window = UIPermissionWindow.AllWindows)]
        protected override bool ProcessDataGridViewKey(KeyEventArgs e)
        {
            bool processed = false;
            if (e.KeyCode == Keys.Return)
            {
                try
                {
                    if (this.EnterActsAsTabIsOn() && (m_FuncSendTab != null))
                    {
                        // Restrict switching focus other controls on pressing Enter key
                        // If you press Enter, it means you want to complete the current editing before moving focus to other controls.                         
                        BeginInvoke(m_FuncSendTab);
                        processed = true;
                    }
                }
                catch (Exception exc)
                {
                    MessageBox.Show(exc.ToString());
                }
            }
            else
            {
                processed = base.ProcessDataGridViewKey(e);
            }
            return processed;
        }
        /// <summary>
        /// SendKeys.SendWait sends a Tab to the active window and waits until it has been
        /// processed. It runs from the queued delegate, outside the key handling that queued it.
        /// </summary>
        private void SendTab()
        {
            System.Windows.Forms.SendKeys.SendWait("{TAB}");
        }

        #endregion

        #endregion Methods

        #region Event Handlers
        #region Overrdes

        /// <summary>
        /// Disposes the component container only on explicit disposal, then lets the base grid
        /// release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion Overrdes

        #endregion Event Handlers

        #region Selected Bodies

        private System.ComponentModel.IContainer components;
        #endregion Selected Bodies

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // DataGridViewQBEntry
            // 
            this.ImeMode = ImeMode.NoControl;
            this.MultiSelect = false;
            this.RowTemplate.Resizable = DataGridViewTriState.False;
            this.SelectionMode = DataGridViewSelectionMode.CellSelect;
            this.CellLeave += new DataGridViewCellEventHandler(this.DataGridViewQBEntry_CellLeave);
            this.PreviewKeyDown += new PreviewKeyDownEventHandler(this.DataGridViewQBEntry_PreviewKeyDown);
            this.Leave += new System.EventHandler(this.DataGridViewQBEntry_Leave);
            this.DataError += new DataGridViewDataErrorEventHandler(this.DataGridViewQBEntry_DataError);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DataGridViewQBEntry_KeyDown);
            this.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.DataGridViewQBEntry_CellEnter);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
