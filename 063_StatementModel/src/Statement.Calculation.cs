namespace StatementModel
{
    using Events;
    using Fsd.Common;
    // using Fsd.Common.Filters; (declared nowhere, nothing used)
    using Fsd.Common.QBAccess;
    // using Fsd.Common.QBAccess.Processing; (declared nowhere, nothing used)
    // using Fsd.Common.QBAccess.TransactionFilters; (declared nowhere, nothing used)
    using Properties;
    using RowStrategies;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.Diagnostics.CodeAnalysis;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Xml.Serialization;

    /// <summary>
    /// Based class of all Statements
    /// </summary>
    public partial class Statement : StatementBase
    {
        private bool UpdateTotalRow(Row row, string formula, bool commitChange)
        {
            bool updated = false;
            StringCollection cellIds = ExtractCellIds(formula);

            // A total row only takes a formula whose cell references all sit in one column;
            // otherwise nothing changes and false is returned, even when commitChange is true.
            if (AreInSameColumn(cellIds))
            {
                updated = true;
                // When commitChange is false the call only checks that the formula is valid, which
                // lets callers test a formula before applying it.
                if (commitChange)
                {
                    RowCollection operandRows = GetRowsFromCells(cellIds);

                    // Remove everything
                    RowReferenceInfo[] operandRowInfo = row.GetOperandRowInfo(RowType.None);

                    // Old operand links are cleared first so rows no longer in the formula stop
                    // feeding this total.
                    foreach (RowReferenceInfo info in operandRowInfo)
                    {
                        row.RemoveRow(Rows[info.RowName]);
                    }

                    string[] operandNames = new string[operandRows.Count];
                    for (int i = 0; i < operandRows.Count; i++)
                    {
                        Row operandRow = operandRows[i];
                        row.AddRow(operandRow);
                        operandNames[i] = operandRow.Name;

                    }

                    StringCollection rangeIds = new StringCollection();
                    ExtractCellRanges(formula, rangeIds);

                    // Rows inside any SUM range are appended to operandRows after operandNames has
                    // been sized, so those rows are linked as operands but get no name in the
                    // formula operand list.
                    GetRangeRowsFromFormula(formula, cellIds, rangeIds, operandRows);

                    string babaFormula = string.Empty;

                    // Group subtotals store a position-based formula built by
                    // CreateSubtotalRowFormula; every other total row stores row names directly.
                    if (row.RowType != RowType.GroupSubtotal)
                    {
                        babaFormula = CreateTotalRowFormula(formula, cellIds, operandNames);
                        for (int j = 0; j < operandRows.Count; j++)
                        {
                            Row operandRow = operandRows[j];
                            row.AddRow(operandRow);
                        }

                        row.AmountFormula = babaFormula;
                        row.AmountFormulaOperands = operandNames;
                    }
                    else
                    {
                        for (int j = 0; j < operandRows.Count; j++)
                        {
                            Row operandRow = operandRows[j];
                            row.AddRow(operandRow);
                        }

                        babaFormula = CreateSubtotalRowFormula(formula, cellIds, rangeIds, ref operandNames);
                        row.AmountFormula = babaFormula;
                        row.AmountFormulaOperands = operandNames;
                    }

                    // Each amount column gets the same row-level formula, and then a
                    // column-specific group formula for columns that show totals.
                    for (int i = 0; i < Columns.Count; i++)
                    {
                        Column column = Columns[i];
                        if (column is AmountColumn)
                        {
                            Cell cell = row.Cells[i];
                            cell.Formula = babaFormula;

                            AmountColumn amtColumn = column as AmountColumn;
                            int columnIndex = i;
                            if (amtColumn.IncludeTotals)
                            {
                                // For a total column built from another column, the group formula
                                // is generated against the column named by Operand1Name, provided
                                // that column exists.
                                if (amtColumn.ColumnType == ColumnType.Total && !string.IsNullOrEmpty(column.Operand1Name))
                                {
                                    if (column.HasColumnType(ColumnType.Amount) || column.HasColumnType(ColumnType.Actual) || column.HasColumnType(ColumnType.Budget))
                                    {
                                        Column subtractFromColumn = Columns[column.Operand1Name];
                                        if (subtractFromColumn != null)
                                        {
                                            columnIndex = Columns.IndexOf(subtractFromColumn);
                                        }
                                    }
                                }

                                GenerateGroupFormula(row, i, columnIndex);

                            }
                        }
                    }

                    // Operands are refreshed before operators because UpdateRowOperators
                    // recomputes the operand lists of the rows this row feeds.
                    UpdateRowOperands(row);
                    UpdateRowOperators(row);

                    OnRowChanged(row, Rows.IndexOf(row), false, false);
                }
            }
            return updated;
        }

        private void GetRangeRowsFromFormula(string formula, StringCollection cellIds, StringCollection rangeCellIds, RowCollection operandRows)
        {
            // Convert Cell references to Rows
            RowCollection rangeRows = GetRowsFromCells(rangeCellIds);

            if (rangeRows != null && rangeRows.Count > 0)
            {
                // Range cell ids are taken in pairs, so rangeRows[0] is the first endpoint and the
                // last element is the final endpoint; the order of the ids in rangeCellIds decides
                // which rows bound the span.
                int start = Rows.IndexOf(rangeRows[0]);
                int end = Rows.IndexOf(rangeRows[rangeRows.Count - 1]);

                // The end row is excluded because the loop stops before index end; the first and
                // last range rows come from GetRowsFromCells, so only rows strictly between them
                // and the start row are added here. Rows already present in operandRows are
                // skipped so no row appears twice.
                for (int i = start; i < end; i++)
                {
                    Row row = Rows[i];
                    if (!operandRows.Contains(row))
                    {
                        operandRows.Add(row);
                    }
                }
            }
        }
 
        private RowCollection GetRowsFromCells(StringCollection cellIds)
        {
            RowCollection rows = new RowCollection();

            // A null collection yields an empty result rather than an exception, so callers can
            // pass the output of extraction straight through.
            if (cellIds == null)
            {
                return rows;
            }

            foreach (string cellId in cellIds)
            {
                // Every run of digits in the cell id is taken as a row number, so an id holding
                // more than one number adds more than one row.
                MatchCollection matches = Regex.Matches(cellId, NumberPattern);
                if (matches != null)
                {
                    foreach (Match match in matches)
                    {
                        int rowIndex;
                        if (int.TryParse(match.Value, out rowIndex))
                        {                            
                            // Cell ids use 1-based row numbers, so "B10" maps to the row at index
                            // 9. Rows.GetRowAt may return null for an out-of-range number, and
                            // such ids are dropped without error.
                            Row row = Rows.GetRowAt(rowIndex - 1);
                            if (row != null)
                            {
                                rows.Add(row);
                            }
                        }
                    }
                }
            }

            return rows;
        }        

        /// <summary>
        /// Create standard format for our subtotal rows.
        /// </summary>
        /// <param name="formula">total formula resulting from our add row.</param>
        /// <param name="cellIds">list of cellIds for all the operand rows.</param>
        /// <param name="rangeCellIds">list of cellIds of the range references.</param>
        /// <param name="operandNames">list of operands to be used for the subtotal.</param>
        /// <returns>total formula to be used for a subtotal row</returns>
        private string CreateSubtotalRowFormula(string formula, StringCollection cellIds, StringCollection rangeCellIds, ref string[] operandNames)
        {
            // Replace regular cell Id's by row names.
            string subtotalFormula = formula;

            // Only as many replacements are made as both lists allow; if operandNames is shorter
            // than cellIds, the extra cell ids stay in the formula unchanged.
            int operandReferenceCount = cellIds.Count <= operandNames.Length ? cellIds.Count : operandNames.Length;
            for (int index = 0; index < operandReferenceCount; index++)
            {
                // The cell id is used as a regex pattern that no digit may follow, so "B1" does not
                // match the start of "B10".
                subtotalFormula = Regex.Replace(subtotalFormula, cellIds[index] + @"(?!\d)", "{" + operandNames[index] + "}", RegexOptions.IgnoreCase);
            }

            // Convert Cell references to Rows; a range whose rows all lie beyond the statement
            // resolves none and is left as written.
            RowCollection rangeRows = rangeCellIds != null && rangeCellIds.Count > 0 ? GetRowsFromCells(rangeCellIds) : null;
            if (rangeRows != null && rangeRows.Count > 0)
            {
                // This pattern only matches after the cell ids above have been rewritten to
                // "{name}" form, so the replacement loop must run first.
                string replaceRangeRegexString = @"SUM\(\{" + rangeRows[0].Name + @"\}:\{" + rangeRows[rangeRows.Count - 1].Name + @"\}";

                // A range needs both a first and a last operand, so at least two operand names are
                // required before the range is turned into the generic group form.
                if (Regex.IsMatch(subtotalFormula, replaceRangeRegexString, RegexOptions.IgnoreCase)
                    && operandNames.Length >= (2))
                {
                    // The concrete row names are replaced by positional placeholders, so the
                    // subtotal formula keeps working when rows are added to or removed from the
                    // group.
                    subtotalFormula = Regex.Replace(subtotalFormula, replaceRangeRegexString, "SUM({0}:{1}", RegexOptions.IgnoreCase);

                    // The operand names are changed in place through the ref array to the markers
                    // the placeholders refer to. The caller stores this array as
                    // AmountFormulaOperands, so it must line up with {0} and {1}.
                    for (int index = 0; index < operandNames.Length; index++)
                    {
                        string oper = operandNames[index];
                        if (string.Equals(oper, rangeRows[0].Name, StringComparison.CurrentCulture))
                        {
                            operandNames[index] = "FirstInGroup";
                        }
                        else if (string.Equals(oper, rangeRows[rangeRows.Count - 1].Name, StringComparison.CurrentCulture))
                        {
                            operandNames[index] = "LastInGroup";
                        }
                    }
                }
            }

            // The operands left by name take their position, as AmountFormulaOperands fills them (Row.ApplyFormula).
            for (int index = 0; index < operandNames.Length; index++)
            {
                subtotalFormula = subtotalFormula.Replace("{" + operandNames[index] + "}", "{" + index + "}");
            }

            return subtotalFormula;
        }

        /// <summary>
        /// Create standard format for our total rows.
        /// </summary>
        /// <param name="formula">Total formula resulting from our add row</param>
        /// <param name="cellIds">list of cellIds for all the operand rows.</param>
        /// <param name="operandNames">list of operands to be used for the total.</param>
        /// <returns>total formula to be used for a total row</returns>
        private string CreateTotalRowFormula(string formula, StringCollection cellIds, string[] operandNames)
        {
            string totalFormula = formula;

            // This uses the same bounded replacement as the subtotal formula; cell ids beyond the
            // operand count are left as written.
            int operandReferenceCount = cellIds.Count <= operandNames.Length ? cellIds.Count : operandNames.Length;
            for (int index = 0; index < operandReferenceCount; index++)
            {
                // positional, as AmountFormulaOperands fills it (Row.ApplyFormula)
                totalFormula = Regex.Replace(totalFormula, cellIds[index] + @"(?!\d)", "{" + index + "}", RegexOptions.IgnoreCase);
            }

            return totalFormula;
        }

        /// <summary>
        /// Extract a short form row name eg. "R10" from the cellId representation "B10"
        /// </summary>
        /// <param name="cellId"> Cell Id of Row, eg. "B10" </param>
        /// <returns> Shortform row name, eg "R10"</returns>
        private string CreateFormulaRowId(string cellId)
        {
            string rowName;
            if (string.IsNullOrEmpty(cellId))
            {
                return string.Empty;
            }
            else
            {
                // Removing all letters leaves only the row number, so "B10" becomes "10" and, with
                // the placeholder prefix, "R10".
                string rowIndex = Regex.Replace(cellId, AlphabeticPattern, string.Empty);
                rowName = PlaceHolder + rowIndex;

                return rowName;
            }
        }
        /// <summary>
        /// Creates a copy of the current statement.
        /// </summary>
        /// <returns>A copy of the current statement</returns>
        public virtual Statement CreateCopy()
        {
            Statement copy = CreateEmptyStatement();

            copy._accounts = _accounts;
            copy._budgetCriterion = _budgetCriterion;
            copy._classFilter = _classFilter;
            copy._compatibleAccountsMap = _compatibleAccountsMap;
            copy._dateRange = _dateRange;
            copy._decimalVisible = _decimalVisible;
            copy._defaultDateDisplayFormat = _defaultDateDisplayFormat;
            copy._divideBy = _divideBy;
            copy._ignoredMissingAccounts = _ignoredMissingAccounts;
            copy._insertableColumnTypes = _insertableColumnTypes;
            copy._jobFilter = _jobFilter;
            copy._missingAccounts = _missingAccounts;
            copy._retainedEarningsAcctName = _retainedEarningsAcctName;
            copy._roundingAdjustments = _roundingAdjustments;
            copy._roundingInfo = _roundingInfo;
            copy._roundOffAccountName = _roundOffAccountName;
            copy._showZeroBalanceRows = _showZeroBalanceRows;
            copy._statementBasis = _statementBasis;

            copy.DateDisplayFormat = DateDisplayFormat;
            copy.HeaderRows = HeaderRows;
            copy.Name = Name;
            copy.Orientation = this.Orientation;
            copy.PageMargins = this.PageMargins;
            copy.StatementTypes = this.StatementTypes;
            copy.Version = Version;
            copy.Footer = new Footer();
            copy.Footer.Center = this.Footer.Center;
            copy.Footer.Left = this.Footer.Left;
            copy.Footer.Right = this.Footer.Right;
            copy.Header = new Header();
            copy.Header.Center = this.Header.Center;
            copy.Header.Left = this.Header.Left;
            copy.Header.Right = this.Header.Right;

            copy._accountToRow = new Dictionary<string, int>();
            foreach (string name in _accountToRow.Keys)
            {
                copy._accountToRow.Add(name, _accountToRow[name]);
            }
            foreach (Column column in this.Columns)
            {
                copy.Columns.Add(column.CreateCopy());
            }

            foreach (Row row in this.Rows)
            {
                copy.Rows.Add(row.CreateCopy());
            }

            return copy;
        }

        /// <summary>
        /// Create an empty copy of the statement
        /// </summary>
        /// <returns>An empty copy of the statement</returns>
        protected virtual Statement CreateEmptyStatement()
        {
            return new Statement();
        }

        /// <summary>
        /// Only account and total rows are expanded. Change notifications are raised only when the
        /// text of some cell actually differs, compared without regard to case.
        /// </summary>
        private void UpdateEquations()
        {
            for (int rowIndex = 0; rowIndex < Rows.Count; rowIndex++)
            {
                Row row = Rows[rowIndex];
                if ((row.RowType == RowType.Account)
                    || (row.IsTotalRow))
                {
                    string oldRowText = GetCurrentRowText(row);

                    ExpandEquations(row);
                    string newRowText = GetCurrentRowText(row);

                    if (!string.Equals(oldRowText, newRowText, StringComparison.CurrentCultureIgnoreCase))
                    {
                        OnRowChanged(row, rowIndex, false, false);
                    }
                }
            }
        }

        /// <summary>
        /// Description: Update the row operands (TotalFormulaOperands), This method should be called when a
        ///              Row is added or changed.
        /// </summary>
        /// <param name="row"> Updates the operand names for this row </param>
        private void UpdateRowOperands(Row row)
        {
            RowReferenceInfo[] rowInfo = row.GetOperandRowInfo(RowType.None);
            if (rowInfo != null && rowInfo.Length > 0)
            {
                int descColumn = Columns.GetDescriptionColumnIndex();

                List<string> subtotalOperands = new List<string>();
                foreach (RowReferenceInfo info in rowInfo)
                {
                    Row totalOperand = Rows[info.RowName];
                    if (totalOperand != null)
                    {
                        // Only total-row operands are listed in TotalFormulaOperands; account
                        // operands are listed once each and only get their label style changed.
                        if (totalOperand.IsTotalRow && !subtotalOperands.Contains(info.RowName))
                        {
                            subtotalOperands.Add(info.RowName);
                        }

                        if (descColumn > -1 && totalOperand.RowType == RowType.Account)
                        {
                            // Account rows that feed a group subtotal get the sub-group label
                            // style, and those that feed any other total get the plain account
                            // label style.
                            if (row.OriginalRowType == RowType.GroupSubtotal)
                            {
                                totalOperand.Cells[descColumn].StyleName = StyleResources.StyleAccountSubGroupLabel;
                            }
                            else if (row.IsTotalRow)
                            {
                                totalOperand.Cells[descColumn].StyleName = StyleResources.StyleAccountLabel;
                            }
                        }
                    }
                }

                row.TotalFormulaOperands = subtotalOperands.ToArray();
            }
        }

        /// <summary>
        /// Description: Update the row operators (Operand1,2,3, Operator1,2) for this statement.
        /// </summary>
        /// <param name="row"> Updates the operators for this row </param>
        private void UpdateRowOperators(Row row)
        {
            RowReferenceInfo[] rowInfo = row.GetOperatorRowInfo(RowType.None);
            if (rowInfo != null && rowInfo.Length > 0)
            {
                foreach (RowReferenceInfo info in rowInfo)
                {
                    Row totalOperator = Rows[info.RowName];
                    if (totalOperator != null)
                    {
                        UpdateRowOperands(totalOperator);
                    }
                }
            }
        }

        private static string GetCurrentRowText(Row row)
        {
            StringBuilder builder = new StringBuilder();            
            for (int i = 0; i < row.Cells.Count; i++)
            {
                // The index is prefixed to each cell text so a value moving between cells counts
                // as a change even when the joined text would read the same.
                builder.AppendFormat("{0}:{1};", i, row.Cells[i].Text);
            }

            return builder.ToString();
        }

        /// <summary>
        /// Recalculate the Statement using the Current DateRange Setting and Basis Setting
        /// </summary>
        public virtual void Recalculate()
        {
            // A divisor of 1 with decimals shown means amounts are displayed without scaling.
            Recalculate(1, true);
        }
        /// <summary>
        /// Recalculate the Statement using the Current DateRange Setting and Basis Setting
        /// </summary>
        public virtual void Recalculate(int divideBy, bool showDecimal)
        {
            //store the values of the parameters so the values can be reused, in operations such as date time change event.
            _divideBy = divideBy;
            _decimalVisible = showDecimal;

            Filters f = new Filters(DateRange, _statementBasis);
            foreach (Column column in Columns)
            {
                if (column != null && column.ContainsBalanceInfo)
                {
                    // One Filters instance is reused, so class, job and date must all be set again
                    // for each column before balances are fetched.
                    f.ClassNames = column.ClassNames;
                    f.JobNames = column.JobNames;
                    // Fiscal periods fall back to a January start when no client information is
                    // loaded.
                    Month startMonth = (StatementBook.ClientInfo != null) ? StatementBook.ClientInfo.FirstMonthFiscalYear : Month.January;
                    var dateRange = column.DateInfo.GetDateRange(DateRange, startMonth);
                    f.DateRange = dateRange;                

                    column.TrialBalance = GetAccountBalances(f, _accounts);
                }

            }

            // Balances are pushed into the cells before the change events fire, so handlers see
            // the new values.
            UpdateAllBalanceFields();
            OnBasisChanged();
            OnClassFilterChanged();
            OnJobFilterChanged();
            OnDateRangeChanged();
        }

        /// <summary>
        /// Check if there is a round off error
        /// </summary>
        /// <returns>Result of the round off check.</returns>
        public bool HasRoundOffError(Collection<double> cellBalances)
        {
            if (StatementTypes != StatementTypes.BalanceSheet)
            {
                return false;
            }

            bool noError = true;
            // With unscaled amounts and decimals shown, no rounding adjustment applies, so this
            // path always returns false.
            if (_decimalVisible && _divideBy == 1)
            {
                noError = false;
            }
            else
            {
                // Totals must be recalculated first so the out-of-balance row reflects the current
                // cell balances.
                CalculateOutOfBalance();

                for (int index = 0; index < cellBalances.Count; index++)
                {                    
                    // A cell whose balance is zero is never reported out of balance.
                    if (cellBalances[index] != 0 && IsOutOfBalance(index))
                    {
                        noError = false;
                        break;
                    }
                }
            }            

            return noError;
        }

        private bool IsOutOfBalance(int cellIndex)
        {
            bool outOfBalance = false;

            RowCollection subtotalRows = Rows.FindRowsOfType(RowType.Subtotal);
            Row outOfBalanceRow = null;
            foreach (Row row in subtotalRows)
            {
                if (string.Equals(row.Name, OutOfBalance, StringComparison.CurrentCultureIgnoreCase))
                {
                    outOfBalanceRow = row;
                    break;
                }
            }

            if (outOfBalanceRow != null)
            {
                outOfBalance = (outOfBalanceRow.Cells[cellIndex].UnadjustedBalance != 0);
            }

            return outOfBalance;
        }

        private void CalculateOutOfBalance()
        {
            Row outOfBalanceRow = null;

            RowCollection subtotalRows = Rows.FindRowsOfType(RowType.Subtotal);
            foreach (Row row in subtotalRows)
            {
                if (string.Equals(row.Name, OutOfBalance, StringComparison.CurrentCultureIgnoreCase))
                {
                    outOfBalanceRow = row;
                    break;
                }
            }

            if (outOfBalanceRow != null)
            {                
                // Every other row is totalled first because the out-of-balance row is computed
                // from their results.
                foreach (Row refreshRow in Rows)
                {
                    if (!refreshRow.Equals(outOfBalanceRow))
                    {
                        refreshRow.CalculateTotal(Rows);
                    }
                }

                outOfBalanceRow.CalculateTotal(Rows);
            }

        }

        /// <summary>
        /// Check if Current Statement need to use Round Off Account
        /// </summary>
        /// <returns>Is Statement Need Round Off Account</returns>
        public bool NeedsRoundOffAccount()
        {
            if (StatementTypes == StatementTypes.BalanceSheet)
            {
                // The name from the statement book is only used when the current name is empty or
                // no longer matches a known account. A failure to read it is logged and the old
                // name is kept.
                if (string.IsNullOrEmpty(_roundOffAccountName) || !_accounts.Contains(_roundOffAccountName))
                {
                    try
                    {
                        _roundOffAccountName = StatementBook.RoundOffAccountName;
                    }
                    catch (Exception e)
                    {
                        FsdLogger.LogException(e);
                    }
                }
            }

            // True means a balance sheet still has no usable round-off account after the fallback
            // above.
            return (StatementTypes == StatementTypes.BalanceSheet) && (string.IsNullOrEmpty(_roundOffAccountName) || !_accounts.Contains(_roundOffAccountName));
        }

        /// <summary>
        /// Set Round off Account Name, and Out Of Balance Round off information
        /// </summary>
        /// <param name="accountName"> Round off Account Name </param>
        /// <param name="setDirtyOnChange">Whether or not to mark the statement as dirty.</param>
        public void SetRoundOffAccountName(string accountName, bool setDirtyOnChange)
        {
            // A null name is stored as an empty string so it compares equal to an empty current
            // name and raises no change.
            if (string.IsNullOrEmpty(accountName))
            {
                accountName = string.Empty;
            }

            if (!string.Equals(_roundOffAccountName, accountName, StringComparison.CurrentCultureIgnoreCase))
            {
                _roundOffAccountName = accountName;

                try
                {
                    StatementBook.SetRoundOffAccountName(_roundOffAccountName, setDirtyOnChange);
                }
                catch (Exception e)
                {
                    FsdLogger.LogException(e);
                }

                if (setDirtyOnChange)
                {
                    OnStatementDirtied();
                }
            }
        }

        /// <summary>
        /// Update Both Date and Balance Field, using existing DateRange, and TrialBalance
        /// </summary>
        public void UpdateAllBalanceFields(int divideBy, bool showDecimal)
        {
            _divideBy = divideBy;
            _decimalVisible = showDecimal;
            UpdateAllBalanceFields();
        }

        /// <summary>
        /// Update Both Date and Balance Field, using existing DateRange, and TrialBalance
        /// </summary>
        protected void UpdateAllBalanceFields()
        {
            for (int columnIndex = 0; columnIndex < Columns.Count; columnIndex++)
            {
                Column column = Columns[columnIndex];
                if (column != null && column.ContainsBalanceInfo)
                {
                    bool refreshCols = false; // only if row values change
                    bool refreshColHeaders = false; // only if row values change

                    foreach (Row row in Rows)
                    {
                        if (row != null && row.RowType == RowType.Account)
                        {
                            AccountCollection accVals = column.TrialBalance;
                            Cell cell = row.Cells[columnIndex];

                            // A cell with its own date range gets balances fetched only for the
                            // row's accounts over that range, in place of the column trial
                            // balance.
                            if (SupportsCellDateOverride && cell.HasDateOverride)
                            {
                                AccountCollection accCol = new AccountCollection();
                                foreach (string name in row.AccountNames)
                                {
                                    if (_accounts.Contains(name))
                                    {
                                        accCol.Add(_accounts[name]);
                                    }
                                }
                                var dateRange = GetCellDateRange(Rows.IndexOf(row), columnIndex);
                                Filters f = new Filters(dateRange, _statementBasis, column.ClassNames, column.JobNames);
                                cell.OverrideTrialBalance = GetCellAccountBalances(f, accCol, column);
                                accVals = cell.OverrideTrialBalance;

                            }
                            UpdateCellBalance(columnIndex, row, accVals);
                            refreshCols = true;
                        }

                    }

                    refreshColHeaders = UpdateColumnHeader(column, columnIndex, false);

                    if (refreshCols || refreshColHeaders)
                    {
                        OnColumnChanged(column, columnIndex, false);
                    }
                }
                else if (column.ColumnType == ColumnType.AccountNumber)
                {
                    bool refreshCols = false; // only if row values change

                    foreach (Row row in Rows)
                    {
                        if (row != null && row.RowType == RowType.Account)
                        {
                            if (row.AccountNames != null && row.AccountNames.Count > 0)
                            {
                                AccountCollection accCol = new AccountCollection();
                                foreach (string name in row.AccountNames)
                                {
                                    if (_accounts.Contains(name))
                                    {
                                        accCol.Add(_accounts[name]);
                                    }
                                }

                                if (column.AssignAccountNumber(row, columnIndex, accCol))
                                {
                                    refreshCols = true;
                                }
                            }

                        }
                    }

                    if (refreshCols)
                    {
                        OnColumnChanged(column, columnIndex, false);
                    }
                }
            }

            // Zero-balance visibility and styles are set after every column is updated, since both
            // depend on the final values.
            DisplayZeroBalanceRows();
            UpdateBalanceStyles();
            OnStatementRefreshed();
        }

        /// <summary>
        /// Set the Cell Balance for Current Statement using the Trial Balance
        /// </summary>
        /// <param name="cellIndex">Cell Index number</param>
        /// <param name="row">Table Row</param>
        /// <param name="trialBalance">Trial Balance</param>
        protected virtual void UpdateCellBalance(int cellIndex, Row row, AccountCollection trialBalance)
        {
            if (row != null && trialBalance != null)
            {
                // Round-off only applies to balance sheets; other statements pass an empty account
                // name.
                string roundOffAccountName = (StatementTypes == StatementTypes.BalanceSheet) ? _roundOffAccountName : string.Empty;
                // When there are fewer rounding adjustments than cells, the missing ones count as
                // zero.
                double roundOffValue = (_roundingAdjustments != null && _roundingAdjustments.Count > cellIndex) ? _roundingAdjustments[cellIndex] : 0;
                Column column = Columns[cellIndex];
                if (!string.IsNullOrEmpty(roundOffAccountName))
                {
                    Month startMonth = (StatementBook.ClientInfo != null) ? StatementBook.ClientInfo.FirstMonthFiscalYear : Month.January;
                    var dRange = column.DateInfo.GetDateRange(DateRange, startMonth);
                    Filters f = new Filters(column.DateInfo.GetDateRange(DateRange, startMonth), _statementBasis, column.ClassNames, column.JobNames);
                    
                    // Rounding details are kept per cell index, and a later update replaces the
                    // earlier entry.
                    if (_roundingInfo.ContainsKey(cellIndex))
                    {
                        _roundingInfo[cellIndex] = new RoundOffInfo(f, roundOffAccountName, roundOffValue);
                    }
                    else
                    {
                        _roundingInfo.Add(cellIndex, new RoundOffInfo(f, roundOffAccountName, roundOffValue));
                    }
                }
                else
                {
                    // With no round-off account, a derived type may supply its own round-off
                    // account and value; the base version returns none.
                    RoundOffInfo info = UpdateCellRoundoffBalance(cellIndex, row, column);
                    roundOffAccountName = info.RoundoffAccount;
                    roundOffValue = info.RoundOffValue;
                }

                row.UpdateBalance(trialBalance, cellIndex, _divideBy, _decimalVisible, roundOffAccountName, roundOffValue);
            }
        }

        /// <summary>
        /// Update the Roundoff Balance for the current Cell.
        /// Children implementation allow for calculation of roundoff.
        /// </summary>
        /// <param name="cellIndex">Index of the Cell Containing the RoundOff Value.</param>
        /// <param name="row">Row Containing the Cell For Round Off value.</param>
        /// <param name="column">Colum Containing the Cell for Roundoff Value.</param>
        /// <returns>RoundOff Information. Defaults to empty filters, StringEmpty, and 0.0 (zero).</returns>
        internal virtual RoundOffInfo UpdateCellRoundoffBalance(int cellIndex, Row row, Column column)
        {
            return new RoundOffInfo(new Filters(), string.Empty, 0);
        }

        /// <summary>
        /// Update Current Row Balance and Description using new Account Name Mapping
        /// </summary>
        /// <param name="targetRow">Row to update</param>
        /// <param name="accountName">Account Name that has been modified</param>
        private void UpdateRowBalanceAndDescription(Row targetRow, string accountName)
        {
            if (targetRow.RowType == RowType.Account)
            {
                string currentRowDescription = GetRowDescription(targetRow);
                string accountFullName = string.Empty;
                if (_accounts.Contains(accountName))
                {
                    accountFullName = _accounts[accountName].Name;
                }

                bool accountChanged = false;
                // If user clears description, fill in the original full account name;
                if (string.Equals(accountName, currentRowDescription, StringComparison.CurrentCultureIgnoreCase)
                    || string.Equals(accountFullName, currentRowDescription, StringComparison.CurrentCultureIgnoreCase))
                {
                    int descColumn = Columns.GetDescriptionColumnIndex();
                    if ((descColumn >= 0 && targetRow.Cells.Count > descColumn))
                    {
                        targetRow.Cells[descColumn].Text = string.Empty;
                    }
                    Columns.AssignDefaultDescription(targetRow);
                    Columns.AssignAccountNumber(targetRow, _accounts);

                    accountChanged = true;
                }

                // UpdateRowBalanceFields raises its own change event when it updates cells, so one
                // is raised here only when it did not.
                if (!UpdateRowBalanceFields(targetRow))
                {
                    if (accountChanged)
                    {
                        OnRowChanged(targetRow, Rows.IndexOf(targetRow), false, false);
                    }
                }
            }
        }

        /// <summary>
        /// Set the Cell Balance for Current Statement using the Trial Balance
        /// </summary>
        /// <param name="fsdRow">Table Row</param>
        /// <returns>Whether any cells has been changed.</returns>
        private bool UpdateRowBalanceFields(Row fsdRow)
        {
            bool changed = false;
            if (fsdRow.RowType == RowType.Account)
            {
                for (int i = 0; i < Columns.Count; i++)
                {
                    Column column = Columns[i];
                    if (column != null && column.ContainsBalanceInfo)
                    {
                        string roundOffAccountName = (StatementTypes == StatementTypes.BalanceSheet) ? _roundOffAccountName : string.Empty;
                        double roundOffValue = (_roundingAdjustments != null && _roundingAdjustments.Count > i) ? _roundingAdjustments[i] : 0;

                        // A cell with a formula is updated through the formula overload so the
                        // formula is applied to the trial balance.
                        if (string.IsNullOrEmpty(fsdRow.Cells[i].Formula))
                        {
                            fsdRow.UpdateBalance(column.TrialBalance, i, _divideBy, _decimalVisible, roundOffAccountName, roundOffValue);
                        }
                        else
                        {
                            fsdRow.UpdateBalance(column.TrialBalance, i, fsdRow.Cells[i].Formula, _divideBy, _decimalVisible, roundOffAccountName, roundOffValue);
                        }

                        changed = true;
                    }
                }

                if (changed)
                {
                    OnRowChanged(fsdRow, Rows.IndexOf(fsdRow), false, false);

                    Collection<int> index = Columns.FindBalanceIndexes();

                    DisplayZeroBalanceRow(fsdRow, index);
                }
            }

            return changed;
        }

        /// <summary>
        /// Map Account Name to Row Index
        /// </summary>
        public void MapAccountsToRows()
        {
            // When an account appears in more than one row, the last such row wins.
            _accountToRow.Clear();
            for (int rowIndex = 0; rowIndex < Rows.Count; rowIndex++)
            {
                Collection<string> names = GetRowAccountNames(rowIndex);
                foreach (string name in names)
                {
                    _accountToRow[name] = rowIndex;
                }
            }
        }

        /// <summary>
        /// Change the Basis without triggering any event
        /// </summary>
        /// <param name="newBasis">New Basis</param>
        protected void SetBasisWithoutNotification(Basis newBasis)
        {
            if (_statementBasis != newBasis)
            {
                _statementBasis = newBasis;
                // The flag records the change so the event can be raised later in place of now.
                _basisChanged = true;
            }
        }

        /// <summary>
        /// Check if Current Statement require additional DateRange to support the TrialBalanceWorkSheet 
        /// Feature
        /// </summary>
        /// <returns>Whether the statement requires an additional date range</returns>
        public bool IsDualDateRangeStatement()
        {
            // Only balance sheets use a single date range.
            return (StatementTypes != StatementTypes.BalanceSheet);
        }

        /// <summary>
        /// Description: Gets the date range for each column in the form of a dictionary of column names and
        ///              corresponding DateRanges.
        /// </summary>
        /// <returns> A dictionary containting the column names and corresponding date ranges</returns>
        public Dictionary<string, DateRange> GetColumnDateRanges()
        {
            Dictionary<string, DateRange> datesByColumnNames = new Dictionary<string, DateRange>();
            for (int i = 0; i < Columns.Count; i++)
            {
                Column column = Columns[i];
                if (column != null && column.ContainsBalanceInfo)
                {
                    string cellAddress = GetCellAddress(0, i);
                    // The last character of the row-0 address is dropped, leaving the column
                    // letters; this assumes the row number there is one digit.
                    string columnIndex = cellAddress.Substring(0, cellAddress.Length - 1);
                    Month startMonth = (StatementBook.ClientInfo != null) ? StatementBook.ClientInfo.FirstMonthFiscalYear : Month.January;
                    var dateRange = column.DateInfo.GetDateRange(DateRange, startMonth);
        
                    datesByColumnNames.Add(columnIndex, dateRange);
                }
            }

            return datesByColumnNames;
        }

        /// <summary>
        /// Get the accounts of this row given all the account names.
        /// </summary>
        /// <param name="row">Row to get the accounts for.</param>
        private AccountCollection AccountsFromRow(AccountRow row)
        {
            AccountCollection accountCollection = new AccountCollection();
            foreach (string accountName in row.AccountNames)
            {
                foreach (Account account in _accounts)
                {
                    // An account is taken only when its full name matches, ignoring case, and its
                    // type is one the row accepts.
                    if (string.Equals(accountName, account.FullName, StringComparison.CurrentCultureIgnoreCase)
                        && row.AccountTypes.Contains(account.AccountType))
                    {
                        accountCollection.Add(account);
                    }
                }
            }

            return accountCollection;
        }

        /// <summary>
        /// Update the Account Ranges for this row given all the account names.
        /// </summary>
        /// <param name="row">Row to update AccountRange for.</param>
        private void AccountRangesInRow(AccountRow row)
        {
            AccountRangeCollection accountRangeCollection = new AccountRangeCollection();

            foreach (string accountName in row.AccountNames)
            {
                foreach (Account account in _accounts)
                {
                    if (string.Equals(accountName, account.FullName, StringComparison.CurrentCultureIgnoreCase))
                    {
                        // Each account number becomes a one-number range unless an existing range
                        // already covers it.
                        if (!accountRangeCollection.InRange(account.AccountNumber))
                        {
                            accountRangeCollection.Add(new AccountRange(account.AccountNumber, account.AccountNumber));
                        }
                    }
                }
            }

            row.AccountRanges = accountRangeCollection;
        }

        /// <summary>
        /// Update AccountTypes field for this row given all the account names.
        /// </summary>
        /// <param name="row">Row to update AccountType for.</param>
        private void AccountTypesInRow(AccountRow row)
        {
            AccountTypeCollection accountTypeCollection = new AccountTypeCollection();

            foreach (string accountName in row.AccountNames)
            {
                foreach (Account account in _accounts)
                {
                    // The types are narrowed to those the row accepts that its named accounts
                    // actually use, with no duplicates. If no name matches, the row ends up with
                    // no account types.
                    if (string.Equals(accountName, account.FullName, StringComparison.CurrentCultureIgnoreCase)
                        && row.AccountTypes.Contains(account.AccountType) && !accountTypeCollection.Contains(account.AccountType))
                    {
                        accountTypeCollection.Add(account.AccountType);
                    }
                }
            }

            row.AccountTypes = accountTypeCollection;
        }

        /// <summary>
        /// Create a template row with a row definition based on the given row.
        /// </summary>
        /// <param name="row">The row to base the ne wrow off of</param>
        /// <returns>A new row with only the Definition from the given row</returns>
        public Row CreateTemplateRow(Row row)
        {
            if (row == null)
            {
                return new Row();
            }

            Row newRow;
            switch (row.RowType)
            {
                case RowType.Account:
                    // The source row's ranges and types are refreshed before cloning so the
                    // template takes the current account definition.
                    AccountRangesInRow(row as AccountRow);
                    AccountTypesInRow(row as AccountRow);
                    newRow = new AccountRow();
                    break;
                case RowType.ColumnHeader:
                    newRow = new ColumnHeaderRow();
                    break;
                case RowType.GroupFooter:
                // Group footers and group subtotals share one row class, which keeps the original
                // type.
                case RowType.GroupSubtotal:
                    newRow = new GroupFooterRow(row.RowType);
                    break;
                case RowType.GroupHeader:
                    newRow = new GroupHeaderRow();
                    break;
                case RowType.SectionHeader:
                    newRow = new SectionHeaderRow();
                    break;
                case RowType.Subtotal:
                    newRow = new SubtotalRow();
                    break;
                case RowType.Text:
                    newRow = new TextRow();
                    break;
                case RowType.Total:
                    newRow = new TotalRow();
                    break;
                default:
                    newRow = new Row();
                    break;
            }

            newRow.CloneRowForTemplate(row);
            // The name is copied after cloning so formulas that refer to this row by name still
            // resolve.
            newRow.Name = row.Name;

            return newRow;
        }
    }
}
