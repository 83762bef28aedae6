namespace StatementModel
{
    using System;
    using System.Text.RegularExpressions;
    using Fsd.Common;
    using Fsd.Common.QBAccess;
    /// <summary>
    /// Summary description for RetainedEarningTemplate.
    /// </summary>
    public class RetainedEarningsTemplate : Template
    {
        #region Data Members

        private RetainedEarningsStatement _statement;

        #endregion

        protected override Statement CreateStatementInstance()
        {
            _statement = new RetainedEarningsStatement();
            _statement.IgnoredMissingAccounts = new System.Collections.Specialized.StringCollection();

            return _statement;
        }

        protected override void InitializeAndFitBestRows(AccountCollection accounts, bool isInitialized)
        {
            foreach (Row row in this.Rows)
           {
                // The beginning-balance row must be an Account row; the adjustment row matches by
                // name alone.
                if((row.RowType == RowType.Account && string.Equals(RetainedEarningsStatement.RetainedEarningsBeginning, row.Name, StringComparison.CurrentCultureIgnoreCase))
                    || (string.Equals(RetainedEarningsStatement.RetainedEarningsAdjustment, row.Name, StringComparison.CurrentCultureIgnoreCase)))
                {
                    // If an account containing Retain and Earnings exist, add it to specific statements.
                    AccountCollection accTypes = accounts.GetAccountsOfType(AccountType.RetainedEarnings);
                    foreach (Account acc in accTypes)
                    {
                        // Only accounts named like "Retained ... Earnings" are placed on the row.
                        // Every retained-earnings account is marked referenced and ignored, so
                        // none is reported missing.
                        if (Regex.IsMatch(acc.FullName,"Retained.*Earnings", RegexOptions.IgnoreCase ))
                        {
                            row.AddAccount(acc);
                        }
                        acc.Referenced = true; // this is to prevent the account from being added to the MISSINGACCOUNTS.
                        _statement.IgnoredMissingAccounts.Add(acc.FullName); // but we still need to ignore this account, thus add it to the statement's ignored list.
                    }
                }
            }
            // Call the base implementation to initialize rows 
            base.InitializeAndFitBestRows(accounts, true);
        }
    }
}
