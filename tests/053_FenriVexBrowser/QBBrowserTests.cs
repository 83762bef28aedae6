/*
 * Covers the browser host: how QBHostConfigAdapter merges DCE keys over its defaults, how the
 * option validators accept or reject, the QBBrowser facade over platform controls, and hydration.
 * BrowserPlatform.Instance and QBBrowser.Instance are shared across the process, so tests shut the
 * platform down to leave it uninitialized for the next one. HostFolder supplies the ini and DCE
 * text for each test.
 */
using System;
using System.Dynamic;
using System.IO;
using BrowserCore;
using FenriVex.Browser;
using FenriVex.Browser.Exceptions;
using FenriVex.Browser.Utils;
using Newtonsoft.Json.Linq;
using Tests.BrareTroTests;
using Xunit;

namespace Tests.FenriVexBrowserTests
{
    public class QBBrowserTests
    {
        /// <summary>
        /// Every key the tests set goes inside the QBBrowserPlatform section.
        /// </summary>
        private static string Dce(string platformKeys)
        {
            return "<DCE><Section name=\"QBBrowserPlatform\">" + platformKeys + "</Section></DCE>";
        }

        /// <summary>
        /// The options go in as an ExpandoObject. PluginId is derived from the instance id, so each
        /// control gets its own plug-in.
        /// </summary>
        private static BrowserCoreControl NewControl(string id, string url, string hydrator)
        {
            dynamic o = new ExpandoObject();
            o.InstanceId = id;
            o.URL = url;
            o.Auth = "QBDT_OII";
            o.Hydrator = hydrator;
            o.PluginId = "plugin-" + id;
            return BrowserPlatform.Instance.CreateBrowserInstance((ExpandoObject)o, null);
        }

        [Fact]
        public void HostConfigMergesDceOverDefaultsAndFillsPlaceholders()
        {
            string ini = "MajorVersion=34\nReleaseString=R5\nActiveSku=pro\nUserAgent=Mozilla/5.0 (Windows NT 10.0; WOW64; x)\n";
            using (new HostFolder(ini, Dce("<Key name=\"BrowserEngineConfig\">{'LogLevel': 3, 'ShowDevTools': 'true'}</Key>"
                + "<Key name=\"isIncognitoMode\">true</Key><Key name=\"IsRfaEnabled\">0</Key>")))
            {
                var adapter = new QBHostConfigAdapter();
                JObject engine = JObject.Parse(adapter.GetBrowserEngineConfig());
                Assert.Equal(3, (int)engine["LogLevel"]);
                Assert.Equal("true", (string)engine["ShowDevTools"]);
                // MajorVersion 34 becomes "34.0", followed by ReleaseString and ActiveSku in upper
                // case, joined with slashes. The same string is carried into the user agent after
                // "FenriVex/".
                Assert.Equal("34.0/R5/PRO", (string)engine["ProductVersion"]);
                Assert.Contains("FenriVex/34.0/R5/PRO", (string)engine["UserAgentString"]);
                Assert.Equal("true", (string)engine["IncognetoMode"]);
                // ClearCookiesOnClose is not in the DCE, so it keeps its default of "false".
                Assert.Equal("false", (string)engine["ClearCookiesOnClose"]);
                // a section the host does not set keeps its defaults
                Assert.Equal("CEF", (string)JObject.Parse(adapter.GetBrowserCoreConfig())["BrowserEngine"]);
                // IsRfaEnabled is set to "0" in the DCE and so reads false.
                // IsQBBrowserPlatformEnabled is not set and stays true.
                Assert.False(adapter.IsRfaEnabled);
                Assert.True(adapter.IsQBBrowserPlatformEnabled);
            }
        }

        [Fact]
        public void BadHostJsonKeepsDefaultsAndKillSwitchStopsPlatform()
        {
            using (new HostFolder("", Dce("<Key name=\"QBBrowserConfig\">{not json</Key><Key name=\"IsQBBrowserPlatformEnabled\">0</Key>")))
            {
                // QBBrowserConfig is not valid JSON, so it is ignored and the default LogLevel of
                // 1 remains.
                Assert.Equal(1, (int)JObject.Parse(new QBHostConfigAdapter().GetQBBrowserConfig())["LogLevel"]);
                // Shuts down first, so the initialize call below starts from an uninitialized
                // platform. The kill switch set to 0 then leaves it that way.
                BrowserPlatform.Instance.Shutdown();
                Assert.False(QBBrowser.Instance.IsAppshellV2Enabled());
                QBBrowser.Instance.InitializeFenriVexBrowserPlatform();
                Assert.False(BrowserPlatform.Instance.IsInitialized);
            }
        }

        [Fact]
        public void ValidatorsPassGoodOptionsAndRaiseOnMissingOrBad()
        {
            const string good = "{'URL':'https://app.vendor.example/','WINDOWTYPE':'MODAL','AUTH':'NONE','HEIGHT':'600','WIDTH':'800'}";
            Assert.NotNull(QBBrowser.ValidatedOptions(good, WINDOW_TYPE.MODAL));
            var missing = Assert.Throws<QBBrowserException>(() => QBBrowser.ValidatedOptions("{'WINDOWTYPE':'MODAL','AUTH':'NONE','HEIGHT':'600','WIDTH':'800'}", WINDOW_TYPE.MODAL));
            Assert.Contains("URL", missing.Message + missing.ToString());
            // A HEIGHT of 0 is rejected, and so is an AUTH value outside the accepted set.
            Assert.Throws<QBBrowserException>(() => QBBrowser.ValidatedOptions(good.Replace("'600'", "'0'"), WINDOW_TYPE.MODAL));
            Assert.Throws<QBBrowserException>(() => QBBrowser.ValidatedOptions(good.Replace("'NONE'", "'OTHER'"), WINDOW_TYPE.MODAL));

            using (new HostFolder("", Dce("<Key name=\"BrowserCoreConfig\">{'LogLevel': 'abc'}</Key>")))
            {
                BrowserPlatform.Instance.Shutdown();
                // A non-numeric LogLevel in BrowserCoreConfig makes initialization throw and
                // leaves the platform uninitialized.
                Assert.Throws<QBBrowserException>(() => QBBrowser.Instance.InitializeFenriVexBrowserPlatform());
                Assert.False(BrowserPlatform.Instance.IsInitialized);
            }
        }

        [Fact]
        public void FacadeRunsScriptsDisposesClearsAndShutsDown()
        {
            using (new HostFolder(""))
            {
                QBBrowser.Instance.InitializeFenriVexBrowserPlatform();
                Assert.True(BrowserPlatform.Instance.IsInitialized);
                BrowserCoreControl c = NewControl("f1", "https://app.vendor.example/", "QBDT_OII_FULL");
                QBBrowser.Instance.ExecuteJavaScript("f1", "go()");
                // Presets the script's answer. OnPreClose runs window.canCloseHostWindow() and
                // returns false when the answer is "false". Scripts records every script in the
                // order it ran.
                c.ScriptResults["window.canCloseHostWindow()"] = "false";
                Assert.False(QBBrowser.Instance.OnPreClose("f1"));
                Assert.Equal(new[] { "go()", "window.canCloseHostWindow()" }, c.Scripts);
                // Compares against the counter before the call, since other tests may already have
                // cleared the cache.
                int clears = BrowserPlatform.Instance.CacheClears;
                QBBrowser.Instance.ClearCache();
                Assert.Equal(clears + 1, BrowserPlatform.Instance.CacheClears);
                QBBrowser.Instance.DisposeUserControl("f1");
                Assert.Null(QBBrowser.Instance.GetBrowserControl("f1"));
                // Once the control is disposed its id is unknown, and ExecuteJavaScript throws
                // ArgumentException.
                Assert.Throws<ArgumentException>(() => QBBrowser.Instance.ExecuteJavaScript("f1", "go()"));
                QBBrowser.Instance.ShutdownBrowser();
                Assert.False(BrowserPlatform.Instance.IsInitialized);
            }
        }

        [Fact]
        public void HydrationWithProvidedUrlGoesOnlyToTheTargetControl()
        {
            using (new HostFolder(""))
            {
                BrowserCoreControl target = NewControl("h1", "https://app.vendor.example/page", "QBDT_OII_FULL");
                BrowserCoreControl other = NewControl("h2", "https://app.vendor.example/other", "QBDT_OII_FULL");
                // Single-quoted JSON, which Newtonsoft accepts. The message names a hydrator type
                // and gives the URL to load.
                string msg = "{'targetHydratorType':'QBDT_OII_FULL','targetHydratedURL':'https://id.vendor.example/h?t=42'}";
                // With both ids set to h1, only h1 receives the hydration script and h2 gets none.
                Assert.True(QBBrowser.Instance.doQBDTODHydration("h1", "h1", MessageType.HYDRATE_ONE_WITHPROVIDEDURL, msg));
                Assert.Single(target.Scripts);
                Assert.Contains("https://id.vendor.example/h?t=42", target.Scripts[0]);
                Assert.Empty(other.Scripts);
                // a page outside the hydration domains gets nothing
                BrowserCoreControl outside = NewControl("h3", "https://elsewhere.test/", "QBDT_OII_FULL");
                // The same message to a page outside the hydration domains returns false and runs
                // no script.
                Assert.False(QBBrowser.Instance.doQBDTODHydration("h3", "h3", MessageType.HYDRATE_ONE_WITHPROVIDEDURL, msg));
                Assert.Empty(outside.Scripts);
                BrowserPlatform.Instance.Shutdown();
            }
        }

        /// <summary>A plug-in the config engine does not name keeps its own hydrator type (the message names none).</summary>
        [Fact]
        public void HydrationKeepsThePluginsOwnTypeWhenTheDceNamesNone()
        {
            using (new HostFolder(""))
            {
                BrowserCoreControl target = NewControl("k1", "https://app.vendor.example/page", "QBDT_OII_FULL");
                // The message names no targetHydratorType, yet hydration still succeeds and the
                // provided URL reaches the control's first script.
                Assert.True(QBBrowser.Instance.doQBDTODHydration("k1", "k1", MessageType.HYDRATE_ONE_WITHPROVIDEDURL, "{'targetHydratedURL':'https://id.vendor.example/h?t=7'}"));
                Assert.Contains("https://id.vendor.example/h?t=7", target.Scripts[0]);
                BrowserPlatform.Instance.Shutdown();
            }
        }
    }
}
