/*
 * Answers yes-or-no questions about Fsd.Common.StatementTypes values using fixed switches and
 * comparisons, and keeps no state.
 */
using Fsd.Common;
using System;

namespace StatementModel
{
    // Helper class for dealing with the Statement Type enumeration.
    [Serializable]
    public static class StatementTypeHelper
    {
        // Checks to see if statement type provided is a valid type
        public static bool IsValidStatementType(Fsd.Common.StatementTypes statementType)
        {
            // Exactly five named types are valid. Any other value, including one outside the named
            // cases, returns false.
            switch (statementType)
            {
                case (StatementTypes.IncomeStatement):
                case (StatementTypes.BalanceSheet):
                case (StatementTypes.RetainedEarningsSchedule):
                case (StatementTypes.CashFlowAnalysis):
                case (StatementTypes.FinancialRatios):
                    {
                        return true;
                    }
                default:
                    {
                        return false;
                    }
            }
        }

        public static bool IsStatementTypeSingleDateRange(Fsd.Common.StatementTypes selectedStatementType)
        {
            // Only an income statement counts as using a single date range.
            if (selectedStatementType == StatementTypes.IncomeStatement)
            {
                return true;
            }
            return (false);
        }

        public static bool IsStatementTypeSameFiscalYearOnly(Fsd.Common.StatementTypes selectedStatementType)
        {
            // Every value except BalanceSheet and CashFlowAnalysis returns true, including values
            // that IsValidStatementType rejects.
            if (selectedStatementType == StatementTypes.BalanceSheet ||
                selectedStatementType == StatementTypes.CashFlowAnalysis)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        // test if the statement type provided is a fiscal year only type.
        public static bool IsStatementTypeFiscalYearOnly(Fsd.Common.StatementTypes selectedStatementType)
        {
            // Returns false for every input, and the argument is not read.
            return false;
        }
    }
}
