/*
 * Produces an income statement whose columns hold profit-and-loss figures for their own date
 * ranges. Recalculate resolves each balance column's range and queries profit and loss through
 * GetAccountBalances. It stores the result as that column's trial balance, then refreshes fields
 * and raises the basis and date-range events. The compatible-accounts map is filled once with a
 * byte per account type, and new columns default their second operand to the TotalRevenue row.
 */
using System.Collections.Generic;
using Fsd.Common.QBAccess;
using Fsd.Common;

namespace StatementModel
{
    public class IncomeStatement : Statement
    {
        protected override Statement CreateEmptyStatement()
        {
            return new IncomeStatement();
        }

        /// <summary>
        /// Rejects the BeginningOfPeriod, EndOfPeriod and Today periods before deferring to the
        /// base checks.
        /// </summary>
        public override bool IsValidPeriodForStatement(PeriodType period, int increment)
        {
            return period != PeriodType.BeginningOfPeriod && period != PeriodType.EndOfPeriod && 
                period != PeriodType.Today && base.IsValidPeriodForStatement(period, increment);
        }

        public override void Recalculate()
        {
            Recalculate(1, true);
        }

        /// <summary>
        /// The shared Filters object is refilled for each column, and the resolved range is copied
        /// into a new DateRange. This class passes the filter to the profit-and-loss query without
        /// changing it.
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
                    DateRange dateRange = column.DateInfo.GetDateRange(DateRange,
                                        StatementBook.ClientInfo.FirstMonthFiscalYear);
                    filters.DateRange = new DateRange(dateRange.FromDate,
                        dateRange.ToDate);
                    AccountCollection accountCollection = GetAccountBalances(filters, Accounts);
                    column.TrialBalance = accountCollection;
                }
            }

            UpdateAllBalanceFields();

            OnBasisChanged();
            OnDateRangeChanged();
        }
        
        #region Account / Row compatiblity
        /// <summary>
        /// Builds the map only while it is null, so repeated calls keep the first contents and
        /// never add a key twice; each listed account type gets one byte value.
        /// </summary>
        protected override void ConstructCompatibleAccountsMap()
        {
            if (CompatibleAccountsMap == null)
            {
                // Create new dictionary as long as it does not exist
                CompatibleAccountsMap = new Dictionary<AccountType, byte>();
                CompatibleAccountsMap.Add(AccountType.AccountsPayable, 0);
                CompatibleAccountsMap.Add(AccountType.AccountsReceivable, 0);
                CompatibleAccountsMap.Add(AccountType.Asset, 0);
                CompatibleAccountsMap.Add(AccountType.Bank, 1);
                CompatibleAccountsMap.Add(AccountType.CreditCard, 0);
                CompatibleAccountsMap.Add(AccountType.Cost, 0);
                CompatibleAccountsMap.Add(AccountType.Expense, 1);
                CompatibleAccountsMap.Add(AccountType.FixedAsset, 2);
                CompatibleAccountsMap.Add(AccountType.Income, 0);
                CompatibleAccountsMap.Add(AccountType.Liability, 0);
                CompatibleAccountsMap.Add(AccountType.LongTermLiability, 0);
                CompatibleAccountsMap.Add(AccountType.NonPosting, 0);
                CompatibleAccountsMap.Add(AccountType.NonPostingOtherAsset, 1);
                CompatibleAccountsMap.Add(AccountType.NonPostingOtherCurrentAsset, 
                    2);
                CompatibleAccountsMap.Add(AccountType.OtherAsset, 0);
                CompatibleAccountsMap.Add(AccountType.Other, 0);
            }
        }
        
        #endregion
        
        #region Defaults For new Columns

        // When a column is added, rows in the Rows collection are added to the Column Collection
        //  as cells.  After this is done SetDefaultOperandRow is called to allow any Statement
        //  specific default Operand behavior to be performed.
        protected override void SetDefaultOperandRow(Column column)
        {
            // Defaults only a column whose second operand is empty, and only when a row named
            // TotalRevenue exists.
            if (column != null && string.IsNullOrEmpty(column.Operand2Name) && 
                Rows[TotalRevenue] != null)
            {
                column.SetRow(TotalRevenue);
            }
        }
        #endregion

        /// <summary>
        /// Returns profit-and-loss amounts for exactly the filter's range, in contrast to the
        /// cash-flow statement, which takes the difference of cumulative balances.
        /// </summary>
        protected override AccountCollection GetAccountBalances(Filters filter,
                                                                AccountCollection accounts)
        {
            return QBDataAccess.GetProfitAndLoss(filter, accounts);
        }

        protected override Template CreateTemplate()
        {
            return new IncomeStatementTemplate();
        }
    }
}
