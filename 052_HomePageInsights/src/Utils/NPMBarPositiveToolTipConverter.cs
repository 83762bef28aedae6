/*
 * Turns a bar label from the net profit margin chart into an "amount$amount" tooltip string. The
 * label is matched against the current and previous period texts of the shared InsightsRepository
 * model. The matched period's total income goes before the "$" and its net income after it. Null,
 * unmatched or failing input gives "N/A".
 */
using System;
using System.Windows.Data;
using HomePageInsights.Model;
using ManagedCommon.Utils.Tracing;

namespace HomePageInsights.Utils
{
    [ValueConversion(typeof (Object), typeof (String))]
    public class NPMBarPositiveToolTipConverter : IValueConverter
    {
        public Object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                if (value != null)
                {
                    // The current period is tested first, so if both period texts are equal, the
                    // current period's figures are returned.
                    if (InsightsRepository.Instance.NetProfitMarginModelInstance.CurrentPeriodText.Equals((string) value))
                    {
                        return
                            string.Format("{0}${1}", InsightsRepository.Instance.NetProfitMarginModelInstance.DisplayThisPeriodTotalIncome,
                                InsightsRepository.Instance.NetProfitMarginModelInstance.DisplayThisPeriodNetIncome);
                    }
                    if (InsightsRepository.Instance.NetProfitMarginModelInstance.PrevPeriodText.Equals((string) value))
                    {
                        // The part after "$" here is net income, not the label text as in the
                        // business growth tooltip.
                        return
                            string.Format("{0}${1}", InsightsRepository.Instance.NetProfitMarginModelInstance.DisplayLastPeriodTotalIncome,
                                InsightsRepository.Instance.NetProfitMarginModelInstance.DisplayLastPeriodNetIncome);
                    }
                }
            }
            catch (Exception e)
            {
                TraceMessage.Error(@"ToolTipConverter::NPMBarPositiveToolTipConverter - Exception in ToolTip Converter: " + e);
            }
            return "N/A";
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
