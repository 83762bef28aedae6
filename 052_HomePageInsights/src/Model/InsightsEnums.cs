namespace HomePageInsights.Model
{
    /// <summary>
    /// Carousel pages, in the order the carousel shows them (the positions CarouselModel removes for
    /// hidden widgets, and the order of the customize list).
    /// </summary>
    public static class CarouselControlsIndex
    {
        public const int START_CONTROL_INDEX = 0;
        public const int PROFIT_LOSS = 0;
        public const int PY_INCOME_COMPARISION = 1;
        public const int TOP_CUSTOMER = 2;
        public const int TREND = 3;
        public const int BUSINESS_GROWTH = 4;
        public const int NET_PROFIT_MARGIN = 5;
        public const int PY_EXPENSE_COMPARISION = 6;
    }

    /// <summary>The carousel pages under the names the repository's page titles use.</summary>
    public enum InsightsCarouselIndex
    {
        PAndLIndexId = CarouselControlsIndex.PROFIT_LOSS,
        PYIESIndexId = CarouselControlsIndex.PY_INCOME_COMPARISION,
        CarouselIndexId = CarouselControlsIndex.TOP_CUSTOMER,
        IncomeExpenseTrendsIndexId = CarouselControlsIndex.TREND,
        BusinessHealthGrowthIndexId = CarouselControlsIndex.BUSINESS_GROWTH,
        BusinessHealthNetProfitMarginIndexId = CarouselControlsIndex.NET_PROFIT_MARGIN,
        PYECIndexId = CarouselControlsIndex.PY_EXPENSE_COMPARISION
    }

    /// <summary>First-time-use tips the host asks to place (InsightsMainUserControl.GetFtuRect).</summary>
    public enum FtuIdEnum : long
    {
        ConsolidatedTotalsPanel = 0,
        TopExpensesPanel = 1,
        TopSalesPanel = 2,
        CustomizeDialog = 3
    }

    /// <summary>The Type argument of the qbw:pandl_itemized command.</summary>
    public enum InsightsTransactionReportType
    {
        Summary = 0,
        Itemized = 1
    }

    /// <summary>HPD.dll widget ids of the drill-down reports (beside 1046 top customers and 1048 income/expense trend).</summary>
    public static class ReportingShortcutID
    {
        public const int kQBInsightsPreviousyearIncomeCompareReport = 1047;
    }

    /// <summary>HPD.dll widget id of the previous-year expense drill-down report.</summary>
    public enum QbReportType
    {
        PYExpenseCompare = 1049
    }

    /// <summary>Command ids of the drill-down reports (a table report is the command the other widgets pass as 1).</summary>
    public enum ReportType
    {
        kTableReport = 1
    }
}
