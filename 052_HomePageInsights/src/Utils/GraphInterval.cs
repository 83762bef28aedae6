using System;
using System.Globalization;
using System.Linq;

namespace HomePageInsights.Utils
{
    public class GraphInterval
    {
        /// <summary>
        /// Method to calculate GraphInterval
        /// </summary>
        public static Decimal GetDecimalInterval(Decimal minVal, Decimal maxVal, int intervalCnt = 4)
        {
            // Example: 0 to 1234 over 4 intervals gives 308.5. Steps below 1, including those from
            // a reversed range, are returned unrounded.
            decimal retVal = (maxVal - minVal) / intervalCnt;
            // This if condition to format graph interval starts from 100,200,300 or 1000,2000,3000 or above etc.


            if (retVal >= 1.0m)
            {
                //This is to display graph with 100's,200's or 1000's,2000's ....Rather than exact value.
                //Getting first element of string format(i.e., for 100- string will be 100 ) & to replace the remaining values with 0.
                String strValue = Math.Floor(retVal).ToString(CultureInfo.InvariantCulture); //trick to remove decimal
                var cnt = strValue.Count() - 1;
                // Keeps only the leading digit, always rounding down: 308 becomes 3 × 10^2 = 300.
                retVal = (Convert.ToInt32(strValue[0]) - '0') * Convert.ToDecimal(Math.Pow(10.0, cnt));
            }
            return retVal;
        }
    }
}
