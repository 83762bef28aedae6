// Stands in for the generated client (service reference) of the commerce service: only the operations and data members
// EISProxyCaller and EISData use. Plain SOAP 1.1 over HTTP, XmlSerializer format. Addresses and contacts are the
// account service's types.
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Xml.Serialization;
using EISIntegration.AccountInterfaceServiceRef;

namespace EISIntegration.CommerceInterfaceServiceRef
{
    /// <summary>
    /// This contract has its own namespace and configuration name, separate from the account
    /// service's, so the two contracts are configured and addressed apart.
    /// </summary>
    [ServiceContract(Namespace = "urn:EISIntegration:CommerceInterface", ConfigurationName = "CommerceInterfaceServiceRef.CommerceInterface")]
    [XmlSerializerFormat]
    public interface CommerceInterface
    {
        /// <summary>
        /// Keyed by a product account string, such as the productAccount that a CustomerAccount
        /// from lookUpAccountByUser carries.
        /// </summary>
        [OperationContract]
        BillingProfile[] lookUpBillingProfile(string productAccount);

        /// <summary>
        /// The same Order type serves as request and reply. Its realm, billing profile and line
        /// item code and quantity match EISQuoteRequest, and each line's price, discount and tax
        /// fields match EISQuoteData.
        /// </summary>
        [OperationContract]
        Order getQuoteForItemsByRealm(Order order);

        /// <summary>
        /// The card security code is sent as its own argument beside the order, not inside it.
        /// </summary>
        [OperationContract]
        bool placeOrder(Order order, string cvv);
    }

    /// <summary>
    /// Same pattern as AccountInterfaceClient: each method forwards to the ClientBase channel, and
    /// the binding and address are set only through the constructor.
    /// </summary>
    public class CommerceInterfaceClient : ClientBase<CommerceInterface>, CommerceInterface
    {
        public CommerceInterfaceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress) { }

        public BillingProfile[] lookUpBillingProfile(string productAccount) { return Channel.lookUpBillingProfile(productAccount); }

        public Order getQuoteForItemsByRealm(Order order) { return Channel.getQuoteForItemsByRealm(order); }

        public bool placeOrder(Order order, string cvv) { return Channel.placeOrder(order, cvv); }
    }

    public class BillingProfile
    {
        public string id { get; set; }
        public Address address { get; set; }
        /// <summary>
        /// Reuses the account service's address and contact types, so they serialize the same way
        /// in both services.
        /// </summary>
        public CustomerAccountContact contact { get; set; }
        public PaymentMethod paymentMethod { get; set; }
    }

    public class PaymentMethod
    {
        public CreditCardInfo creditCardInfo { get; set; }
    }

    public class CreditCardInfo
    {
        public string accountName { get; set; }
        public string accountNumber { get; set; }
        public CreditCardType accountType { get; set; }
        /// <summary>
        /// Follows XmlSerializer's Specified pattern: while this is false, accountType is left out
        /// of a request whatever its value.
        /// </summary>
        [XmlIgnore]
        public bool accountTypeSpecified { get; set; }
        public int expirationMonth { get; set; }
        public int expirationYear { get; set; }
        public string cid { get; set; }
    }

    /// <summary>Same order as EISCreditCardInfo.CreditCardAccountType, which takes the value by cast.</summary>
    public enum CreditCardType { VISA, MASTERCARD, AMEX, DISCOVER }

    public class Order
    {
        public string realmId { get; set; }
        public string billingProfileId { get; set; }
        /// <summary>
        /// Each line item is serialized as an orderLineItem element.
        /// </summary>
        [XmlArrayItem("orderLineItem")]
        public OrderLineItem[] orderLineItems { get; set; }
    }

    public class OrderLineItem
    {
        public string itemCode { get; set; }
        public int quantity { get; set; }
        public decimal netPrice { get; set; }
        public decimal lineItemTotalDiscount { get; set; }
        public decimal taxRate { get; set; }
        public string taxType { get; set; }
        public decimal taxAmount { get; set; }
        public decimal lineTotal { get; set; }
    }
}
