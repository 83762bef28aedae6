/*
 * WPF value converters that turn a chart bar's name into the text or visibility shown for that
 * bar, reading figures from the shared InsightsRepository singleton at each conversion. Each
 * Convert finds the bar name as a key in a model list and formats the matched decimal with en-US
 * culture. It then swaps in "Undefined" or "No Data" when the model reports that case for the
 * previous or current period. The two text converters log any exception and fall back to "N/A",
 * and ConvertBack is never supported.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using HomePageInsights.Model;
using ManagedCommon.Utils.Tracing;

namespace HomePageInsights.Utils
{
    /// <summary>
    /// Produces the net profit margin label for a bar: a percent string, "Undefined", "No Data" or
    /// "N/A".
    /// </summary>
    [ValueConversion(typeof(object), typeof(String))]
    public class NPMBarTextConverter : IValueConverter
    {
        //Gets the npm % to display based on bar item clicked
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any exception here, including a failed string cast of a non-string value, is logged
            // below and the method returns "N/A".
            try
            {
                if (value != null)
                {
                    string barName = (string)value;
                    string nPMPercent = string.Empty;
                    // Stays zero when no key matches the bar name, so an unknown bar takes the
                    // zero-value checks below.
                    decimal npmDecimalPlaces = 0.0M;
                    // Linear scan of the margins list; the first key equal to the bar name wins.
                    foreach (KeyValuePair<string, decimal> npmItem in InsightsRepository.Instance.NetProfitMarginModelInstance.NetProfitMarginsList)
                    {
                        if (npmItem.Key.Equals(barName))
                        {
                            //Find the npm percent value to display
                            npmDecimalPlaces = npmItem.Value;
                            break;
                        }
                    }

                    // Whole values print without decimals and others with one, with group
                    // separators: 12.0 gives "12", 12.34 gives "12.3", 1234.5 gives "1,234.5".
                    var numberFormat = npmDecimalPlaces % 1.0M == 0.0M ? @"N0" : @"N1";
                    //Convert items only need to roundoff 1 decimal place
                    var npmItemString = npmDecimalPlaces.ToString(numberFormat, new CultureInfo("en-US"));
                    // For example 12.34 becomes "12.3%".
                    nPMPercent = String.Format("{0}%", npmItemString);

                    //Check if npm percent is 0
                    if (npmDecimalPlaces == 0.0M)
                    {
                        //NPM is undefined. Display "Undefined"
                        if ((barName.Equals(InsightsRepository.Instance.NetProfitMarginModelInstance.PrevPeriodText) && InsightsRepository.Instance.NetProfitMarginModelInstance.IsNpmAnUndefinedScenarioForPreviousPeriod())
                                || (barName.Equals(InsightsRepository.Instance.NetProfitMarginModelInstance.CurrentPeriodText) && InsightsRepository.Instance.NetProfitMarginModelInstance.IsNpmAnUndefinedScenarioForCurrentPeriod()))
                        {
                            // Reached only when the margin is exactly zero. The undefined test
                            // runs first, so a period flagged as both undefined and no data shows
                            // "Undefined". A zero with neither flag keeps "0%".
                            nPMPercent = "Undefined";
                        }
                        else if ((barName.Equals(InsightsRepository.Instance.NetProfitMarginModelInstance.PrevPeriodText)
                                && InsightsRepository.Instance.NetProfitMarginModelInstance.IsNpmaNoDataScenarioForPreviousPeriod())
                                || (barName.Equals(InsightsRepository.Instance.NetProfitMarginModelInstance.CurrentPeriodText)
                                && InsightsRepository.Instance.NetProfitMarginModelInstance.IsNpmaNoDataScenarioForCurrentPeriod()))
                        {
                            nPMPercent = "No Data";
                        }
                    }

                    // Returns the formatted percent unless a zero margin was relabelled.
                    return nPMPercent;
                }
            }
            catch (Exception e)
            {
                TraceMessage.Error("ValueConverter::NPMBarTextConverter - Exception in NPMBarTextConverter: " + e);
            }

            // Reached for a null value or after a logged exception.
            return "N/A";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Supports one-way bindings only; any write-back through this converter throws.
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Produces the business growth sales amount label for a bar, or "No Data" or "N/A".
    /// </summary>
    [ValueConversion(typeof(object), typeof(String))]
    public class BgBarTextConverter : IValueConverter
    {
        //Gets the BG amt to display based on bar item clicked
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (value != null)
                {
                    string barName = (string)value;
                    string Amount = string.Empty;
                    // Stays zero when no key matches, which formats as "0.00".
                    decimal bgAmount = 0.0M;
                    foreach (KeyValuePair<string, decimal> bgItem in InsightsRepository.Instance.BusinessGrowthModelInstance.NetSalesList)
                    {
                        // A matched value is multiplied by
                        // StaticConstants.BGCarouselScaleMultiplier before formatting with two
                        // decimals.
                        if (bgItem.Key.Equals(barName))
                        {
                            //Find the bg amount value to display
                            bgAmount = bgItem.Value * StaticConstants.BGCarouselScaleMultiplier;
                            break;
                        }
                    }
                    
                    //Convert items only need to roundoff 2 decimal places
                    Amount = bgAmount.ToString("N2", new CultureInfo("en-US"));

                    // Unlike the margin converter, this check runs whatever the amount is, so it
                    // overrides a nonzero value when that period lacks total income data. Names
                    // other than the two period texts never get "No Data".
                    if ((barName.Equals(InsightsRepository.Instance.BusinessGrowthModelInstance.PrevPeriodText)
                        && (!InsightsRepository.Instance.BusinessGrowthModelInstance.HasTotalIncomeDataForPrevPeriod))
                        || (barName.Equals(InsightsRepository.Instance.BusinessGrowthModelInstance.CurrentPeriodText)
                        && (!InsightsRepository.Instance.BusinessGrowthModelInstance.HasTotalIncomeDataForCurrentPeriod)))
                    {
                        Amount = "No Data";
                    }
                            
                    // Returns the two-decimal amount or "No Data".
                    return Amount;
                }
            }
            catch (Exception e)
            {
                TraceMessage.Error("ValueConverter::BgBarTextConverter - Exception in BgBarText Converter : " + e);
            }

            // Reached for a null value or after a logged exception.
            return "N/A";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Decides whether a bar's margin is shown, using the same lookup and zero classification as
    /// NPMBarTextConverter but returning a Visibility.
    /// </summary>
    [ValueConversion(typeof(string), typeof(bool))]
    public class NPMBarVisibilityConverter : IValueConverter
    {
        //Gets the npm bar visibility based on bar item clicked
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // There is no try block here, so a non-string value or a failing model call propagates
            // to the binding.
            if (value != null)
            {
                string barName = (string)value;
                string nPMPercent = string.Empty;
                decimal npmDecimalPlaces = 0.0M;
                foreach (KeyValuePair<string, decimal> npmItem in InsightsRepository.Instance.NetProfitMarginModelInstance.NetProfitMarginsList)
                {
                    if (npmItem.Key.Equals(barName))
                    {
                        //Find the npm percent value to display
                        npmDecimalPlaces = npmItem.Value;
                        break;
                    }
                }

                // Same format rule as the text converter, so an exact zero yields "0".
                var numberFormat = npmDecimalPlaces % 1.0M == 0.0M ? @"N0" : @"N1";
                //Convert items only need to roundoff 1 decimal place
                var npmItemString = npmDecimalPlaces.ToString(numberFormat, new CultureInfo("en-US"));

                //Check if npm percent is 0
                if (npmItemString.Equals("0"))
                {
                    // Entered only when the formatted text is "0", which happens only for an exact
                    // zero. A small value such as 0.04 formats as "0.0" and the bar stays visible.
                    if ((barName.Equals(InsightsRepository.Instance.NetProfitMarginModelInstance.PrevPeriodText)
                        && InsightsRepository.Instance.NetProfitMarginModelInstance.IsNpmAnUndefinedScenarioForPreviousPeriod())
                        || (barName.Equals(InsightsRepository.Instance.NetProfitMarginModelInstance.CurrentPeriodText)
                        && InsightsRepository.Instance.NetProfitMarginModelInstance.IsNpmAnUndefinedScenarioForCurrentPeriod()))
                    {
                        nPMPercent = "Undefined";
                    }
                    else if ((barName.Equals(InsightsRepository.Instance.NetProfitMarginModelInstance.PrevPeriodText)
                            && InsightsRepository.Instance.NetProfitMarginModelInstance.IsNpmaNoDataScenarioForPreviousPeriod())
                            || (barName.Equals(InsightsRepository.Instance.NetProfitMarginModelInstance.CurrentPeriodText)
                            && InsightsRepository.Instance.NetProfitMarginModelInstance.IsNpmaNoDataScenarioForCurrentPeriod()))
                    {
                        nPMPercent = "No Data";
                    }
                }

                //Hide npmbar if undefined or no data
                if(nPMPercent.Equals("Undefined") || nPMPercent.Equals("No Data"))
                    return Visibility.Hidden;

                // Visible for any nonzero margin and for a zero that is neither undefined nor no
                // data.
                return Visibility.Visible;

            }

            // A null bar name hides the bar.
            return Visibility.Hidden;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only; ConvertBack throws.
            throw new NotImplementedException();
        }
    }
}
