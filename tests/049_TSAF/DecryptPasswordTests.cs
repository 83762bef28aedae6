/*
 * Tests for the DecryptPassword SOAP client against a local HTTP listener, and for its AddKeyValue
 * XML builder. The constructor points the client's service setting at the listener and installs an
 * answer callback. That callback copies the text of every attribute-free leaf element of the
 * request into received, HTML-decoded. It then replies with a result of 0 and the password Clear#1
 * inside elements named after the called method. Each test calls one method and then checks the
 * return code, the output, the SOAPAction header and the arguments as they arrived.
 */
using System;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using IPABPAccess;
using TSAF;
using Xunit;

namespace Tests.PasswordReset
{
    /// <summary>
    /// Sharing the "TSAF services" collection gives this class and PasswordResetSvcTests one
    /// listener, and xUnit does not run tests of one collection in parallel, so Answer and the
    /// process-wide setting are never swapped mid-call.
    /// </summary>
    [Collection("TSAF services")]
    public class DecryptPasswordTests
    {
        readonly ServiceStandIn server;
        /// <summary>
        /// Written by the callback on the listener's thread while the call is in flight, then read
        /// once the call has returned.
        /// </summary>
        string[] received;

        public DecryptPasswordTests(ServiceStandIn server)
        {
            this.server = server;
            // Settings.Default is shared by the whole process, so every DecryptPassword created
            // after this line sends to the listener at /PABPPassword.asmx.
            TSAF.Properties.Settings.Default["TSAF_PABPPasswordReset_PABPPassword"] = server.Url + "/PABPPassword.asmx";
            // The SOAP stand-in decodes nothing: it keeps the arguments as they arrive and answers 0 and a password.
            server.Answer = (path, body) =>
            {
                // Group 1 is the request element's name up to its first space, such as
                // RemotelyDecryptPasswordFromChallengeResponseServer; the reply element names are
                // built from it so they match the call.
                var method = Regex.Match(body, "<(RemotelyDecrypt\\w+) ").Groups[1].Value;
                received = Regex.Matches(body, "<(\\w+)>([^<]*)</\\1>").Cast<Match>().Select(m => WebUtility.HtmlDecode(m.Groups[2].Value)).ToArray();
                return Tuple.Create(200, "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" +
                    "<" + method + "Response xmlns=\"http://tempuri.org/\"><" + method + "Result>0</" + method + "Result><password>Clear#1</password></" + method + "Response></soap:Body></soap:Envelope>");
            };
        }

        [Fact]
        public void RemotelyDecryptPasswordFromChallengeResponseClient_SendsEncodedArgumentsAndReturnsThePassword()
        {
            _DecryptPassword dp = new DecryptPassword();

            Assert.Equal(0, dp.RemotelyDecryptPasswordFromChallengeResponseClient("resp 1", "chal+2", "key/3", out string password));
            Assert.Equal("Clear#1", password);
            Assert.Equal("\"http://tempuri.org/RemotelyDecryptPasswordFromChallengeResponseServer\"", server.SoapAction);
            // The client URL-encodes each argument before sending: the space in "resp 1" becomes
            // "+", "+" becomes "%2b" and "/" becomes "%2f".
            Assert.Equal(new[] { "resp+1", "chal%2b2", "key%2f3" }, received);
        }

        [Fact]
        public void RemotelyDecryptPasswordFromChallengeResponseClient2_SendsTheXmlToo()
        {
            _DecryptPassword2 dp = new DecryptPassword();

            Assert.Equal(0, dp.RemotelyDecryptPasswordFromChallengeResponseClient2("r", "c", "k", "<a>1</a>", out string password));
            Assert.Equal("Clear#1", password);
            // The XML argument travels encoded as well, so "<a>1</a>" arrives as
            // "%3ca%3e1%3c%2fa%3e" rather than as markup.
            Assert.Equal(new[] { "r", "c", "k", "%3ca%3e1%3c%2fa%3e" }, received);
        }

        [Fact]
        public void AddKeyValue_SerializesAPairThatKeyValueSerializerReadsBack()
        {
            _DecryptPassword2 dp = new DecryptPassword();

            // The array has two rows of one column each: row 0 holds the key name and row 1 its
            // value.
            Assert.Equal(0, dp.AddKeyValue(new string[,] { { "FileGUIDNumber" }, { "guid-7" } }, out string xml));
            var item = (SXML.KeyValueSerializer)Assert.Single(SXML.KeyValueSerializer.Deserialize(xml));
            Assert.Equal("FileGUIDNumber", item.Key);
            Assert.Equal("guid-7", item.Value);
        }

        [Fact]
        public void AddKeyValue_ReturnsErrorCodesForBadInput()
        {
            _DecryptPassword2 dp = new DecryptPassword();

            // A key that differs only in case gives -2 and sets xml to "". A one-row array gives
            // -1, and so does a two-column array.
            Assert.Equal(-2, dp.AddKeyValue(new string[,] { { "majorversionnumber" }, { "31" } }, out string xml));
            Assert.Equal("", xml);
            Assert.Equal(-1, dp.AddKeyValue(new string[,] { { "MajorVersionNumber" } }, out xml));
            Assert.Equal(-1, dp.AddKeyValue(new string[,] { { "MajorVersionNumber", "FileGUIDNumber" }, { "31", "g" } }, out xml));
        }
    }
}
