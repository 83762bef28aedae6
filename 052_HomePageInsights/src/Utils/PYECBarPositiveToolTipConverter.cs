/*
 * Turns a year label from the previous-year expense comparison into an "amount$legend" tooltip
 * string. The amount is the ExpenseList value whose key equals the label, rounded to two decimals.
 * The legend is the current or previous year text, depending on whether the label equals MaxYear.
 * Errors are logged and fall back to "0.00" with the same legend.
 */
using System;
using System.Windows.Data;
using HomePageInsights.Model;
using ManagedCommon.Utils.Tracing;

namespace HomePageInsights.Utils
{
    [ValueConversion(typeof(Object), typeof(String))]
    public class PYECBarPositiveToolTipConverter : IValueConverter
    {
        public Object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            string retVal;
            try
            {
                if (value != null)
                {
                    decimal decValue = 0.0M;
                    // The loop does not stop at a match, so if keys repeat, the last match wins;
                    // with no match, decValue stays 0 and shows as "0.00".
                    foreach (var kvp in InsightsRepository.Instance.PYExpenseCompareModel.ExpenseList)
                    {
                        if (kvp.Key.Equals((string) value))
                        {
                            decValue = kvp.Value;
                        }
                    }
                    string strValue = Math.Round(decValue, 2).ToString("#,#0.00");
                    return  AppendLegendData(value, strValue);
                }
            }
            catch (Exception e)
            {
                TraceMessage.Error(@"ToolTipConverter::PYECBarPositiveToolTipConverter - Exception in ToolTip Converter: " + e);
            }
            retVal = (0.0M).ToString("#,#0.00");
            return AppendLegendData(value, retVal);
        }

        /// <summary>
        /// Any label other than MaxYear, including an unmatched one, gets PrevYearText; only null
        /// gets "Unknown". On the fallback path this runs outside the try, so an exception here is
        /// not logged by Convert.
        /// </summary>
        private static string AppendLegendData(Object value, string retVal)
        { 
            if (value != null)
            {
                if (InsightsRepository.Instance.PYExpenseCompareModel.MaxYear.Equals((string) value))
                {
                    retVal = retVal + "$" + InsightsRepository.Instance.PYExpenseCompareModel.CurrentYearText;
                }
                else
                {
                    retVal = retVal + "$" + InsightsRepository.Instance.PYExpenseCompareModel.PrevYearText;
                }
            }
            else
            {
                retVal = retVal + "$" + "Unknown";
            }
            return retVal;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
