/*
 * Exercises the bridge's service entry points. Each test gets a private temporary folder and,
 * through Host, a host.ini whose DataFolder is that folder, with QBHOST_INI naming it. Effects are
 * then observed through the recommendations provider, the event uploader factory, a facts engine
 * host that collects posts, a shell script that records its arguments, or the bridge's return
 * value. Dispose restores QBHOST_INI and deletes the folder.
 */
extern alias FeaturesInterop;

using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Intuit.FenriVex.EventUploader.Interface;
using Intuit.FenriVex.RecommendationsLib;
using Tests.EventUploaderHelper;
using Tests.FactsEngine;
using Xunit;
using Bridge = FeaturesInterop::Module1;
using ConsumerFactory = Intuit.FenriVex.RecommendationsLib.Consumer.Factory;

namespace Tests.FeaturesInteropTests
{
    // The services the host reaches through Module1: plug-ins loaded by reflection from beside FeaturesInterop.dll,
    // the event uploader, the auto backup program and the internet state.
    public unsafe class ServicesTests : IDisposable
    {
        /// <summary>
        /// Created when the test class is constructed. xUnit builds a new instance for each test,
        /// so every test gets its own folder.
        /// </summary>
        readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "fisvc-" + Guid.NewGuid().ToString("N"))).FullName;
        readonly string oldIni = Environment.GetEnvironmentVariable("QBHOST_INI");

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("QBHOST_INI", oldIni);
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Rewrites host.ini in full on every call, so a second call replaces all earlier settings.
        /// InternetStateFollowsTheHostConnectionFlags relies on this.
        /// </summary>
        void Host(string settings)
        {
            File.WriteAllText(Path.Combine(dir, "host.ini"), "[Host]\nDataFolder=" + dir + "\n" + settings);
            Environment.SetEnvironmentVariable("QBHOST_INI", Path.Combine(dir, "host.ini"));
        }

        [Fact]
        public void RecommendationsLoadedBesideTheBridgeAnswerFromTheMessageDb()
        {
            // The access-points file maps the HomePage access point to the MessageDB context
            // HomePageButtons. The MsgDB section below supplies that context's one button.
            Directory.CreateDirectory(Path.Combine(dir, "Components", "messages"));
            File.WriteAllText(Path.Combine(dir, "Components", "messages", "QBAccessPointsConfig.mcm"),
                "<AccessPoints><AccessPointConfiguration AccessPointId='HomePage'><RecommendationSource Name='MessageDB'>" +
                "<Context Id='HomePageButtons'/></RecommendationSource></AccessPointConfiguration></AccessPoints>");
            Host("[MsgDB]\nHomePageButtons=<Buttons><ButtonContext><LabelText>Set up payroll</LabelText><Action>qbcmd:payroll</Action>" +
                "<Key>pr1</Key></ButtonContext></Buttons>\n");
            // Resets the library context so that a context left by an earlier test is not used
            // instead of the one InitializeRecommendations sets up.
            LibraryContext.ResetContext();

            Bridge.InitializeRecommendations();

            var provider = ConsumerFactory.CreateRecommendationsProviderInstance("HomePage");
            provider.LoadRecommendations();
            var r = Assert.Single(provider.Recommendations);
            // Joins Key, Content and Action with spaces, which gives pr1, Set up payroll and
            // qbcmd:payroll.
            Assert.Equal("pr1 Set up payroll qbcmd:payroll", r.Key + " " + r.Content + " " + r.Action);
        }

        // The bridge finds FactsEngine.API.dll, and the engine beside it, in its own build output (the tests' output keeps
        // the engine out for 028's test): the host's two calls are made in one process there, by a csharp script.
        [Fact]
        public void FactsNotifiedAndRunThroughTheBridgeAreUploaded()
        {
            FactsEngineHost.NewCompany();
            using (var facts = new FactsEngineHost())
            {
                // Appends the engine's connection string to whichever settings file QBHOST_INI
                // names at this point.
                File.AppendAllText(Environment.GetEnvironmentVariable("QBHOST_INI"), "DBConnectionString=" + FactsEngineHost.ConnectionString + "\n");
                string script = Path.Combine(dir, "facts.csx");
                // The script loads FeaturesInterop.dll from the bridge's build output and calls
                // two non-public static methods by reflection: first the status notification, then
                // the fact engine load.
                File.WriteAllText(script, "var bridge = System.Reflection.Assembly.LoadFrom(\"" + BridgeOutput() + "/FeaturesInterop.dll\").GetType(\"Module1\");\n" +
                    "var flags = System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic;\n" +
                    "bridge.GetMethod(\"InvokeNotifyQBStatus\", flags).Invoke(null, new object[] { true, true, false, false, false });\n" +
                    "bridge.GetMethod(\"TestFactEngineLoad\", flags).Invoke(null, null);\n");
                // Runs the script in a separate csharp process without the shell and waits up to
                // 60 seconds for it to exit.
                using (Process host = Process.Start(new ProcessStartInfo("csharp", script) { UseShellExecute = false }))
                {
                    Assert.True(host.WaitForExit(60000));
                }
                NameValueCollection post;
                // TryTake waits up to 5 seconds for the facts engine host to receive the upload.
                Assert.True(facts.Posts.TryTake(out post, 5000));
                Assert.Equal("NextGenIPD", post["message"]);
                Assert.Equal("3", post["Customers_Count"]);
            }
        }

        static string BridgeOutput()
        {
            // Walks up from the test's base directory. At each level it checks
            // 040_part/bin/Debug/net48 for FactsEngine.Helpers.dll and returns the first match; if
            // it reaches the root with no match, it throws.
            for (var d = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); d != null; d = d.Parent)
            {
                string candidate = Path.Combine(d.FullName, "040_part", "bin", "Debug", "net48");
                if (File.Exists(Path.Combine(candidate, "FactsEngine.Helpers.dll")))
                {
                    return candidate;
                }
            }
            throw new FileNotFoundException("040_part's output has no FactsEngine.Helpers.dll");
        }

        [Fact]
        public void EventUploaderStateAndCompanyMetadataThroughTheBridge()
        {
            using (new UploaderHost())
            {
                // The refresh fills the provider's company GUID and the clean clears it. Both
                // asserts read the same provider instance.
                Bridge.RefreshCustomFieldMetaDataSafe();
                var metadata = Intuit.FenriVex.EventUploader.Factory.GetInstance<ICFMetadataProvider>();
                Assert.Equal(UploaderHost.CompanyGuid, metadata.CompanyGUID);
                Assert.False(Bridge.IsQbnEnabledSafe());
                Assert.True(Bridge.IsNextGenTrackingEnabledSafe());

                Bridge.CleanCustomFieldMetaDataSafe();
                Assert.Null(metadata.CompanyGUID);
            }
        }

        [Fact]
        public void AutoBackupStartsTheProgramBesideTheHostWithTheCompanyFile()
        {
            // Plain concatenation works here because BaseDirectory ends with a directory
            // separator.
            string exe = AppDomain.CurrentDomain.BaseDirectory + "AutoBackupEXE.exe", record = Path.Combine(dir, "args");
            File.WriteAllText(exe, "#!/bin/sh\necho \"$@\" > \"" + record + ".part\" && mv \"" + record + ".part\" \"" + record + "\"\n");
            Process.Start("chmod", "+x \"" + exe + "\"").WaitForExit();
            try
            {
                fixed (char* file = "/tmp/acme.qbw")
                {
                    Bridge.StartAutoBackup(file);
                }
                for (int i = 0; i < 200 && !File.Exists(record); i++) Thread.Sleep(50);
                // The company path follows /F with no space, and /R comes last.
                Assert.Equal("/F/tmp/acme.qbw /R", File.ReadAllText(record).Trim());
            }
            finally
            {
                // Deleting the script in finally keeps later runs from starting it.
                File.Delete(exe);
            }
        }

        [Fact]
        public void InternetStateFollowsTheHostConnectionFlags()
        {
            Host("ConnectionState=2\n");          // LAN
            Assert.True(Bridge.GetInternetConnectedState(null));
            // 34 is 2 plus 32, so the added 32 flag turns the LAN state offline.
            Host("ConnectionState=34\n");         // LAN, offline
            Assert.False(Bridge.GetInternetConnectedState(null));
        }
    }
}
