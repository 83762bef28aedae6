/*
 * Data holder for one period's total expense between a start and an end date;
 * PYExpenseCompareDataModel builds one for each parsed period.
 */
namespace HomePageInsights.DataAccess
{
    using System;

    public class PYExpenseCompareChartData
    {
        public PYExpenseCompareChartData()
        {
        }

        public PYExpenseCompareChartData(DateTime startDate, DateTime endDate, decimal totalExpense)
        {
            TotalExpense = totalExpense;
            StartDate = startDate;
            EndDate = endDate;
        }

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        public decimal TotalExpense { get; set; }
    }
}
