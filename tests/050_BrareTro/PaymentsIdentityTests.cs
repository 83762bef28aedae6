/*
 * Tests the payments sign-in state kept between company file opens, and the sealing of data to a
 * company key. Host writes settings with the company's auth id and the signed-in user's name,
 * ticket and realm ids. It also clears both singletons so that no state carries over from an
 * earlier test. SignIn feeds the credentials for User into SetPostLoginState. The tests then check
 * the login states, the stored email, the hydrated URLs and SignOut. The crypto test runs without
 * a host folder.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using BrareTro.PaymentsIdentity;
using BrareTro.Utils;
using ROAHelper.Model;
using ROAHelper.Utils;
using Xunit;

namespace Tests.BrareTroTests
{
    /// <summary>
    /// The payments identity's sign-in as the login window's callback and the browser (053) drive it
    /// (SetPostLoginState, LoginState, GetHydratedURL, SignOut) and the data the script bridge opens. The manager and
    /// the script bridge hold WPF-typed fields, so Mono (no PresentationFramework) cannot load them: their paths are
    /// followed through the code, these are the parts they call.
    /// </summary>
    public class PaymentsIdentityTests
    {
        private const string User = "pat@books.example";

        /// <summary>
        /// realms sets the user's RealmIds; when it does not contain the company's CompanyAuthId
        /// (company-7), sign-in succeeds without realm access.
        /// </summary>
        private static HostFolder Host(string realms = "company-7")
        {
            var host = new HostFolder("CompanyAuthId=company-7\n"
                + "[IUS]\nUser=" + User + "\nTicket=ticket-42\nRealmIds=" + realms + "\n");
            // A second [Host] section adds DataFolder, where the storage keeps its values.
            File.AppendAllText(Path.Combine(host.Dir, "host.ini"), "[Host]\nDataFolder=" + host.Dir + "\n");
            PaymentsIdentitySignIn.Instance.ClearPaymentsIdentityInstance();
            PaymentsIdentityStorage.Instance.ClearPaymentsIdentityStorageInstance();
            return host;
        }

        /// <summary>What the login window's callback does with the identity service's answer for the user.</summary>
        private static PaymentsLoginState SignIn()
        {
            OAuthCredentials creds = IUSHelper.SignIn(new IUSOptions(User, false, null) { OfferingId = OfferingID.kPay });
            return PaymentsIdentitySignIn.Instance.SetPostLoginState(creds);
        }

        [Fact]
        public void SignInGivesLoginStatusAndKeepsTheUsersEmail()
        {
            using (Host())
            {
                Assert.Equal(PaymentsLoginState.SIGNOUT, PaymentsIdentitySignIn.Instance.LoginState(true));
                Assert.Equal(PaymentsLoginState.SIGNIN, SignIn());
                Assert.Equal(User, PaymentsIdentityStorage.Instance.ReadUserKeyValueFromDB(PaymentsIdentityManager.PAYMENTS_USER_EMAIL_ID));

                // A later company file open (new instances) reads the kept sign-in again.
                PaymentsIdentitySignIn.Instance.ClearPaymentsIdentityInstance();
                Assert.Equal(PaymentsLoginState.SIGNIN, PaymentsIdentitySignIn.Instance.LoginStateWithWebHeaderRefresh(true));
            }
        }

        [Fact]
        public void UserWithoutTheCompanysRealmIsSignedInWithoutRealmAccess()
        {
            using (Host(realms: "other-realm"))
            {
                Assert.Equal(PaymentsLoginState.SIGNIN_NO_REALM, SignIn());
                Assert.Equal(PaymentsLoginState.SIGNIN_NO_REALM, PaymentsIdentitySignIn.Instance.GetPaymentsLoginState());
            }
        }

        [Fact]
        public void HydratedUrlCarriesTheTicketOnlyWhenSignedIn()
        {
            using (Host())
            {
                const string url = "https://pay.payments-portal.example/center?x=1";
                // Before sign-in the URL is not hydrated at all, and "" comes back.
                Assert.Equal("", PaymentsIdentitySignIn.Instance.GetHydratedURL(url, true));
                SignIn();
                // The URL already has a query, so the ticket is joined with "&". Passing false
                // also adds realmId, taken from CompanyAuthId.
                Assert.Equal(url + "&ticket=ticket-42", PaymentsIdentitySignIn.Instance.GetHydratedURL(url, true));
                Assert.Equal(url + "&ticket=ticket-42&realmId=company-7", PaymentsIdentitySignIn.Instance.GetHydratedURL(url, false));
            }
        }

        [Fact]
        public void SignOutDropsTheKeptSignIn()
        {
            using (Host())
            {
                SignIn();
                // The first SignOut finds a kept sign-in and returns true. After the instance is
                // cleared, storage shows SIGNOUT and a second SignOut returns false.
                Assert.True(PaymentsIdentitySignIn.Instance.SignOut());
                PaymentsIdentitySignIn.Instance.ClearPaymentsIdentityInstance();
                Assert.Equal(PaymentsLoginState.SIGNOUT, PaymentsIdentitySignIn.Instance.LoginState(false));
                Assert.False(PaymentsIdentitySignIn.Instance.SignOut());
            }
        }

        [Fact]
        public void DataSealedForTheCompanyOpensOnlyWithItsKey()
        {
            // The key is derived from the two strings; changing only the first ("uid-2") gives a
            // key that cannot open the data.
            string key = PaymentsCryptoDecodeFromServer.GetKeyToDecodeOriginalData("uid-1", "1234-5678");
            byte[] sealedData = Convert.FromBase64String(new PaymentsCrypto().AESEncryptToBase64(Encoding.UTF8.GetBytes("{\"a\":1}"), Encoding.ASCII.GetBytes(key)));
            Assert.Equal("{\"a\":1}", PaymentsCryptoDecodeFromServer.AESDecrypt(sealedData, Encoding.ASCII.GetBytes(key)));

            string otherKey = PaymentsCryptoDecodeFromServer.GetKeyToDecodeOriginalData("uid-2", "1234-5678");
            // ThrowsAny also accepts exceptions derived from CryptographicException, whichever one
            // the failed decryption raises.
            Assert.ThrowsAny<CryptographicException>(() => PaymentsCryptoDecodeFromServer.AESDecrypt(sealedData, Encoding.ASCII.GetBytes(otherKey)));
        }
    }
}
