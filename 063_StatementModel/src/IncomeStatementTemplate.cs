/*
 * Makes the template build an IncomeStatement and keep only the master accounts of the Regular
 * statement type.
 */
using Fsd.Common;
using Fsd.Common.QBAccess;

namespace StatementModel
{
    public class IncomeStatementTemplate : Template
    {
        protected override Statement CreateStatementInstance()
        {
            return new IncomeStatement();
        }

        protected override AccountCollection GetAccountsForStatementType(AccountCollection masterAccounts)
        {
            return masterAccounts.GetAccountsForStatementType(StatementTypes.Regular);
        }
    }
}
