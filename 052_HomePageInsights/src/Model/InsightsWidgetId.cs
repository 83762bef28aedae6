/*
 * Widget identifiers with explicit values, so each number stays fixed when members are added; the
 * values skip 1005, 1009 and 1011.
 */
namespace HomePageInsights.Model
{
    public enum InsightsWidgetId   
    {
        IncomeTracker = 1001, ExpenseTracker = 1002,
        PAndL = 1003,   //Graph        
        PYIncome = 1004, //Graph
        TopCustomers = 1006, //Graph
        IETrend = 1007, //Graph
        BusinessGrowth = 1008, //Graph
        NetProfitMargin = 1010, //Graph
        PYExpenseComparison = 1012,
        //Misc
        AllCarouselWidgets = 5001,
        
        //All
        AllWidgets = 9001        
    }
}
