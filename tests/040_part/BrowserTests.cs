/*
 * Drives Module1's browser entry points with unmanaged ANSI strings, as a native caller passes
 * them, and checks the effects in three places: the trace log, the scripts each browser instance
 * records, and the HomeBase service manager. Each test first builds a HostFolder with host
 * settings and, where needed, a DCE document, then calls the bridge and reads back what it
 * produced. Strings made by Text stay allocated until Dispose, so every pointer handed to the
 * bridge is valid for the whole test. Tests that register browser ids or load services reset that
 * process-wide singleton state in finally blocks.
 */
extern alias FeaturesInterop;

using System;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using BrowserCore;
using FenriVex.AppShell.Plugins.Melio;
using FenriVex.AppShell.Plugins.MileagePlugin;
using FenriVex.AppShell.Plugins.SASPlugin;
using HBServiceEngine;
using Newtonsoft.Json;
using Tests.BrareTroTests;
using Xunit;
using Bridge = FeaturesInterop::Module1;

namespace Tests.FeaturesInteropTests
{
    // The browser, its plug-ins and the HomeBase services through Module1's functions as the native host calls them.
    public unsafe class BrowserTests : IDisposable
    {
        /// <summary>
        /// Every HGlobal block handed out by Text. Dispose frees them all at the end, so no block
        /// is freed while a bridge call may still read it.
        /// </summary>
        private readonly List<IntPtr> texts = new List<IntPtr>();

        /// <summary>
        /// Copies the string into unmanaged memory as null-terminated ANSI bytes and returns it as
        /// an sbyte pointer, the form Module1's launch, script and hydration functions take.
        /// </summary>
        private sbyte* Text(string text)
        {
            IntPtr p = Marshal.StringToHGlobalAnsi(text);
            texts.Add(p);
            return (sbyte*)p;
        }

        public void Dispose()
        {
            texts.ForEach(Marshal.FreeHGlobal);
        }

        /// <summary>
        /// Registers a browser with the platform singleton. InstanceId is the key later bridge
        /// calls use to find it, and the Hydrator value names the same hydrator type that the
        /// hydration JSON below targets.
        /// </summary>
        private static BrowserCoreControl NewBrowser(string id)
        {
            IDictionary<string, object> options = new ExpandoObject();
            options["InstanceId"] = id;
            options["URL"] = "https://app.vendor.example/page";
            options["Hydrator"] = "QBDT_OII_FULL";
            return BrowserPlatform.Instance.CreateBrowserInstance((ExpandoObject)options, null);
        }

        [Fact]
        public void PluginLaunchHandsTheContextToTheShellsBrowserAndMelioOpensOnTheCompanyFile()
        {
            // The DCE section is named after the plugin, and its Auth key is expected to come out
            // as the launch's Auth parameter.
            string dce = "<DCE><Section name=\"appshell_accountcenterplugin\"><Key name=\"Auth\">PAYMENTS_OII</Key></Section></DCE>";
            using (HostFolder host = new HostFolder("", dce))
            {
                // An empty company file is enough, because only its path matters. The path reaches
                // Melio through the CompanyFile line appended to host.ini.
                File.WriteAllText(Path.Combine(host.Dir, "company.qbw"), "");
                File.AppendAllText(Path.Combine(host.Dir, "host.ini"), "CompanyFile=" + Path.Combine(host.Dir, "company.qbw") + "\n");

                // The options JSON gives width as 800.0, but the trace carries it as the string
                // "800". The plugin id is passed in lowercase and comes back as
                // AccountCenterPlugin.
                Bridge.LaunchBrowserPlugin(Text("accountcenterplugin"), Text("{\"url\":\"http://127.0.0.1:9/um\",\"width\":800.0,\"height\":600.0,\"displayMode\":\"MDI\",\"NativeCallbackId\":\"cb-1\"}"));

                // The browser window itself is WPF; the parameters the shell hands it are in the trace log.
                const string marker = "QBAppShell LaunchBrowser: ";
                // Single fails the test if the launch line is missing or was logged more than
                // once.
                string line = File.ReadAllLines(Path.Combine(host.Dir, "ManagedTrace.log")).Single(l => l.Contains(marker));
                // The text after the marker is a JSON object. Its string values deserialize as
                // strings, so each assert below compares strings.
                var p = JsonConvert.DeserializeObject<Dictionary<string, object>>(line.Substring(line.IndexOf(marker) + marker.Length));
                Assert.Equal("AccountCenterPlugin", p["PluginId"]);
                Assert.Equal("http://127.0.0.1:9/um", p["Url"]);
                Assert.Equal("MDI", p["WindowType"]);
                Assert.Equal("800", p["Width"]);
                Assert.Equal("PAYMENTS_OII", p["Auth"]);
                Assert.Equal("cb-1", p["NativeCallbackId"]);

                // Opening the SDK connection sets the pending-sync flag and closing it clears the
                // flag, so the asserts depend on this order: open, check, close, check.
                Bridge.OpenMelioSdkConnection();
                Assert.True(Bridge.HasMelioPendingSync());
                Bridge.CloseMelioSdkConnection();
                Assert.False(Bridge.HasMelioPendingSync());
                Assert.Contains("Melio: SDK connection opened on " + Path.Combine(host.Dir, "company.qbw"), File.ReadAllText(Path.Combine(host.Dir, "ManagedTrace.log")));
            }
        }

        [Fact]
        public void UnknownPluginIsRefusedAndLogged()
        {
            using (HostFolder host = new HostFolder(""))
            {
                // The bridge reports an unknown plugin id by returning false and by writing the
                // logged line checked next.
                Assert.False(Bridge.LaunchBrowserPlugin(Text("NoSuchPlugin"), Text("")));
                Assert.Contains("AppShell: unable to find the plugin - NoSuchPlugin", File.ReadAllText(Path.Combine(host.Dir, "ManagedTrace.log")));
            }
        }

        [Fact]
        public void ScriptsAndHydrationReachTheirBrowsers()
        {
            // The hydration script's own location points at 127.0.0.1, where nothing answers: the built-in script is used.
            string dce = "<DCE><Section name=\"ODHydrator\"><Key name=\"FullHydrationScript\">http://127.0.0.1:9/ODFullHydrator.js</Key></Section></DCE>";
            // GUID-based ids keep these browsers apart from any other registered instance. Because
            // the ids are unique, the platform can hold all three at once.
            string page = "br-" + Guid.NewGuid().ToString("N"), sas = "biid-appshell-sas-" + page, mileage = "biid-appshell-mileage-" + page;
            using (new HostFolder("", dce))
            {
                try
                {
                    BrowserCoreControl pageBrowser = NewBrowser(page), sasBrowser = NewBrowser(sas), mileageBrowser = NewBrowser(mileage);
                    // jsExecuteImpl and ExecuteJSForTrackMileage take no browser id. They reach
                    // whichever browser id is stored in these two repositories, so these
                    // assignments route the scripts.
                    SASBrowserIdRepo.Instance.BrowserInstanceId = sas;
                    MileageBrowserIdRepo.Instance.BrowserInstanceId = mileage;

                    Bridge.ExecuteBrowserJavaScript(Text(page), Text("window.refresh()"));
                    // Hydration type 4 uses the URL from the JSON, which is quoted with single
                    // quotes. The page browser then receives a generated script that embeds that
                    // URL as hydratedURL.
                    Bridge.DoHydration(Text(page), Text(page), 4 /* HYDRATE_ONE_WITHPROVIDEDURL */,
                        Text("{'targetHydratorType':'QBDT_OII_FULL','targetHydratedURL':'https://id.vendor.example/h?t=42'}"));
                    Bridge.jsExecuteImpl(Text("window.sas.refresh()"));
                    Bridge.ExecuteJSForTrackMileage(Text("window.mileage.update(3)"));

                    // Two scripts in order of arrival: first the plain refresh, then the generated
                    // hydration script.
                    Assert.Equal(2, pageBrowser.Scripts.Count);
                    Assert.Equal("window.refresh()", pageBrowser.Scripts[0]);
                    Assert.Contains("var hydratedURL = 'https://id.vendor.example/h?t=42';", pageBrowser.Scripts[1]);
                    Assert.Equal(new[] { "window.sas.refresh()" }, sasBrowser.Scripts);
                    Assert.Equal(new[] { "window.mileage.update(3)" }, mileageBrowser.Scripts);
                }
                finally
                {
                    // The repositories and the platform are process-wide. Clearing the ids and
                    // disposing the three controls keeps them from reaching other tests.
                    SASBrowserIdRepo.Instance.BrowserInstanceId = null;
                    MileageBrowserIdRepo.Instance.BrowserInstanceId = null;
                    foreach (string id in new[] { page, sas, mileage }) BrowserPlatform.Instance.DisposeUserControl(id);
                }
            }
        }

        [Fact]
        public void UnloadHomeBaseServicesDropsTheLoadedTiles()
        {
            // The payroll plug-in laid in the HomeBase folder beside HBServiceEngine.dll, as the host's build lays it.
            string homeBase = Path.Combine(Path.GetDirectoryName(typeof(QBServiceManager).Assembly.Location), "HomeBase");
            string xml = "<HOMEBASE><Title>Payroll</Title><Action>qbw:payrolloneclick</Action></HOMEBASE>";
            // The payroll tile's XML is carried in the host settings under HomebaseServiceInfo.
            using (new HostFolder("[HomebaseServiceInfo]\nHomeBasePayrollAttach=" + xml + "\n"))
            {
                try
                {
                    Directory.CreateDirectory(Path.Combine(homeBase, "PayrollHBAttach"));
                    // Copies the already-referenced payroll assembly into its own subfolder under
                    // the name PayrollHBAttach.dll. The true argument overwrites a copy left by an
                    // earlier run.
                    File.Copy(typeof(PayrollHBAttach.PayrollServiceImpl).Assembly.Location, Path.Combine(homeBase, "PayrollHBAttach", "PayrollHBAttach.dll"), true);
                    QBServiceManager.Instance.LoadServices();
                    // PAYROLLHB must be loaded first; otherwise the empty list after the unload
                    // would prove nothing.
                    Assert.Contains(QBServiceManager.Instance.GetServiceMetaData(), t => t.serviceID == "PAYROLLHB");

                    Bridge.UnloadHomeBaseServices();

                    Assert.Empty(QBServiceManager.Instance.GetServiceMetaData());
                    Assert.Null(QBServiceManager.Instance.GetService("PAYROLLHB"));
                }
                finally
                {
                    // Unloading again and deleting the folder in finally means a failed assert
                    // leaves neither loaded services nor the copied dll for later tests.
                    QBServiceManager.Instance.UnloadServices();
                    Directory.Delete(homeBase, true);
                }
            }
        }
    }
}
