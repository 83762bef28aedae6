namespace StatementModel
{
    using System;
    using Fsd.Common;
    using Fsd.Common.QBAccess;
    using StatementModel.RowStrategies;
    using System.Collections.Generic;

    /// <summary>
    /// RetainEarnings Statement
    /// </summary>
    public class RetainedEarningsStatement : Statement
    {
        #region Constants

        /// <summary>
        /// RetainEarningsBeginning constant
        /// </summary>
        public const string RetainedEarningsBeginning = "RetainedEarningsBeginningOfPeriod";

        /// <summary>
        /// RetainEarningsAdjustment constant
        /// </summary>
        public const string RetainedEarningsAdjustment = "RetainedEarningsAdjustments";

        /// <summary>
        /// total constant
        /// </summary>
        private const string NetIncome = "NetIncome";

        #endregion

        #region Public Methods

        /// <summary>
        /// Create a new row for a bucket.
        /// </summary>
        /// <param name="previousAccountTypes">Collection of last row's types.</param>
        /// <param name="previousRow">The last row of the statement if available.</param>
        /// <returns>The new bucket row.</returns>
        protected override Row CreateBucketRow(AccountTypeCollection previousAccountTypes, Row previousRow)
        {
            // The retained-earnings rows are filled later, so no bucket row is made after them.
            if (previousRow != null)
            {
                if (string.Equals(previousRow.Name, RetainedEarningsStatement.RetainedEarningsBeginning, StringComparison.CurrentCultureIgnoreCase) ||
                    string.Equals(previousRow.Name, RetainedEarningsStatement.RetainedEarningsAdjustment, StringComparison.CurrentCultureIgnoreCase))
                {
                    return null; // do nothing!  we'll take care of this row later.
                }
            }
            return base.CreateBucketRow(previousAccountTypes, previousRow);
        }

        /// <summary>
        /// Create a statement instance
        /// </summary>
        /// <returns>Instance of a statement.</returns>
        protected override Statement CreateEmptyStatement()
        {
            return new RetainedEarningsStatement();
        }

        /// <summary>
        /// Returns true if the given period is valid for this statement.
        /// </summary>
        /// <param name="period">Period to check with.</param>
        /// <param name="increment">Increment for the period.</param>
        /// <returns>True if the given period is valid for the statement.</returns>
        public override bool IsValidPeriodForStatement(PeriodType period, int increment)
        {
            // Throw out the Daily, Weekly and Semi-Monthly
            return (period != PeriodType.Daily)
                && (period != PeriodType.Weekly)
                && (period != PeriodType.SemiMonthly)
                && base.IsValidPeriodForStatement(period, increment);
        }

        public override bool IsValidPeriodForRow(PeriodType period, int increment, int rowIndex)
        {
            Row currRow = this.Rows.GetRowAt(rowIndex);

            if (currRow != null && currRow.RowType == RowType.Account && string.Equals(RetainedEarningsStatement.RetainedEarningsBeginning, currRow.Name, StringComparison.CurrentCultureIgnoreCase))
            {
                // The beginning-balance row uses only the base check, so it also accepts the
                // daily, weekly and semi-monthly periods the statement rejects.
                return base.IsValidPeriodForStatement(period, increment);
            }

            return this.IsValidPeriodForStatement(period, increment);
        }

        /// <summary>
        /// Update the statement.
        /// </summary>
        public override void Recalculate()
        {
            this.Recalculate(1, true);
        }

        /// <summary>
        /// Update the statement.
        /// </summary>
        /// <param name="divideBy">Number to divide the balance by.</param>
        /// <param name="showDecimal">True to show decimals false otherwise.</param>
        public override void Recalculate(int divideBy, bool showDecimal)
        {
            // Display settings are stored before balances are fetched, because
            // UpdateAllBalanceFields reads them.
            this.DivideBy = divideBy;
            this.DecimalVisible = showDecimal;

            // Setup a filter to get balances
            Filters filter = new Filters(this.DateRange, this.Basis);

            // Update the columns trial balances
            foreach (Column column in this.Columns)
            {
                if ((column != null) && column.ContainsBalanceInfo)
                {
                    // The filter object is shared across columns. Each column overwrites class,
                    // job and date range, so values never carry over from the previous column.
                    filter.ClassNames = column.ClassNames;
                    filter.JobNames = column.JobNames;

                    filter.DateRange = column.DateInfo.GetDateRange(this.DateRange, this.StatementBook.ClientInfo.FirstMonthFiscalYear);

                    // Column balances come from GetAccountBalances, which here returns
                    // profit-and-loss figures. Cell balances use the trial balance.
                    column.TrialBalance = this.GetAccountBalances(filter, this.Accounts);
                }
            }

            // Update all the balances
            this.UpdateAllBalanceFields();

            // Fire daterange and basis changed events to give the UI a chance to update basis or date range info if it's showing.
            this.OnBasisChanged();
            this.OnDateRangeChanged();
        }

        /// <summary>
        /// Update the cell balance on Retained Earning rows 
        /// </summary>
        /// <param name="cellIndex">Index of the cell to update.</param>
        /// <param name="row">Row that this cell belong to.</param>
        /// <param name="trialBalance">Account collection with balances</param>
        protected override void UpdateCellBalance(int cellIndex, Row row, AccountCollection trialBalance)
        {
            if ((row == null) || (trialBalance == null))
            {
                return;
            }

            if (string.Equals(row.Name, RetainedEarningsStatement.RetainedEarningsAdjustment, StringComparison.CurrentCultureIgnoreCase))
            {
                // Adjustment Row
                // "{Adjustment Row}" = {asOf AccountBalance}(this.Name) - {asOf AccountBalance}(NetIncome)
                // This formula gets Balance1 as of Balance2
                RowReferenceInfo[] referenceInfo = row.GetSyncInfo();
                // If the adjustment row has no sync info, nothing is updated for this cell.
                if (referenceInfo != null && referenceInfo.Length > 0)
                {
                    Row beginningRow = this.Rows[referenceInfo[0].RowName];
                    Row totalRow = this.Rows[RetainedEarningsStatement.NetIncome];

                    if (beginningRow != null && totalRow != null)
                    {
                        string rowToSubtractName = this.GetCellName(beginningRow, this.Rows.IndexOf(beginningRow), cellIndex);
                        string rowBeingSubtractedName = this.GetCellName(totalRow, this.Rows.IndexOf(totalRow), cellIndex);

                        // The "{0:0.00}" placeholder is left in the string for UpdateBalance to
                        // format. The two cell names are subtracted from it and the result is
                        // rounded to 2 places.
                        string cellFormula = "=ROUND(({0:0.00} - " + rowToSubtractName + " - " + rowBeingSubtractedName + "),2)";

                        // Used by the tester
                        if (row.Cells.Count > cellIndex)
                        {
                            row.Cells[cellIndex].Formula = cellFormula;
                        }

                        row.UpdateBalance(trialBalance, cellIndex, cellFormula, this.DivideBy, this.DecimalVisible, string.Empty, 0);
                    }
                    else
                    {
                        base.UpdateCellBalance(cellIndex, row, trialBalance); // Handle this anyway.
                    }
                }
            }
            else
            {
                base.UpdateCellBalance(cellIndex, row, trialBalance);
            }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Get account balance for this filter using the trial balance url.
        /// </summary>
        /// <param name="filter">Filter to apply.</param>
        /// <param name="accounts">Accounts to get.</param>
        /// <returns>Account balances collection.</returns>
        protected override AccountCollection GetAccountBalances(Filters filter, AccountCollection accounts)
        {
            return QBDataAccess.GetProfitAndLoss(filter, accounts);
        }

        /// <summary>
        /// Get balances for given filter from Account service.
        /// </summary>
        /// <param name="filters">Filter to get balances for</param>
        /// <param name="accounts">List of accounts to get used for the given statement</param>
        /// <param name="column">The column owning the cell</param>
        /// <returns>Specific balances for the given filter</returns>
        protected override AccountCollection GetCellAccountBalances(Filters filters, AccountCollection accounts, Column column)
        {
            return QBDataAccess.GetTrialBalance(filters, accounts);
        }

        /// <summary>
        /// Construct the compatible accounts map.
        /// </summary>
        protected override void ConstructCompatibleAccountsMap()
        {
            if (this.CompatibleAccountsMap == null)
            {
                // The map is built only once; later calls keep the first map.
                this.CompatibleAccountsMap = new Dictionary<AccountType, byte>();
                this.CompatibleAccountsMap.Add(AccountType.Income, 0);
                this.CompatibleAccountsMap.Add(AccountType.AccountsReceivable, 0);
                this.CompatibleAccountsMap.Add(AccountType.Bank, 0);
                this.CompatibleAccountsMap.Add(AccountType.FixedAsset, 1);
                this.CompatibleAccountsMap.Add(AccountType.CostOfGoodsSold, 0);
                this.CompatibleAccountsMap.Add(AccountType.RetainedEarnings, 0);
                this.CompatibleAccountsMap.Add(AccountType.OtherAsset, 1);
                this.CompatibleAccountsMap.Add(AccountType.AccountsPayable, 2);
                this.CompatibleAccountsMap.Add(AccountType.CreditCard, 0);
                this.CompatibleAccountsMap.Add(AccountType.LongTermLiability, 0);
                this.CompatibleAccountsMap.Add(AccountType.OtherCurrentLiability, 0);
                this.CompatibleAccountsMap.Add(AccountType.OverheadExpense, 0);
                this.CompatibleAccountsMap.Add(AccountType.OtherExpense, 1);
                this.CompatibleAccountsMap.Add(AccountType.Equity, 2);
                this.CompatibleAccountsMap.Add(AccountType.OtherIncome, 0);
                this.CompatibleAccountsMap.Add(AccountType.Undefined, 0);
            }
        }

        /// <summary>
        /// Set the default operands for the column.
        /// </summary>
        /// <param name="column">Column to set the default row to.</param>
        protected override void SetDefaultOperandRow(Column column)
        {
            // Change the default column operand to be Total Revenue
            if (column != null && string.IsNullOrEmpty(column.Operand2Name) && this.Rows[TotalRevenue] != null)
            {
                column.SetRow(TotalRevenue);
            }
        }

        /// <summary>
        /// Set the default cell-date-override (if any) for the given row and column
        /// </summary>
        /// <param name="row">Row to check the override for</param>
        /// <param name="column">Column to check the override for</param>
        /// <param name="columnIndex">Index of the cell in the row</param>
        protected override void SetDefaultCellDateOverride(Row row, Column column, int columnIndex)
        {
            if (row == null || column == null || columnIndex < 0 || columnIndex >= row.Cells.Count)
            {
                return;
            }
            
            if (row.SupportsCellOverride && column.SupportsCellOverride)
            {
                // This match is case-sensitive, unlike the adjustment check below.
                if (string.Equals(row.Name, RetainedEarningsBeginning, StringComparison.CurrentCulture))
                {
                    // Create the beginning of period info
                    DateInfo startOfPeriodDateInfo = new DateInfo(PeriodType.BeginningOfPeriod, 0);
                    row.Cells[columnIndex].DateOverride = startOfPeriodDateInfo;
                }
                else if (string.Equals(RetainedEarningsAdjustment, row.Name, StringComparison.CurrentCultureIgnoreCase))
                {
                    // Create a Beginning Balance
                    DateInfo endOfPeriodDateInfo = new DateInfo(PeriodType.BeginningBalance, 0);
                    row.Cells[columnIndex].DateOverride = endOfPeriodDateInfo;
                }
            }
        }

        /// <summary>
        /// Insert a row into the statement
        /// </summary>
        /// <param name="row">Row to insert.</param>
        /// <param name="rowIndex">Index of the row to insert at.</param>
        /// <param name="rowLabel">Label to set the row to.</param>
        public override void InsertRow(Row row, int rowIndex, string rowLabel)
        {
            base.InsertRow(row, rowIndex, rowLabel);
            // Inserting either retained-earnings Account row links it to its partner row when that
            // row already exists. The row inserted second makes the link.
            if (row.RowType == RowType.Account)
            {
                string rowName = string.Empty;
                if (string.Equals(RetainedEarningsBeginning, row.Name, StringComparison.CurrentCultureIgnoreCase))
                {
                    rowName = RetainedEarningsAdjustment;
                }
                else if (string.Equals(RetainedEarningsAdjustment, row.Name, StringComparison.CurrentCultureIgnoreCase))
                {
                    rowName = RetainedEarningsBeginning;
                }

                if(!string.IsNullOrEmpty(rowName))
                {
                    Row nameRow = this.Rows[rowName];
                    if (nameRow != null)
                    {
                        row.AddRow(nameRow);
                    }
                }
            }
        }

        /// <summary>
        /// Create a template instance of the RetainedEarnings type.
        /// </summary>
        /// <returns>Template instance.</returns>
        protected override Template CreateTemplate()
        {
            return new RetainedEarningsTemplate();
        }

        /// <summary>
        /// Determines if the given row should be saved.
        /// </summary>
        /// <param name="row">Row to check.</param>
        /// <returns>True if the row is to be saved false otherwise.</returns>
        protected override bool MustSaveTemplateRow(Row row)
        {
            // save only if the RetainEarningBeginning or RetainedEarningsAdjustment
            return (String.Equals(row.Name, RetainedEarningsBeginning, StringComparison.CurrentCultureIgnoreCase) ||
                (String.Equals(row.Name, RetainedEarningsAdjustment, StringComparison.CurrentCultureIgnoreCase)));
        }

        #endregion

    }

}
