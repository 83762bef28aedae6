/*
 * Takes the part of an "amount$label" tooltip string after the first "$", which is the second line
 * written by the bar tooltip converters.
 */
using System;
using System.Windows.Data;
using ManagedCommon.Utils.Tracing;

namespace HomePageInsights.Utils
{
    [ValueConversion(typeof(Object), typeof(String))]
    public class IncomeBarToolTip2Converter : IValueConverter
    {
        public Object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                if (value != null)
                {
                    string strValue = (string)value;
                    // With no "$", IndexOf returns -1, so the +1 makes Substring(0) return the
                    // whole string. Only null, or a non-string value whose cast throws, gives the
                    // empty string.
                    return strValue.Substring(strValue.IndexOf('$') + 1);
                }
            }
            catch (Exception e)
            {
                TraceMessage.Error(@"ToolTipConverter::IncomeBarToolTip2Converter - Exception in ToolTip Converter: " + e);
            }
            return string.Empty;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
