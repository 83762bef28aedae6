namespace HomePageInsights.Model
{
    /// <summary>
    /// Property names the models raise and compare in PropertyChanged (each value is the property's own name),
    /// and the command id the previous-year expense drill-down hands to HPD.dll.
    /// </summary>
    public partial class StaticConstants
    {
        public static readonly string ExpenseAccountTypeList = "ExpenseAccountTypeList";
        public static readonly string ExpenseAccountTypeView = "ExpenseAccountTypeView";
        public static readonly string ThisYearExpenseView = "ThisYearExpenseView";
        public static readonly string PrevYearExpenseView = "PrevYearExpenseView";
        public static readonly string ExpenseView = "ExpenseView";
        public static readonly string ThisYearExpenseList = "ThisYearExpenseList";
        public static readonly string PrevYearExpenseList = "PrevYearExpenseList";
        public static readonly string ExpenseList = "ExpenseList";
        public static readonly string IsAnyDataPresent = "IsAnyDataPresent";
        public static readonly string AllDurationData = "AllDurationData";
        public static readonly string FinishedLoading = "FinishedLoading";
        public static readonly string IsVisible = "IsVisible";
        public static readonly string XAxisTitle = "XAxisTitle";
        public static readonly string DurationFilterOptionList = "DurationFilterOptionList";
        public static readonly string IsYearlySelected = "IsYearlySelected";
        public static readonly string CurrentYearText = "CurrentYearText";
        public static readonly string PrevYearText = "PrevYearText";
        public static readonly string DataBarRightMargin = "DataBarRightMargin";
        public static readonly string DataBarLeftMargin = "DataBarLeftMargin";
        public static readonly string SelectedCategoryFilter = "SelectedCategoryFilter";
        public static readonly string MinValue = "MinValue";
        public static readonly string MaxValue = "MaxValue";
        public static readonly string IntervalY = "IntervalY";

        /// <summary>Command id of the drill-down report (the command the other widgets pass as 1).</summary>
        public static readonly int SubreportId = 1;
    }
}
