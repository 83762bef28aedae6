/*
 * Date-range, comparison and grouping filter choices, with each member's display text held in a
 * Description attribute.
 */
using System.ComponentModel;

namespace HomePageInsights.DataAccess
{
    /// <summary>
    /// Each member also carries an EnumReportID. The numeric prefix in a name fixes the listed
    /// order, but the assigned values do not follow it: _02ThisMonth is 3007 while
    /// _03ThisMonthToDate is 3006.
    /// </summary>
    public enum DateFilterEnum
    {
        [Description("Today"), EnumReportID(1)]
        _01Today = 3001,

        [Description("This Month"), EnumReportID(3)]
        _02ThisMonth = 3007,

        [Description("This Month-to-date"), EnumReportID(20)]
        _03ThisMonthToDate = 3006,

        /// <summary>
        /// {0} is a composite-format placeholder, so this text needs String.Format with one
        /// argument before display; shown raw, the braces appear literally.
        /// </summary>
        [Description("This {0} Quarter"), EnumReportID(4)]
        _04ThisQuarter = 3005,

        [Description("This {0} Quarter-to-date"), EnumReportID(21)]
        _05ThisQuarterToDate = 3004,

        [Description("This {0} Year"), EnumReportID(5)]
        _06ThisYear = 3003,

        [Description("This {0} Year-to-Last Month"), EnumReportID(56)]
        _07ThisYearToLastMonth = 3021,

        [Description("This {0} Year-to-date"), EnumReportID(6)]
        _08ThisYearToDate = 3002,

        [Description("Yesterday"), EnumReportID(7)]
        _09Yesterday = 3008,

        [Description("Last Month"), EnumReportID(9)]
        _10LastMonth = 3010,

        [Description("Last Month-to-date"), EnumReportID(23)]
        _11LastMonthToDate = 3009,

        [Description("Last {0} Quarter"), EnumReportID(10)]
        _12LastQuarter = 3012,

        [Description("Last {0} Quarter-to-date"), EnumReportID(24)]
        _13LastQuarterToDate = 3011,

        [Description("Last {0} Year"), EnumReportID(11)]
        _14LastYear = 3014,

        [Description("Last {0} Year-to-date"), EnumReportID(12)]
        _15LastYearToDate = 3013,
    }

    /// <summary>
    /// Values run 0 to 8 in declaration order, and unlike DateFilterEnum no member carries an
    /// EnumReportID.
    /// </summary>
    public enum BizHealthDateComparisonFilterEnum
    {

        [Description("Compared to Last Month")]
        Compared_To_Last_Month = 0,

        [Description("Compared to Last Month-to-date")]
        Compared_To_Last_Month_To_Date = 1,

        [Description("Compared to Last {0} Quarter")]
        Compared_To_Last_Fiscal_Quarter = 2,

        [Description("Compared to Last {0} Quarter-to-date")]
        Compared_To_Last_Fiscal_Quarter_To_Date = 3,

        [Description("Compared to Last {0} Year")]
        Compared_To_Last_Fiscal_Year = 4,

        [Description("Compared to Last {0} Year-to-Last Month")]
        Compared_To_Last_Fiscal_Year_To_Last_Month = 5,

        [Description("Compared to Last {0} Year-to-date")]
        Compared_To_Last_Fiscal_Year_To_Date = 6,

        [Description("Compared to This Month Last Year")]
        Compared_To_This_Month_Last_Year = 7,

        [Description("Compared to This {0} Quarter Last Year")]
        Compared_To_This_Fiscal_Quarter_Last_Year = 8
    }

    /// <summary>
    /// No value here equals a DateFilterEnum value; sorted by value, the order is Monthly,
    /// Quarterly, Weekly, Yearly, as declared.
    /// </summary>
    public enum DurationGroupByFilterEnum
    {
        [Description("Monthly")]
        Group_By_Month_Comparison = 3015,

        [Description("Quarterly")]
        Group_By_Quarter_Comparison = 3016,

        [Description("Weekly")]
        Group_By_Week_Comparison = 3017,

        [Description("Yearly")]
        Group_By_Year_Comparison = 3018
    }
}
