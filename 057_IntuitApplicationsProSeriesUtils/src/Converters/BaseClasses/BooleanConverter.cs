using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;

namespace Intuit.Applications.ProSeries.Utils.Converters.BaseClasses
{
    /// <summary>
    /// Turns a bool into one of two values, and one of them back into a bool.
    /// </summary>
    public class BooleanConverter<T> : IValueConverter
    {
        public BooleanConverter(T trueValue, T falseValue)
        {
            True = trueValue;
            False = falseValue;
        }

        public T True { get; set; }
        public T False { get; set; }

        public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool && (bool)value ? True : False;
        }

        public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is T && EqualityComparer<T>.Default.Equals((T)value, True);
        }
    }
}
