/*
 * Builds a budget-versus-actual profit and loss statement. Recalculate clears the trial balances
 * of balance-bearing columns, pairs each budget/actual reference column with its operand when the
 * two share date info and class names, and fetches both sets of figures through one
 * QBDataAccess.GetBudgetData call per group. The basis the report used is passed by reference
 * through those calls and compared with the basis last set by the user; a differing basis produces
 * a warning message. The basis, balance fields and change events are then updated in that order.
 * Loading older files runs column and version upgrades in sequence and rejects any version that is
 * still not current.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;
using Fsd.Common;
using Fsd.Common.QBAccess;
using StatementModel.ColumnStrategies;
using StatementModel.Events;

namespace StatementModel
{
    public class BudgetToActualStatement : Statement
    {
        #region Members

        /// <summary>
        /// Basis last assigned through the Basis setter. Recalculate later overwrites base.Basis
        /// with the basis the data actually used, so this field is the only record of what was
        /// requested.
        /// </summary>
        Basis _basisSet;
        /// <summary>
        /// Reset to empty at the start of every Recalculate and filled only when the used basis
        /// differs from _basisSet; CreateCopy carries it over to the copy.
        /// </summary>
        string _differentBasisUsedMessage;

        #endregion

        #region Properties

        [XmlIgnore]
        public override string BasisMessage
        {
            get { return Properties.Resources.WarnBudgetActualBasis; }
        }

        [XmlIgnore]
        public override string DifferentBasisUsedMessage
        {
            get { return _differentBasisUsedMessage; }
        }


        public override Basis Basis
        {
            get
            {
                return base.Basis;
            }
            set
            {
                // Stored separately because Recalculate replaces base.Basis through
                // SetBasisWithoutNotification, which would otherwise lose the requested value.
                _basisSet = value;
                base.Basis = value;
            }
        }
        #endregion

        #region Methods


        public override Statement CreateCopy()
        {
            // The two private fields are copied only when the copy really is a
            // BudgetToActualStatement; otherwise the base copy is returned unchanged.
            Statement newStatement = base.CreateCopy();
            BudgetToActualStatement statement = newStatement as BudgetToActualStatement;
            if (statement != null)
            {
                statement._basisSet = _basisSet;
                statement._differentBasisUsedMessage = _differentBasisUsedMessage;
            }
            return newStatement;
        }

        protected override Statement CreateEmptyStatement()
        {
            return new BudgetToActualStatement();
        }

        public override void Recalculate()
        {
            // Defaults to dividing amounts by 1, which leaves them unscaled, with decimals shown.
            Recalculate(1, true);
        }

        public override void Recalculate(int divideBy, bool showDecimal)
        {
            DivideBy = divideBy;
            DecimalVisible = showDecimal;

            DateRange dateRange = DateRange;
            // Starts as Cash and is passed by ref to every GetBudgetData call, so it holds
            // whatever those calls leave in it. It stays Cash when no column holds balance info.
            Basis basisUsed = Basis.Cash;

            _differentBasisUsedMessage = string.Empty;

            // Everything is cleared first so that, further down, TrialBalance.Count == 0 means the
            // operand has not yet been filled during this pass.
            foreach (Column column in Columns)
            {
                if (column.ContainsBalanceInfo)
                    column.TrialBalance.Clear();
            }

            // Tracks fetched column names so that an operand already filled together with its
            // partner is not fetched a second time when the loop reaches it.
            Collection<string> columnsAlreadyProcessed = new Collection<string>();
            foreach (Column column in Columns)
            {
                if (column.ContainsBalanceInfo && !columnsAlreadyProcessed.Contains(column.Name))
                {
                    ColumnCollection affectedColumns = new ColumnCollection();
                    affectedColumns.Add(column);
                    columnsAlreadyProcessed.Add(column.Name);
                    if (column.ColumnReferenceStrategy != null &&
                        column.ColumnReferenceStrategy is BudgetActualReferenceStrategy)
                    {
                        // Only budget/actual reference columns are paired, and the first operand
                        // reference names the partner column; an unknown name leaves operand null.
                        ColumnReferenceInfo[] infos = column.ColumnReferenceStrategy.GetOperandReferenceInfo();
                        Column operand = null;
                        if (infos.Length > 0)
                        {
                            string operandColumnName = infos[0].ColumnName;
                            operand = Columns[operandColumnName];
                        }
                        // Pairing needs matching date info and class names because one
                        // GetBudgetData call applies the first column's date range and class
                        // filter to the whole group. For example, an Actual column and the Budget
                        // column it references, both set to the same period and classes, are
                        // filled by a single call. If the Budget column has different date info,
                        // it gets its own call later.
                        if (operand != null && operand.ContainsBalanceInfo && operand.TrialBalance.Count == 0
                            && column.DateInfo == operand.DateInfo && column.ClassNames.Equals(operand.ClassNames))
                        {
                            affectedColumns.Add(operand);
                            columnsAlreadyProcessed.Add(operand.Name);
                        }
                    }

                    // One report call per group, with basisUsed threaded through so the final
                    // value reflects the calls made.
                    GetDataForColumns(affectedColumns, dateRange, Accounts, ref basisUsed);
                }
            }

            // Example: the user set Accrual but the data came back as Cash, so the warning is
            // formatted with "Cash".
            if (basisUsed != _basisSet)
            {
                _differentBasisUsedMessage = string.Format(StatementModel.Properties.Resources.WarnDifferentBasisUsedFormat,
                    basisUsed.ToString());
            }

            // The used basis is stored without notification. Balance fields are then refreshed
            // before the basis and date-range events are raised, so listeners see the updated
            // values.
            SetBasisWithoutNotification(basisUsed);

            UpdateAllBalanceFields();

            OnBasisChanged();
            OnDateRangeChanged();
        }

        protected override void ConstructCompatibleAccountsMap()
        {
            // The map is built only once, while it is still null. Each account type is added
            // exactly once, and Add would throw if a key were repeated.
            if (CompatibleAccountsMap == null)
            {
                CompatibleAccountsMap = new Dictionary<AccountType, byte>();
                CompatibleAccountsMap.Add(AccountType.FixedAsset, 0);
                CompatibleAccountsMap.Add(AccountType.OtherAsset, 0);
                CompatibleAccountsMap.Add(AccountType.Bank, 0);
                CompatibleAccountsMap.Add(AccountType.CreditCard, 2);
                CompatibleAccountsMap.Add(AccountType.LongTermLiability, 0);
                CompatibleAccountsMap.Add(AccountType.OtherLiability, 0);
                CompatibleAccountsMap.Add(AccountType.Equity, 1);
                CompatibleAccountsMap.Add(AccountType.NonPosting, 2);
                CompatibleAccountsMap.Add(AccountType.OtherCurrentLiability, 0);
                CompatibleAccountsMap.Add(AccountType.Expense, 0);
                CompatibleAccountsMap.Add(AccountType.CostOfGoodsSold, 0);
                CompatibleAccountsMap.Add(AccountType.OtherExpense, 0);
                CompatibleAccountsMap.Add(AccountType.Income, 1);
                CompatibleAccountsMap.Add(AccountType.OtherIncome, 2);
                CompatibleAccountsMap.Add(AccountType.OtherCurrentAsset, 0);
                CompatibleAccountsMap.Add(AccountType.None, 0);                
            }
        }

        protected override void SetDefaultReverseSign(Row accountRow, Account account)
        {
            // Only rows with no account names are forced to a non-reversed sign; rows that carry
            // account names keep their current setting.
            if (accountRow != null && accountRow.AccountNames.Count == 0)
            {
                accountRow.ReverseSign = false;
            }
        }

        private void GetDataForColumns(ColumnCollection affectedColumns, DateRange baseDateRange, AccountCollection accounts, 
            ref Basis reportBasis)
        {
            Filters filters = new Filters(DateRange, Basis.Cash);
            // The class filter and date range come from the first column only, which is why
            // Recalculate groups only columns that agree on both.
            filters.ClassNames = affectedColumns[0].ClassNames;

            // The fiscal year start falls back to January when no client info is loaded; the
            // column's date info resolves its range against the statement range using it.
            Month firstMonthFiscalYear = StatementBook.ClientInfo != null ? 
                StatementBook.ClientInfo.FirstMonthFiscalYear : Month.January;

            filters.DateRange = affectedColumns[0].DateInfo.GetDateRange(DateRange, firstMonthFiscalYear);

            // One ProfitAndLossVsBudget call returns both sets of figures: index 0 is assigned to
            // Actual columns and index 1 to Budget columns.
            AccountCollection[] resultingAccounts = QBDataAccess.GetBudgetData(BudgetSummaryReportType.ProfitAndLossVsBudget, filters,
                BudgetCriterion, SummarizeBudgetColumnsBy.Total, SummarizeBudgetRowsBy.TotalOnly, accounts, ref reportBasis);

            // push the balances into the columns
            foreach (Column column in affectedColumns)
            {
                // Columns of any other type in the group receive no trial balance here.
                if (column.ColumnType == ColumnType.Actual)
                {
                    column.TrialBalance = resultingAccounts[0];
                }
                else if (column.ColumnType == ColumnType.Budget)
                {
                    column.TrialBalance = resultingAccounts[1];
                }
            }
        }

        /// <summary>
        /// Answers per-cell lookups with filters supplied by the caller, and discards the basis the
        /// call reports. Columns without balance info, or of a type other than Actual or Budget,
        /// get an empty collection.
        /// </summary>
        protected override AccountCollection GetCellAccountBalances(Filters filters, AccountCollection accounts, Column column)
        {
            if (column.ContainsBalanceInfo)
            {
                Basis basis = Basis.Cash;

                // for obvious performance reasons, do not call the GetAccountBalanceData twice, but use one call to get both!!
                AccountCollection[] resultingAccounts = QBDataAccess.GetBudgetData(BudgetSummaryReportType.ProfitAndLossVsBudget, filters,
                    BudgetCriterion, SummarizeBudgetColumnsBy.Total, SummarizeBudgetRowsBy.TotalOnly, accounts, ref basis);

                if (column.ColumnType == ColumnType.Actual)
                {
                    return resultingAccounts[0];
                }
                else if (column.ColumnType == ColumnType.Budget)
                {
                    return resultingAccounts[1];
                }
            }

            return new AccountCollection();
        }

        protected override void SetDefaultOperandRow(Column column)
        {
            // Gives a column with no second operand the TotalRevenue row as its operand row, but
            // only if the statement has such a row.
            if (column != null && string.IsNullOrEmpty(column.Operand2Name) && Rows[TotalRevenue] != null)
            {
                column.SetRow(TotalRevenue);
            }
        }

        protected override void AddTypeSpecificInsertableColumns()
        {
            InsertableColumnTypes.Add(ColumnType.Actual);
            InsertableColumnTypes.Add(ColumnType.Budget);
            InsertableColumnTypes.Add(ColumnType.BudgetPercentage);
        }

        protected override Template CreateTemplate()
        {
            return new BudgetToActualTemplate();
        }

        #region Custom Deserialization

        public override void AdjustLoadedVersion()
        {
            // Files already at "ISW 3.0" need no upgrade and return before anything is logged.
            if (string.Equals(this.Version, "ISW 3.0"))
            {
                return;
            }

            FsdLogger.LogMessage(string.Format(CultureInfo.CurrentCulture,
                "Older Statement version read, Version = {0}.", Version));

            // Files matching either initial version prefix have their columns typed and named
            // before the version 1 adjustment runs.
            if (Version.StartsWith(InitialIswStatementVersionsPrefix,
                StringComparison.CurrentCultureIgnoreCase) ||
                Version.StartsWith(AlternateInitialVersionPrefix,
                StringComparison.CurrentCultureIgnoreCase))
            {
                AdjustColumnInfo();
                this.AdjustVersion1Statement();
            }

            // By sequence, this executes after AdjustVersion1Statement.
            if (string.Equals(this.Version, IswStatementVersion2))
            {
                this.AdjustVersion2Statement();
            }

            // Whatever upgrades ran must leave the version at "ISW 3.0"; any other value is logged
            // and thrown as an FsdException.
            if (!string.Equals(Version, "ISW 3.0"))
            {
                FsdException ex = new FsdException(string.Format(CultureInfo.CurrentCulture,
                    "Statement file version {0} not supported!", Version));

                FsdLogger.LogException(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Reclassifies Amount columns. A named column becomes Actual when its name starts with the
        /// Actual resource name, and Budget otherwise. Unnamed columns alternate, starting with
        /// Actual, so three unnamed Amount columns become Actual, Budget, Actual.
        /// </summary>
        protected void AdjustColumnInfo()
        {
            ColumnType previousColumnType = ColumnType.Budget;
            for (int index = 0; index < Columns.Count; index++)
            {
                Column column = (Column)Columns.GetColumnAt(index);
                if (column != null)
                {
                    if (column.ColumnType == ColumnType.Amount)
                    {
                        if (!string.IsNullOrEmpty(column.Name))
                        {
                            column.ColumnType = column.Name.StartsWith(StatementModel.Properties.Resources.ActualColumnName) ? ColumnType.Actual : ColumnType.Budget;
                        }
                        else
                        {
                            column.ColumnType = previousColumnType == ColumnType.Budget ? ColumnType.Actual : ColumnType.Budget;
                        }

                        previousColumnType = column.ColumnType;
                    }

                    if (string.IsNullOrEmpty(column.Name))
                    {
                        // An unnamed column is named from its type and index, for example Actual0
                        // or Budget1.
                        column.Name = string.Format(column.ColumnType.ToString() + index.ToString());
                    }

                    // Runs only after the column's type and name have been settled.
                    column.UpgradeColumnInfo();
                }
            }
        }


        #endregion

        #region Events & Delegate implementations ...

        /// <summary>
        /// Hooks class-filter changes for Actual and Budget columns already present; the two insert
        /// methods below do the same for columns added later.
        /// </summary>
        public override void ConnectInternalEvents()
        {
            for (int columnIndex = 0; columnIndex < this.Columns.Count; columnIndex++)
            {
                Column column = this.Columns[columnIndex];
                if (column.ColumnType == ColumnType.Actual || column.ColumnType == ColumnType.Budget)
                {
                    column.ClassFilterChanged += new EventHandler<ClassFilterEventArgs>(this.ColumnClassFilterChanged);
                }
            }
        }

        internal override Column InsertColumnWithoutNotification(ColumnType columnType, int columnIndex)
        {
            // Tests the type the base insertion actually produced before hooking the handler.
            Column column = base.InsertColumnWithoutNotification(columnType, columnIndex);
            if (column.ColumnType == ColumnType.Actual || column.ColumnType == ColumnType.Budget)
            {
                column.ClassFilterChanged += new EventHandler<ClassFilterEventArgs>(this.ColumnClassFilterChanged);
            }
            return column;
        }

        public override void InsertColumn(Column column, int columnIndex, bool dispatchUpdates)
        {
            base.InsertColumn(column, columnIndex, dispatchUpdates);
            if (column.ColumnType == ColumnType.Actual || column.ColumnType == ColumnType.Budget)
            {
                column.ClassFilterChanged += new EventHandler<ClassFilterEventArgs>(this.ColumnClassFilterChanged);
            }
        }

        /// <summary>
        /// A non-empty class filter on any hooked column switches the whole statement to
        /// DisplayByClass. A null or empty filter leaves the criterion as it is.
        /// </summary>
        private void ColumnClassFilterChanged(object sender, ClassFilterEventArgs e)
        {
            if (e.ClassFilter != null && e.ClassFilter.Count > 0)
            {
                // Column specifc classes selected, so we need to reset the BudgetCriterion if we aren't displaying by class
                if (this.BudgetCriterion != BudgetCriterion.DisplayByClass)
                {
                    this.BudgetCriterion = BudgetCriterion.DisplayByClass;
                }
            }
        }
        #endregion

        #endregion

    }
}
