/*
 * Tests the providers made by AuthProviderFactory over a ConfigurationManager whose realms are
 * stored in a fresh folder. The OAuth2 provider reads tokens from the file named by
 * SPC_AUTHORIZATION_TOKEN_FILE. The realm added with a slot selects the token line for that slot.
 * The variable is restored in the finally block.
 */
using System;
using System.IO;
using Intuit.QBDT.Webconnector.BusinessModel.Core.AuthProvider;
using Intuit.QBDT.Webconnector.BusinessModel.Core.Configurations;
using Intuit.QBDT.Webconnector.BusinessModel.Core.Storage;
using Xunit;

namespace Tests.WebconnectorBusinessModelCore
{
    public class AuthProviderTests
    {
        [Fact]
        public void OAuth2GivesHeadersOfSignedInSlotOnly()
        {
            string folder = ConfigurationManagerTests.NewFolder();
            string tokens = Path.Combine(folder, "tokens.txt");
            // Each line is slot, token and an "o" (ISO 8601) expiry. One expiry is 10.5 days ahead
            // and one is a day past.
            File.WriteAllText(tokens, "slot-in tok-123 " + DateTime.UtcNow.AddDays(10.5).ToString("o") + "\n"
                                    + "slot-gone tok-old " + DateTime.UtcNow.AddDays(-1).ToString("o") + "\n");
            string oldTokens = Environment.GetEnvironmentVariable("SPC_AUTHORIZATION_TOKEN_FILE");
            Environment.SetEnvironmentVariable("SPC_AUTHORIZATION_TOKEN_FILE", tokens);
            try
            {
                var mgr = new ConfigurationManager(new BinaryFileStorage(folder));
                mgr.AddRealm("r-in", "a.qbw", ConfigurationManagerTests.Slot("slot-in"));
                mgr.AddRealm("r-gone", "b.qbw", ConfigurationManagerTests.Slot("slot-gone"));

                var provider = AuthProviderFactory.CreateInstance("oauth2", mgr);
                var headers = provider.GetAuthHeaders("r-in");
                Assert.Equal("Bearer tok-123", headers["Authorization"]);
                Assert.Equal("r-in", headers["intuit_realmid"]);
                Assert.True(provider.IsTokenValid("r-in"));
                // 10.5 days left is expected to give 10, a whole-day count.
                Assert.Equal(10, provider.GetDaysUntilAutomaticSignOut("r-in"));

                // The type name is matched regardless of case ("oauth2" above, "OAuth2" here).
                var signedOut = AuthProviderFactory.CreateInstance("OAuth2", mgr);
                // An expired token is expected to throw on headers, report invalid and give 0
                // days.
                Assert.ThrowsAny<Exception>(() => signedOut.GetAuthHeaders("r-gone"));
                Assert.False(signedOut.IsTokenValid("r-gone"));
                Assert.Equal(0, signedOut.GetDaysUntilAutomaticSignOut("r-gone"));
            }
            finally { Environment.SetEnvironmentVariable("SPC_AUTHORIZATION_TOKEN_FILE", oldTokens); }
        }

        [Fact]
        public void SimpleProviderSendsNoHeadersAndUnknownTypeGivesNull()
        {
            var mgr = new ConfigurationManager(new BinaryFileStorage(ConfigurationManagerTests.NewFolder()));
            var simple = AuthProviderFactory.CreateInstance("Simple", mgr);
            Assert.IsType<SimpleAuthProvider>(simple);
            Assert.Null(simple.GetAuthHeaders("r1"));
            Assert.True(simple.IsTokenValid("r1"));
            // A type name the factory does not know yields null.
            Assert.Null(AuthProviderFactory.CreateInstance("Basic", mgr));
        }
    }
}
