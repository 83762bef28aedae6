/*
 * Calls the EIS account and commerce web services for the caller and keeps a little state between
 * calls. Each public call opens a new client for one service through CallAccount or CallCommerce,
 * and both pass through Call, which adds the Authorization header. The header is set by SetOAuth
 * or SetOAuth2, so one of them must run before any call that needs credentials. The secondary
 * contact calls store the primary contact's masked e-mail, which GetPrimaryCACIMaskedEmailID
 * returns. GetQuoteForItemsByRealm stores the priced order, so it must run before PlaceOrder.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using ManagedCommon.Utils.Tracing;
using EISIntegration.AccountInterfaceServiceRef;
using EISIntegration.CommerceInterfaceServiceRef;

namespace EISIntegration
{
    /// <summary>
    /// Calls the EIS account and commerce services for EISData. The service addresses come from the environment
    /// variables EIS_ACCOUNT_SERVICE_URL and EIS_COMMERCE_SERVICE_URL.
    /// </summary>
    public class EISProxyCaller
    {
        #region Private members
        /// <summary>
        /// Authorization header sent with every call: OAuth 1.0 (SetOAuth) or bearer token (SetOAuth2), whichever was set last
        /// </summary>
        private string Authorization;

        /// <summary>
        /// Masked e-mail address of the primary contact, from the last secondary contact validation or request
        /// </summary>
        private string PrimaryMaskedEmailID;

        /// <summary>
        /// Order priced by the last quote; PlaceOrder places it
        /// </summary>
        private Order QuotedOrder;
        #endregion //Private members

        #region Properties
        /// <summary>
        /// The user that LookUpAccountByUser and both secondary contact calls send to the account
        /// service.
        /// </summary>
        public string UserID { get; set; }

        public string CAN { get; set; }

        /// <summary>
        /// Accounts found by the last LookUpAccountByUser (empty when none)
        /// </summary>
        public CustomerAccount[] CustAcctColl { get; private set; }
        #endregion //Properties

        #region Constructor
        public EISProxyCaller()
        {
            // Starts as an empty array so callers can enumerate the accounts before any lookup.
            CustAcctColl = new CustomerAccount[0];
        }
        #endregion //Constructor

        #region Methods
        public void SetOAuth(string consumerKey, string consumerSecret, string oauthToken, string oauthSecret)
        {
            // With the PLAINTEXT method the signature is the consumer secret and the token secret,
            // each percent-encoded and joined by '&', then encoded again for the header. For
            // example, secrets "a b" and "c" give "a%20b&c" and then "a%2520b%26c".
            Authorization = string.Format("OAuth oauth_consumer_key=\"{0}\", oauth_token=\"{1}\", oauth_signature_method=\"PLAINTEXT\", oauth_signature=\"{2}\", oauth_version=\"1.0\"",
                Uri.EscapeDataString(consumerKey), Uri.EscapeDataString(oauthToken),
                Uri.EscapeDataString(Uri.EscapeDataString(consumerSecret) + "&" + Uri.EscapeDataString(oauthSecret)));
        }

        public void SetOAuth2(string bearerToken)
        {
            // Replaces any OAuth 1.0 header set before.
            Authorization = "Bearer " + bearerToken;
        }

        /// <summary>
        /// Customer accounts of UserID; null when the service has none
        /// </summary>
        public CustomerAccount[] LookUpAccountByUser()
        {
            TraceMessage.Info("EISProxyCaller.LookUpAccountByUser");
            CustomerAccount[] accounts = CallAccount(client => client.lookUpAccountByUser(UserID));
            // The property never becomes null, while the caller still gets the service's raw
            // result, which may be null.
            CustAcctColl = accounts ?? new CustomerAccount[0];
            return accounts;
        }

        public BillingProfile[] LookUpBillingProfile(string productAccount)
        {
            TraceMessage.Info("EISProxyCaller.LookUpBillingProfile");
            // A null answer from the service becomes an empty array, so callers need no null
            // check.
            return CallCommerce(client => client.lookUpBillingProfile(productAccount)) ?? new BillingProfile[0];
        }

        public string GetPrimaryCACIMaskedEmailID()
        {
            return PrimaryMaskedEmailID;
        }

        public CACIREQUESTSTATE SecondaryCACIValidate(string licenseNumber, string realmId)
        {
            TraceMessage.Info("EISProxyCaller.SecondaryCACIValidate");
            // SecondaryCACIState also stores the masked e-mail from the result, so
            // GetPrimaryCACIMaskedEmailID reflects the latest validate or create call.
            return SecondaryCACIState(CallAccount(client => client.validateSecondaryContact(UserID, licenseNumber, realmId)));
        }

        public CACIREQUESTSTATE SecondaryCACICreateRequest(string licenseNumber, string realmId)
        {
            TraceMessage.Info("EISProxyCaller.SecondaryCACICreateRequest");
            return SecondaryCACIState(CallAccount(client => client.createSecondaryContactRequest(UserID, licenseNumber, realmId)));
        }

        /// <summary>
        /// Prices the requested items; the priced order is kept for PlaceOrder
        /// </summary>
        public Order GetQuoteForItemsByRealm(EISProduct.EISQuoteRequest quoteRequest)
        {
            TraceMessage.Info("EISProxyCaller.GetQuoteForItemsByRealm");
            // Each dictionary entry becomes one line item. For example, {"A": 2} gives a single
            // item with itemCode "A" and quantity 2.
            Order order = new Order
            {
                realmId = quoteRequest.RealmId,
                billingProfileId = quoteRequest.BillingProfileId,
                orderLineItems = quoteRequest.Items.Select(item => new OrderLineItem { itemCode = item.Key, quantity = item.Value }).ToArray()
            };
            // Stores whatever the service returns, replacing the previous quote.
            QuotedOrder = CallCommerce(client => client.getQuoteForItemsByRealm(order));
            return QuotedOrder;
        }

        public bool PlaceOrder(string cvv)
        {
            TraceMessage.Info("EISProxyCaller.PlaceOrder");
            // Sends the order stored by the most recent GetQuoteForItemsByRealm together with the
            // card's CVV.
            return CallCommerce(client => client.placeOrder(QuotedOrder, cvv));
        }
        #endregion //Methods

        #region Private methods
        private CACIREQUESTSTATE SecondaryCACIState(SecondaryContactResult result)
        {
            PrimaryMaskedEmailID = result.primaryContactMaskedEmail;
            return (CACIREQUESTSTATE)result.state;
        }

        private T CallAccount<T>(Func<AccountInterface, T> call)
        {
            // A new client is created for every call and disposed after it, and the address is
            // read from the environment each time, so a change to the variable applies to the next
            // call.
            using (AccountInterfaceClient client = new AccountInterfaceClient(new BasicHttpBinding(), new EndpointAddress(Environment.GetEnvironmentVariable("EIS_ACCOUNT_SERVICE_URL"))))
            {
                return Call(client.InnerChannel, () => call(client));
            }
        }

        private T CallCommerce<T>(Func<CommerceInterface, T> call)
        {
            using (CommerceInterfaceClient client = new CommerceInterfaceClient(new BasicHttpBinding(), new EndpointAddress(Environment.GetEnvironmentVariable("EIS_COMMERCE_SERVICE_URL"))))
            {
                return Call(client.InnerChannel, () => call(client));
            }
        }

        /// <summary>
        /// Makes the call with the Authorization header, if one was set
        /// </summary>
        private T Call<T>(IClientChannel channel, Func<T> call)
        {
            // The scope makes this channel's operation context current, so the header applies only
            // to the call made inside it.
            using (new OperationContextScope(channel))
            {
                if (Authorization != null)
                {
                    HttpRequestMessageProperty request = new HttpRequestMessageProperty();
                    request.Headers["Authorization"] = Authorization;
                    // Adding the property under its Name key puts the header on the outgoing HTTP
                    // request.
                    OperationContext.Current.OutgoingMessageProperties[HttpRequestMessageProperty.Name] = request;
                }
                return call();
            }
        }
        #endregion //Private methods
    }
}
