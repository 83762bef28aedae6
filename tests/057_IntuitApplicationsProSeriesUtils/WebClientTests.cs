/*
 * Points the ProSeries web clients at a LocalServer. Its lambda picks a reply by request path or
 * body, and it records every request. Each test can therefore check both what a client returned
 * and what it sent. IntuitWebRequest is tested for posting, GET, file downloads and UTF-8 bodies.
 * EfeWebClient is tested for posting, the NGA charge requests for their JSON mapping and error
 * text, and BoxUploader for its three-request upload.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Intuit.Applications.ProSeries.Utils.Box;
using Intuit.Applications.ProSeries.Utils.WebService;
using Intuit.Applications.ProSeries.Utils.WebService.Resources;
using Xunit;

namespace Tests.ProSeriesUtils
{
    public class WebClientTests
    {
        /// <summary>
        /// Form-encoded charge fields that the NGA requests turn into JSON: ExpDate 0928 becomes
        /// month 09 and year 2028, and CCType 2 becomes the card type Discover.
        /// </summary>
        private const string Charge = "ChargeAmount=25.00&CCNumber=4111111111111111&ExpDate=0928&CCType=2&Key=K1&ZipCode=02134&CustNumber=C77&ProductYear=2021";

        [Fact]
        public void IntuitWebRequestPostsDataAndGetsFiles()
        {
            // forms.zip and /post get replies; every other path gets a 404, which the missing file
            // below relies on.
            using (var server = new LocalServer(r => r.Path == "/files/forms.zip"
                ? LocalServer.Reply(200, "application/zip", "ZIPDATA")
                : r.Path == "/post" ? LocalServer.Reply(200, "text/plain", "got " + r.Text) : LocalServer.Reply(404, "text/plain", "none")))
            {
                var web = new IntuitWebRequest { AppId = "proseries", ContentType = "text/plain" };
                // /post echoes the body, so the reply shows the data arrived unchanged.
                Assert.Equal("got a=1&b=2", web.PostData(server.Url + "post", "a=1&b=2"));
                // AppId travels as the intuit_offeringid header, and the request carries a GUID as
                // intuit_tid.
                Assert.Equal("proseries", server.Requests[0].Headers["intuit_offeringid"]);
                Assert.True(Guid.TryParse(server.Requests[0].Headers["intuit_tid"], out _));

                string dir = Path.Combine(Path.GetTempPath(), "psutils_" + Guid.NewGuid().ToString("N"));
                string result = null;
                // The file lands in dir under its own name, and result is set to that full path.
                Assert.True(web.GetFile(server.Url + "files/", "forms.zip", dir, ref result));
                Assert.Equal(Path.Combine(dir, "forms.zip"), result);
                Assert.Equal("ZIPDATA", File.ReadAllText(result));

                // A path with no route answers 404, so GetFile returns false and keeps the status
                // in LastErrorCode.
                Assert.False(web.GetFile(server.Url + "files", "missing.zip", dir, ref result));
                Assert.Equal(404, web.LastErrorCode);
            }
        }

        [Fact]
        public void IntuitWebRequestWithGetSendsNoBodyAndReadsTheReply()
        {
            using (var server = new LocalServer(r => LocalServer.Reply(200, "text/plain", "forms list")))
            {
                var web = new IntuitWebRequest { Method = "GET", Timeout = 10000 };
                // Data is passed, but the request goes out as a GET; the reply body is still
                // returned.
                Assert.Equal("forms list", web.PostData(server.Url + "forms", "year=2021"));
                Assert.Equal("GET", server.Requests[0].Method);
            }
        }

        [Fact]
        public void IntuitWebRequestPostsAccentedLettersAsUtf8()
        {
            using (var server = new LocalServer(r => LocalServer.Reply(200, "application/json", "got " + r.Text)))
            {
                var web = new IntuitWebRequest { ContentType = "application/json" };
                Assert.Equal("got {\"city\":\"Montréal\"}", web.PostData(server.Url + "post", "{\"city\":\"Montréal\"}"));
                // The raw bytes match UTF-8, in which é takes two bytes.
                Assert.Equal(Encoding.UTF8.GetBytes("{\"city\":\"Montréal\"}"), server.Requests[0].Body);
            }
        }

        [Fact]
        public void EfeWebClientPostsTheBody()
        {
            using (var server = new LocalServer(r => LocalServer.Reply(200, "text/plain", "ack:" + r.Text)))
            {
                // The echo carries the body back with é intact.
                Assert.Equal("ack:return=é", new EfeWebClient().PostData(server.Url + "efe", "return=é"));
                Assert.Equal("POST", server.Requests[0].Method);
            }
        }

        [Fact]
        public void NGAChargeRequestsSendJsonAndMapTheAnswer()
        {
            // Only a body holding key k1 gets TRANSMITTED; Key=K1 is sent as k1, so Key=K2 below
            // gets the 402 decline.
            using (var server = new LocalServer(r => r.Text.Contains("\"key\":\"k1\"")
                ? LocalServer.Reply(200, "application/json", "{\"transactionStatus\":\"TRANSMITTED\"}")
                : LocalServer.Reply(402, "application/json", "{\"transactionStatus\":\"DECLINED\",\"transactionMessage\":\"card expired\"}")))
            {
                // A TRANSMITTED answer maps to SuccessReturn.
                Assert.Equal(NGAWebRequestResources.SuccessReturn, new NGAChargeCCWebRequest().PostData(server.Url + "charge", Charge));
                string sent = server.Requests[0].Text;
                Assert.Contains("\"cardType\":\"Discover\"", sent);
                Assert.Contains("\"cardExpirationMonth\":\"09\"", sent);
                Assert.Contains("\"cardExpirationYear\":\"2028\"", sent);
                Assert.Contains("\"downloadOnly\":\"0\"", sent);
                Assert.Equal("application/json", server.Requests[0].Headers["Content-Type"]);

                // The wallet request also passes the card number through into the JSON.
                Assert.Equal(NGAWebRequestResources.SuccessReturn, new NGAWalletChargeCCWebRequest().PostData(server.Url + "wallet", Charge));
                Assert.Contains("\"cardNumber\":\"4111111111111111\"", server.Requests[1].Text);

                string declined = new NGAChargeCCWebRequest().PostData(server.Url + "charge", Charge.Replace("Key=K1", "Key=K2"));
                // The decline text is the error header, the additional-info text and the server's
                // transactionMessage joined in that order.
                Assert.Equal(NGAWebRequestResources.UserErrorMessageHeader + NGAWebRequestResources.UserErrorMessageAdditionalInfo + "card expired", declined);
            }
        }

        [Fact]
        public void BoxUploaderGetsTokenAndUploadUrlThenUploadsTheFile()
        {
            // Declared first so the reply lambda can put the server's own URL into upload_url; the
            // lambda reads it only once requests arrive.
            LocalServer server = null;
            server = new LocalServer(r =>
                r.Path == "/app-api/file-request-web/public/form-response" ? LocalServer.Reply(200, "application/json", "{\"uploadToken\":\"tok-1\"}")
                : r.Path == "/api/2.1/files/content" ? LocalServer.Reply(200, "application/json", "{\"upload_url\":\"" + server.Url + "upload\"}")
                : r.Path == "/upload" ? LocalServer.Reply(201, "application/json", "{}") : LocalServer.Reply(404, "text/plain", ""));
            using (server)
            {
                string oldBoxUrl = Environment.GetEnvironmentVariable("INTUIT_BOX_URL");
                // BoxUploader takes its base URL from INTUIT_BOX_URL, given here without the
                // trailing slash.
                Environment.SetEnvironmentVariable("INTUIT_BOX_URL", server.Url.TrimEnd('/'));
                string file = Path.Combine(Path.GetTempPath(), "psutils_" + Guid.NewGuid().ToString("N") + ".pdf");
                File.WriteAllText(file, "PDF-BYTES");
                string config = "{\"RequestUrl\":\"https://box.example/f/1\",\"RequestFormVersionId\":\"7\",\"ParentFolderId\":\"42\"}";

                Assert.True(new BoxUploader().UploadFileToBox(config, file, "return.pdf"));

                // A token request, then an OPTIONS call to files/content that returns the upload
                // URL, then the upload itself.
                Assert.Equal(new[] { "POST", "OPTIONS", "POST" }, server.Requests.Select(r => r.Method).ToArray());
                Assert.Contains("\"formVersionId\": \"7\"", server.Requests[0].Text);
                // 9 is the byte length of PDF-BYTES.
                Assert.Contains("\"size\": 9", server.Requests[0].Text);
                // The upload uses the token from the first reply as its bearer.
                Assert.Equal("Bearer tok-1", server.Requests[2].Headers["Authorization"]);
                Assert.Contains("PDF-BYTES", server.Requests[2].Text);
                // The uploaded name is return.pdf with digits inserted before the extension.
                Assert.Matches("return-\\d+\\.pdf", server.Requests[2].Text);

                // A config that is not JSON makes the upload return false.
                Assert.False(new BoxUploader().UploadFileToBox("not json", file));
                Environment.SetEnvironmentVariable("INTUIT_BOX_URL", oldBoxUrl);
                File.Delete(file);
            }
        }
    }
}
