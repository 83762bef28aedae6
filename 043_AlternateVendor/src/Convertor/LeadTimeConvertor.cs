/*
 * Formats a bound lead-time value as text for one-way WPF display. The value's string form is
 * parsed as a double: whole numbers get thousands grouping and "day" or "days", fractional ones
 * get two decimals and "days", and null or zero gives an empty string.
 */
namespace AlternateVendor.Convertor
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    public class LeadTimeConvertor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string leadTime = "";
            double leadTimeValue = 0.0;

            if (value != null)
            {
                leadTimeValue = Double.Parse(value.ToString());
                int leadTimeValueInt = (int)leadTimeValue;
                if (leadTimeValue != 0)
                {
                    // The whole-number test compares the value with its truncated int. 2.5
                    // truncates to 2, so it differs and shows "2.50 days"; 1 shows "1 day"; 1500
                    // shows "1,500 days" under an English culture.
                    if (leadTimeValue == leadTimeValueInt)
                    {
                        if (leadTimeValueInt == 1)
                        {
                            leadTime = String.Format("{0:#,0}", leadTimeValueInt) + " day";
                        }
                        else
                        {
                            leadTime = String.Format("{0:#,0}", leadTimeValueInt) + " days";
                        }
                    }
                    else
                    {
                        leadTime = String.Format("{0:#,0.00}", leadTimeValue) + " days";
                    }
                }
            }

            return leadTime;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }        
}
