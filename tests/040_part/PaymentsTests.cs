/*
 * Calls Module1's payments functions the way the native host does: wide-character pointers pinned
 * with fixed, null first arguments, and host settings written by HostFolder. The reader test walks
 * the EMV workflow from connect to disconnect, reading the state JSON between steps. The invoice
 * test points the e-invoice and identity URLs at a LocalServer whose handler answers with paylink
 * or consent bodies, then checks the server's request log line by line. The identity tests clear
 * the sign-in and storage singletons, sign a user in or save credentials, and check what the
 * bridge reads back.
 */
extern alias FeaturesInterop;

using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using BrareTro;
using BrareTro.PaymentsIdentity;
using ROAHelper.Model;
using ROAHelper.Utils;
using Tests.BrareTroTests;
using Xunit;
using Bridge = FeaturesInterop::Module1;

namespace Tests.FeaturesInteropTests
{
    // Payments (050) as the native host calls them through Module1: the reader (BBPOS stand-in, [EmvReader]), e-invoice and
    // L3 consent against a service on 127.0.0.1 (050's LocalServer), the payments user kept by the sign-in.
    public unsafe class PaymentsTests
    {
        [Fact]
        public void ChipSaleThroughTheBridgeIsApprovedWithBatchData()
        {
            // The EmvReader section sets up the reader: present, a card inserted, its card data,
            // and one application.
            using (new HostFolder("[SBSSettings]\nEMV.VendorToken=vendor-token\n[EmvReader]\nPresent=1\nCard=insert\n"
                + "CardTlv=5A0847617390010101195F24032512319F34031F0302\nApplications=A0000000031010 VISA CREDIT\n"))
            {
                // The steps follow the workflow's order: connect, device check, session start,
                // then the transaction. The connected check comes before the session starts.
                Bridge.ConnectEmvUsb();
                Bridge.CheckEmvDeviceHere();
                Assert.True(Bridge.IsEmvDeviceConnected());
                Bridge.InitializeEmvSession();
                fixed (char* amount = "12.34")
                {
                    // The amount "12.34" reappears in the card parameters as its digits without
                    // the point, inside the value asserted below.
                    Bridge.StartEmvTransaction(amount);
                }
                // The workflow pauses at RequestFinalConfirm. With the card still inserted,
                // ShowEmvFinalConfirmation moves it on to the card parameters.
                Assert.Contains("\"Status\":\"RequestFinalConfirm\"", new string(Bridge.GetEmvWorkflowState()));
                Bridge.ShowEmvFinalConfirmation(); // card still in: confirmed
                string card = new string(Bridge.GetEmvCardParameters());
                Assert.Contains("\"ICCRequestData\":\"4F07A0000000031010", card);
                Assert.Contains("9F0206000000001234", card);
                // The online result string comes back unchanged inside the batch data. After that,
                // the state reports a returned transaction result of APPROVED.
                fixed (char* answer = "8A023030")
                {
                    Bridge.SendEmvOnlineResult(answer);
                }
                Assert.Contains("8A023030", new string(Bridge.GetEmvBatchData()));
                string state = new string(Bridge.GetEmvWorkflowState());
                Assert.Contains("\"Status\":\"ReturnTransactionResult\"", state);
                Assert.Contains("\"TxnResult\":\"APPROVED\"", state);
                Bridge.DisconnectEmvUsb();
            }
        }

        [Fact]
        public void InvoicePaylinkVoidDeleteAndL3ConsentThroughTheBridge()
        {
            // The environment variable and culture are saved here so the finally block can restore
            // them for other tests.
            string oldUrl = Environment.GetEnvironmentVariable("EINVOICE_URL");
            CultureInfo oldCulture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US"); // sent as intuit_locale/intuit_country
            // Shared between the server handler and the asserts. It stays null until a consent PUT
            // arrives, and while it is null a GET answers an empty body, which the bridge reports
            // as "None".
            string consent = null;
            using (var server = new LocalServer((request, body) =>
            {
                // Consent requests: a PUT records Accepted or Declined from its body and answers
                // empty. A GET answers the agreedTermsToSendL3Data attribute holding the recorded
                // value.
                if (request.Url.AbsolutePath.StartsWith("/v1/realms/"))
                {
                    if (request.HttpMethod == "PUT") consent = body.Contains("\"Accepted\"") ? "Accepted" : "Declined";
                    return Tuple.Create(200, request.HttpMethod == "PUT" || consent == null ? "" :
                        "{\"offeringAttribute\":[{\"name\":\"agreedTermsToSendL3Data\",\"value\":[\"" + consent + "\"]}]}");
                }
                // Every other request is treated as an e-invoice call. For /einvoice/inv-1 the
                // segments are "/", "einvoice/" and "inv-1", so Segments[2] gives the id that ends
                // the paylink.
                return Tuple.Create(200, "{\"paylink\":\"https://pay.example/i/" + request.Url.Segments[2] + "\"}");
            }))
            using (var host = new HostFolder("PaymentsTicket=ticket-2\nEnvironment=test\nRealmId=realm-9\n[BaseURLs]\nIUS=" + server.Url.TrimEnd('/') + "\n"))
            {
                Environment.SetEnvironmentVariable("EINVOICE_URL", server.Url + "einvoice");
                // The static field is set to null so the next call builds a new integration, which
                // reads the EINVOICE_URL just set. It is cleared again in finally so later tests
                // do not keep this server's URL.
                FieldInfo icn = typeof(ICNInteraction).GetField("_icnIntegration", BindingFlags.NonPublic | BindingFlags.Static);
                icn.SetValue(null, null); // the service URL is read when the singleton is made: as in a host process started now
                try
                {
                    fixed (char* meta = "{\"amount\":10}", voided = "{\"status\":\"void\"}", id = "inv-1", realm = "realm-9",
                           accepted = "Accepted", masUrl = "https://mas.example/terms")
                    {
                        Assert.Equal("https://pay.example/i/inv-1", new string(Bridge.GetInvoicePaylink(null, meta, id)));
                        Assert.True(Bridge.VoidInvoice(null, voided, id));
                        Assert.True(Bridge.DeleteInvoice(null, id));

                        Assert.Equal("None", new string(Bridge.GetEInvoiceL3Consent(null, realm)));
                        Assert.Equal("SUCCESS", new string(Bridge.SetEInvoiceL3Consent(null, realm, accepted)));
                        Assert.Equal("Accepted", new string(Bridge.GetEInvoiceL3Consent(null, realm)));
                        Bridge.ShowMerchantConsentMessage(masUrl); // consent given for the host's realm: no window
                    }
                    // One line per request the server received. Seven in total: the three invoice
                    // calls and four consent calls, of which indexes 4 and 6 are checked.
                    string[] calls = server.Received.TrimEnd('\n').Split('\n');
                    Assert.Equal(7, calls.Length);
                    // Each e-invoice call carries the ticket from the host settings as
                    // intuit_token, followed by the request body.
                    Assert.Equal("POST /einvoice/inv-1 Intuit_IAM_Authentication intuit_token=ticket-2 {\"amount\":10}", calls[0]);
                    Assert.Equal("PUT /einvoice/inv-1 Intuit_IAM_Authentication intuit_token=ticket-2 {\"status\":\"void\"}", calls[1]);
                    Assert.StartsWith("DELETE /einvoice/inv-1 ", calls[2]);
                    // Index 4 is the consent PUT and index 6 is the GET after it; both target
                    // realm-9's attributes.
                    Assert.StartsWith("PUT /v1/realms/realm-9/attributes ", calls[4]);
                    Assert.StartsWith("GET /v1/realms/realm-9/attributes?", calls[6]);
                }
                finally
                {
                    icn.SetValue(null, null);
                    Environment.SetEnvironmentVariable("EINVOICE_URL", oldUrl);
                    Thread.CurrentThread.CurrentCulture = oldCulture;
                }
            }
        }

        [Fact]
        public void PaymentsUserReadByTheBridgeIsTheOneSignedIn()
        {
            // CompanyAuthId matches the identity user's RealmIds, which ties the signed-in user to
            // this company.
            using (var host = new HostFolder("CompanyAuthId=company-7\nCurrentUser=Pat\n"
                + "[IUS]\nUser=pat@books.example\nTicket=ticket-42\nRealmIds=company-7\n"))
            {
                // DataFolder points the user's preferences at this temporary host folder.
                File.AppendAllText(Path.Combine(host.Dir, "host.ini"), "[Host]\nDataFolder=" + host.Dir + "\n"); // the user's preferences
                // Both singletons are cleared so that a user left by an earlier test cannot make
                // the first GetPaymentUserInfo return true.
                PaymentsIdentitySignIn.Instance.ClearPaymentsIdentityInstance();
                PaymentsIdentityStorage.Instance.ClearPaymentsIdentityStorageInstance();
                Assert.False(Bridge.GetPaymentUserInfo(null));
                // the sign-in window's callback (the window is WPF): the user signed in at the identity service
                var creds = IUSHelper.SignIn(new IUSOptions("pat@books.example", false, null) { OfferingId = OfferingID.kPay });
                // Feeding the sign-in's credentials to SetPostLoginState yields the SIGNIN state.
                // After that, the bridge reports the user's email and the CurrentUser name.
                Assert.Equal("SIGNIN", PaymentsIdentitySignIn.Instance.SetPostLoginState(creds).ToString());
                Assert.True(Bridge.GetPaymentUserInfo(null));
                Assert.Equal("pat@books.example", new string(Bridge.GetPaymentEmailAddress(null)));
                Assert.Equal("Pat", new string(Bridge.GetPaymentUserName(null)));
                // Signing out leaves no user in the singleton for later tests.
                PaymentsIdentitySignIn.Instance.SignOut();
            }
        }

        [Fact]
        public void SignOutFromTokensThroughTheBridgeDropsTheOfferingsTokens()
        {
            using (var host = new HostFolder("[IUS]\nUser=pat@books.example\nTicket=ticket-42\n"))
            {
                // TokenFolder points the saved credentials into this temporary folder.
                File.AppendAllText(Path.Combine(host.Dir, "host.ini"), "TokenFolder=" + host.Dir + "\n");
                var pay = new IUSOptions("pat@books.example") { OfferingId = OfferingID.kPay };
                // Credentials for the kPay offering are saved first, so SignOutFromTokens has
                // tokens to drop.
                IUSHelper.SaveCredentials(pay, IUSHelper.SignIn(pay));
                fixed (char* offering = "kPay", id = "pat@books.example")
                {
                    // The offering is passed by its enum name, "kPay", together with the user id.
                    Bridge.SignOutFromTokens(null, offering, id);
                }
                Assert.Null(IUSHelper.GetCredentials(pay));
            }
        }
    }
}
