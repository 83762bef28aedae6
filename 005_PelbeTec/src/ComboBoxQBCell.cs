/*
 * Each time a cell of this column enters editing, its editing control is set up from the owning
 * grid: the list for the column's name, long-name display and the add-new handler and user data
 * picked by the column's kind. It also hands over the host callbacks, the account top-index
 * function and the owner grid. All of it runs under internal processing, so the text changes this
 * set-up causes do not mark the cell dirty.
 */
using System;
using System.Windows.Forms;
using PelbeTec.Resources;

namespace PelbeTec
{
    /// <summary>
    /// Cell of a DataGridViewColumnComboBoxQB. Its value is the long name shown; editing happens
    /// in a ComboBoxQBEditingControl set up with the grid's list, add-new handler and host
    /// callbacks for this column.
    /// </summary>
    public class ComboBoxQBCell : QBTextCell
    {
        public override Type EditType
        {
            get { return typeof(ComboBoxQBEditingControl); }
        }

        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);

            // The grid's editing control may be of another type; then the cell keeps the base
            // set-up only.
            ComboBoxQBEditingControl ctrl = DataGridView.EditingControl as ComboBoxQBEditingControl;
            if (ctrl == null)
            {
                return;
            }

            ctrl.SetControlInsideGrid();
            // The editing control's OnTextChanged skips its dirty marking while this flag is on.
            ctrl.SetInternalProcessing(true);
            try
            {
                string strColumnName = OwningColumn.Name;
                DataGridViewQBEntry grid = DataGridView as DataGridViewQBEntry;
                if (grid != null)
                {
                    // The grid may reuse one editing control for cells of several columns, so its
                    // old state and selection are cleared before the new list is bound.
                    ctrl.Reset();
                    ctrl.SelectedIndex = -1;
                    ctrl.DataSource = grid.GetComboBoxDataTable(strColumnName);
                    ctrl.DisplayMember = Resource.StrColumnLongName;
                    OLBUIUtility.InitializeComboBoxDropDown(ctrl);

                    ctrl.SetAddNewHandler(GetAddNewHandler(grid, strColumnName), GetUserData(grid, strColumnName));
                    ctrl.SetAddNewInProgressHandler(grid.GetDelegateAddNewInProgressHandler());
                    ctrl.SetDelegateSetIgnoreKey(grid.GetDelegateSetIgnoreKey());
                    ctrl.SetDelegateGetPreference(grid.GetDelegateGetPreference());
                    ctrl.m_pFuncUpdateRowData = grid.m_pFuncUpdateRowData;
                    // Only account columns get the top-index function; any other column gets null,
                    // so a reused control does not keep it.
                    ctrl.FuncGetTopIndex = IsAccountColumn(strColumnName) ? grid.AccountTopIndex : null;
                    ctrl.SetOwnerGrid(grid);
                }

                string strText = initialFormattedValue as string;
                // A null or non-string value starts the edit with empty text.
                ctrl.SetFormattedText(string.IsNullOrEmpty(strText) ? string.Empty : strText);
            }
            finally
            {
                // Runs even when set-up throws, so later user edits still mark the cell dirty.
                ctrl.SetInternalProcessing(false);
            }
        }

        /// <summary>
        /// The same column names the grid's add-new step runs the handlers for.
        /// </summary>
        private static bool IsNameColumn(string strColumnName)
        {
            return strColumnName.Equals("CustomerJobGridComboBox") || strColumnName.Equals("PayeeGridComboBox") || strColumnName.Equals("UnmatchedPayee");
        }

        private static bool IsAccountColumn(string strColumnName)
        {
            return strColumnName.Equals("AccountGridComboBox") || strColumnName.Equals("UnmatchedAccount");
        }

        private static bool IsClassColumn(string strColumnName)
        {
            return strColumnName.Equals("ClassGridComboBox") || strColumnName.Equals("UnmatchedClass");
        }

        /// <summary>
        /// The name, account and class sets do not overlap, so one column gets at most one handler.
        /// "UnmatchedAccount" gets the account handler, and a column in no set gets null here and
        /// in GetUserData.
        /// </summary>
        private static ComboBoxQB.D_AddNew GetAddNewHandler(DataGridViewQBEntry grid, string strColumnName)
        {
            if (IsNameColumn(strColumnName)) return grid.GetAddNewQBNameHandler();
            if (IsAccountColumn(strColumnName)) return grid.GetAddNewQBAccountHandler();
            if (IsClassColumn(strColumnName)) return grid.GetAddNewQBClassHandler();
            return null;
        }

        private static ComboBoxUserData GetUserData(DataGridViewQBEntry grid, string strColumnName)
        {
            if (IsNameColumn(strColumnName)) return grid.GetComboBoxUserDataName();
            if (IsAccountColumn(strColumnName)) return grid.GetComboBoxUserDataAccount();
            if (IsClassColumn(strColumnName)) return grid.GetComboBoxUserDataClass();
            return null;
        }
    }
}
