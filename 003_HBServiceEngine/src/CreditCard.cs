namespace HBServiceEngine
{
    /// <summary>
    /// A credit card of a purchase. The dialog's number box edits CardNumber and the tokenizer reads
    /// Number: both are the one number typed in. TokenizedCreditCardNumber is the token the payment
    /// gateway gave for it, the only number sent with an order.
    /// </summary>
    public class CreditCard
    {
        public CreditCard(string type, string number, string expiryMonth, string expiryYear, string nameOnCard)
        {
            Type = type;
            Number = number;
            ExpiryMonth = expiryMonth;
            ExpiryYear = expiryYear;
            NameOnCard = nameOnCard;
        }

        public string Type { get; set; }

        public string Number { get; set; }

        public string CardNumber
        {
            get { return Number; }
            set { Number = value; }
        }

        public string ExpiryMonth { get; set; }

        public string ExpiryYear { get; set; }

        public string NameOnCard { get; set; }

        public string CVV { get; set; }

        public string TokenizedCreditCardNumber { get; set; }
    }

    /// <summary>A bank account paid from by electronic check. The name given first is the bank's.</summary>
    public class ECheck
    {
        public ECheck(string bankName, string routingNumber, string accountNumber)
        {
            BankName = bankName;
            RoutingNumber = routingNumber;
            AccountNumber = accountNumber;
        }

        public string RoutingNumber { get; set; }

        public string AccountNumber { get; set; }

        public string BankName { get; set; }
    }
}
