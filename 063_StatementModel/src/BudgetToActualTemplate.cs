/*
 * Creates BudgetToActualStatement instances, restricts the master accounts to those of the profit
 * and loss actual-versus-budget statement type, and upgrades column info of loaded templates.
 */
using Fsd.Common.QBAccess;
using Fsd.Common;
using System;

namespace StatementModel
{
    public class BudgetToActualTemplate : Template
    {
        protected override Statement CreateStatementInstance()
        {
            return new BudgetToActualStatement();
        }

        protected override AccountCollection GetAccountsForStatementType(AccountCollection masterAccounts)
        {
            return masterAccounts.GetAccountsForStatementType(StatementTypes.ProfitAndLossActualVsBudget);
        }

        /// <summary>
        /// Applies the same column upgrade as the statement. Named Amount columns become Actual
        /// when the name starts with the Actual resource name, and Budget otherwise. Unnamed ones
        /// alternate Actual, Budget and so on, and receive names such as Actual0. UpgradeColumnInfo
        /// is called only after type and name are settled.
        /// </summary>
        protected override void AdjustColumnInfo()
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
                        column.Name = string.Format(column.ColumnType.ToString() + index.ToString());
                    }

                    column.UpgradeColumnInfo();
                }
            }
        }
    }

}
