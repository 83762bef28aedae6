using System;

namespace Intuit.Applications.ProSeries.Utils.WebService.Enums
{
    public static class NGACreditCardTypeMapper
    {
        /// <summary>
        /// The legacy card type, by number ("1" to "4") or by name in any case, as the
        /// NGACreditCardType name the billing service takes, e.g. "2" gives "Discover".
        /// </summary>
        public static string ToRequestString(string cardType)
        {
            return ((NGACreditCardType)Enum.Parse(typeof(NGACreditCardType), cardType, true)).ToString();
        }
    }
}
