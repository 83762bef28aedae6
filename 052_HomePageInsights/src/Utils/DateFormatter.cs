/*
 * Builds short axis labels from a list of dates and parses such labels back into dates.
 * GetProcessedDate writes "dd MMM" labels when consecutive dates share a month. Otherwise it
 * writes "MMM" labels and gives the last one a day when that date is not a month end.
 * GetDateFromDdmmmOrMmm reverses either form for a given year and reads a month-only label as the
 * last day of that month. Both methods depend on the single space separator defined here.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace HomePageInsights.Utils
{
    public class DateFormatter
    {
        private const char DateSeparator = ' ';
        private const string DateFormatMMM = "MMM";
        private static string DateSeparatorStr = DateSeparator.ToString();
        /// <summary>
        /// Static fields initialise in textual order, so DateSeparatorStr must stay above this
        /// line. Otherwise it would still be null here and the format would become "ddMMM".
        /// </summary>
        private static string DateFormatDDMMM = "dd" + DateSeparatorStr + DateFormatMMM;

        private static String[] Months =
        {
            "jan", "feb", "mar", "apr", "may", "jun", "jul", "aug", "sep", "oct",
            "nov", "dec"
        };

        public static List<string> GetProcessedDate(List<DateTime> datiList)
        {
            List<string> retDateString = new List<string>();
            int count = datiList.Count;
            if (count > 0)
            {
                bool withSameMonth = true;
                // Only the month number is compared, and only between neighbours. A January 2023
                // date followed by a January 2024 date still counts as the same month.
                for (int i = 1; i < count; i++)
                {
                    if (datiList[i].Month != datiList[i - 1].Month)
                    {
                        withSameMonth = false;
                        break;
                    }
                }

                if (withSameMonth)
                {
                    foreach (var dt in datiList)
                    {
                        retDateString.Add(dt.ToString(DateFormatDDMMM));
                    }
                }
                else
                {
                    foreach (var dt in datiList)
                    {
                        retDateString.Add(dt.ToString(DateFormatMMM));
                    }
                    // Example: if the last date is 15 Mar 2024, it is not the last day of March
                    // (31), so its label becomes "15 Mar" while earlier labels stay "Jan", "Feb".
                    // A last date of 31 Mar would keep the label "Mar".
                    int day = datiList[count - 1].Day;
                    int year = datiList[count - 1].Year;
                    if (DateTime.DaysInMonth(year, datiList[count - 1].Month) != day)
                    {
                        retDateString[count - 1] = datiList[count - 1].ToString(DateFormatDDMMM);
                    }
                }
            }
            return retDateString;
        }

        public static DateTime GetDateFromDdmmmOrMmm(string dateDDMMM, int yyyy)
        {
            bool containsDateComponent = dateDDMMM.Contains(DateSeparatorStr);
            int dd = 0;
            int mm = 0;
            string mmm = string.Empty;

            if (containsDateComponent)
            {
                string[] arr = dateDDMMM.Split(DateSeparator);
                // Convert.ToInt32 throws FormatException on a non-numeric day part, and nothing in
                // this method catches it.
                dd = Convert.ToInt32(arr[0]);
                mmm = arr[1];
            }
            else
            {
                mmm = dateDDMMM;
            }

            mmm = mmm.ToLower();

            // Labels are compared against English month abbreviations and against the current
            // culture's abbreviated month names.
            foreach (var month in Months)
            {
                // mm is incremented before the test, so on a match it holds the 1-based month
                // number, and mm - 1 indexes the culture's month name arrays.
                mm = mm + 1;
                if (mmm.Equals(month)
                    || mmm.Equals(CultureInfo.CurrentCulture.DateTimeFormat.AbbreviatedMonthNames[mm - 1].ToLower())
                    || mmm.Equals(CultureInfo.CurrentCulture.DateTimeFormat.AbbreviatedMonthGenitiveNames[mm - 1].ToLower()))
                {
                    break;
                }
            }

            if (dd == 0)
            {
                // A month-only label, which GetProcessedDate writes for month-end dates, maps back
                // to the last day of that month in yyyy. For example, "Feb" with 2024 gives 29 Feb
                // 2024.
                dd = DateTime.DaysInMonth(yyyy, mm);
            }

            return new DateTime(yyyy, mm, dd);
        }
    }
}
