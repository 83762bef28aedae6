/*
 * Computes a cash-flow statement by turning cumulative trial balances into changes over each
 * column's period. Recalculate resolves each balance column's date range and calls
 * GetAccountBalances. That method takes balances from a fixed 1970 start to the range end and
 * subtracts the balances up to the day before the range starts. Unless every requested account is
 * an accrual type, it then adds the non-accrual balances of each fiscal year closed since then and
 * takes their total out of retained earnings. Both helpers overwrite the passed filter's date
 * range. AssignMissingRowCriteria walks the rows in order, letting section heading text decide the
 * cash classification given to the account rows beneath it.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Fsd.Common.QBAccess;
using Fsd.Common;

namespace StatementModel
{
    public class CashFlowStatement : Statement
    {
        /// <summary>
        /// Row names used by SetDefaultOperandRow and SetDefaultCellDateOverride; both lookups
        /// compare case-sensitively, so a row whose name differs in case is not found.
        /// </summary>
        private const string TotalCash = "TotalCashAtEndOfPeriod";
        private const string CashAtBeginning = "CashAtBeginningAccounts";

        /// <summary>
        /// Built on first use by IsAccrualAccount and shared by all instances; false marks the
        /// types whose balances AdjustBalancesForFiscalYearReset rolls forward.
        /// </summary>
        private static Dictionary<AccountType, bool> _accrualAccountsMap;

        protected override Statement CreateEmptyStatement()
        {
            return new CashFlowStatement();
        }

        /// <summary>
        /// Rejects the BeginningOfPeriod, EndOfPeriod and Today periods for the whole statement,
        /// then defers to the base checks.
        /// </summary>
        public override bool IsValidPeriodForStatement(PeriodType period, int increment)
        {
            return period != PeriodType.BeginningOfPeriod && period != PeriodType.EndOfPeriod &&
                period != PeriodType.Today && base.IsValidPeriodForStatement(period, increment);
        }

        /// <summary>
        /// Calls the base statement check directly, bypassing this class's exclusions, so a row can
        /// still use BeginningOfPeriod, which SetDefaultCellDateOverride assigns to the
        /// cash-at-beginning row.
        /// </summary>
        public override bool IsValidPeriodForRow(PeriodType period, int increment, int rowIndex)
        {
            return base.IsValidPeriodForStatement(period, increment);
        }

        public override void Recalculate()
        {
            Recalculate(1, true);
        }

        /// <summary>
        /// A single Filters object is reused for every column: class names, job names and date
        /// range are overwritten per column, and GetAccountBalances changes its date range again,
        /// so all three must be set before each call. The divisor and decimal flag are stored
        /// first, and the field update and change events run only after every column has new
        /// balances.
        /// </summary>
        public override void Recalculate(int divideBy, bool showDecimal)
        {
            DivideBy = divideBy;
            DecimalVisible = showDecimal;
            Filters filters = new Filters(DateRange, Basis);

            // Update the balances for each column that contains balance info with the
            //  currently selected basis and data range
            foreach (Column column in Columns)
            {
                if (column != null && column.ContainsBalanceInfo)
                {
                    filters.ClassNames = column.ClassNames;
                    filters.JobNames = column.JobNames;
                    // The column's DateInfo is resolved against the statement range and the first
                    // month of the fiscal year, giving that column its own concrete dates.
                    filters.DateRange = column.DateInfo.GetDateRange(DateRange,
                                        StatementBook.ClientInfo.FirstMonthFiscalYear);
                    column.TrialBalance = GetAccountBalances(filters, Accounts);
                }
            }
            UpdateAllBalanceFields();

            OnBasisChanged();
            OnDateRangeChanged();
        }

        internal override RoundOffInfo UpdateCellRoundoffBalance(
            int cellIndex, Row row, Column column)
        {
            // Default result of empty filters, an empty account name and zero, returned whenever
            // the cell has no override balance.
            RoundOffInfo roundOffInfo = new RoundOffInfo(new Filters(), string.Empty, 0);
            Cell cell = row.Cells[cellIndex];
            if (cell.OverrideTrialBalance != null)
            {
                // Override is set, get the dates
                DateRange cellDateRange = GetCellDateRange(Rows.IndexOf(row), cellIndex);
                // Combines the cell's own date range with the statement basis and the column's
                // class and job filters, then looks up the round-off entry in the statement book.
                Filters filters = new Filters(cellDateRange, Basis, column.ClassNames,
                                                column.JobNames);
                roundOffInfo = StatementBook.FindRoundoffInfo(filters);
            }

            return roundOffInfo;
        }

        /// <summary>
        /// Turns cumulative balances into the change over the period. With a FromDate of 1 Aug, the
        /// earlier range ends at the end of 31 Jul. An account ending at 500 that stood at 300 then
        /// ends at 200. An account found only in the earlier data is added as a copy with its
        /// balance negated, so 300 becomes -300. columnData is changed in place and also returned.
        /// </summary>
        private AccountCollection SubtractBeginningBalances(AccountCollection columnData,
                        DateRange columnDateRange, Filters columnFilters,
                        AccountCollection accountList)
        {
            // Get the cash balance on the day before the columnDateRange.FromDate
            DateTime beginningOfperiodPlusOne = columnDateRange.FromDate;
            DateTime cashAtTheBeginningOfperiod =
                            DateFunctions.EndOfDay(beginningOfperiodPlusOne.AddDays(-1));

            // Construct the date range ( [first date] - [cashAtTheBeginningOfperiod] )
            DateRange dateRangeOfPreviousPeriod = new DateRange(new DateTime(1970, 1, 1),
                                                 cashAtTheBeginningOfperiod);

            // Assign the new date range to the filter
            columnFilters.DateRange = dateRangeOfPreviousPeriod;

            // Execute GetBalances using the passed in filters
            AccountCollection columnDataPrevPeriod =
                        QBDataAccess.GetTrialBalance(columnFilters, accountList);

            // Now look through columnData for matching Account objects, subtract the balance
            // of the beginning account from the ending account
            foreach (Account accountBeginningOfPeriod in columnDataPrevPeriod)
            {
                if (columnData.Contains(accountBeginningOfPeriod.FullName))
                {
                    columnData[accountBeginningOfPeriod.FullName].Balance -=
                        accountBeginningOfPeriod.Balance;
                }
                else
                {
                    Account account = new Account(accountBeginningOfPeriod);
                    account.Balance = -account.Balance;
                    columnData.Add(account);
                }
            }

            return columnData;
        }

        /// <summary>
        /// The loop starts at the fiscal year holding the day before FromDate and stops before the
        /// fiscal year of ToDate, so a range inside one fiscal year adds nothing. For each closed
        /// year, cumulative balances up to that year's end are fetched. Accounts whose type the map
        /// marks false are added to the column's balances and summed into netIncome. Like
        /// SubtractBeginningBalances, this leaves columnFilters.DateRange set to the last range it
        /// used.
        /// </summary>
        private AccountCollection AdjustBalancesForFiscalYearReset(AccountCollection columnData,
                   DateRange columnDateRange, Filters columnFilters,
                   AccountCollection accountList)
        {
            // Get the fiscal year of the day before the columnDateRange.FromDate
            DateTime beginningOfperiodPlusOne = columnDateRange.FromDate;
            DateTime cashAtTheBeginningOfperiod =
                        DateFunctions.EndOfDay(beginningOfperiodPlusOne.AddDays(-1));

            DateFunctions dateFunctions = new DateFunctions(
                StatementBook.ClientInfo.FirstMonthFiscalYear, columnDateRange.ToDate);
            // Both years come from the same DateFunctions instance, built with the first month of
            // the fiscal year, so they compare consistently as loop bounds.
            int fiscalYear = dateFunctions.GetFiscalYear(cashAtTheBeginningOfperiod.Year,
                (Month)cashAtTheBeginningOfperiod.Month);
            int ellapsedFiscalYears = dateFunctions.GetFiscalYear(columnDateRange.ToDate.Year,
                (Month)columnDateRange.ToDate.Month);

            double netIncome = 0;
            for (; fiscalYear < ellapsedFiscalYears; ++fiscalYear)
            {
                // Construct the date range ( [first date] - [endOfFiscalYear] )
                DateRange dateRangeOfPreviousFiscalYear =
                    new DateRange(new DateTime(1970, 1, 1),
                    dateFunctions.GetEndOfFiscalYear(fiscalYear));

                // Assign the new date range to the filter
                columnFilters.DateRange = dateRangeOfPreviousFiscalYear;

                // Execute GetBalances using the passed in filters
                AccountCollection prevFiscalYearData =
                    QBDataAccess.GetTrialBalance(columnFilters, accountList);

                foreach (Account account in prevFiscalYearData)
                {
                    if (!IsAccrualAccount(account))
                    {
                        netIncome += account.Balance;
                        if (columnData.Contains(account.FullName))
                        {
                            columnData[account.FullName].Balance += account.Balance;
                        }
                        else
                        {
                            Account newAccount = new Account(account);
                            newAccount.Balance = newAccount.Balance;
                            columnData.Add(newAccount);
                        }
                    }
                }
            }

            // Worked case: non-accrual accounts holding 400 and -100 in one closed year add 300 to
            // netIncome, so retained earnings drops by 300. With no closed years it drops by zero.
            // Nothing changes if the account is unnamed or absent from the column data.
            if (!string.IsNullOrEmpty(RetainedEarningsAcctName)
                && columnData.Contains(RetainedEarningsAcctName))
            {
                columnData[RetainedEarningsAcctName].Balance -= netIncome;
            }

            return columnData;
        }

        /// <summary>
        /// Every account whose classification is other than None or BeginningOfPeriod must share
        /// one classification; those two never conflict. Operating, None, Operating passes;
        /// Operating then Investing fails at the second. An empty collection passes.
        /// </summary>
        public override bool AreAccountsCompatible(AccountCollection accounts)
        {
            CashClassification cashClassification = CashClassification.None;

            foreach (Account account in accounts)
            {
                if (account.CashClassification != CashClassification.None &&
                    account.CashClassification != CashClassification.BeginningOfPeriod)
                {
                    if (cashClassification == CashClassification.None)
                    {
                        cashClassification = account.CashClassification;
                    }
                    else if (account.CashClassification != cashClassification)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Empty override, so this class sets no reverse sign on a new account row.
        /// </summary>
        protected override void SetDefaultReverseSign(Row accountRow, Account account)
        {
        }

        /// <summary>
        /// Only ensures the map exists; unlike the income statement, no account types are added to
        /// it.
        /// </summary>
        protected override void ConstructCompatibleAccountsMap()
        {
            if (CompatibleAccountsMap == null)
            {
                // Create new dictionary as long as it does not exist
                CompatibleAccountsMap = new Dictionary<AccountType, byte>();
            }
        }

        /// <summary>
        /// Builds the map on the first call. Lookup uses the indexer, so an account type that is
        /// not listed throws KeyNotFoundException. The types mapped to false are Bank, Expense,
        /// FixedAsset, NonPostingOtherAsset and NonPostingOtherCurrentAsset.
        /// </summary>
        private static bool IsAccrualAccount(Account account)
        {
            if (_accrualAccountsMap == null)
            {
                _accrualAccountsMap = new Dictionary<AccountType, bool>();
                _accrualAccountsMap.Add(AccountType.AccountsPayable, true);
                _accrualAccountsMap.Add(AccountType.AccountsReceivable, true);
                _accrualAccountsMap.Add(AccountType.Asset, true);
                _accrualAccountsMap.Add(AccountType.Bank, false);
                _accrualAccountsMap.Add(AccountType.CreditCard, true);
                _accrualAccountsMap.Add(AccountType.Cost, true);
                _accrualAccountsMap.Add(AccountType.Equity, true);
                _accrualAccountsMap.Add(AccountType.Expense, false);
                _accrualAccountsMap.Add(AccountType.FixedAsset, false);
                _accrualAccountsMap.Add(AccountType.Income, true);
                _accrualAccountsMap.Add(AccountType.Liability, true);
                _accrualAccountsMap.Add(AccountType.LongTermLiability, true);
                _accrualAccountsMap.Add(AccountType.NonPosting, true);
                _accrualAccountsMap.Add(AccountType.NonPostingOtherAsset, false);
                _accrualAccountsMap.Add(AccountType.NonPostingOtherCurrentAsset, false);
                _accrualAccountsMap.Add(AccountType.OtherAsset, true);
                _accrualAccountsMap.Add(AccountType.Other, true);
            }
            return (_accrualAccountsMap[account.AccountType]);
        }

        /// <summary>
        /// Returns true for an empty collection, which makes GetAccountBalances skip the
        /// fiscal-year adjustment.
        /// </summary>
        private static bool ContainsAllAccrualAccounts(AccountCollection accounts)
        {
            foreach (Account account in accounts)
            {
                if (!IsAccrualAccount(account))
                {
                    return false;
                }
            }
            return true;
        }

        #region Defaults For new Columns

        // When a column is added, rows in the Rows collection are added to the Column Collection
        //  as cells.  After this is done SetDefaultOperandRow is called to allow any Statement
        //  specific default Operand behavior to be performed.
        protected override void SetDefaultOperandRow(Column column)
        {
            // Assigns the TotalCash row only when the column has no second operand yet and a row
            // of exactly that name exists; the name indexer returns null when nothing matches.
            if (column != null && string.IsNullOrEmpty(column.Operand2Name) && Rows[TotalCash] != null)
            {
                column.SetRow(TotalCash);
            }
        }

        // Called from Init after New Columns are created & Default Operands Set
        //   - override to allow Statement specific behavior to adjust individual cells
        //   based on the column, the row and the index of the column
        protected override void SetDefaultCellDateOverride(Row row, Column column, int columnIndex)
        {
            // Null arguments, or a column index outside the row's cells, leave the cell unchanged.
            if (row == null || column == null || columnIndex < 0 ||
                columnIndex >= row.Cells.Count)
            {
                return;
            }
            // Only the row named CashAtBeginning gets a BeginningOfPeriod override with increment
            // 0, and only when both the row and the column allow overrides.
            if (row.SupportsCellOverride && column.SupportsCellOverride &&
                string.Equals(row.Name, CashAtBeginning,
                StringComparison.CurrentCulture))
            {
                DateInfo dateInfo = new DateInfo(
                                    PeriodType.BeginningOfPeriod, 0);
                row.Cells[columnIndex].DateOverride = dateInfo;
            }
        }

        #endregion

        #region Rows

        protected override Template CreateTemplate()
        {
            return new CashFlowTemplate();
        }

        /// <summary>
        /// Tries the base auto-rollup row first, then a cash-classification rollup row, and only
        /// after both fail calls FindNearestMatchingRow relative to previousRow.
        /// </summary>
        protected override Row FindInsertLocation(Account account, Row previousRow)
        {
            Row rowToAddTo = FindAutoRollupRow(account);
            if (rowToAddTo == null)
            {
                rowToAddTo = FindCashAutoRollupRow(account);
                if (rowToAddTo == null)
                {
                    rowToAddTo = FindNearestMatchingRow(account, previousRow);
                }
            }
            return rowToAddTo;
        }
        /// <summary>
        /// Returns the first row, in order, that does not auto-expand and lists the account's cash
        /// classification. AssignMissingRowCriteria marks BeginningOfPeriod rows this way, so
        /// accounts with that classification can land there.
        /// </summary>
        private Row FindCashAutoRollupRow(Account account)
        {
            foreach (Row accountRow in Rows)
            {
                if (!accountRow.AutoExpand &&
                    accountRow.CashClassifications.Contains(account.CashClassification))
                {
                    return accountRow;
                }
            }
            return null;
        }

        /// <summary>
        /// Fills in criteria for account rows that name accounts but have no types, ranges or
        /// classifications. Rows are walked in order. Each header, section header or text row with
        /// non-empty description text resets the state: whether a cash section is active, its
        /// classification, whether it is the adjustments rollup, and whether named accounts' types
        /// are copied onto rows.
        /// </summary>
        public override void AssignMissingRowCriteria()
        {
            CashClassification cashClassification = CashClassification.None;
            bool isCashClssSection = false;
            bool isCashRollup = false;
            bool transferCashClass = true;
            // A negative index means there is no description column; then no section is ever
            // detected, but account types are still copied because transferCashClass stays true.
            int descriptionColIndex = Columns.GetDescriptionColumnIndex();
            foreach (Row accountRow in Rows)
            {
                if (accountRow.RowType == RowType.Account && accountRow.AccountNames.Count != 0 &&
                    accountRow.AccountTypes.Count == 0 && accountRow.AccountRanges.Count == 0 &&
                    accountRow.CashClassifications.Count == 0)
                {
                    // Outside a recognised section, the row gets no classification.
                    if (isCashClssSection)
                    {
                        switch (cashClassification)
                        {
                            case CashClassification.Financing:
                                // Add this class to the account
                                accountRow.CashClassifications.Add(cashClassification);
                                break;
                            case CashClassification.Investing:
                                // Add this class to the account
                                accountRow.CashClassifications.Add(cashClassification);
                                break;
                            case CashClassification.Operating:
                                // Add this class to the account
                                accountRow.CashClassifications.Add(cashClassification);
                                // Only the adjustments section excludes these types from its
                                // operating rows.
                                if (isCashRollup)
                                {
                                    // Exclude the next account types:
                                    accountRow.ExcludedAccountTypes.Add(AccountType.AccountsReceivable);
                                    accountRow.ExcludedAccountTypes.Add(AccountType.LongTermLiability);
                                    accountRow.ExcludedAccountTypes.Add(AccountType.AccountsPayable);
                                    accountRow.ExcludedAccountTypes.Add(AccountType.CreditCard);
                                    accountRow.ExcludedAccountTypes.Add(AccountType.NonPosting);
                                }
                                break;
                            case CashClassification.None:
                                // Add this class to the account
                                accountRow.CashClassifications.Add(cashClassification);
                                break;
                            case CashClassification.BeginningOfPeriod:
                                // Add this class to the account and stop it from expanding
                                accountRow.CashClassifications.Add(cashClassification);
                                accountRow.AutoExpand = false;
                                break;
                            default:
                                // Do Nothing
                                break;
                        }
                    }
                    // False in the financing, investing and adjustments sections, where rows get
                    // only a classification. Types are copied only for names found in Accounts,
                    // and none is added twice.
                    if (transferCashClass)
                    {
                        // Add the account types of the named accounts to the row
                        foreach (string accountName in accountRow.AccountNames)
                        {
                            if (Accounts.Contains(accountName) &&
                                !accountRow.AccountTypes.Contains(Accounts[accountName].AccountType))
                            {
                                accountRow.AccountTypes.Add(Accounts[accountName].AccountType);
                            }
                        }
                    }
                }
                else if (descriptionColIndex >= 0)
                {
                    // Account rows that already have criteria also reach this branch but fail this
                    // test, so they leave the section state as it was.
                    if (accountRow.RowType == RowType.GroupHeader ||
                        accountRow.RowType == RowType.SectionHeader ||
                        accountRow.RowType == RowType.Text)
                    {
                        // Assign the cash classification
                        string cellText = accountRow.Cells[descriptionColIndex].Text;
                        // Empty description text keeps the previous section's state.
                        if (!string.IsNullOrEmpty(cellText))
                        {
                            // Patterns are unanchored and ignore case, and their order matters. A
                            // heading such as Adjustments to reconcile net income also matches
                            // NET.*INCOME, so the adjustments test must come first. Text matching
                            // none of the patterns ends the section.
                            if (Regex.IsMatch(cellText, @"CASH.*FLOWS.*FINANCING",
                                RegexOptions.IgnoreCase))
                            {
                                cashClassification = CashClassification.Financing;
                                isCashClssSection = true;
                                isCashRollup = false;
                                transferCashClass = false;
                            }
                            else if (Regex.IsMatch(cellText, @"CASH.*FLOWS.*INVESTING",
                                RegexOptions.IgnoreCase))
                            {
                                cashClassification = CashClassification.Investing;
                                isCashClssSection = true;
                                isCashRollup = false;
                                transferCashClass = false;
                            }
                            else if (Regex.IsMatch(cellText, @"ADJUSTMENTS.*NET.*INCOME",
                                RegexOptions.IgnoreCase))
                            {
                                cashClassification = CashClassification.Operating;
                                isCashClssSection = true;
                                isCashRollup = true;
                                transferCashClass = false;
                            }
                            else if (Regex.IsMatch(cellText, @"Increase.*Decrease",
                                RegexOptions.IgnoreCase))
                            {
                                cashClassification = CashClassification.Operating;
                                isCashClssSection = true;
                                isCashRollup = false;
                                transferCashClass = true;
                            }
                            else if (Regex.IsMatch(cellText, @"NET.*INCOME",
                                RegexOptions.IgnoreCase))
                            {
                                cashClassification = CashClassification.None;
                                isCashClssSection = true;
                                isCashRollup = false;
                                transferCashClass = true;
                            }
                            else if (Regex.IsMatch(cellText, @"Cash.*Beginning.*Period",
                                RegexOptions.IgnoreCase))
                            {
                                cashClassification = CashClassification.BeginningOfPeriod;
                                isCashClssSection = true;
                                isCashRollup = false;
                                transferCashClass = true;
                            }
                            else
                            {
                                isCashClssSection = false;
                                isCashRollup = false;
                                transferCashClass = true;
                            }
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Both helpers receive the saved copy of the user range, because filter.DateRange is
        /// overwritten here and again inside each of them.
        /// </summary>
        protected override AccountCollection GetAccountBalances(Filters filter,
                                                                AccountCollection accountList)
        {
            // Extra step 1 - save off the date range specified by the user.
            // Need to do this because we need the the prev year's ending balance as well as
            // the current year ending balance (and the beginning balance).
            DateRange currentPeriodDateRange = new DateRange(filter.DateRange);

            // Overwrite the old date range.
            filter.DateRange = new DateRange(new DateTime(1970, 1, 1), currentPeriodDateRange.ToDate);

            AccountCollection accountCollection =
                QBDataAccess.GetTrialBalance(filter, accountList);

            // Extra step 2 - subtract out the balances for the starting period
            // this is done to calculate the total balance for the user selected range
            // ie: if the user selects 8/1/2007 - 8/30/2007, we will return the total
            // amount of cash that was added/deducted for that time period by subtracting out
            // the data from 1/1/1970 - 7/31/2007 from 1/1/1970 - 8/30/2007
            accountCollection = SubtractBeginningBalances(accountCollection,
                                currentPeriodDateRange, filter, accountList);

            // Extra step 3 - roll the net income of each fiscal year that ended in the period.
            // (step 1) does not rollover / reset net income account for a new fiscal year.
            // This step calculates the previous fiscal year's ending balance and moves it into
            // the retained earnings account

            // Only do this if the account collection does not contain all accrual accounts.
            // All income & expenses mean that it gets rolled into retained earnings.
            if (!ContainsAllAccrualAccounts(accountList))
            {
                accountCollection = AdjustBalancesForFiscalYearReset(accountCollection,
                                    currentPeriodDateRange, filter, accountList);
            }

            return accountCollection;
        }
    }

}
