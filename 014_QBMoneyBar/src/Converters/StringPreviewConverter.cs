/*
 * Builds a one-way display preview of note text. Empty text shows "[No Notes]". Text of 60 or more
 * characters is cut to its first 60 characters plus "...". Text with two line breaks is then cut
 * near the second break, with "..." appended.
 */
using System;
using System.Globalization;
using System.Windows.Data;


namespace QBMoneyBar.Converters
{
    public class StringPreviewConverter : IValueConverter
    {
        private const int _MaxPreviewLength = 60;

        #region IValueConverter

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var sourceType = (string)System.Convert.ChangeType(value, typeof(string));
            if (string.IsNullOrEmpty(sourceType))
            {
                return "[No Notes]";
            }
            var preview = sourceType;
            if (sourceType.Length >= _MaxPreviewLength)
            {
                preview = sourceType.Substring(0, _MaxPreviewLength) + "...";
            }
            // A break at index 0 is not counted, and the second search starts one character after
            // the first break begins.
            int temp = preview.IndexOf(Environment.NewLine);
            if (temp > 0)
            {
                temp = preview.IndexOf(Environment.NewLine, temp + 1);
                if (temp > 0)
                {
                    preview = preview.Substring(0, temp - 1) + "...";
                }
            }
            return preview;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
