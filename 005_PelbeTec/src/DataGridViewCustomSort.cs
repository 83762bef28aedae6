using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Windows.Forms;

namespace PelbeTec
{
    /// <summary>
    /// DataGridView that sorts the columns named by AddCustomSortColumnInfo by their typed values
    /// (dates, amounts) instead of as text, bound or unbound. Every sort is bracketed by
    /// m_FuncInternalProcessing(true/false), and Sorted is raised after it, while
    /// GetCurrentlySelectedRowPrimaryKeyValue still names the row that was selected before the sort.
    /// </summary>
    public class DataGridViewCustomSort : DataGridView
    {
        public delegate void InternalProcessingHandler(bool bStarted);

        /// <summary>
        /// Raised with true when the grid starts reordering its rows and with false when it is done.
        /// </summary>
        public event InternalProcessingHandler m_FuncInternalProcessing;

        private readonly Dictionary<string, Type> m_CustomSortColumns = new Dictionary<string, Type>();
        private string m_strPrimaryKeyColumnName = string.Empty;
        private string m_strSelectedPrimaryKeyValue = string.Empty;
        private bool m_bSorting = false;
        private bool m_bSortedPending = false;
        private bool m_bRaisingSorted = false;
        private DataGridViewColumn m_SortedColumn = null;
        private ListSortDirection m_SortDirection = ListSortDirection.Ascending;
        private D_GetPreference m_DelegateGetPreference = null;

        /// <summary>
        /// Sort keys of a bound grid are kept in hidden columns of the bound table under this
        /// prefix.
        /// </summary>
        private const string SortKeyColumnPrefix = "__SortKey_";

        public void SetPrimaryKeyColumnName(string strColumnName)
        {
            m_strPrimaryKeyColumnName = strColumnName;
        }

        public void AddCustomSortColumnInfo(string strColumnName, Type type)
        {
            m_CustomSortColumns[strColumnName] = type;
            if (Columns.Contains(strColumnName))
            {
                Columns[strColumnName].SortMode = DataGridViewColumnSortMode.Programmatic;
            }
        }

        public void SetDelegateGetPreference(D_GetPreference func)
        {
            m_DelegateGetPreference = func;
        }

        /// <summary>
        /// The host's "UseEnterAsTab" preference; off without a preference callback.
        /// </summary>
        protected bool EnterActsAsTabIsOn()
        {
            if (null == m_DelegateGetPreference)
            {
                return false;
            }
            return m_DelegateGetPreference("UseEnterAsTab");
        }

        public D_GetPreference GetDelegateGetPreference()
        {
            return m_DelegateGetPreference;
        }

        /// <summary>
        /// The primary key of the selected row. During and right after a sort it is the row that was
        /// selected when the sort began. Empty without a key column or a selection.
        /// </summary>
        public string GetCurrentlySelectedRowPrimaryKeyValue()
        {
            if (!m_bSorting && !m_bRaisingSorted)
            {
                m_strSelectedPrimaryKeyValue = ReadSelectedPrimaryKeyValue();
            }
            return m_strSelectedPrimaryKeyValue;
        }

        private string ReadSelectedPrimaryKeyValue()
        {
            if (string.IsNullOrEmpty(m_strPrimaryKeyColumnName) || !Columns.Contains(m_strPrimaryKeyColumnName))
            {
                return string.Empty;
            }
            DataGridViewRow row = null;
            if (SelectedRows.Count > 0)
            {
                row = SelectedRows[0];
            }
            else if (CurrentRow != null && CurrentRow.Selected)
            {
                row = CurrentRow;
            }
            if (row == null || row.Index < 0)
            {
                return string.Empty;
            }
            object value = row.Cells[m_strPrimaryKeyColumnName].Value;
            return value == null ? string.Empty : value.ToString();
        }

        /// <summary>
        /// Sorts by the column; the custom columns by their typed values.
        /// </summary>
        public new void Sort(DataGridViewColumn dataGridViewColumn, ListSortDirection direction)
        {
            if (dataGridViewColumn == null)
            {
                return;
            }

            m_strSelectedPrimaryKeyValue = ReadSelectedPrimaryKeyValue();
            m_bSorting = true;
            FireInternalProcessing(true);
            try
            {
                Type type;
                if (m_CustomSortColumns.TryGetValue(dataGridViewColumn.Name, out type))
                {
                    if (DataSource == null)
                    {
                        base.Sort(new TypedRowComparer(dataGridViewColumn.Index, type, direction));
                    }
                    else
                    {
                        SortBoundByTypedKey(dataGridViewColumn, type, direction);
                    }
                    foreach (DataGridViewColumn column in Columns)
                    {
                        if (column.SortMode != DataGridViewColumnSortMode.NotSortable)
                        {
                            column.HeaderCell.SortGlyphDirection = SortOrder.None;
                        }
                    }
                    dataGridViewColumn.HeaderCell.SortGlyphDirection = direction == ListSortDirection.Ascending ? SortOrder.Ascending : SortOrder.Descending;
                    m_bSortedPending = true;
                }
                else
                {
                    base.Sort(dataGridViewColumn, direction);
                }
                m_SortedColumn = dataGridViewColumn;
                m_SortDirection = direction;
            }
            finally
            {
                m_bSorting = false;
                FireInternalProcessing(false);
            }

            if (m_bSortedPending)
            {
                m_bSortedPending = false;
                m_bRaisingSorted = true;
                try
                {
                    base.OnSorted(EventArgs.Empty);
                }
                finally
                {
                    m_bRaisingSorted = false;
                }
            }
        }

        /// <summary>
        /// A bound list is sorted through its view, on a hidden typed copy of the column filled from
        /// the current values.
        /// </summary>
        private void SortBoundByTypedKey(DataGridViewColumn column, Type type, ListSortDirection direction)
        {
            BindingSource bs = DataSource as BindingSource;
            DataView dv = bs != null ? bs.List as DataView : (DataSource as DataView ?? (DataSource as DataTable)?.DefaultView);
            string strDataColumn = string.IsNullOrEmpty(column.DataPropertyName) ? column.Name : column.DataPropertyName;
            if (dv == null || dv.Table == null || !dv.Table.Columns.Contains(strDataColumn))
            {
                base.Sort(column, direction);
                return;
            }

            // The current row is held in edit by the binding; its pending edit is committed first,
            // as the grid's own sort does, so the keys below land in the rows' current values.
            EndEdit();
            if (bs != null)
            {
                bs.EndEdit();
            }

            DataTable table = dv.Table;
            string strSortColumn = strDataColumn;
            if (table.Columns[strDataColumn].DataType != type)
            {
                strSortColumn = SortKeyColumnPrefix + strDataColumn;
                if (!table.Columns.Contains(strSortColumn))
                {
                    table.Columns.Add(new DataColumn(strSortColumn, type));
                }
                foreach (DataRow row in table.Rows)
                {
                    if (row.RowState != DataRowState.Deleted)
                    {
                        if (row.HasVersion(DataRowVersion.Proposed))
                        {
                            row.EndEdit();
                        }
                        object key = ToTypedValue(row[strDataColumn], type);
                        row[strSortColumn] = key ?? DBNull.Value;
                    }
                }
            }

            // No brackets around the name: Mono's BindingSource does not read them.
            string strSort = strSortColumn + (direction == ListSortDirection.Ascending ? " ASC" : " DESC");
            if (bs != null)
            {
                bs.Sort = strSort;
            }
            else
            {
                dv.Sort = strSort;
            }
        }

        /// <summary>
        /// The value as the given type, or null when it is empty or does not parse.
        /// </summary>
        private static object ToTypedValue(object value, Type type)
        {
            if (value == null || value == DBNull.Value)
            {
                return null;
            }
            if (type.IsInstanceOfType(value))
            {
                return value;
            }
            string strValue = value.ToString().Trim();
            if (strValue.Length == 0)
            {
                return null;
            }
            if (type == typeof(DateTime))
            {
                DateTime dt;
                if (DateTime.TryParse(strValue, CultureInfo.CurrentCulture, DateTimeStyles.None, out dt) ||
                    DateTime.TryParse(strValue, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
                {
                    return dt;
                }
                return null;
            }
            if (type == typeof(decimal))
            {
                decimal dec;
                if (decimal.TryParse(strValue, NumberStyles.Currency, CultureInfo.CurrentCulture, out dec) ||
                    decimal.TryParse(strValue, NumberStyles.Currency, CultureInfo.InvariantCulture, out dec))
                {
                    return dec;
                }
                return null;
            }
            try
            {
                return Convert.ChangeType(strValue, type, CultureInfo.CurrentCulture);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Orders unbound rows by the typed value of one cell; empty or unparsable values first.
        /// </summary>
        private class TypedRowComparer : IComparer
        {
            private readonly int m_nColumnIndex;
            private readonly Type m_Type;
            private readonly int m_nSign;

            public TypedRowComparer(int nColumnIndex, Type type, ListSortDirection direction)
            {
                m_nColumnIndex = nColumnIndex;
                m_Type = type;
                m_nSign = direction == ListSortDirection.Ascending ? 1 : -1;
            }

            public int Compare(object x, object y)
            {
                object a = ToTypedValue(((DataGridViewRow)x).Cells[m_nColumnIndex].Value, m_Type);
                object b = ToTypedValue(((DataGridViewRow)y).Cells[m_nColumnIndex].Value, m_Type);
                int result;
                if (a == null || b == null)
                {
                    result = (a == null ? 0 : 1) - (b == null ? 0 : 1);
                }
                else
                {
                    result = Comparer.Default.Compare(a, b);
                }
                return m_nSign * result;
            }
        }

        private void FireInternalProcessing(bool bStarted)
        {
            if (m_FuncInternalProcessing != null)
            {
                m_FuncInternalProcessing(bStarted);
            }
        }

        /// <summary>
        /// Sorted is held back while a sort runs and raised once it is done.
        /// </summary>
        protected override void OnSorted(EventArgs e)
        {
            if (m_bSorting)
            {
                m_bSortedPending = true;
                return;
            }
            base.OnSorted(e);
        }

        /// <summary>
        /// Sortable columns are sorted here rather than by the base grid, so every sort goes through
        /// Sort above.
        /// </summary>
        protected override void OnColumnAdded(DataGridViewColumnEventArgs e)
        {
            base.OnColumnAdded(e);
            if (e.Column.SortMode == DataGridViewColumnSortMode.Automatic)
            {
                e.Column.SortMode = DataGridViewColumnSortMode.Programmatic;
            }
            if (e.Column.DataPropertyName.StartsWith(SortKeyColumnPrefix, StringComparison.Ordinal))
            {
                e.Column.Visible = false;
            }
        }

        protected override void OnColumnHeaderMouseClick(DataGridViewCellMouseEventArgs e)
        {
            base.OnColumnHeaderMouseClick(e);
            if (e.Button != MouseButtons.Left || e.ColumnIndex < 0)
            {
                return;
            }
            DataGridViewColumn column = Columns[e.ColumnIndex];
            if (column.SortMode == DataGridViewColumnSortMode.NotSortable)
            {
                return;
            }
            ListSortDirection direction = ListSortDirection.Ascending;
            if (column == m_SortedColumn && m_SortDirection == ListSortDirection.Ascending)
            {
                direction = ListSortDirection.Descending;
            }
            Sort(column, direction);
        }
    }
}
