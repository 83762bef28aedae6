// Stands in for the generated client (service reference) of the account service: only the operations and data members
// EISProxyCaller and EISData use. Plain SOAP 1.1 over HTTP, XmlSerializer format.
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Xml.Serialization;

namespace EISIntegration.AccountInterfaceServiceRef
{
    /// <summary>
    /// The namespace qualifies every request and reply element. ConfigurationName is the contract
    /// name that a config file's endpoint would refer to. Both must match the service side.
    /// </summary>
    [ServiceContract(Namespace = "urn:EISIntegration:AccountInterface", ConfigurationName = "AccountInterfaceServiceRef.AccountInterface")]
    [XmlSerializerFormat]
    public interface AccountInterface
    {
        /// <summary>
        /// Returns the customer accounts found for a user id. Through WCF, a SOAP fault reaches the
        /// caller as an exception.
        /// </summary>
        [OperationContract]
        CustomerAccount[] lookUpAccountByUser(string userId);

        /// <summary>
        /// Asks for the user's secondary contact state for a licence and realm. The reply's state
        /// holds one of the SecondaryContactState values.
        /// </summary>
        [OperationContract]
        SecondaryContactResult validateSecondaryContact(string userId, string licenseNumber, string realmId);

        /// <summary>
        /// Takes the same arguments as validateSecondaryContact and returns the same result type.
        /// </summary>
        [OperationContract]
        SecondaryContactResult createSecondaryContactRequest(string userId, string licenseNumber, string realmId);
    }

    /// <summary>
    /// Each method forwards straight to the channel that ClientBase opens for the binding and
    /// address given at construction. As with any ClientBase, close or abort the client after use.
    /// </summary>
    public class AccountInterfaceClient : ClientBase<AccountInterface>, AccountInterface
    {
        /// <summary>
        /// This is the only constructor, so the binding and address always come from code, not
        /// configuration.
        /// </summary>
        public AccountInterfaceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress) { }

        public CustomerAccount[] lookUpAccountByUser(string userId) { return Channel.lookUpAccountByUser(userId); }

        public SecondaryContactResult validateSecondaryContact(string userId, string licenseNumber, string realmId)
        {
            return Channel.validateSecondaryContact(userId, licenseNumber, realmId);
        }

        public SecondaryContactResult createSecondaryContactRequest(string userId, string licenseNumber, string realmId)
        {
            return Channel.createSecondaryContactRequest(userId, licenseNumber, realmId);
        }
    }

    public class CustomerAccount
    {
        public string customerAccountNumber { get; set; }
        public string primaryCustomerAccountContactId { get; set; }
        public string productAccount { get; set; }
        public BusinessCustomerAccount businessCustomerAccount { get; set; }
        /// <summary>
        /// XmlArrayItem names each array entry customerContact inside the customerContacts element.
        /// Without it, XmlSerializer would use the type name as the entry name.
        /// </summary>
        [XmlArrayItem("customerContact")]
        public CustomerAccountContact[] customerContacts { get; set; }
    }

    public class BusinessCustomerAccount
    {
        public string businessName { get; set; }
        public string mainPhonenumber { get; set; }
        public string mainFaxNumber { get; set; }
        public Address billToAddress { get; set; }
        public Address shipToAddress { get; set; }
        public Address primaryAddress { get; set; }
    }

    public class Address
    {
        public string address1 { get; set; }
        public string address2 { get; set; }
        public string city { get; set; }
        public string county { get; set; }
        public string country { get; set; }
        public string postalCode { get; set; }
        public string stateOrProvince { get; set; }
    }

    public class CustomerAccountContact
    {
        public string customerAccountContactId { get; set; }
        public bool primary { get; set; }
        [XmlArrayItem("role")]
        public string[] roles { get; set; }
        public string firstName { get; set; }
        public string middleInitial { get; set; }
        public string lastName { get; set; }
        public string homeNumber { get; set; }
        public string workNumber { get; set; }
        public string alternateNumber { get; set; }
        public string faxNumber { get; set; }
        public string mobileNumber { get; set; }
        public string primaryEmailAddress { get; set; }
        public string alternateEmailAddress { get; set; }
        public ContactStatus status { get; set; }
        /// <summary>
        /// XmlIgnore keeps the flag out of the message. By XmlSerializer's Specified pattern, it
        /// tells whether status was present in a reply and whether to write status in a request, so
        /// status is left out while the flag is false.
        /// </summary>
        [XmlIgnore]
        public bool statusSpecified { get; set; }
    }

    public enum ContactStatus { ACTIVE, INACTIVE }

    /// <summary>
    /// The reply type of both secondary contact operations.
    /// </summary>
    public class SecondaryContactResult
    {
        public SecondaryContactState state { get; set; }
        /// <summary>
        /// The primary contact's email, in the masked form the service sends.
        /// </summary>
        public string primaryContactMaskedEmail { get; set; }
    }

    /// <summary>Same order as CACIREQUESTSTATE, which takes the value by cast.</summary>
    public enum SecondaryContactState { NO_PRIMARY, ALREADY_CONTACT, REQUEST_PENDING, REQUEST_ALLOWED, REQUEST_CREATED }
}
