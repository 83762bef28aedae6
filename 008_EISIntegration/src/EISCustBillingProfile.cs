namespace EISIntegration
{
    /// <summary>
    /// One billing profile of the customer: billing address, contact and card
    /// </summary>
    public class EISCustBillingProfile
    {
        public string BillingProfileId { get; set; }
        public EISAddress Address { get; } = new EISAddress();
        public EISContactInfo CustContactInfo { get; } = new EISContactInfo();
        public EISCreditCardInfo CreditCardInfo { get; } = new EISCreditCardInfo();
    }
}
