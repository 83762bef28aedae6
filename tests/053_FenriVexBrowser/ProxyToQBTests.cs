/*
 * Sets up a host folder with a DCE document and ini files, then checks that ProxyToQB reads DCE
 * and INI values and the realm flag. It also launches a command and sends a tracking event, each
 * of which must show up in HostCalls.log.
 */
using System.IO;
using FenriVex.Browser;
using FenriVex.Browser.Utils;
using Tests.BrareTroTests;
using Xunit;

namespace Tests.FenriVexBrowserTests
{
    public class ProxyToQBTests
    {
        [Fact]
        public void HostValuesCommandsAndTrackingGoThroughTheHost()
        {
            using (var host = new HostFolder("", "<DCE><Section name=\"ODHydrator\"><Key name=\"DomainWhiteList\">.ledger.example</Key></Section></DCE>"))
            {
                // The appended settings give the data folder, mark the user as part of the realm
                // and make host commands report success.
                File.AppendAllText(Path.Combine(host.Dir, "host.ini"), "DataFolder=" + host.Dir + "/\nUserPartOfRealm=1\nCommandResult=1\n");
                File.WriteAllText(Path.Combine(host.Dir, "qbw.ini"), "[AppShell]\nStartPage=home\n");
                var proxy = new ProxyToQB();

                Assert.Equal(".ledger.example", proxy.GetValueFromDCE("ODHydrator", "DomainWhiteList"));
                Assert.Equal("", proxy.GetValueFromDCE("ODHydrator", "Missing") ?? "");
                string value;
                // Returns 4 for "home", which matches the value's length. A missing key returns 0
                // and sets the out value to an empty string.
                Assert.Equal(4, proxy.GetValueFromINI("AppShell", "StartPage", out value));
                Assert.Equal("home", value);
                Assert.Equal(0, proxy.GetValueFromINI("AppShell", "Other", out value));
                Assert.Equal("", value);
                Assert.True(proxy.IsUserPartOfRealm());
                Assert.True(proxy.LaunchNoRealmAccessWindow("qbw:PaymentsSignIn"));
                new QBBrowserLogger().Track("AppShellV2 opened");
                string calls = File.ReadAllText(Path.Combine(host.Dir, "HostCalls.log"));
                Assert.Contains("StartWorksExecuteQBCommand", calls);
                Assert.Contains("qbw:PaymentsSignIn", calls);
                Assert.Contains("AppShellV2 opened", calls);
            }
        }
    }
}
