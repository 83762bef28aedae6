using System;
using System.Collections.Generic;
using System.Globalization;
using System.Collections.ObjectModel;
using Fsd.Common.QBAccess;
using StatementModel.RowStrategies;
using StatementModel.Properties;
using System.Xml.Serialization;

namespace StatementModel
{
    /// <summary>
    /// Defines a Row in a <see cref="Statement"/>
    /// </summary>
    [XmlInclude(typeof(GroupHeaderRow))]
    [XmlInclude(typeof(AccountRow))]
    [XmlInclude(typeof(SubtotalRow))]
    [XmlInclude(typeof(TotalRow))]
    [XmlInclude(typeof(ColumnHeaderRow))]
    [XmlInclude(typeof(TextRow))]
    [XmlInclude(typeof(GroupFooterRow))]
    [XmlInclude(typeof(SectionHeaderRow))]
    public class Row
    {

        private const string ExcelBadSumEnding = ":)";
        private const string ExcelSumEndingReplacement = ")";

        private string _name;
        private string _styleName;
        private RowType _rowType;
        private RowType _originalRowType;
        private string _description;
        private AccountTypeCollection _accountTypes;
        private AccountRangeCollection _accountRanges;
        private Collection<string> _accountNames;
        private Collection<CashClassification> _cashClassifications;
        private AccountTypeCollection _excludedAccountTypes;
        private bool _autoExpand;
        private bool _rollupAccountTypes;
        private bool _reverseSign;
        private bool _isVisible;
        private bool _printZeroBalance;
        private bool _repeatEveryPage;
        private int _height;
        private Collection<Cell> _cells;
        private string _amountFormula;
        private string[] _amountFormulaOperands;
        private string[] _totalFormulaOperands;
        private IRowReferenceStrategy _rowReferenceStrategy;
        private RowReferenceMemento _rowMemento;
        private bool _isSeparatedSubaccount;

        #region Properties

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string StyleName
        {
            get { return _styleName; }
            set { _styleName = value; }
        }

        public RowType RowType
        {
            get { return _rowType; }
            set { _rowType = value; }
        }

        public RowType OriginalRowType
        {
            get { return _originalRowType; }
            set { _originalRowType = value; }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public AccountTypeCollection AccountTypes
        {
            get { return _accountTypes; }
            set { _accountTypes = value; }
        }

        public AccountRangeCollection AccountRanges
        {
            get { return _accountRanges; }
            set
            {
                _accountRanges = value;
            }
        }

        public Collection<string> AccountNames
        {
            get { return _accountNames; }
            set
            {
                // make sure we don't have duplicates
                Collection<string> names = new Collection<string>();
                if (value != null)
                {
                    foreach (string name in value)
                    {
                        if (!names.Contains(name))
                            names.Add(name);
                    }
                }

                _accountNames = names;
            }
        }

        public AccountTypeCollection ExcludedAccountTypes
        {
            get { return _excludedAccountTypes; }
        }

        public Collection<CashClassification> CashClassifications
        {
            get { return _cashClassifications; }
        }

        public bool AutoExpand
        {
            get { return _autoExpand; }
            set { _autoExpand = value; }
        }

        [XmlIgnore]
        public bool IsSeparatedSubaccount
        {
            get { return _isSeparatedSubaccount; }
            set { _isSeparatedSubaccount = value; }
        }

        public bool RollupAccountTypes
        {
            get { return _rollupAccountTypes; }
            set { _rollupAccountTypes = value; }
        }

        public bool ReverseSign
        {
            get { return _reverseSign; }
            set { _reverseSign = value; }
        }

        public bool IsVisible
        {
            get { return _isVisible; }
            set { _isVisible = value; }
        }

        public bool PrintZeroBalance
        {
            get { return _printZeroBalance; }
            set { _printZeroBalance = value; }
        }

        public bool RepeatEveryPage
        {
            get { return _repeatEveryPage; }
            set { _repeatEveryPage = value; }
        }

        public int Height
        {
            get { return _height; }
            set { _height = value; }
        }

        public Collection<Cell> Cells
        {
            get { return _cells; }
        }

        [XmlIgnore]
        public virtual bool HasFormula
        {
            get { return false; }
        }

        public string AmountFormula
        {
            get { return _amountFormula; }
            set { _amountFormula = value; }
        }

        public string[] AmountFormulaOperands
        {
            get { return _amountFormulaOperands; }
            set { _amountFormulaOperands = value; }
        }

        /// <example>
        /// >>> row.TotalFormulaOperands = new string[] {"Income", "Expenses"}
        /// </example>
        public string[] TotalFormulaOperands
        {
            get { return _totalFormulaOperands; }
            set { _totalFormulaOperands = value; }
        }

        [XmlIgnore]
        public IRowReferenceStrategy RowReferenceStrategy
        {
            get { return _rowReferenceStrategy; }
            set { _rowReferenceStrategy = value; }
        }

        public RowReferenceMemento ReferenceMemento
        {
            get
            {
                // The memento is taken lazily from the strategy on first read and cached. Later
                // strategy changes show up only where the code refreshes _rowMemento.
                if (_rowMemento == null && _rowReferenceStrategy != null)
                {
                    _rowMemento = _rowReferenceStrategy.ReferenceMemento;
                }
                return _rowMemento;
            }
            set
            {
                _rowMemento = value;
                // A null memento is stored but is not pushed to the strategy, so the strategy
                // keeps its previous state.
                if (_rowReferenceStrategy != null && _rowMemento != null)
                {
                    _rowReferenceStrategy.ReferenceMemento = _rowMemento;
                }
            }
        }

        [XmlIgnore]
        public virtual bool IsTotalRow
        {
            get { return false; }
        }

        [XmlIgnore]
        public bool SupportsCellOverride
        {
            // Only Account rows accept per-cell overrides. This depends on the current RowType,
            // not the class.
            get { return (_rowType == RowType.Account); }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the Row class
        /// </summary>
        public Row()
        {
            _name = "";
            _rowType = RowType.None;
            _originalRowType = RowType.None;
            _styleName = "";
            _description = "";
            _autoExpand = true;
            _rollupAccountTypes = false;
            _isVisible = true;
            _cells = new Collection<Cell>();
            _accountNames = new Collection<string>();
            _accountTypes = new AccountTypeCollection();
            _accountRanges = new AccountRangeCollection();
            _excludedAccountTypes = new AccountTypeCollection();
            _cashClassifications = new Collection<CashClassification>();
            _rowReferenceStrategy = new DefaultRowReferenceStrategy();
        }

        /// <summary>
        /// Initializes a new instance of the Row class
        /// </summary>
        /// <remarks>
        /// Cells are shallow copied
        /// </remarks>
        /// <example>
        /// >>> Row row = new Row(originalRow);
        /// </example>
        public Row(Row row)
        {
            if (row == null)
            {
                throw new ArgumentNullException("row");
            }

            // Cells are copied as new Cell objects. Account lists are rebuilt in new collections
            // holding the same element references.
            CloneRowWithoutAccounts(row);

            _accountNames = new Collection<string>();
            foreach (string name in row.AccountNames)
            {
                _accountNames.Add(name);
            }

            _accountTypes = new AccountTypeCollection();
            _accountTypes.ShallowCopy(row.AccountTypes);
            _accountRanges = new AccountRangeCollection();
            _accountRanges.ShallowCopy(row.AccountRanges);

            _excludedAccountTypes = new AccountTypeCollection();
            _excludedAccountTypes.ShallowCopy(row.ExcludedAccountTypes);


            _cashClassifications = new Collection<CashClassification>();
            foreach (CashClassification classification in row.CashClassifications)
            {
                _cashClassifications.Add(classification);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Adds an account to the specified row
        /// </summary>
        /// <param name="newAccount"></param>
        /// <example>
        /// >>> Row row = new Row();
        /// >>> Account[] accounts = qbHelper.GetAccounts();
        /// >>> row.AddAccount(accounts[0]);
        /// </example>
        public void AddAccount(Account newAccount)
        {
            if (newAccount == null) throw new ArgumentNullException("newAccount");

            // The name comparison is by FullName. A duplicate returns early, so the description
            // and type logic never runs twice for the same account.
            if (_accountNames.Contains(newAccount.FullName)) return;

            _accountNames.Add(newAccount.FullName);

            // If a description doesn't exist, fill it with the description of the first account we add
            if (string.IsNullOrEmpty(_description))
            {
                _description = newAccount.Description;
            }

            // If we have no account types, no account ranges and no cash classifications, add the type of this account
            if (AutoExpand && _accountTypes.Count == 0 && _accountRanges.Count == 0 && _cashClassifications.Count == 0)
            {
                _accountTypes.Add(newAccount.AccountType);
            }
        }

        /// <summary>
        /// Clone the row for templates
        /// </summary>
        /// <param name="row"></param>
        /// <example>
        /// >>> Row sourceRow = statement.GetRow(rowIndex);
        /// >>> sourceRow.CloneRowForTemplate(sourcerow);
        /// </example>
        public virtual void CloneRowForTemplate(Row row)
        {
            if (row == null)
            {
                throw new ArgumentNullException("row");
            }

            // CopyProperties appends into this row's existing collections, so calling this on a
            // non-empty row accumulates accounts and classifications.
            CopyProperties(row, true);
            // The description is cleared after CopyProperties set it.
            _description = String.Empty;
            _name = row.Name;
            _amountFormula = row._amountFormula;
            // Formula operand arrays and the reference strategy are shared with the source row,
            // not copied, so changes through either row affect both.
            _amountFormulaOperands = row._amountFormulaOperands;
            _totalFormulaOperands = row._totalFormulaOperands;
            _rowMemento = row._rowMemento;
            _rowReferenceStrategy = row._rowReferenceStrategy;
            _rowType = row._rowType;
            _originalRowType = row._originalRowType;

            _cells = new Collection<Cell>();
            Cell cell;
            foreach (Cell originalCell in row.Cells)
            {
                cell = new Cell(originalCell);
                cell.Name = originalCell.Name;
                // The StyleAmountsC style is replaced with StyleAmounts in template copies.
                if (String.Equals(cell.StyleName, StyleResources.StyleAmountsC))
                {
                    cell.StyleName = StyleResources.StyleAmounts;
                }
                _cells.Add(cell);
            }
        }

        /// <summary>
        /// Clones the row without cloning the accounts
        /// </summary>
        /// <param name="row"></param>
        /// <remarks>
        /// Cells are shallow copied. This is the case because we don't edit a cell, but replace it.
        /// </remarks>
        /// <example>
        /// >>> Row newRow = new Row();
        /// >>> newRow.CloneRowWithoutAccounts(row);
        /// </example>
        public void CloneRowWithoutAccounts(Row row)
        {
            if (row == null)
            {
                throw new ArgumentNullException("row");
            }

            _name = row.Name;
            _styleName = row.StyleName;
            _rowType = row.RowType;
            _originalRowType = row.OriginalRowType;
            _description = row.Description;
            _autoExpand = row.AutoExpand;
            _reverseSign = row.ReverseSign;
            _isVisible = row._isVisible;
            _printZeroBalance = row.PrintZeroBalance;
            _repeatEveryPage = row.RepeatEveryPage;
            _height = row.Height;
            _cells = new Collection<Cell>();

            foreach (Cell cell in row.Cells)
            {
                _cells.Add(new Cell(cell));
            }
        }

        /// <summary>
        /// Used to convert the cell designtime value arrawy
        /// </summary>
        /// <returns></returns>
        public string[] ConvertCellTextsToArray()
        {
            List<string> columns = new List<string>();

            foreach (Cell cell in _cells)
            {
                columns.Add(cell.DesignText);
            }

            return columns.ToArray();
        }

        /// <summary>
        /// Copies the properties of the row to this one
        /// </summary>
        /// <param name="row"></param>
        /// <param name="copyAccounts"></param>
        /// <example>
        /// >>> Row rowB = new Row();
        /// >>> rowB.CopyProperties(rowA, false);
        /// </example>
        public void CopyProperties(Row row, bool copyAccounts)
        {
            if (row == null)
            {
                throw new ArgumentNullException("row");
            }
            // ShallowCopy is applied to the existing collections. Account names and cash
            // classifications are appended without clearing or de-duplicating, so copying into a
            // populated row can produce duplicates.
            _accountRanges.ShallowCopy(row._accountRanges);
            _accountTypes.ShallowCopy(row._accountTypes);

            _excludedAccountTypes.ShallowCopy(row._excludedAccountTypes);

            // only do the account if we have to
            if (copyAccounts)
            {
                foreach (string account in row._accountNames)
                {
                    _accountNames.Add(account);
                }
            }
            foreach (CashClassification classification in row._cashClassifications)
            {
                _cashClassifications.Add(classification);
            }
            _autoExpand = row.AutoExpand;
            _description = row.Description;
            _height = row.Height;
            _printZeroBalance = row.PrintZeroBalance;
            _repeatEveryPage = row.RepeatEveryPage;
            _reverseSign = row.ReverseSign;
            _styleName = row.StyleName;
        }

        /// <summary>
        /// Creates a deep copy of the row
        /// </summary>
        /// <returns></returns>
        /// <example>
        /// >>> Row copy = oldRow.CreateCopy();
        /// </example>
        public virtual Row CreateCopy()
        {
            Row copy = CreateEmptyRow();

            copy.CopyProperties(this, true);

            copy._amountFormula = _amountFormula;
            copy._amountFormulaOperands = _amountFormulaOperands;
            copy._isSeparatedSubaccount = _isSeparatedSubaccount;
            copy._isVisible = _isVisible;
            copy._name = _name;
            copy._originalRowType = _originalRowType;
            copy._rollupAccountTypes = _rollupAccountTypes;
            copy._rowType = _rowType;
            copy._totalFormulaOperands = _totalFormulaOperands;

            Cell addCell;
            foreach (Cell cell in _cells)
            {
                addCell = cell.CreateCopy();
                copy.Cells.Add(addCell);
            }

            // The strategy is copied so the new row's references are independent. The memento
            // comes from the source strategy, not from the copy.
            copy._rowReferenceStrategy = _rowReferenceStrategy.CreateCopy();
            copy._rowMemento = _rowReferenceStrategy.ReferenceMemento;

            return copy;
        }

        /// <summary>
        /// Creates a new row of the current type
        /// </summary>
        /// <returns></returns>
        /// <example>
        /// >>> Row newRow = Row.CreateEmptyRow();
        /// </example>
        protected virtual Row CreateEmptyRow()
        {
            return new Row();
        }

        /// <summary>
        /// Returns the cell at a given index
        /// </summary>
        /// <param name="columnIndex">A column index</param>
        /// <returns>
        /// The cell at the specified index or null if the column index is out-of-bounds.
        /// </returns>
        /// <example>
        /// >>> Cell cell = row.GetCellAt(1);
        /// </example>
        public Cell GetCellAt(int columnIndex)
        {
            // Returns null instead of throwing for any index outside 0 to Count-1.
            if (columnIndex < 0 || columnIndex >= _cells.Count) return null;

            return _cells[columnIndex];
        }

        /// <summary>
        /// Inserts a new cell into the Row at a specified position
        /// </summary>
        /// <param name="column">column that the new cell resides in</param>
        /// <param name="columnIndex">column index that the new cell resides in</param>
        /// <param name="cellText">text to display in the cell</param>
        /// <example>
        /// >>> row.InsertNewCell(_column, 0, "");
        /// </example>
        public virtual void InsertNewCell(Column column, int columnIndex, string cellText)
        {
            if (column == null)
            {
                throw new ArgumentNullException("column");
            }
            if (columnIndex < 0 || columnIndex > Cells.Count)
            {
                columnIndex = Cells.Count;
            }

            // base row adds standard style cells
            Cell cell = column.NewDefaultCell();

            Cells.Insert(columnIndex, cell);
        }

        /// <summary>
        /// Updates a balance item with the amounts for the specified date
        /// </summary>
        /// <param name="accounts">accounts</param>
        /// <param name="cellIndex">cell index for the order</param>
        /// <example>
        /// >>> Balance balance = new Balance();
        /// >>> balance.UpdateBalance(accounts, 0);
        /// </example>
        public void UpdateBalance(AccountCollection accounts, int cellIndex)
        {
            // The defaults are no scaling, two decimals shown and no round-off account.
            UpdateBalance(accounts, cellIndex, "{0:0.00}", 1, true, string.Empty, 0.0);
        }

        /// <summary>
        /// Updates a balance item with the amounts for the specified date
        /// </summary>
        /// <param name="accounts">accounts</param>
        /// <param name="cellIndex">cell index for the order</param>
        /// <param name="divideBy">number to divide total by</param>
        /// <param name="showDecimal">If true, shows two decimal digits</param>
        /// <example>
        /// >>> Balance balance = new Balance();
        /// >>> balance.UpdateBalance(accounts, 0 , 1000);
        /// </example>
        public void UpdateBalance(AccountCollection accounts, int cellIndex, int divideBy, bool showDecimal, string roundOffAccountName, double roundOffValue)
        {
            UpdateBalance(accounts, cellIndex, "{0:0.00}", divideBy, showDecimal, roundOffAccountName, roundOffValue);
        }

        /// <summary>
        /// Updates a balance item with the amounts for the specified column
        /// </summary>
        /// <param name="accounts">The account collection.</param>
        /// <param name="cellIndex">The cell index for the current row.</param>
        /// <param name="formulaFormat">Format for the newly calculated amount.</param>
        /// <param name="divideBy">Number to divide total by.</param>
        /// <param name="showDecimal">If true, shows two decimal digits</param>
        /// <example>
        /// >>> Balance balance = new Balance();
        /// >>> balance.UpdateBalance(accounts, 0 , 1000);
        /// </example>
        public void UpdateBalance(AccountCollection accounts, int cellIndex, string formulaFormat, int divideBy, bool showDecimal, string roundOffAccountName, double roundOffValue)
        {
            if (accounts == null)
            {
                throw new ArgumentNullException("accounts");
            }
            // A null round-off name is normalised so the later Contains check receives a string.
            if (string.IsNullOrEmpty(roundOffAccountName))
            {
                roundOffAccountName = string.Empty;
            }
            // cellIndex must be within the cells. Out-of-range values throw here, unlike
            // GetCellAt, which returns null.
            if (_cells.Count <= cellIndex || cellIndex < 0)
            {
                throw new ArgumentException(ErrorMessageResources.InvalidColumn);
            }

            AccountCollection accountCol = accounts;
            // check to see if we have overridden accounts
            if (_cells[cellIndex].OverrideTrialBalance != null && _cells[cellIndex].OverrideTrialBalance.Count > 0)
            {
                accountCol = _cells[cellIndex].OverrideTrialBalance;
            }

            double balance = CalculateBalance(accountCol);

            // The unadjusted balance keeps full precision and the original round-off amount, and
            // only the sign reversal is applied. The later division, rounding and round-off
            // subtraction affect only AdjustedBalance and Text.
            _cells[cellIndex].UnadjustedBalance = !_reverseSign ? balance : (balance * -1);

            // The interface allows the user to display nothing but whole dollars or
            // the full decimal amount. The RoundOff value is stored to show the true numbers.
            // If showDecimal is true or the divideBy amount is not $1, the true amount is applied
            // to the balance sheet. Those use cases don't need dummy numbers added.
            // see if we need to apply a round off amount to this row
            if ((!showDecimal || divideBy != 1) && AccountNames.Contains(roundOffAccountName))
            {
                // The round-off is taken from the raw total before dividing, so it must be in
                // unscaled units. Example: a total of 1000.40 with a round-off of 0.40 becomes
                // 1000.00.
                balance = balance - roundOffValue;
                _cells[cellIndex].RoundOffAccountName = roundOffAccountName;
                _cells[cellIndex].RoundOffAccountValue = roundOffValue;
            }
            else
            {
                // The round-off fields are cleared so a cell that no longer qualifies does not
                // keep a value from an earlier update.
                _cells[cellIndex].RoundOffAccountName = string.Empty;
                _cells[cellIndex].RoundOffAccountValue = 0.0;
            }

            // get the adjusted balance
            balance = balance / divideBy;

            // get the adjusted balance and format it in new amount
            if (!showDecimal) // if we are showing decimals lose the precision and take the figures on screen
            {
                // Rounding happens after scaling, so the whole number is in display units.
                // Example: 1234567 with divideBy 1000 gives 1234.567, which rounds to 1235. A
                // midpoint such as -2.5 rounds to -3.
                balance = Math.Round(balance, MidpointRounding.AwayFromZero);
            }

            if (_reverseSign)
            {
                // The sign is reversed after rounding. Because the rounding is symmetric away from
                // zero, the order does not change the magnitude.
                balance = balance * -1;
            }

            _cells[cellIndex].AdjustedBalance = balance;
            // The text uses the current culture. IsZeroBalanceRow compares against the literal
            // "0.00", so a culture with a different decimal separator never matches that check.
            _cells[cellIndex].Text = string.Format(NumberFormatInfo.CurrentInfo, formulaFormat, balance);
        }

        internal void ApplyFormula(Cell cell, string[] convertedOperands)
        {
            // A null cell or an empty operand list leaves the cell text untouched.
            if (cell == null || convertedOperands == null || convertedOperands.Length == 0) return;

            // The formula is applied only when the cell belongs to this row and the operand count
            // matches the stored operands. If _amountFormulaOperands is null while a formula is
            // set, this throws.
            if (Cells.Contains(cell) && !String.IsNullOrEmpty(_amountFormula) && convertedOperands.Length == _amountFormulaOperands.Length)
            {
                for (Int32 iCtr = 0; iCtr < convertedOperands.Length; iCtr++)
                {
                    // A single unresolved operand blanks the cell instead of formatting a partial
                    // formula.
                    if (convertedOperands[iCtr] == null)
                    {
                        cell.Text = String.Empty;
                        return;
                    }
                }

                // The operands fill the {0}, {1}, … placeholders of _amountFormula in order.
                cell.Text = String.Format(CultureInfo.CurrentCulture, _amountFormula, convertedOperands);
                // Excel erroneously converts subtractions to sums. The correction has been
                // made in the conversion of Excel commands to StatementModel, but subsequently
                // opened documents have the problem fixed here.
                cell.Text = cell.Text.Replace(ExcelBadSumEnding, ExcelSumEndingReplacement);
            }
        }

        internal Double CalculateBalance(AccountCollection accounts)
        {
            double balance = 0;

            // Only accounts whose full name is in AccountNames add to the total. Names missing
            // from the collection are skipped silently, and an empty row totals 0.
            foreach (string account in AccountNames)
            {
                if (accounts.Contains(account))
                {
                    // Add to the balance
                    balance += accounts[account].Balance;
                }
            }

            return balance;
        }

        /// <summary>
        /// Determines whether this instance is a zero balance row based on the passed in amountIndices, a zero balance row has all of the cells at the passed in 
        /// indices as having the text of 0.00
        /// </summary>
        /// <param name="amountIndices"></param>
        /// <returns></returns>
        internal bool IsZeroBalanceRow(Collection<int> amountIndices)
        {
            if (amountIndices != null)
            {
                foreach (int index in amountIndices)
                {
                    // if this row has a cell whose index matches an amount cell, and the text in the cell doesn't equal 0.00 then return false
                    if (_cells.Count > index && index > -1 && _cells[index].Text != "0.00")
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Derived Row types should override this method to update cell styles in case a row is added as a child
        /// </summary>
        /// <param name="row"></param>
        protected virtual void UpdateStyles(Row row)
        {
        }

        /// <summary>
        /// Adds a row reference to this row's internal data structure
        /// </summary>
        /// <param name="row"></param>
        /// <returns>True if the row reference could be added, false if the <see cref="RowType"/> is not supported. </returns>
        internal bool AddRow(Row row)
        {
            // After any change to the references the memento is refreshed so that serialisation
            // reflects the strategy's current state.
            bool result = _rowReferenceStrategy.AddReferenceRow(row, this);
            _rowMemento = _rowReferenceStrategy.ReferenceMemento;
            UpdateStyles(row);

            return result;
        }

        internal bool AddRowAsTotalRow(Row row, bool isDemand)
        {
            bool result = _rowReferenceStrategy.AddReferenceRowAsTotalRow(row, this, isDemand);
            _rowMemento = _rowReferenceStrategy.ReferenceMemento;
            return result;
        }

        internal void CalculateTotal(RowCollection rows)
        {
            _rowReferenceStrategy.CalculateTotal(this, rows);
        }

        internal RowReferenceInfo[] GetAllRowInfo()
        {
            return _rowReferenceStrategy.GetAllRowReferenceInfo();
        }

        /// <summary>
        /// Gets the Row operands used to determine the value of a formula
        /// </summary>
        /// <param name="rowType"></param>
        /// <returns></returns>
        internal RowReferenceInfo[] GetOperandRowInfo(RowType rowType)
        {
            return _rowReferenceStrategy.GetOperandRowReferenceInfo(rowType);
        }

        /// <summary>
        /// Gets the Rows that get applied as operator to this row
        /// </summary>
        /// <param name="rowType">The RowType to return</param>
        /// <returns>null if the row type isn't defined, otherwise an array with references to the rows, that are applied as operator</returns>
        internal RowReferenceInfo[] GetOperatorRowInfo(RowType rowType)
        {
            return _rowReferenceStrategy.GetOperatorRowInfo(rowType);
        }

        /// <summary>
        /// Gets the Rows stored in the ReferenceStrategy for a specific <see cref="RowType"/>
        /// </summary>
        /// <param name="rowType">The <see cref="RowType"/></param>
        /// <returns>null, if the row type isn't defined, otherwise an array with references to the rows of the specified <see cref="RowType"/>/></returns>
        internal RowReferenceInfo[] GetRowInfo(RowType rowType)
        {
            return _rowReferenceStrategy.GetRowReferenceInfo(rowType);
        }

        internal RowReferenceInfo[] GetSyncInfo()
        {
            return _rowReferenceStrategy.GetSyncReferenceInfo();
        }

        /// <summary>
        /// Checks if a Row with a specific name exists in all reference <see cref="RowType"/>s
        /// </summary>
        /// <param name="rowName"></param>
        /// <returns></returns>
        internal bool HasRow(string rowName)
        {
            return _rowReferenceStrategy.HasReferenceRow(rowName);
        }

        /// <summary>
        /// Checks if the specified <see cref="RowType"/> contains at least one <see cref="Row"/>
        /// </summary>
        /// <param name="rowType"></param>
        /// <returns></returns>
        internal bool HasRowType(RowType rowType)
        {
            return _rowReferenceStrategy.HasReferenceRowType(rowType);
        }

        internal RowCollection InsertAt(int rowIndex, RowCollection rows)
        {
            RowCollection addRows = _rowReferenceStrategy.InsertRowAt(rowIndex, rows, this);
            _rowMemento = _rowReferenceStrategy.ReferenceMemento;
            return addRows;
        }

        internal bool NeedsRow(RowType rowType)
        {
            return _rowReferenceStrategy.NeedsReferenceRow(rowType);
        }

        /// <summary>
        /// Removes a <see cref="Row"/> from the internal data structure
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        internal bool RemoveRow(Row row)
        {
            bool result = _rowReferenceStrategy.RemoveReferenceRow(row, this);
            _rowMemento = _rowReferenceStrategy.ReferenceMemento;

            return result;
        }

        internal bool RemoveRowByName(string rowName)
        {
            bool result = _rowReferenceStrategy.RemoveReferenceInfo(rowName);
            _rowMemento = _rowReferenceStrategy.ReferenceMemento;

            return result;
        }

        internal string GetFormula()
        {
            if (_rowReferenceStrategy != null)
            {
                return _rowReferenceStrategy.Formula;
            }

            return String.Empty;
        }

        internal void SetFormula(string formula)
        {
            if (_rowReferenceStrategy != null)
            {
                _rowReferenceStrategy.Formula = formula;
            }
        }

        internal virtual void UpgradeRowInfo()
        {
            // in case this is an fsm from 2003 or prior, the original tags weren't serialized so take current tag
            if (_originalRowType == RowType.None)
            {
                _originalRowType = _rowType;
            }

            if (_rowReferenceStrategy == null)
            {
                _rowReferenceStrategy = new DefaultRowReferenceStrategy();
            }
        }

        internal virtual void UpgradeRowOperands(Row operandRow)
        {
        }
        #endregion
    }
}
