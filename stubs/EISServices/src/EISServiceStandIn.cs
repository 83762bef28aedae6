// Stand-in for the maker's EIS account and commerce SOAP services: serves the contracts of EISIntegration's service
// references on a local address with WCF, answering from EISServiceData. Every call is recorded in Calls (operation,
// argument, Authorization header) and written to the console.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using EISIntegration.AccountInterfaceServiceRef;
using EISIntegration.CommerceInterfaceServiceRef;

namespace EISServices
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class EISServiceStandIn : AccountInterface, CommerceInterface, IDisposable
    {
        private readonly EISServiceData data;
        private readonly ServiceHost host;
        private readonly HashSet<string> pendingRequests = new HashSet<string>();
        public readonly List<string> Calls = new List<string>();

        /// <summary>Serves baseUrl + "AccountInterface" and baseUrl + "CommerceInterface" (baseUrl ends with '/').</summary>
        public EISServiceStandIn(string baseUrl, EISServiceData data)
        {
            this.data = data;
            host = new ServiceHost(this, new Uri(baseUrl));
            host.AddServiceEndpoint(typeof(AccountInterface), new BasicHttpBinding(), "AccountInterface");
            host.AddServiceEndpoint(typeof(CommerceInterface), new BasicHttpBinding(), "CommerceInterface");
            host.Open();
        }

        public void Dispose() { host.Close(); }

        public CustomerAccount[] lookUpAccountByUser(string userId)
        {
            Record("lookUpAccountByUser", userId);
            return AccountsOf(userId).Select(a => a.CustomerAccount).ToArray();
        }

        public SecondaryContactResult validateSecondaryContact(string userId, string licenseNumber, string realmId)
        {
            Record("validateSecondaryContact", userId + " " + licenseNumber + " " + realmId);
            return SecondaryContact(userId, licenseNumber, realmId, false);
        }

        public SecondaryContactResult createSecondaryContactRequest(string userId, string licenseNumber, string realmId)
        {
            Record("createSecondaryContactRequest", userId + " " + licenseNumber + " " + realmId);
            return SecondaryContact(userId, licenseNumber, realmId, true);
        }

        public BillingProfile[] lookUpBillingProfile(string productAccount)
        {
            Record("lookUpBillingProfile", productAccount);
            return data.BillingProfiles.Where(b => b.ProductAccount == productAccount).SelectMany(b => b.Profiles).ToArray();
        }

        public Order getQuoteForItemsByRealm(Order order)
        {
            Record("getQuoteForItemsByRealm", order.realmId);
            foreach (OrderLineItem line in order.orderLineItems)
            {
                ItemEntry item = data.Items.FirstOrDefault(i => i.Code == line.itemCode);
                if (item == null)
                    throw new FaultException("Unknown item " + line.itemCode);
                line.lineItemTotalDiscount = item.Discount * line.quantity;
                line.netPrice = item.Price * line.quantity - line.lineItemTotalDiscount;
                line.taxRate = item.TaxRate;
                line.taxType = item.TaxType;
                line.taxAmount = Math.Round(line.netPrice * item.TaxRate, 2);
                line.lineTotal = line.netPrice + line.taxAmount;
            }
            return order;
        }

        /// <summary>No payment is taken here (a billing stand-in answers unpaid): the order is never placed.</summary>
        public bool placeOrder(Order order, string cvv)
        {
            Record("placeOrder", order == null ? null : order.billingProfileId);
            return false;
        }

        private IEnumerable<AccountEntry> AccountsOf(string userId)
        {
            return data.Accounts.Where(a => (a.Users ?? "").Split(' ').Contains(userId));
        }

        private SecondaryContactResult SecondaryContact(string userId, string licenseNumber, string realmId, bool create)
        {
            AccountEntry account = data.Accounts.FirstOrDefault(a => a.LicenseNumber == licenseNumber && a.RealmId == realmId);
            CustomerAccountContact primary = account == null ? null
                : (account.CustomerAccount.customerContacts ?? new CustomerAccountContact[0]).FirstOrDefault(c => c.primary);
            if (primary == null)
                return new SecondaryContactResult { state = SecondaryContactState.NO_PRIMARY };
            var result = new SecondaryContactResult { primaryContactMaskedEmail = Mask(primary.primaryEmailAddress) };
            string request = userId + " " + account.CustomerAccount.customerAccountNumber;
            lock (pendingRequests)
            {
                if (AccountsOf(userId).Contains(account))
                    result.state = SecondaryContactState.ALREADY_CONTACT;
                else if (pendingRequests.Contains(request))
                    result.state = SecondaryContactState.REQUEST_PENDING;
                else if (create && pendingRequests.Add(request))
                    result.state = SecondaryContactState.REQUEST_CREATED;
                else
                    result.state = SecondaryContactState.REQUEST_ALLOWED;
            }
            return result;
        }

        /// <summary>First letter of the mailbox, then stars, then the domain: a****@example.com.</summary>
        private static string Mask(string email)
        {
            int at = (email ?? "").IndexOf('@');
            return at < 1 ? email : email[0] + new string('*', at - 1) + email.Substring(at);
        }

        private void Record(string operation, string argument)
        {
            var request = OperationContext.Current.IncomingMessageProperties[HttpRequestMessageProperty.Name] as HttpRequestMessageProperty;
            string call = operation + " " + argument + " [" + (request == null ? null : request.Headers["Authorization"]) + "]";
            lock (Calls) Calls.Add(call);
            Console.WriteLine(call);
        }
    }
}
