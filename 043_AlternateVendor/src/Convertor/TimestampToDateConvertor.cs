/*
 * Rearranges the yyyyMMdd leading digits of a string into MM/dd/yyyy, so "12345678" becomes
 * "56/78/1234", and turns null or empty input into "".
 */
namespace AlternateVendor.Convertor
{
    public class TimestampToDateConvertor
    {
        public static string convertFromtimestamp(string timeElapsed)
        {
            string dateFormated = "";
            if (!string.IsNullOrEmpty(timeElapsed))
            {
                dateFormated = timeElapsed.Substring(4,2) + "/" + timeElapsed.Substring(6, 2) + "/" + timeElapsed.Substring(0, 4);
            }
            return dateFormated;
        }
    }
}
