/*
 * Enumerations used by the web-service client code.
 */
namespace Intuit.Applications.ProSeries.Utils.WebService.Enums
{
    public enum NGACreditCardType
    {
        /// <summary>
        /// Numbering from 1 means the default value, zero, matches no card type.
        /// </summary>
        Visa = 1,

        Discover,

        Mastercard,

        AmericanExpress
    }

    public enum ReturnOpenType
    {
        eCreate = 0,
        eOpen = 1,
        eSubmit = 2,
    }
}
