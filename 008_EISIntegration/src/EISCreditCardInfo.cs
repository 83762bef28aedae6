namespace EISIntegration
{
    /// <summary>
    /// Credit card of a billing profile, as the commerce service gives it
    /// </summary>
    public class EISCreditCardInfo
    {
        /// <summary>
        /// Same order as the commerce service's CreditCardType; EISData takes the value by cast.
        /// </summary>
        public enum CreditCardAccountType { VISA, MASTERCARD, AMEX, DISCOVER }

        public string AccountName { get; set; }
        public string AccountNumber { get; set; }
        public CreditCardAccountType AccountType { get; set; }
        public bool AccountTypeSpecified { get; set; }
        public int ExpirationMonth { get; set; }
        public int ExpirationYear { get; set; }
        public string CID { get; set; }
    }
}
