/*
 * Tests for PasswordResetSvc's REST calls, with the local listener replying whatever Reply sets.
 * Each test fixes a status and body, calls one method, and then checks the return status, the ref
 * outputs, and the last request's path, headers and JSON body. The cases show which keys get
 * URL-encoded and how records are joined into a "maskedEmail,hashedData,key,keyType;" list. They
 * also cover the JSON returned for each status code.
 */
using System.Net;
using System.Text.RegularExpressions;
using TSAF;
using Xunit;

namespace Tests.PasswordReset
{
    /// <summary>
    /// xUnit creates one ServiceStandIn for the whole "TSAF services" collection, hands it to each
    /// test class's constructor, and disposes it after the last test.
    /// </summary>
    [CollectionDefinition("TSAF services")]
    public class ServicesCollection : ICollectionFixture<ServiceStandIn> { }

    [Collection("TSAF services")]
    public class PasswordResetSvcTests
    {
        readonly ServiceStandIn server;
        /// <summary>
        /// xUnit builds a new class instance for each test, so every test gets a fresh service
        /// object that is pointed at the listener with token-1.
        /// </summary>
        readonly _PasswordResetSvc svc = new PasswordResetSvc();

        public PasswordResetSvcTests(ServiceStandIn server)
        {
            this.server = server;
            svc.SetUrlTidAndToken(server.Url, "token-1");
        }

        /// <summary>
        /// The answer ignores path and request, so every call until the next Reply gets the same
        /// status and body.
        /// </summary>
        void Reply(int status, string body) => server.Answer = (path, request) => System.Tuple.Create(status, body);

        /// <summary>
        /// Returns the first "name":"value" string in the JSON, or "" when it is absent; the regex
        /// cannot handle an escaped quote inside the value.
        /// </summary>
        static string Field(string json, string name) => Regex.Match(json, "\"" + name + "\":\"([^\"]*)\"").Groups[1].Value;

        [Fact]
        public void GetEmailsContentsList_PostsKeysAndListsTheAnsweredRecords()
        {
            Reply(200, "[{\"maskedEmail\":\"a***@x.com\",\"hashedData\":\"h1\",\"keyType\":\"Accountant\"}," +
                "{\"maskedEmail\":\"b***@x.com\",\"hashedData\":\"h2\",\"keyType\":\"Backup\"}," +
                "{\"keyType\":\"SBO\",\"errorCode\":\"E1\",\"message\":\"no email\"}]");
            string list = null; int count = -1;

            int rc = svc.GetEmailsContentsList("P+1", "S/2", "B 3", "SBO", "guid-9", "31", ref list, ref count);

            Assert.Equal((int)PwdRstSvcStatus.SUCCESS, rc);
            // Each record takes the key whose keyType matches, URL-encoded: Accountant gets "S/2"
            // as "S%2f2" and Backup gets "B 3" as "B+3".
            Assert.Equal("a***@x.com,h1,S%2f2,Accountant;b***@x.com,h2,B+3,Backup;", list);
            Assert.Equal(2, count);
            Assert.Equal("/v2/fetchEmailInfo", server.Path);
            Assert.Equal("token-1", server.Authorization);
            // Only the length of the transactionId header is checked, at 36 characters.
            Assert.Equal(36, server.TransactionId.Length);
            // The first key is labelled with the keyType argument (SBO) and the other two are
            // fixed as Accountant and Backup; each is URL-encoded, so "P+1" is sent as "P%2b1".
            Assert.Contains("{\"key\":\"P%2b1\",\"keyType\":\"SBO\"},{\"key\":\"S%2f2\",\"keyType\":\"Accountant\"},{\"key\":\"B+3\",\"keyType\":\"Backup\"}", server.Body);
            // additionalInfo is URL-encoded XML holding the two last arguments as
            // MajorVersionNumber=31 and FileGUIDNumber=guid-9.
            string info = WebUtility.UrlDecode(Field(server.Body, "additionalInfo"));
            Assert.Contains("<Key>MajorVersionNumber</Key>", info);
            Assert.Contains("<Value>31</Value>", info);
            Assert.Contains("<Key>FileGUIDNumber</Key>", info);
            Assert.Contains("<Value>guid-9</Value>", info);
        }

        [Fact]
        public void GetEmailsContentsList_UnknownKeyTypeGetsNoKeyOfAnotherRecord()
        {
            Reply(200, "[{\"maskedEmail\":\"a\",\"hashedData\":\"h1\",\"keyType\":\"SBO\"},{\"maskedEmail\":\"b\",\"hashedData\":\"h2\",\"keyType\":\"Other\"}]");
            string list = null; int count = 0;

            svc.GetEmailsContentsList("P1", "", "", "SBO", "g", "31", ref list, ref count);

            // The record of unknown keyType "Other" keeps an empty key slot ("b,h2,,Other;")
            // instead of taking another record's key.
            Assert.Equal("a,h1,P1,SBO;b,h2,,Other;", list);
        }

        [Fact]
        public void InitiateTokenRequestForEmail_SucceedsOnNoContentAndFailsOnServerError()
        {
            Reply(204, "");
            // A 204 with no body counts as success.
            Assert.Equal((int)PwdRstSvcStatus.SUCCESS, svc.InitiateTokenRequestForEmail("K%2b1", "h1", "SBO", "g", "31"));
            Assert.Equal("/v2/sendToken", server.Path);
            // Unlike the other calls, this one sends the key exactly as passed, so "K%2b1" is not
            // encoded a second time.
            Assert.StartsWith("{\"key\":\"K%2b1\",\"hashedData\":\"h1\",\"keyType\":\"SBO\",\"additionalInfo\":\"", server.Body);

            Reply(500, "{\"errorCode\":\"E5\",\"message\":\"down\"}");
            // A 500 with an error JSON body maps to FAILED, while a 403 with a plain-text body
            // maps to WEB_EXCEPTION.
            Assert.Equal((int)PwdRstSvcStatus.FAILED, svc.InitiateTokenRequestForEmail("K", "h1", "SBO", "g", "31"));
            Reply(403, "forbidden");
            Assert.Equal((int)PwdRstSvcStatus.WEB_EXCEPTION, svc.InitiateTokenRequestForEmail("K", "h1", "SBO", "g", "31"));
        }

        /// <summary>
        /// The same status 499 maps to USED or INVALID depending on the errorCode in the body,
        /// whereas 500 maps to FAILED.
        /// </summary>
        [Theory]
        [InlineData(200, "", PwdRstSvcStatus.SUCCESS)]
        [InlineData(499, "{\"errorCode\":\"T1\",\"message\":\"used\"}", PwdRstSvcStatus.USED)]
        [InlineData(499, "{\"errorCode\":\"T2\",\"message\":\"invalid\"}", PwdRstSvcStatus.INVALID)]
        [InlineData(500, "{\"errorCode\":\"T3\",\"message\":\"expired\"}", PwdRstSvcStatus.FAILED)]
        public void ValidateToken_MapsTheReplyToItsStatus(int status, string body, PwdRstSvcStatus expected)
        {
            Reply(status, body);

            Assert.Equal((int)expected, svc.ValidateToken("123456", "h1", "g", "31"));
            Assert.Equal("/v2/isTokenValid", server.Path);
            Assert.StartsWith("{\"token\":\"123456\",\"hashedData\":\"h1\",", server.Body);
        }

        [Fact]
        public void ValidateTokenAndDecryptKey_ReturnsTheSecondHalfOfALongKey()
        {
            string pwd = "x";
            // A 60-character data value yields its last 30 characters, a 9-character value comes
            // back whole, and an empty value gives FAILED with pwd set to "".
            Reply(200, "{\"data\":\"" + new string('a', 30) + new string('b', 30) + "\"}");
            Assert.Equal((int)PwdRstSvcStatus.SUCCESS, svc.ValidateTokenAndDecryptKey("123456", "K%2b1", "h1", "g", "31", ref pwd));
            Assert.Equal(new string('b', 30), pwd);
            Assert.Equal("/v2/getDecryptedKey", server.Path);
            Assert.StartsWith("{\"key\":\"K%2b1\",\"token\":\"123456\",", server.Body);

            Reply(200, "{\"data\":\"short-key\"}");
            svc.ValidateTokenAndDecryptKey("123456", "K", "h1", "g", "31", ref pwd);
            Assert.Equal("short-key", pwd);

            Reply(200, "{\"data\":\"\"}");
            Assert.Equal((int)PwdRstSvcStatus.FAILED, svc.ValidateTokenAndDecryptKey("123456", "K", "h1", "g", "31", ref pwd));
            Assert.Equal("", pwd);
        }

        [Fact]
        public void UpdateRequest_SendsTheLogWithTheTransactionId()
        {
            Reply(200, "");

            Assert.Equal((int)PwdRstSvcStatus.SUCCESS, svc.UpdateRequest("123456", "reset", "done"));
            Assert.Equal("/v2/updateStatus", server.Path);
            // The body's statusLog is "done Transaction Id : <id>" URL-encoded (spaces as "+", the
            // colon as "%3a"), and the id is the one sent in that request's transactionId header.
            Assert.Equal("{\"token\":\"123456\",\"result\":\"reset\",\"statusLog\":\"done+Transaction+Id+%3a+" + server.TransactionId + "\"}", server.Body);
        }

        [Fact]
        public void GetEncryptedKey_ReturnsTheDecodedKey()
        {
            string key = null;
            Reply(200, "{\"data\":\"enc%2bKey%3d\"}");

            Assert.Equal((int)PwdRstSvcStatus.SUCCESS, svc.GetEncryptedKey("K+1", "old", "new", "g", "31", ref key));
            // The key in the reply is URL-decoded: "enc%2bKey%3d" becomes "enc+Key=".
            Assert.Equal("enc+Key=", key);
            Assert.Equal("/v2/getEncryptedKey", server.Path);
            Assert.StartsWith("{\"key\":\"K%2b1\",\"oldData\":\"old\",\"newData\":\"new\",", server.Body);
            Assert.Equal("token-1", server.Authorization);
        }

        [Fact]
        public void ValidateSecondaryCACIEmailAndSendToken_ReturnsTheMatchedRecord()
        {
            string contents = null;
            // This call's reply is a single record object rather than an array.
            Reply(200, "{\"maskedEmail\":\"c***@x.com\",\"hashedData\":\"h3\",\"keyType\":\"Accountant\"}");

            Assert.Equal((int)PwdRstSvcStatus.SUCCESS, svc.ValidateSecondaryCACIEmailAndSendToken("S1", "A/2", "", "c@x.com", "g", "31", ref contents));
            // The Accountant record takes the second key, "A/2", encoded as "A%2f2".
            Assert.Equal("c***@x.com,h3,A%2f2,Accountant;", contents);
            Assert.Equal("/v2/fetchEmailAndSendToken", server.Path);
            Assert.Contains("\"emailId\":\"c@x.com\"", server.Body);

            Reply(404, "{\"errorCode\":\"N1\",\"message\":\"no match\"}");
            Assert.Equal((int)PwdRstSvcStatus.FAILED, svc.ValidateSecondaryCACIEmailAndSendToken("S1", "A", "", "d@x.com", "g", "31", ref contents));
            // On a 404, the contents from the earlier success are reset to "".
            Assert.Equal("", contents);
        }
    }
}
