/*
 * Tests the EISData facade against a local HTTP service on a free loopback port that answers from
 * eisdata.xml beside this file. EISServer starts the service lazily, once per process, and first
 * points the account and commerce URLs at it through environment variables. SignIn sets the user
 * and bearer token on the facade. The tests check customer details, account choice by customer
 * account number, billing profiles, quotes and orders, and the secondary CACI flow, partly through
 * the call log the service keeps.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using EISIntegration;
using EISIntegration.EISProduct;
using EISServices;
using Xunit;

namespace Tests.EISIntegration
{
    /// <summary>
    /// The EIS service stand-in on a free 127.0.0.1 port, answering from eisdata.xml beside these tests; the proxy
    /// finds it through EIS_ACCOUNT_SERVICE_URL / EIS_COMMERCE_SERVICE_URL.
    /// </summary>
    internal static class EISServer
    {
        /// <summary>
        /// Lazy runs the port choice and environment setup once, on first use, so all tests share
        /// one service.
        /// </summary>
        private static readonly Lazy<EISServiceStandIn> server = new Lazy<EISServiceStandIn>(() => Start());

        public static EISServiceStandIn Instance => server.Value;

        /// <summary>
        /// CallerFilePath fills source with this file's path at compile time, so eisdata.xml is
        /// found beside the source rather than beside the build output.
        /// </summary>
        private static EISServiceStandIn Start([CallerFilePath] string source = "")
        {
            // Port 0 lets the OS pick a free port; the listener is stopped straight away so the
            // service can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/";
            listener.Stop();
            Environment.SetEnvironmentVariable("EIS_ACCOUNT_SERVICE_URL", url + "AccountInterface");
            Environment.SetEnvironmentVariable("EIS_COMMERCE_SERVICE_URL", url + "CommerceInterface");
            return new EISServiceStandIn(url, EISServiceData.Load(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(source), "eisdata.xml")));
        }

        /// <summary>The facade signed in as the given user.</summary>
        public static EISData SignIn(string user)
        {
            // Reading Instance starts the service and sets the URLs before the facade makes any
            // call; the local itself is not used afterwards.
            var server = Instance;
            EISData eis = EISData.GetEISDataInstance();
            eis.SetAuthID(user);
            // The token is sent as 'Bearer tok-<user>', as the call log check below shows.
            eis.SetOAuth2("tok-" + user);
            return eis;
        }
    }

    public class EISDataTests
    {
        [Fact]
        public void GetCustomerDetails_GivesBusinessInfoAndPrimaryContact_WithTheBearerToken()
        {
            EISCustomer cust = EISServer.SignIn("ann").GetCustomerDetails();

            Assert.Equal("CAN-100", cust.BusinessInfo.CAN);
            Assert.Equal("C-1", cust.BusinessInfo.CACI);
            Assert.Equal("Ann's Bakery", cust.BusinessInfo.BusinessName);
            Assert.Equal("Springfield", cust.BusinessInfo.BillingAddress.City);
            Assert.Null(cust.BusinessInfo.ShippingAddress.City);   // no shipToAddress
            Assert.Equal("Ann", cust.CustAccount.FirstName);        // the contact named by primaryCustomerAccountContactId
            Assert.Equal("ann@bakery.example", cust.CustAccount.PrimaryEmailAddress);
            // The service logs the method, the user and the Authorization value it received.
            Assert.Contains("lookUpAccountByUser ann [Bearer tok-ann]", EISServer.Instance.Calls);
        }

        [Fact]
        public void SeveralAccounts_TheCANPicksTheAccountAndItsBillingProfile()
        {
            EISData eis = EISServer.SignIn("bob");
            eis.SetCustomerAccountNumber("CAN-999");
            // A customer account number with no matching account gives null details.
            Assert.Null(eis.GetCustomerDetails());

            eis.SetCustomerAccountNumber("CAN-300");
            Assert.Equal("Bob's Boats", eis.GetCustomerDetails().BusinessInfo.BusinessName);
            Assert.Equal("BP-300", eis.GetBillingProfile().BillingProfileList.Single().BillingProfileId);
        }

        [Fact]
        public void GetBillingProfile_AddsProfilesWithAPaymentMethod()
        {
            EISCustBillingProfile profile = EISServer.SignIn("ann").GetBillingProfile().BillingProfileList.Single();   // BP-2 has none

            Assert.Equal("BP-1", profile.BillingProfileId);
            Assert.Equal("12345", profile.Address.PostalCode);
            Assert.Equal(new[] { "BILLING" }, profile.CustContactInfo.Roles);
            Assert.True(profile.CustContactInfo.StatusSpecified);
            Assert.Equal(EISCreditCardInfo.CreditCardAccountType.MASTERCARD, profile.CreditCardInfo.AccountType);
            Assert.Equal("************4242", profile.CreditCardInfo.AccountNumber);
            Assert.Equal(2029, profile.CreditCardInfo.ExpirationYear);
        }

        [Fact]
        public void Quote_GivesPrices_AndPlaceOrderGivesTheServiceResult()
        {
            EISData eis = EISServer.SignIn("ann");
            var request = new EISQuoteRequest { RealmId = "9001", BillingProfileId = "BP-1" };
            request.Items.Add("PAYROLL", 2);

            EISQuoteData quote = eis.GetQuoteForProduct(request);

            // Worked numbers from the service: a 10.00 discount leaves 90.00 net, and 7.20 tax (8%
            // of 90.00) gives a total of 97.20.
            Assert.Equal(10.00m, quote.Discount);
            Assert.Equal(90.00m, quote.NetPrice);
            Assert.Equal(7.20m, quote.TaxAmount);
            Assert.Equal(97.20m, quote.Total);
            Assert.Equal("SALES", quote.TaxType);
            // PlaceOrder returns the service's answer, which is false for "123".
            Assert.False(eis.PlaceOrder("123"));
        }

        [Fact]
        public void SecondaryCACI_MaskedPrimaryEmail_Request_AndNoPrimary()
        {
            EISData eis = EISServer.SignIn("carl");
            eis.SetCACIInfo("1111-2222", "9001");

            Assert.Equal(CACIREQUESTSTATE.REQUEST_ALLOWED, eis.SecondaryCACIValidate());
            // The primary's address comes back masked after its first letter.
            Assert.Equal("a**@bakery.example", eis.GetPrimaryCACIEmailID());
            Assert.Equal(CACIREQUESTSTATE.REQUEST_CREATED, eis.SecondaryCACICreateRequest());

            eis.SetCACIInfo("0000-0000", "1");
            Assert.Equal(CACIREQUESTSTATE.NO_PRIMARY, eis.SecondaryCACIValidate());   // no account for that company
            eis.SetAuthID("");
            Assert.Equal(CACIREQUESTSTATE.NO_PRIMARY, eis.SecondaryCACIValidate());   // nobody signed in: no call
        }
    }
}
