/*
 * Drives the bridge's e-invoice calls in one sequence against a LocalServer that plays both the
 * e-invoice service and the identity service. The handler answers realm attribute requests with a
 * consent value. It refuses the delete of "inv-gone" with 404 and rejects the first void PUT with
 * 401. Every other request gets a paylink built from the invoice id in the path. The test then
 * reads the server's request log line by line to check the method, path, authorization and body in
 * call order. It restores the environment variable and the culture it changed.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using BrareTro;
using Xunit;

namespace Tests.BrareTroTests
{
    /// <summary>The bridge's e-invoice calls (040) against an e-invoice service and an identity service on 127.0.0.1.</summary>
    public class EInvoiceTests
    {
        [Fact]
        public void PaylinkUpdatePdfVoidDeleteAndMerchantConsent()
        {
            string oldUrl = Environment.GetEnvironmentVariable("EINVOICE_URL");
            CultureInfo oldCulture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US"); // the user's locale, sent as intuit_locale/intuit_country
            // Only the first void PUT gets 401; the post-decrement makes every later one pass.
            int unauthorized = 1;
            using (var server = new LocalServer((request, body) =>
            {
                if (request.Url.AbsolutePath.StartsWith("/v1/realms/"))
                {
                    return Tuple.Create(200, request.HttpMethod == "GET"
                        ? "{\"offeringAttribute\":[{\"name\":\"agreedTermsToSendL3Data\",\"value\":[\"Accepted\"]}]}" : "{}");
                }
                if (request.HttpMethod == "DELETE" && request.Url.AbsolutePath.EndsWith("/inv-gone"))
                {
                    return Tuple.Create(404, "no such invoice");
                }
                if (request.HttpMethod == "PUT" && body.Contains("void") && unauthorized-- > 0)
                {
                    return Tuple.Create(401, "expired");
                }
                // For "/einvoice/inv-1", Segments is "/", "einvoice/", "inv-1", so index 2 is the
                // invoice id.
                return Tuple.Create(200, "{\"paylink\":\"https://pay.example/i/" + request.Url.Segments[2] + "\"}");
            }))
            using (var host = new HostFolder("PaymentsTicket=ticket-2\nEnvironment=test\n[BaseURLs]\nIUS=" + server.Url.TrimEnd('/') + "\n"))
            {
                // server.Url ends in "/", so this gives ".../einvoice", and invoice calls go to
                // /einvoice/<id>.
                Environment.SetEnvironmentVariable("EINVOICE_URL", server.Url + "einvoice");
                try
                {
                    ICNInteraction icn = ICNInteraction.Instance;
                    Assert.Equal("https://pay.example/i/inv-1", icn.GetInvoicePaylink("{\"amount\":10}", "inv-1"));
                    int status = 0;
                    Assert.Equal("https://pay.example/i/inv-1", icn.UpdateInvoiceData("{\"amount\":12}", "inv-1", ref status));
                    string pdf = Path.Combine(host.Dir, "inv-1.pdf");
                    File.WriteAllText(pdf, "%PDF-1.4 invoice");
                    Assert.Equal("Invoice PDF uploaded successfully", icn.UploadInvoicePDF("inv-1", pdf));
                    Assert.True(icn.VoidInvoice("{\"status\":\"void\"}", "inv-1"));
                    Assert.True(icn.DeleteInvoice("inv-1"));
                    Assert.Equal("SUCCESS", icn.SetEInvoiceL3MerchantConsentToIUS("realm-9", "Accepted"));
                    Assert.Equal("Accepted", icn.GetEInvoiceL3MerchantConsentFromIUS("realm-9"));

                    // Each line reads "method path authorization body" in the order the server
                    // received the requests.
                    string[] calls = server.Received.Split('\n');
                    Assert.StartsWith("POST /einvoice/inv-1 Intuit_IAM_Authentication intuit_token=ticket-2 {\"amount\":10}", calls[0]);
                    Assert.StartsWith("PUT /einvoice/inv-1 ", calls[1]);
                    // The PDF upload sends the file's raw text as the body of a PUT.
                    Assert.Equal("PUT /einvoice/inv-1 Intuit_IAM_Authentication intuit_token=ticket-2 %PDF-1.4 invoice", calls[2]);
                    // calls[3] is the void that got 401, and calls[4] is its repeat, which
                    // succeeded and made VoidInvoice return true.
                    Assert.StartsWith("PUT /einvoice/inv-1 ", calls[3]);
                    Assert.StartsWith("PUT /einvoice/inv-1 ", calls[4]);
                    Assert.StartsWith("DELETE /einvoice/inv-1 ", calls[5]);
                    Assert.Contains("PUT /v1/realms/realm-9/attributes ", calls[6]);
                    Assert.Contains("\"value\": \"Accepted\"", calls[6]);
                    Assert.StartsWith("GET /v1/realms/realm-9/attributes?attr_namespace=", calls[7]);
                    // The log file lands in the folder that HostFolder set as LogFolder.
                    Assert.Contains("SignInToPayments", File.ReadAllText(Path.Combine(host.Dir, "HostCalls.log")));

                    // a delete the service refuses is not reported as done
                    Assert.False(icn.DeleteInvoice("inv-gone"));
                }
                finally
                {
                    // The environment variable and the thread culture belong to the process and
                    // the thread, so both are restored even when an assertion fails.
                    Environment.SetEnvironmentVariable("EINVOICE_URL", oldUrl);
                    Thread.CurrentThread.CurrentCulture = oldCulture;
                }
            }
        }
    }
}
