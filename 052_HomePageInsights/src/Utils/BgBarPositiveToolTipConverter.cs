/*
 * Turns a bar label from the business growth chart into a tooltip string of the form
 * "amount$label". The label is matched against the current and previous period texts of the shared
 * InsightsRepository model. The matching period's display income is joined to the label, with
 * newlines in the label replaced by spaces. Null, unmatched or failing input gives "N/A".
 */
using System;
using System.Windows.Data;
using HomePageInsights.Model;
using ManagedCommon.Utils.Tracing;

namespace HomePageInsights.Utils
{
    [ValueConversion(typeof (Object), typeof (String))]
    public class BgBarPositiveToolTipConverter : IValueConverter
    {
        public Object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                if (value != null)
                {
                    // A value that is not a string makes the cast throw; the catch logs it and the
                    // method returns "N/A".
                    if (InsightsRepository.Instance.BusinessGrowthModelInstance.CurrentPeriodText.Equals((string) value))
                    {
                        string returnValue = InsightsRepository.Instance.BusinessGrowthModelInstance.CurrentPeriodText.Replace(Environment.NewLine, " ");
                        // The "$" separates the two parts, and IncomeBarToolTip1Converter and
                        // IncomeBarToolTip2Converter split on the first "$". For example, income
                        // "1,200.00" with text "This" + newline + "Month" gives "1,200.00$This
                        // Month".
                        return string.Format("{0}${1}", InsightsRepository.Instance.BusinessGrowthModelInstance.DisplayThisPeriodTotalIncome, returnValue);
                    }
                    if (InsightsRepository.Instance.BusinessGrowthModelInstance.PrevPeriodText.Equals((string) value))
                    {
                        string returnValue = InsightsRepository.Instance.BusinessGrowthModelInstance.PrevPeriodText.Replace(Environment.NewLine, " ");
                        return string.Format("{0}${1}", InsightsRepository.Instance.BusinessGrowthModelInstance.DisplayLastPeriodTotalIncome, returnValue);
                    }
                }
            }
            catch (Exception e)
            {
                TraceMessage.Error(@"ToolTipConverter::BgBarPositiveToolTipConverter - Exception in ToolTip Converter: " + e);
            }
            return "N/A";
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
