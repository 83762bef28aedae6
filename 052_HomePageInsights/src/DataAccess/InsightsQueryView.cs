/*
 * Identifiers for the insight queries, stored as short. With no explicit values, members count
 * from 0 in declaration order, so inserting one shifts every later value.
 */
namespace HomePageInsights.DataAccess
{
    public enum InsightsQueryView : short
    {
        InsightsPnLStoredProc,
        InsightsExpenseDonutStoredProc,
        InsightsIncomeExpenseStoredProc,
        InsightsTopCustomerStoredProc,
        InsightsPYIncomeCompareStoredProc,
        InsightsPYIncomeFilter,
        InsightsBusinessHealthNetProfitMarginStoredProc,
        InsightsBusinessHealthBusinessGrowthStoredProc,
        InsightsPYExpenseComparisonStoredProc,
        InsightsPYExpenseFilter,
        InsightsOpenInvoice,
        InsightsPaid,
        InsightsOverdueinvoice
    }
}
