// Stands in for the product's PAAF bank account (ReceivePaymentActPaaf): the company's bank account the host hands over.
namespace ReceivePaymentActPaaf.Model
{
    public class QBBankAccount
    {
        public string BankName { get; set; }
        public string AccountNumber { get; set; }
        public string RoutingNumber { get; set; }
        public string OLB { get; set; }
    }
}
