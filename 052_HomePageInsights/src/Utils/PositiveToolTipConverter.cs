using HomePageInsights.Model;
using System;
using System.Collections.Generic;
using System.Windows.Data;

namespace HomePageInsights.Utils
{
    /// <summary>
    /// Expects a KeyValuePair&lt;string, decimal&gt;; any other type fails the cast and shows
    /// "0.00".
    /// </summary>
    [ValueConversion(typeof(object), typeof(string))]
    public class PositiveToolTipConverterForExpense : IValueConverter
    {
        /// <summary>
        /// Converts the bound value into decimal 
        /// </summary>
        /// <param name="value">current object</param>
        /// <param name="targetType">Resultant data type</param>
        /// <param name="parameter">Parameter could be used to decide the converted result.</param>
        /// <param name="culture">Culture of the conversion.</param>
        /// <returns>Gives the value as a string</returns>
        public Object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
				if(value != null)
				{
                	KeyValuePair<string, decimal> curExpAmt = (KeyValuePair<string, decimal>)value;
                	if (InsightsRepository.Instance != null && InsightsRepository.Instance.PAndLModel != null && InsightsRepository.Instance.PAndLModel.PAndLDataModel != null)
                	{
                    	foreach (KeyValuePair<string, decimal> kpAmt in InsightsRepository.Instance.PAndLModel.PAndLDataModel.WeeklyExpenseAmount)
                    	{
                        	// The first matching key decides the result; no match, or an unloaded
                        	// repository, falls through to "0.00".
                        	if (kpAmt.Key == curExpAmt.Key)
                        	{
                            	// Same sign shows the difference from the weekly amount, e.g. 500
                            	// and 200 give "300.00". Opposite signs or a zero on either side
                            	// show the current amount, so 500 and -200 give "500.00".
                            	if ((kpAmt.Value > 0 && curExpAmt.Value > 0) || (kpAmt.Value < 0 && curExpAmt.Value < 0))
                            	{
                                	var retValue = curExpAmt.Value - kpAmt.Value;
                                	// Formatting uses the thread's current culture, not the
                                	// culture argument; "#,#0.00" gives group separators and two
                                	// decimals.
                                	return retValue.ToString("#,#0.00");
                            	}
                            	else
                            	{
                                	var retValue = curExpAmt.Value;
                                	return retValue.ToString("#,#0.00");
                            	}
                        	}
                    	}
                	}
				}
            }
            catch (Exception ex)
            {
                ManagedCommon.Utils.Tracing.TraceMessage.Error("ToolTipConverter::PositiveToolTipConverterForExpense - Exception in ToolTip Converter: " + ex);
            }
            return new decimal(0.0).ToString("#,#0.00");

        }

        /// <summary>
        /// One-way binding only.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// A ToolTip Converter That converts double amount to Rounded string
    /// </summary>
    [ValueConversion(typeof(object), typeof(string))]
    public class PositiveToolTipConverter : IValueConverter
    {
        /// <summary>
        /// Converts the bound value into decimal 
        /// </summary>
        /// <param name="value">current object</param>
        /// <param name="targetType">Resultant data type</param>
        /// <param name="parameter">Parameter could be used to decide the converted result.</param>
        /// <param name="culture">Culture of the conversion.</param>
        /// <returns>Gives the value as a string</returns>
        public Object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                if (value != null)
                {
                    // The value must be a boxed decimal; a boxed double fails to unbox and shows
                    // "0.00". Math.Round rounds halves to even, so 2.345 shows as "2.34".
                    var retValue = Math.Round((decimal)value, 2);
                    return retValue.ToString("#,#0.00");
                }
            }
            catch (Exception ex)
            {
                ManagedCommon.Utils.Tracing.TraceMessage.Error("ToolTipConverter::PositiveToolTipConverter - Exception in ToolTip Converter: " + ex);
            }
            return new decimal(0.0).ToString("#,#0.00");
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// A ToolTip Converter That converts double amount to Rounded string
    /// </summary>
    [ValueConversion(typeof(object), typeof(string))]
    public class NegativeToolTipConverter : IValueConverter
    {
        /// <summary>
        /// Converts the bound value into decimal 
        /// </summary>
        /// <param name="value">current object</param>
        /// <param name="targetType">Resultant data type</param>
        /// <param name="parameter">Parameter could be used to decide the converted result.</param>
        /// <param name="culture">Culture of the conversion.</param>
        /// <returns>Gives the value as a string</returns>
        public Object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                if (value != null)
                {
                    // The sign is flipped for display: -1234.5 shows as "1,234.50" and a positive
                    // amount shows with a minus sign.
                    var retValue = Math.Round(0.0m - (decimal)value, 2);
                    return retValue.ToString("#,#0.00");
                }
            }
            catch (Exception ex)
            {
                ManagedCommon.Utils.Tracing.TraceMessage.Error("ToolTipConverter::NegativeToolTipConverter - Exception in ToolTip Converter: " + ex);
            }
            return new decimal(0.0).ToString("#,#0.00");
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// A ToolTip Converter That converts double amount to Rounded string
    /// </summary>
    [ValueConversion(typeof(object), typeof(string))]
    public class BarPositiveToolTipConverter : IValueConverter
    {
        /// <summary>
        /// Converts the bound value into decimal 
        /// </summary>
        /// <param name="value">current object</param>
        /// <param name="targetType">Resultant data type</param>
        /// <param name="parameter">Parameter could be used to decide the converted result.</param>
        /// <param name="culture">Culture of the conversion.</param>
        /// <returns>Gives the value as a string</returns>
        public Object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                if (value != null)
                {
                    decimal retValue = 0.0m;

                    // There is no break, so with duplicate keys the last match wins; a year not in
                    // the list shows "0.00".
                    foreach (KeyValuePair<string, decimal> json in InsightsRepository.Instance.PYIncomeCompareModel.IncomeList)
                    {
                        if(json.Key.Equals((String)value))
                        {
                            retValue = json.Value;
                        }
                    }

                    var retVal = (Math.Round(retValue, 2)).ToString("#,#0.00");
                    // The result joins amount and legend text with '$', e.g. "1,200.00$" followed
                    // by the current-year text.
                    return AppendLegendData(value, retVal);
                }
            }
            catch (Exception ex)
            {
                ManagedCommon.Utils.Tracing.TraceMessage.Error("ToolTipConverter::BarPositiveToolTipConverter - Exception in ToolTip Converter: " + ex);
            }
            var retVl = (new decimal(0.0)).ToString("#,#0.00");
            // The fallback still carries a legend, so a null value gives "0.00$Unknown".
            return AppendLegendData(value, retVl);
        }

        private static String AppendLegendData(object value, String retVal)
        {
            if (value != null)
            {
                // Only MaxYear gets the current-year text; every other year is labelled with the
                // previous-year text.
                if (InsightsRepository.Instance.PYIncomeCompareModel.MaxYear.Equals((String)value))
                {
                    retVal += "$" + InsightsRepository.Instance.PYIncomeCompareModel.CurrentYearText;
                }
                else
                {
                    retVal += "$" + InsightsRepository.Instance.PYIncomeCompareModel.PrevYearText;
                }
            }
            else
            {
                retVal += "$Unknown";
            }
            return retVal;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
