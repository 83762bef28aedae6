/*
 * Takes the part of an "amount$label" tooltip string before the first "$", which is the amount
 * written by the bar tooltip converters.
 */
using System;
using System.Windows.Data;
using ManagedCommon.Utils.Tracing;

namespace HomePageInsights.Utils
{
    [ValueConversion(typeof(Object), typeof(String))]
    public class IncomeBarToolTip1Converter : IValueConverter
    {
        public Object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                if (value != null)
                {
                    string strValue = (string)value;
                    // With no "$", IndexOf returns -1 and Substring throws; the catch logs it.
                    // That case, and null, return 0 formatted as "0.00" in the current culture.
                    return strValue.Substring(0, strValue.IndexOf('$'));
                }
            }
            catch (Exception e)
            {
                TraceMessage.Error(@"ToolTipConverter::IncomeBarToolTip1Converter - Exception in ToolTip Converter: " + e);
            }
            return (0.0M).ToString("#,#0.00");
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
