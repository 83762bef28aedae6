namespace HomePageInsights.Model
{
    /// <summary>
    /// EventType enumeration with a list of types of events that might occur on HomePageInsights library.
    /// </summary>
    public enum EventType
    {
        // Main level
        OtherClicks = 0,
        HomePageTabClicked = 1,
        InsightsTabClicked = 2,

        // Library level
        CompanyLogoClicked = 100,
        PrintPreviewClicked = 101,
        SaveAsPDFClicked = 102,
        RefreshClicked = 103,
        CustomizeCarouselClicked = 104,
        CarouselCustomize = 105,

        // Library sub-component level         
        CarouselPreviousClicked = 200,
        CarouselNextClicked = 201,
        CarouselDotsClicked = 202,
        GraphFilterChanged = 203,
        GraphGlobalClicked = 204,
        GraphBarClicked = 205,
        TimeSpentEvent = 206,

        IncomeTrackerOpenInvoiceClicked = 300,
        IncomeTrackerOverdueInvoiceClicked = 301,
        IncomeTrackerPaidInvoiceClicked = 302,

        ExpenseTrackerClicked = 400,
        ExpenseFilterChanged = 401,

        // Logging query time
        AllQueryTime = 500,

        // Logging Ipd loaded time
        IpdSectionLoaded = 600,

        // DontTrack - Lower priority events. 
        DoNotTrack = 1000
    }
}
