/*
 * Shared settings for the insights widgets: the logo size limits, and the user preference key
 * names passed to QBProxy to read and write each widget's saved filter or layout. It also holds
 * default control color strings, carousel timing and scale values, a default date filter, and the
 * year, month and day of a default sample file date. Fields marked readonly stay fixed, while the
 * others are static and can be reassigned at run time.
 */
using HomePageInsights.DataAccess;

namespace HomePageInsights.Model
{
    public partial class StaticConstants
    {
        /// <summary>
        /// The logo's maximum width and height are the same value.
        /// </summary>
        public static readonly int LogoImageMaxWidth = 52;
        public static readonly int LogoImageMaxHeight = 52;
        /// <summary>
        /// A preference key name, looked up by this exact string.
        /// </summary>
        public static readonly string InsightCompanyLogoFileProperty = "InsightCompanyLogoFileAsString";
        /// <summary>
        /// Not readonly, so any code can replace these color strings at run time.
        /// </summary>
        public static string DefaultControlColor = "#D3D3D3";
        public static string DefaultHighLightedControlColor = "#0098CD";
        public static float CarouselAnimationTimeInterval = (float)15.5;
        public static readonly string InsightPnLFilterProperty = "InsightPnLFilterProperty";
        public static readonly string InsightInEFilterProperty = "InsightInEFilterProperty";
        public static readonly string InsightBHFilterProperty = "InsightBHFilterProperty";
        public static readonly string InsightBHBusinessGrowthFilterProperty = "InsightBHBusinessGrowthFilterProperty";
        public static readonly string InsightBHNetProfitMarginFilterProperty = "InsightBHNetProfitMarginFilterProperty";
        public static readonly string InsightTopCustomerBySaleFilterProperty = "InsightTopCustomerBySaleFilterProperty";
        public static readonly string InsightBestSellingItemsFilterProperty = "InsightBestSellingItemsFilterProperty";
        public static readonly string InsightBestSellingItemsAmountUnitsFilterProperty = "InsightBestSellingItemsAmountUnitsFilterProperty";
        /// <summary>
        /// Key that ExpenseTrackerModel reads in Initialize and writes whenever FilterViewSelection
        /// changes.
        /// </summary>
        public static readonly string InsightExpenseTrackerFilterProperty = "InsightExpenseTrackerFilterProperty";
        public static readonly string HomepageInsightsCarouselCustom = "HomepageInsightsCarouselCustomization";
        public static readonly string InsightPYDurationGroupByFilterProperty = "InsightPYDurationGroupByFilterProperty";
        public static readonly string InsightPYCategoryGroupByFilterProperty = "InsightPYCategoryGroupByFilterProperty";
        public static readonly string InsightPYExpenseCompareDurationGroupByFilterProperty = "InsightPYExpenseCompareDurationGroupByFilterProperty";
        public static readonly string InsightPYExpenseCompareCategoryGroupByFilterProperty = "InsightPYExpenseCompareCategoryGroupByFilterProperty";
        /// <summary>
        /// Assignable, so a new value changes the default date filter for every code path that
        /// reads it afterwards.
        /// </summary>
        public static DateFilterEnum DefaultDateFilterEnum = DateFilterEnum._08ThisYearToDate;
        /// <summary>
        /// These three values together form the year, month and day of one date.
        /// </summary>
        public static readonly int DefaultSampleFileYear = 2007;
        public static readonly int DefaultSampleFileMonth = 12;
        public static readonly int DefaultSampleFileDay = 15;
        /// <summary>
        /// Both multipliers start at 1 and can be reassigned at run time.
        /// </summary>
        public static decimal CarouselScaleMultiplier = 1;
        public static decimal BGCarouselScaleMultiplier = 1;
        public static int NumberOfControls = 7;
    }
}
