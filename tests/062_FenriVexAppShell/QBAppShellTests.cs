/*
 * Tests QBAppShell plug-in launching with plug-ins declared by attributes in this assembly.
 * TestShell points plug-in lookup at this assembly and stores the browser parameters as JSON
 * instead of opening a window. Each test wraps its shell in a HostFolder given DCE text, whose
 * per-plug-in section supplies the Url.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using FenriVex.AppShell;
using Newtonsoft.Json;
using Tests.BrareTroTests;
using Xunit;

namespace Tests.FenriVexAppShellTests
{
    /// <summary>
    /// Width and Height set here are expected back in the launch parameters.
    /// </summary>
    [AppShellPlugin("ShellTestPlugin", "", "MODAL", "NONE", Width = "800", Height = "600")]
    public class ShellTestPlugin
    {
        /// <summary>
        /// The launch context JSON is expected to land here, which is what WindowTitle reads.
        /// </summary>
        public string Context { get; set; }

        // Runtime overload: the title follows the launch context.
        public string WindowTitle { get { return Context != null && Context.Contains("Invoice") ? "Invoice help" : "Help"; } }
    }

    [AppShellJSObject("ShellTestPlugin", "qbHost")]
    public class ShellTestJSObject { }

    [AppShellCallback("ShellTestPlugin")]
    public class ShellTestCallback { }

    /// <summary>QBAppShell with this assembly's plug-ins; the WPF window is not opened here, its parameters are kept.</summary>
    public class TestShell : QBAppShell
    {
        public string Launched;

        protected override Assembly GetPluginAssembly() { return typeof(TestShell).Assembly; }

        protected override void LaunchBrowser(object browserParams) { Launched = JsonConvert.SerializeObject(browserParams); }
    }

    public class QBAppShellTests
    {
        [Fact]
        public void LaunchPlugin_BuildsParamsFromAttributeConfigAndContext()
        {
            // The section name is the lower-cased "appshell_" plus the plug-in id. The launch
            // below uses mixed case, so the lookup is expected to ignore case.
            string dce = "<DCE><Section name=\"appshell_shelltestplugin\"><Key name=\"Url\">http://127.0.0.1:1/help</Key></Section></DCE>";
            using (new HostFolder("", dce))
            {
                TestShell shell = new TestShell();
                shell.LaunchPlugin("shelltestPLUGIN", "{\"NativeCallbackId\":\"cb-42\",\"Txn\":\"Invoice\"}");

                Dictionary<string, object> p = JsonConvert.DeserializeObject<Dictionary<string, object>>(shell.Launched);
                Assert.Equal("http://127.0.0.1:1/help", p["Url"]);
                Assert.Equal("800", p["Width"]);
                Assert.Equal("Invoice help", p["WindowTitle"]);
                Assert.Equal("cb-42", p["NativeCallbackId"]);
                Assert.StartsWith("biid-appshell-", (string)p["BrowserInstanceId"]);
                // JsObjects maps each JS name to an id. GetJSObject returns the registered type
                // for that id, while GetCallback returns an instance.
                string jsId = JsonConvert.DeserializeObject<Dictionary<string, string>>(p["JsObjects"].ToString())["qbHost"];
                Assert.Equal(typeof(ShellTestJSObject), shell.GetJSObject(jsId));
                Assert.IsType<ShellTestCallback>(shell.GetCallback((string)p["CallbackId"]));
            }
        }

        [Fact]
        public void LaunchPlugin_UnknownId_Throws()
        {
            using (new HostFolder(""))
            {
                // Assert.Throws needs the exact Exception type, not a subclass.
                Exception ex = Assert.Throws<Exception>(() => new TestShell().LaunchPlugin("NoSuchPlugin", ""));
                Assert.Contains("AppShell: unable to find the plugin", ex.Message);
            }
        }
    }
}
