/*
 * Specializes the base template for cash flow statements by supplying a CashFlowStatement instance
 * and narrowing the master accounts to cash-flow accounts.
 */
namespace StatementModel
{
	public class CashFlowTemplate : StatementModel.Template
	{
		protected override Statement CreateStatementInstance()
		{
			return new CashFlowStatement();
		}
		protected override Fsd.Common.QBAccess.AccountCollection GetAccountsForStatementType(Fsd.Common.QBAccess.AccountCollection masterAccounts)
		{
			// The master collection does the filtering, keyed by the cash flow statement type.
			return masterAccounts.GetAccountsForStatementType(Fsd.Common.StatementTypes.CashFlowStmt);
		}
	}
}
