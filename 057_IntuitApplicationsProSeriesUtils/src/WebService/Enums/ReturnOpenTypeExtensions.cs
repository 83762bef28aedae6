namespace Intuit.Applications.ProSeries.Utils.WebService.Enums
{
    public static class ReturnOpenTypeExtensions
    {
        /// <summary>
        /// The name without its "e" prefix: eCreate gives "Create".
        /// </summary>
        public static string ToFriendlyString(this ReturnOpenType openType)
        {
            return openType.ToString().Substring(1);
        }
    }
}
