/*
 * Gives the last GridView column of the ListView passed as the binding value whatever width the
 * other columns leave free. An integer parameter sets the minimum result. A non-integer parameter
 * instead returns a fraction of the list's whole width.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;

namespace QBMoneyBar.Converters
{
    public class WidthConverter : IValueConverter
    {
        #region IValueConverter Members
        public object Convert(object value,
                              Type type,
                              object parameter,
                              CultureInfo culture)
        {
            if (value == null)
                return null;

            var list = value as ListView;
            var gridView = list.View as GridView;

            int minSize = 0;

            // The last character of a non-integer parameter is dropped before parsing; for
            // example, "0.25*" on a list 400 wide returns 100.
            if (parameter != null && !int.TryParse(parameter.ToString(), out minSize))
            {
                var sParameter = parameter.ToString();
                double relativeMinSize = double.Parse(sParameter.Substring(0, sParameter.Length - 1));

                return list.ActualWidth * relativeMinSize;
            }

            double rest = 0;

            // Go through the columns except the last one ...
            for (var i = 0; i < (gridView.Columns.Count - 1); i++)
            {
                rest += gridView.Columns[i].ActualWidth;
            }

            // ... get the rest space
            double width = list.ActualWidth - rest;

            // For example, a list 500 wide whose earlier columns are 120 and 180 leaves 200, and
            // with parameter "250" the result is 250.
            if (width > minSize)
                return width;

            return minSize;
        }

        public object ConvertBack(object o,
                                  Type type,
                                  object parameter,
                                  CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
