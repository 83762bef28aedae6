/*
 * Tests CCConfigurationManager's per-bank settings, read from the DCE XML named by QBHOST_DCE and
 * the host INI named by QBHOST_INI. UseConfig points those variables at files beside this source
 * file. Dispose restores the values saved when the instance was built, which xUnit does once per
 * test. Bank-specific answers come from GetInstance, while URL and AggClassic settings are static
 * calls.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using OLBCustomerCentralClient;
using Xunit;

namespace Tests.CustomerCentral
{
    public class CCConfigurationManagerTests : IDisposable
    {
        readonly string savedDce = Environment.GetEnvironmentVariable("QBHOST_DCE");
        readonly string savedIni = Environment.GetEnvironmentVariable("QBHOST_INI");

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("QBHOST_DCE", savedDce);
            Environment.SetEnvironmentVariable("QBHOST_INI", savedIni);
        }

        // dce.xml beside this file: BankIDMap "1001,2002" and per-bank keys for both banks.
        static void UseConfig(string name, string variable = "QBHOST_DCE", [CallerFilePath] string here = "")
        {
            // A null name clears the variable. CallerFilePath supplies this file's path at compile
            // time.
            Environment.SetEnvironmentVariable(variable, name == null ? null : Path.Combine(Path.GetDirectoryName(here), name));
        }

        [Fact]
        public void NumericIdResolvesThroughBankIDMap()
        {
            UseConfig("dce.xml");
            // "01001" is expected to resolve to the 1001 entry through the BankIDMap.
            CCConfigurationManager bank1 = CCConfigurationManager.GetInstance("01001");
            Assert.True(bank1.IsBIDAvailableInConfig("01001", true));
            Assert.False(bank1.isEWCEnabledForBID());
            Assert.True(bank1.IsDCDisabled());
            Assert.Equal("1700000000", bank1.GetQBproactiveEndDate());
            Assert.Equal("Bank 1001 left Express Web Connect.", bank1.GetEWCDisabledMessageForBID());
            string inst = "unchanged";
            // On a false result the ref argument keeps its earlier value.
            Assert.False(bank1.GetInstitutionID("1001", ref inst, true));
            Assert.Equal("unchanged", inst);

            CCConfigurationManager bank2 = CCConfigurationManager.GetInstance("2002");
            Assert.True(bank2.isEWCEnabledForBID());
            Assert.False(bank2.IsDCDisabled());
            Assert.Equal("1525132800", bank2.GetQBproactiveEndDate());
            Assert.True(bank2.GetInstitutionID("2002", ref inst, true));
            Assert.Equal("INST-2002", inst);
            Assert.False(bank2.isQBProactiveEWCEnabledForBID());
            Assert.Equal("Express Web Connect isn't supported for your bank. Please remove this feed.", bank2.GetEWCDisabledMessageForBID());
        }

        [Fact]
        public void UnknownBankGivesDefaults()
        {
            UseConfig("dce.xml");
            // 3003 is not in the map, so the defaults apply: EWC off, proactive on, the same end
            // date as 2002, and the partner uid "capitalone".
            CCConfigurationManager bank = CCConfigurationManager.GetInstance("3003");
            Assert.False(bank.IsBIDAvailableInConfig("3003", true));
            Assert.False(bank.isEWCEnabledForBID());
            Assert.False(bank.IsDCDisabled());
            Assert.True(bank.isQBProactiveEWCEnabledForBID());
            Assert.Equal("1525132800", bank.GetQBproactiveEndDate());
            Assert.Equal("capitalone", bank.Pauth_PartnerUID);
            string inst = null;
            Assert.False(bank.GetInstitutionID("3003", ref inst, true));
        }

        [Fact]
        public void NonNumericIdIsUsedAsBankKeyWhenConfigured()
        {
            UseConfig("dce.xml");
            // A non-numeric id is used directly as the key. BANKX has a section and BANKY does
            // not.
            Assert.True(CCConfigurationManager.GetInstance("BANKX").IsBIDAvailableInConfig("BANKX", true));
            Assert.False(CCConfigurationManager.GetInstance("BANKY").IsBIDAvailableInConfig("BANKY", true));
        }

        [Fact]
        public void AggClassicDisabledTurnsEWCOffForEveryBank()
        {
            UseConfig("dce.xml");
            Assert.True(CCConfigurationManager.isAggClassicEnabled());
            // The new file is expected to take effect on the very next call.
            UseConfig("dce-aggclassic-off.xml");
            Assert.False(CCConfigurationManager.isAggClassicEnabled());
            Assert.False(CCConfigurationManager.GetInstance("2002").isEWCEnabledForBID());
        }

        [Fact]
        public void FDPUrlsPreferCloudBaseUrlThenDCEThenBuiltIn()
        {
            UseConfig("dce.xml");
            // The INI's cloud base URL wins first. Without the INI, the add URL comes from the DCE
            // and the manage URL from the built-in value.
            UseConfig("qbhost.ini", "QBHOST_INI");
            Assert.Equal("https://cloud.example/bankfeeds/addConnection", CCConfigurationManager.GetFDPAddConnectionUrl());
            Assert.Equal("https://cloud.example/bankfeeds/statusConnection", CCConfigurationManager.GetFDPStatusConnectionUrl());
            UseConfig(null, "QBHOST_INI");
            Assert.Equal("https://dce.example/add", CCConfigurationManager.GetFDPAddConnectionUrl());
            Assert.Equal("https://bankfeeds.example/qbdt-olb-idx-ui/manageConnections", CCConfigurationManager.GetFDPManageConnectionUrl());
        }

        /// <summary>
        /// One member has a Description and one does not, so the lookup falls back to the member
        /// name.
        /// </summary>
        enum Feed
        {
            [Description("Direct Connect")] DirectConnect,
            WebConnect
        }

        [Fact]
        public void DescriptionFromEnum()
        {
            Assert.Equal("Direct Connect", CCDefs.GetDescriptionFromEnum(Feed.DirectConnect));
            Assert.Equal("WebConnect", CCDefs.GetDescriptionFromEnum(Feed.WebConnect));
        }
    }
}
