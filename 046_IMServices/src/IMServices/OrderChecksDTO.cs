using HBServiceEngine;

namespace IMServices
{
    /// <summary>
    /// An order of checks as the Order Checks server takes it (JSON, field names as the server reads them): the
    /// billing and shipping addresses, the payment (card token or bank account), the shopper's session. The server's
    /// reply to an order is read into the same type; its orderid is the placed order's number.
    /// </summary>
    public class OrderChecksDTO
    {
        public string bill_to_first_name { get; set; }
        public string bill_to_last_name { get; set; }
        public string bill_to_business_name { get; set; }
        public string bill_to_address1 { get; set; }
        public string bill_to_address2 { get; set; }
        public string bill_to_city { get; set; }
        public string bill_to_state { get; set; }
        public string bill_to_zip { get; set; }
        public string bill_to_phone { get; set; }

        public string cc_type { get; set; }
        public string cc_Number { get; set; }
        public string cc_expdate { get; set; }
        public string cc_expmonth { get; set; }
        public string cc_expyear { get; set; }
        public string cc_cvv { get; set; }

        public string echeck_BankName { get; set; }
        public string echeck_routingNo { get; set; }
        public string echeck_accNo { get; set; }

        public srvBillingDetails creditCardbillingDetails { get; set; }
        public string pymtMethod { get; set; }

        public string ship_to_first_name { get; set; }
        public string ship_to_last_name { get; set; }
        public string ship_to_business_name { get; set; }
        public string ship_to_address1 { get; set; }
        public string ship_to_address2 { get; set; }
        public string ship_to_city { get; set; }
        public string ship_to_state { get; set; }
        public string ship_to_zip { get; set; }
        public string ship_to_phone { get; set; }
        public string ship_to_email { get; set; }
        public string ship_address_type { get; set; }

        public string shopperId { get; set; }
        public string sessionId { get; set; }
        public string signature_required { get; set; }
        public string postR1 { get; set; }
        public string orderid { get; set; }
        public string delayorder { get; set; }
    }
}
