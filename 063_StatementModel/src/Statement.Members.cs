using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using System.Xml.Serialization;
using Fsd.Common;
using Fsd.Common.QBAccess;
using StatementModel.Events;
using StatementModel.RowStrategies;

namespace StatementModel
{
    // The Statement member block the other pieces use: its state, properties, events, the formula patterns and
    // the expansion of row and column formulas into cell text.
    [XmlInclude(typeof(IncomeStatement))]
    [XmlInclude(typeof(CashFlowStatement))]
    [XmlInclude(typeof(RetainedEarningsStatement))]
    [XmlInclude(typeof(BudgetToActualStatement))]
    public partial class Statement : StatementBase
    {
        #region Constants
        private const string ReadErrorMessage = "Unable to read statement ";
        private const string WriteErrorMessage = "Unable to write statement to ";

        /// <summary>The placeholder a row or column formula keeps for the part of the cell address it does not fix.</summary>
        internal const string PlaceHolder = "{0}";
        internal const string NumberPattern = @"\d+";
        internal const string AlphabeticPattern = "[A-Z]+";
        internal const string CellIdPattern = @"\$?[A-Z]{1,2}\$?\d+";
        internal const string CellRangePattern = CellIdPattern + ":" + CellIdPattern;
        internal const string RowTotalFormulaStart = "=ROUND(SUM(";
        internal const string RowTotalFormulaEnd = "),2)";

        // Names of the rows the statement's own rules look for.
        protected const string TotalRevenue = "TotalRevenue";
        protected const string TotalAssets = "TotalAssets";
        protected const string OutOfBalance = "OutOfBalance";
        #endregion

        #region Data members
        private StatementBook _statementBook;
        private AccountCollection _accounts = new AccountCollection();
        private Dictionary<AccountType, byte> _compatibleAccountsMap;
        private Dictionary<string, int> _accountToRow = new Dictionary<string, int>();
        private Collection<string> _missingAccounts = new Collection<string>();
        private StringCollection _ignoredMissingAccounts = new StringCollection();
        private Collection<ColumnType> _insertableColumnTypes;
        private DateRange _dateRange = new DateRange();
        private Basis _statementBasis = Basis.Accrual;
        private BudgetCriterion _budgetCriterion;
        private FilterNamesCollection _classFilter = new FilterNamesCollection();
        private FilterNamesCollection _jobFilter = new FilterNamesCollection();
        private int _divideBy = 1;
        private bool _decimalVisible = true;
        private bool _showZeroBalanceRows = true;
        private string _defaultDateDisplayFormat;
        private string _roundOffAccountName = string.Empty;
        private string _retainedEarningsAcctName = string.Empty;
        private Collection<double> _roundingAdjustments = new Collection<double>();
        private Dictionary<int, RoundOffInfo> _roundingInfo = new Dictionary<int, RoundOffInfo>();
        private bool _isDirty;
        private bool _dateChanged;
        private bool _basisChanged;
        private bool _classFilterChanged;
        private bool _jobFilterChanged;

        // event backing fields, raised by the On... methods
        private EventHandler<AccountEventArgs> a;
        private EventHandler<AccountEventArgs> b;
        private EventHandler<RowEventArgs> c;
        private EventHandler<RowEventArgs> d;
        private EventHandler<RowEventArgs> f;
        private EventHandler<RowEventArgs> g;
        private EventHandler<ColumnEventArgs> h;
        private EventHandler<ColumnEventArgs> i;
        private EventHandler<ColumnEventArgs> j;
        private EventHandler<EventArgs> k;
        private EventHandler<EventArgs> l;
        private EventHandler<EventArgs> m;
        private EventHandler<EventArgs> n;
        private EventHandler<EventArgs> o;
        private EventHandler<EventArgs> p;
        private EventHandler<EventArgs> q;
        private EventHandler<EventArgs> r;
        #endregion

        #region Events
        public event EventHandler<AccountEventArgs> AccountAdded { add { a += value; } remove { a -= value; } }
        public event EventHandler<AccountEventArgs> AccountRemoved { add { b += value; } remove { b -= value; } }
        public event EventHandler<RowEventArgs> RowAdded { add { c += value; } remove { c -= value; } }
        public event EventHandler<RowEventArgs> RowRemoved { add { d += value; } remove { d -= value; } }
        public event EventHandler<RowEventArgs> RowChanged { add { f += value; } remove { f -= value; } }
        public event EventHandler<RowEventArgs> RowVisibilityChanged { add { g += value; } remove { g -= value; } }
        public event EventHandler<ColumnEventArgs> ColumnAdded { add { h += value; } remove { h -= value; } }
        public event EventHandler<ColumnEventArgs> ColumnRemoved { add { i += value; } remove { i -= value; } }
        public event EventHandler<ColumnEventArgs> ColumnChanged { add { j += value; } remove { j -= value; } }
        public event EventHandler<EventArgs> InsertableColumnListChanged { add { k += value; } remove { k -= value; } }
        public event EventHandler<EventArgs> StatementDirtied { add { l += value; } remove { l -= value; } }
        public event EventHandler<EventArgs> StatementRefreshed { add { m += value; } remove { m -= value; } }
        public event EventHandler<EventArgs> DateRangeChanged { add { n += value; } remove { n -= value; } }
        public event EventHandler<EventArgs> BasisChanged { add { o += value; } remove { o -= value; } }
        public event EventHandler<EventArgs> BudgetCriterionChanged { add { p += value; } remove { p -= value; } }
        public event EventHandler<EventArgs> ClassFilterChanged { add { q += value; } remove { q -= value; } }
        public event EventHandler<EventArgs> JobFilterChanged { add { r += value; } remove { r -= value; } }
        #endregion

        #region Properties
        [XmlIgnore]
        public StatementBook StatementBook
        {
            get { return _statementBook; }
            set { _statementBook = value; }
        }

        /// <summary>The company's accounts this statement can show.</summary>
        [XmlIgnore]
        public AccountCollection Accounts
        {
            get { return _accounts; }
            set { _accounts = value ?? new AccountCollection(); }
        }

        /// <summary>For each account type, the group of types it may share a row with; null until the statement builds it.</summary>
        [XmlIgnore]
        protected Dictionary<AccountType, byte> CompatibleAccountsMap
        {
            get { return _compatibleAccountsMap; }
            set { _compatibleAccountsMap = value; }
        }

        /// <summary>Setting another range marks the statement dirty; DateRangeChanged follows on the next recalculation.</summary>
        public DateRange DateRange
        {
            get { return _dateRange; }
            set
            {
                if (value != null && !value.Equals(_dateRange))
                {
                    _dateRange = value;
                    _dateChanged = true;
                    OnStatementDirtied();
                }
            }
        }

        /// <summary>Setting another basis marks the statement dirty; BasisChanged follows on the next recalculation.</summary>
        public virtual Basis Basis
        {
            get { return _statementBasis; }
            set
            {
                if (_statementBasis != value)
                {
                    SetBasisWithoutNotification(value);
                    OnStatementDirtied();
                }
            }
        }

        /// <summary>The warning shown when the report's basis is changed for this statement; none by default.</summary>
        [XmlIgnore]
        public virtual string BasisMessage
        {
            get { return string.Empty; }
        }

        /// <summary>Set after a recalculation whose data used another basis than the one set; none by default.</summary>
        [XmlIgnore]
        public virtual string DifferentBasisUsedMessage
        {
            get { return string.Empty; }
        }

        public BudgetCriterion BudgetCriterion
        {
            get { return _budgetCriterion; }
            set
            {
                if (_budgetCriterion != value)
                {
                    _budgetCriterion = value;
                    OnBudgetCriterionChanged();
                }
            }
        }

        public FilterNamesCollection ClassFilter
        {
            get { return _classFilter; }
            set
            {
                value = value ?? new FilterNamesCollection();
                if (!value.Equals(_classFilter))
                {
                    _classFilter = value;
                    _classFilterChanged = true;
                }
            }
        }

        public FilterNamesCollection JobFilter
        {
            get { return _jobFilter; }
            set
            {
                value = value ?? new FilterNamesCollection();
                if (!value.Equals(_jobFilter))
                {
                    _jobFilter = value;
                    _jobFilterChanged = true;
                }
            }
        }

        public int DivideBy
        {
            get { return _divideBy; }
            set { _divideBy = value; }
        }

        public bool DecimalVisible
        {
            get { return _decimalVisible; }
            set { _decimalVisible = value; }
        }

        public bool ShowZeroBalanceRows
        {
            get { return _showZeroBalanceRows; }
            set { _showZeroBalanceRows = value; }
        }

        public string RoundOffAccountName
        {
            get { return _roundOffAccountName; }
            set { _roundOffAccountName = value ?? string.Empty; }
        }

        public string RetainedEarningsAcctName
        {
            get { return _retainedEarningsAcctName; }
            set { _retainedEarningsAcctName = value ?? string.Empty; }
        }

        /// <summary>Accounts of the company that the statement leaves out on purpose.</summary>
        public StringCollection IgnoredMissingAccounts
        {
            get { return _ignoredMissingAccounts; }
            set { _ignoredMissingAccounts = value ?? new StringCollection(); }
        }

        /// <summary>The round-off amount of each balance cell, by cell index.</summary>
        [XmlIgnore]
        public Collection<double> RoundingAdjustments
        {
            get { return _roundingAdjustments; }
            set { _roundingAdjustments = value; }
        }

        /// <summary>The round-off entry of each balance cell, by cell index.</summary>
        [XmlIgnore]
        internal Dictionary<int, RoundOffInfo> RoundingInfo
        {
            get { return _roundingInfo; }
        }

        /// <summary>The column types the user can insert into this statement.</summary>
        [XmlIgnore]
        public Collection<ColumnType> InsertableColumnTypes
        {
            get
            {
                if (_insertableColumnTypes == null)
                {
                    UpdateInsertableColumnList();
                }
                return _insertableColumnTypes;
            }
        }

        [XmlIgnore]
        public bool IsDirty
        {
            get { return _isDirty; }
            set { _isDirty = value; }
        }

        /// <summary>Set while cells carry date overrides the user made for this session only.</summary>
        [XmlIgnore]
        public bool HasTemporaryOverrides { get; set; }

        /// <summary>Cells of this statement may take their own dates.</summary>
        protected virtual bool SupportsCellDateOverride
        {
            get { return true; }
        }
        #endregion

        #region Formula expansion
        /// <summary>The name a formula uses for a cell: its own name, else its address.</summary>
        internal string GetCellName(Row row, int rowIndex, int cellIndex)
        {
            string name = (row != null && cellIndex >= 0 && cellIndex < row.Cells.Count) ? row.Cells[cellIndex].Name : null;
            return string.IsNullOrEmpty(name) ? GetCellAddress(rowIndex, cellIndex) : name;
        }

        /// <summary>
        /// Writes the formulas of a row into its cells: the row's own formula (its operand rows in the same column)
        /// into the balance cells of a total row, and each column formula (its operand columns in this row) into the
        /// cells that hold one.
        /// </summary>
        internal void ExpandEquations(Row row)
        {
            int rowIndex = Rows.IndexOf(row);
            if (rowIndex < 0)
            {
                return;
            }
            for (int cellIndex = 0; cellIndex < Columns.Count && cellIndex < row.Cells.Count; cellIndex++)
            {
                Column column = Columns[cellIndex];
                if (row.IsTotalRow && column.ColumnType == ColumnType.Total)
                {
                    // a total column holds the row's formula over the amount column it totals (its first operand)
                    GenerateGroupFormula(row, cellIndex, Columns.IndexOf(Columns[column.Operand1Name]));
                }
                else if (row.IsTotalRow && column.ContainsBalanceInfo && !string.IsNullOrEmpty(row.AmountFormula))
                {
                    row.ApplyFormula(row.Cells[cellIndex], ConvertRowOperands(row, column));
                }
                else if (!string.IsNullOrEmpty(row.Cells[cellIndex].Formula))
                {
                    ExpandColumnReferences(row, row.Cells[cellIndex]);
                }
            }
        }

        /// <summary>Fills a cell's column formula with the addresses its operand columns (or named cells) have in the row.</summary>
        internal bool ExpandColumnReferences(Row row, Cell cell)
        {
            int rowIndex = Rows.IndexOf(row);
            if (cell == null || rowIndex < 0 || string.IsNullOrEmpty(cell.Formula))
            {
                return false;
            }
            string[] operands = cell.FormulaOperands;
            string[] converted = new string[operands.Length];
            for (int index = 0; index < operands.Length; index++)
            {
                converted[index] = FindOperandAddress(operands[index], rowIndex);
            }
            return cell.ApplyFormula(converted);
        }

        /// <summary>A row total column sums its operand columns across the row.</summary>
        internal void UpdateRowTotalEquation(Row row, Column column, int cellIndex)
        {
            int rowIndex = Rows.IndexOf(row);
            if (rowIndex < 0 || cellIndex >= row.Cells.Count)
            {
                return;
            }
            string formula = (row.IsTotalRow && !string.IsNullOrEmpty(column.GetTotalFormula())) ? column.GetTotalFormula() : column.GetFormula();
            if (!string.IsNullOrEmpty(formula))
            {
                row.Cells[cellIndex].Text = string.Format(CultureInfo.InvariantCulture, formula, rowIndex + 1);
            }
            else
            {
                ExpandColumnReferences(row, row.Cells[cellIndex]);
            }
        }

        /// <summary>A percentage of total cell divides by the named total cell of its operand column.</summary>
        internal void UpdatePercentageOfTotalEquation(Row row, Column column, int cellIndex)
        {
            if (column is PercentageOfTotalColumn && cellIndex < row.Cells.Count)
            {
                ExpandColumnReferences(row, row.Cells[cellIndex]);
            }
        }

        /// <summary>Writes a total row's formula into a cell over the cells of its operand rows in the operand column
        /// (a group footer or subtotal: its group's first to last row).</summary>
        internal void GenerateGroupFormula(Row row, int cellIndex, int operandColumnIndex)
        {
            Column operandColumn = Columns.GetColumnAt(operandColumnIndex);
            if (operandColumn != null && cellIndex < row.Cells.Count && !string.IsNullOrEmpty(row.AmountFormula))
            {
                row.ApplyFormula(row.Cells[cellIndex], ConvertRowOperands(row, operandColumn));
            }
        }

        /// <summary>Updates the column header cells from the column's header format and its field values; true when a text changed.</summary>
        internal bool UpdateColumnHeader(Column column, int columnIndex, bool notify)
        {
            if (column == null || !column.UsesDateHeader || string.IsNullOrEmpty(column.DateDisplayFormat))
            {
                return false;
            }
            string text = column.DateDisplayFormat;
            foreach (KeyValuePair<string, string> code in column.GetStandardHeaderCodesAndValues())
            {
                if (!string.IsNullOrEmpty(code.Key))
                {
                    text = text.Replace(code.Key, code.Value);
                }
            }
            bool changed = false;
            foreach (Row row in Rows.FindRowsOfType(RowType.ColumnHeader))
            {
                if (columnIndex < row.Cells.Count && !string.Equals(row.Cells[columnIndex].Text, text, StringComparison.CurrentCulture))
                {
                    row.Cells[columnIndex].Text = text;
                    changed = true;
                    if (notify)
                    {
                        OnRowChanged(row, Rows.IndexOf(row), false, false);
                    }
                }
            }
            return changed;
        }

        internal void UpdateColumnHeaders()
        {
            for (int columnIndex = 0; columnIndex < Columns.Count; columnIndex++)
            {
                UpdateColumnHeader(Columns[columnIndex], columnIndex, true);
            }
        }

        // The addresses of a total row's operand rows in the column; FirstInGroup and LastInGroup stand for the
        // ends of the row's group.
        private string[] ConvertRowOperands(Row row, Column column)
        {
            string[] operands = row.AmountFormulaOperands ?? new string[0];
            string[] converted = new string[operands.Length];
            Row first = null, last = null;
            for (int index = 0; index < operands.Length; index++)
            {
                Row operandRow;
                if (operands[index] == "FirstInGroup" || operands[index] == "LastInGroup")
                {
                    if (first == null)
                    {
                        FindGroupRows(row, out first, out last);
                    }
                    operandRow = operands[index] == "FirstInGroup" ? first : last;
                }
                else
                {
                    operandRow = Rows[operands[index]];
                }
                converted[index] = operandRow == null ? null : GetCellAddress(operandRow, column);
            }
            return converted;
        }

        // The first and last (by position) of the rows a group row sums.
        private void FindGroupRows(Row row, out Row first, out Row last)
        {
            first = last = null;
            RowReferenceInfo[] operandInfo = row.GetOperandRowInfo(RowType.Any);
            foreach (RowReferenceInfo info in operandInfo ?? new RowReferenceInfo[0])
            {
                Row operandRow = Rows[info.RowName];
                int index = Rows.IndexOf(operandRow);
                if (index < 0 || operandRow.RowType == RowType.GroupHeader)
                {
                    continue;
                }
                if (first == null || index < Rows.IndexOf(first))
                {
                    first = operandRow;
                }
                if (last == null || index > Rows.IndexOf(last))
                {
                    last = operandRow;
                }
            }
        }

        // A column name gives the cell of that column in the row; another name is a named cell anywhere in the sheet.
        private string FindOperandAddress(string operand, int rowIndex)
        {
            if (string.IsNullOrEmpty(operand))
            {
                return null;
            }
            Column column = Columns[operand];
            if (column != null)
            {
                return GetCellAddress(rowIndex, Columns.IndexOf(column));
            }
            for (int r = 0; r < Rows.Count; r++)
            {
                for (int cellIndex = 0; cellIndex < Columns.Count; cellIndex++)
                {
                    if (string.Equals(Columns[cellIndex].Name + Rows[r].Name, operand, StringComparison.CurrentCulture))
                    {
                        return GetCellAddress(r, cellIndex);
                    }
                }
            }
            return null;
        }
        #endregion
    }
}
