/*
 * Calls Module1's exported functions as the native host does, with ANSI C strings and null native
 * pointers, and checks their results and side effects. Each test instance saves the QBHOST_INI and
 * QBHOST_DCE environment variables and creates its own temp folder. Dispose frees every recorded
 * string, restores the variables, clears the shared widget responses and deletes the folder. The
 * tests cover pattern-based text checks, per-bank settings read from the QBHOST_DCE file, widget
 * response codes, and a call log showing each host call reaching its screen with its arguments.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using ManagedCommon.Utils;
using OLB_Center.WPF.Model;
using Xunit;

namespace Tests.OnlineBankingBridge
{
    // Module1's functions as the native host calls them: C strings from the ANSI heap, null native objects.
    public unsafe class Module1Tests : IDisposable
    {
        readonly string savedIni = Environment.GetEnvironmentVariable("QBHOST_INI");
        readonly string savedDce = Environment.GetEnvironmentVariable("QBHOST_DCE");
        /// <summary>
        /// A fresh GUID name per instance means no two tests share pattern, configuration or log
        /// files.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "olbbridge-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Each pointer from C, and the native string returned by GetQBProActiveLastDate, is kept
        /// here so Dispose can free it with FreeHGlobal.
        /// </summary>
        readonly List<IntPtr> strings = new List<IntPtr>();

        public Module1Tests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            // The variables and the widget manager are process-wide, so they are restored and
            // cleared here, or the next test would see this test's settings and responses.
            strings.ForEach(Marshal.FreeHGlobal);
            Environment.SetEnvironmentVariable("QBHOST_INI", savedIni);
            Environment.SetEnvironmentVariable("QBHOST_DCE", savedDce);
            BankFeedsWidgetResponseManager.GetInstance.ClearAllWidgetResponse();
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Makes a null-terminated ANSI copy on the unmanaged heap, the form the exports take; the
        /// pointer stays valid until Dispose.
        /// </summary>
        sbyte* C(string text)
        {
            IntPtr p = Marshal.StringToHGlobalAnsi(text);
            strings.Add(p);
            return (sbyte*)p;
        }

        [Fact]
        public void PayeeTextRulesGoToTheCleanerIgnoringCase()
        {
            // The path is given with a trailing separator, the same form the cleaner tests use.
            File.WriteAllText(Path.Combine(dir, "cleanRegEx.TXT"), "\\binc\\b\n");
            Assert.Equal(0, Module1.OLBWorkflowReadPatternFiles(C(dir + Path.DirectorySeparatorChar)));
            // Matching ignores case: DEP matches Deposit, Atm matches ATM, and 'SIT a' spans the
            // space inside 'Deposit ATM'.
            Assert.True(Module1.DoesTextStartWith(C("Deposit ATM"), C("DEP")));
            Assert.True(Module1.DoesTextEndWith(C("Deposit ATM"), C("Atm")));
            Assert.True(Module1.DoesTextContain(C("Deposit ATM"), C("SIT a")));
            Assert.False(Module1.DoesTextContain(C("Deposit ATM"), C("withdrawal")));
            Assert.False(Module1.DoesTextEndWith(C("Deposit ATM"), C("DEP")));
        }

        [Fact]
        public void NullCStringsAreRefusedBeforeTheCleaner()
        {
            // A null folder gives -1, and a null text or pattern gives false.
            Assert.Equal(-1, Module1.OLBWorkflowReadPatternFiles(null));
            Assert.False(Module1.DoesTextStartWith(null, C("a")));
            Assert.False(Module1.DoesTextEndWith(C("a"), null));
            Assert.False(Module1.DoesTextContain(null, null));
        }

        [Fact]
        public void PerBankSettingsComeFromTheConfiguration()
        {
            string dce = Path.Combine(dir, "dce.xml");
            // One bank, 1001, is listed in BankIDMap and has its own section. Its flags are
            // written as T, 1 and 0.
            File.WriteAllText(dce, "<DCE><Section name=\"OLBEWC_V2\"><Key name=\"BankIDMap\">1001</Key>"
                + "<Section name=\"1001\"><Key name=\"disableEWC\">T</Key><Key name=\"disableDC\">1</Key>"
                + "<Key name=\"QBProactiveEnableEWC\">0</Key><Key name=\"QBProactiveEndDate\">1700000000</Key></Section>"
                + "</Section></DCE>");
            Environment.SetEnvironmentVariable("QBHOST_DCE", dce);

            // Per these expectations, disableEWC T and disableDC 1 both count as set and
            // QBProactiveEnableEWC 0 as off. With no DC proactive key present, proactive DC counts
            // as enabled.
            Assert.True(Module1.IsEWCEnabled());
            Assert.True(Module1.IsBIDAvailableInConfig(1001));
            Assert.False(Module1.IsEWCEnabledForBid(1001));
            Assert.True(Module1.IsDCDisabledForBid(1001));
            Assert.False(Module1.IsQBProActiveEnabledForEWC(1001));
            Assert.True(Module1.IsQBProActiveEnabledForDC(1001));
            // The returned C string is recorded so Dispose frees it; its text is the
            // QBProactiveEndDate value unchanged.
            sbyte* date = Module1.GetQBProActiveLastDate(1001);
            strings.Add((IntPtr)date);
            Assert.Equal("1700000000", new string(date));

            // Bank 3003 has no section: it is reported as unavailable, DC is not disabled and
            // proactive EWC is on, so missing settings fall back to defaults.
            Assert.False(Module1.IsBIDAvailableInConfig(3003));
            Assert.False(Module1.IsDCDisabledForBid(3003));
            Assert.True(Module1.IsQBProActiveEnabledForEWC(3003));
        }

        [Fact]
        public void RefreshSucceedsOnlyOnStatusCodeZero()
        {
            BankFeedsWidgetResponseManager widgets = BankFeedsWidgetResponseManager.GetInstance;
            // A null native pointer is accepted; the responses live in the
            // BankFeedsWidgetResponseManager singleton.
            Module1.ClearAllWidgetResponse(null);
            Assert.False(Module1.HasStatusConnectionResponse(null));
            Assert.False(Module1.IsRefreshConnectionSucceeded(null));

            widgets.SetWidgetResponse(BankFeedsWidgetResponseManager.StatusConnection, "500");
            widgets.SetWidgetResponse(BankFeedsWidgetResponseManager.RefreshConnection, "0");
            Assert.True(Module1.HasStatusConnectionResponse(null));
            Assert.True(Module1.IsRefreshConnectionSucceeded(null));
            // Only the exact text "0" counts as success; "00" fails even though it reads as zero.
            widgets.SetWidgetResponse(BankFeedsWidgetResponseManager.RefreshConnection, "00");
            Assert.False(Module1.IsRefreshConnectionSucceeded(null));

            Module1.ClearAllWidgetResponse(null);
            Assert.False(Module1.HasStatusConnectionResponse(null));
        }

        [Fact]
        public void HostCallsReachTheScreensWithTheHostsArguments()
        {
            string ini = Path.Combine(dir, "qbhost.ini");
            // The ini sets the log folder to the temp folder, so ScreenCalls.log is written there.
            File.WriteAllText(ini, "[Host]\nLogFolder=" + dir + "\n");
            Environment.SetEnvironmentVariable("QBHOST_INI", ini);

            Assert.True(Module1.RunOLBCenter(C("OLBCenter"), C("<Accounts/>"), 3) == null);
            // recorded, then handed to 036's rule repository, whose rule models hold WPF list views: Mono cannot load them
            Assert.Throws<TypeLoadException>(() => Module1.LoadOLBAliasMgmtData(C("Alias"), C("<Rules><Rule name=\"Amazon\"/></Rules>"), 1));
            Module1.NotifyQBAccountList(C("<QBAccounts/>"));
            Module1.HandleAdvancedBankfeedsEdListNotification(2, true, false, true);
            Module1.DownloadTransactionsFromEWC(C("TP-9"), C("First Bank"), C("1001"), 55, C("alice"), C("2026-01-01"), C("2026-01-31"));
            // The response starts non-null, so the test can see GetTransactions reset it to
            // IntPtr.Zero when nothing is sent.
            ATL.CComBSTR response = new ATL.CComBSTR { m_str = Marshal.StringToBSTR("earlier response") };
            Assert.Equal(BankFeedsServiceHelper.NotSent, Module1.GetTransactions(null, 7, 1001u, &response));
            Assert.Equal(IntPtr.Zero, response.m_str);

            string[] calls = File.ReadAllLines(Path.Combine(dir, "ScreenCalls.log"));
            // There are six entries, one per host call in order, including the alias load that
            // threw after it was logged; the bank id is logged without the u suffix.
            Assert.Equal(6, calls.Length);
            Assert.EndsWith("AgentOLBCenter.RunOLB_Center(\"OLBCenter\", \"<Accounts/>\", 3)", calls[0]);
            Assert.EndsWith("AgentOLBAlias.LoadOLBAliasMgmtData(\"Alias\", \"<Rules><Rule name=\"Amazon\"/></Rules>\", 1)", calls[1]);
            Assert.EndsWith("SignUpAgent.HandleNotification(\"<QBAccounts/>\")", calls[2]);
            Assert.EndsWith("AdvancedBankfeedsAgent.HandleAdvancedBankfeedsEdListNotification(2, True, False, True)", calls[3]);
            Assert.EndsWith("DownloadViewModel.DownloadTransactions(\"TP-9\", \"First Bank\", \"1001\", 55, \"alice\", \"2026-01-01\", \"2026-01-31\")", calls[4]);
            Assert.EndsWith("BankFeedsServiceHelper.GetTransactionsRequest(7, 1001)", calls[5]);
        }
    }
}
