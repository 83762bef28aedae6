/*
 * Integration tests for the bridge's side of the Web Connector: finding and launching the program,
 * the shared-memory channel, and the DCE settings read from the XML file named by QBHOST_DCE. The
 * first test installs a launcher and a link at the path the bridge computes, points the program's
 * config at a CloudStandIn, and runs connection and subscription calls end to end. Every
 * machine-wide file it touches is saved and restored, or removed, afterwards. The second test
 * plays the program's end of the shared memory itself, and the third checks DCE defaults and
 * overrides. The Collection attribute keeps these tests from running in parallel with other tests
 * in the same collection.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using ICECloud;
using ManagedCommon.Utils.SharedMemory;
using Intuit.QBDT.WebconnectorBridge.BusinessModel.LocalService;
using Intuit.QBDT.WebconnectorBridge.Communication;
using Intuit.QBDT.WebconnectorBridge.Communication.SharedMemory;
using Intuit.QBDT.WebconnectorBridge.Helper;
using Newtonsoft.Json.Linq;
using WebConnectorBridge;
using Xunit;

namespace Tests.WebConnectorBridge
{
    /// <summary>
    /// The host's part: the bridge finds the Web Connector program where the product installs it (Common Files,
    /// empty under Mono, so "/Intuit/FenriVex/QBWebConnector3.0": the program launcher under the program's name, and
    /// "program" linked to the built program), starts it and talks to it over the shared memory.
    /// </summary>
    [Collection("QBWCSharedMemory")]
    public class WebConnectorBridgeTests
    {
        const string ProgramName = "Intuit.QBDT.Webconnector.Application";

        /// <summary>
        /// Wraps the keys in a WC3 section and points QBHOST_DCE at the file for the whole process,
        /// so each caller clears the variable in its finally block.
        /// </summary>
        static string WriteDce(string folder, string wc3Keys)
        {
            string path = Path.Combine(folder, "dce.xml");
            File.WriteAllText(path, "<DCE><Section name=\"WC3\">" + wc3Keys + "</Section></DCE>");
            Environment.SetEnvironmentVariable("QBHOST_DCE", path);
            return path;
        }

        [Fact]
        public void OpensTheProgramAndGetsItsAnswers()
        {
            string folder = Path.Combine(Path.GetTempPath(), "wc3bridge-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            WriteDce(folder, "<Key name=\"ExeInitTime\">3</Key>");
            // The bridge builds the exe path with backslashes; after they are turned into slashes,
            // the directory is the install folder to create.
            string installed = Path.GetDirectoryName(WebConnectorCommunicator.getWebConnectorExePath().Replace('\\', '/'));
            string built = Path.GetDirectoryName(typeof(Intuit.QBDT.Webconnector.Application.Program).Assembly.Location);
            Directory.CreateDirectory(installed);
            // The launcher is copied under the program's exe name and made executable, and a
            // "program" link points at the built output it runs.
            File.Copy(Path.Combine(built, "ProgramLauncher"), Path.Combine(installed, ProgramName + ".exe"), true);
            Process.Start("chmod", $"+x \"{installed}/{ProgramName}.exe\"").WaitForExit();
            Process.Start("ln", $"-sfn \"{built}\" \"{installed}/program\"").WaitForExit();

            // The processes running before the test are recorded, so only the ones it starts are
            // counted and killed.
            var before = Started();
            // the program logs to the machine-wide log folder: the files it starts there go afterwards
            string logs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Intuit", "WebConnector 3.0", "Log");
            string[] logsBefore = Directory.Exists(logs) ? Directory.GetFiles(logs) : new string[0];
            string tokens = Path.Combine(folder, "tokens");
            // The token file maps slot-one, which CreateWssConnection uses below, to a token with
            // an expiry far in the future.
            File.WriteAllText(tokens, "slot-one tok-1 2099-01-01T00:00:00Z\n");
            Environment.SetEnvironmentVariable("SPC_AUTHORIZATION_TOKEN_FILE", tokens);
            var bridge = WebConnectorCommunicator.getInstance();
            string realm = "r" + Guid.NewGuid().ToString("N");   // the program's configuration is machine-wide: put back afterwards
            string file = DCEConfigHelper.GetWC3QBConfigurationDataFilePath().Replace('\\', '/');
            // A null value means the configuration file did not exist, so it is deleted afterwards
            // instead of restored.
            byte[] saved = File.Exists(file) ? File.ReadAllBytes(file) : null;
            using (var cloud = new CloudStandIn())
            {
                File.WriteAllText(Path.Combine(built, ProgramName + ".exe.config"), "<configuration><appSettings>"
                    + $"<add key=\"IDNUrl\" value=\"{cloud.ConfigUrl}\" /><add key=\"ICEUrl\" value=\"{cloud.IceUrl}\" />"
                    + "</appSettings></configuration>");
                try
                {
                    Assert.Equal("WC3 exe is not running", bridge.QueryWssConnection(realm).Message);

                    Assert.True(bridge.OpenAppAndCreateCommunicationChannel());
                    // The second open finds the program already running, and Assert.Single checks
                    // that only one new process exists.
                    Assert.True(bridge.OpenAppAndCreateCommunicationChannel());   // running: not started again
                    Assert.Single(Started().Except(before));
                    // Subscribing before CreateWssConnection is refused as a disabled realm; after
                    // the connection is created, the same call succeeds.
                    Assert.Equal("Connection subscription request for a realm which is disabled", bridge.SubscribeApp(realm, "A", "App", "u").Message);
                    Assert.True(bridge.CreateWssConnection(realm, "/data/r7.qbw", "slot-one"));
                    Assert.Equal("App Subscription Successful", bridge.SubscribeApp(realm, "A", "App", "u").Message);
                    Assert.Equal(realm, (string)JObject.Parse(bridge.QueryWssConnection(realm).Message)["RealmId"]);
                    Assert.True(cloud.IsConnected(realm));
                    Assert.False(bridge.IsConnectionAlive(realm));   // the program has no handler for ConnectionAlive

                    // the program's configuration file, read by the bridge
                    Assert.Equal((string)JObject.Parse(File.ReadAllText(file))["MachineIdentifier"],
                        ConfigurationHelper.ConfigHelperInstance.GetWC3MachineIdentifier());
                }
                finally
                {
                    foreach (int id in Started().Except(before))
                    {
                        Process.GetProcessById(id).Kill();
                    }
                    // The link is removed before the install folder is deleted.
                    Directory.Delete(Path.Combine(installed, "program"));
                    Directory.Delete(installed, true);
                    if (saved != null) File.WriteAllBytes(file, saved); else File.Delete(file);
                    Directory.Delete(folder, true);
                    if (Directory.Exists(logs))
                        foreach (string log in Directory.GetFiles(logs, ProgramName + "_*").Except(logsBefore)) File.Delete(log);
                    Environment.SetEnvironmentVariable("QBHOST_DCE", null);
                    Environment.SetEnvironmentVariable("SPC_AUTHORIZATION_TOKEN_FILE", null);
                }
            }
        }

        static int[] Started()
        {
            return Process.GetProcessesByName(ProgramName).Select(p => p.Id).ToArray();
        }

        [Fact]
        public void RequestTooLargeForTheMemoryLeavesTheChannelReady()
        {
            string folder = Path.Combine(Path.GetTempPath(), "wc3big-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // A memory size of 64 makes the 100-character request too large, while "{}" still
            // fits.
            WriteDce(folder, "<Key name=\"MemorySize\">64</Key>");
            // The test opens the program's end with the same names and size, so the bridge's
            // channel has a peer.
            var program = new QBSharedMemory("QBWCSharedMemory", "QBWCSharedMemory", "QBWCSharedMemoryQBDT", "QBWCSharedMemoryWC", 64);
            try
            {
                program.Open();
                program.SignalSource();   // the program's end: ready
                using (var channel = new SharedMemoryCommunication())
                {
                    Assert.True(channel.CreateCommunicationChannel());
                    var response = new ServiceResponse();
                    // The oversized message fails with StatusError.
                    channel.SendMessage(new string('x', 100), ref response, 1, 1);
                    Assert.Equal(ResponseStatusCodes.StatusError, response.StatusCode);

                    response = new ServiceResponse();
                    // The small message is sent, and because nothing answers, the bridge gives up
                    // with OperationTimeout.
                    channel.SendMessage("{}", ref response, 1, 1);
                    Assert.Equal("OperationTimeout", response.Message);   // sent, and the program did not answer
                    // The raised signal and the "{}" in memory show that the earlier failed send
                    // left the channel able to carry later messages.
                    Assert.True(program.WaitForDestinationSignal(TimeSpan.Zero));
                    Assert.Equal("{}", program.RetrieveFromMemory(QBSharedMemory.DataSecurity.None));
                }
            }
            finally
            {
                program.Close();
                Environment.SetEnvironmentVariable("QBHOST_DCE", null);
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void DceValuesAndTheirDefaults()
        {
            string folder = Path.Combine(Path.GetTempPath(), "wc3dce-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                // An empty WC3 section gives the defaults 30, 30, 8192 and 10, and the key name
                // MachineIdentifier.
                WriteDce(folder, "");
                Assert.Equal(new[] { 30, 30, 8192, 10 }, new[] { DCEConfigHelper.GetLockWaitTimeoutInSeconds(),
                    DCEConfigHelper.GetSendMsgWaitTimeoutInSeconds(), DCEConfigHelper.GetMemorySize(), DCEConfigHelper.GetExeInitTime() });
                Assert.Equal("MachineIdentifier", DCEConfigHelper.GetMachineIdentifierKey());

                // A value that is not a number falls back to its default, and the nested
                // QBConfigurationData section overrides the data file name.
                WriteDce(folder, "<Key name=\"LockWaitTimeout\">5</Key><Key name=\"SendMsgWaitTimeout\">x</Key><Key name=\"MemorySize\">16384</Key>"
                    + "<Section name=\"QBConfigurationData\"><Key name=\"QBConfigurationDataFileName\">Other</Key></Section>");
                Assert.Equal(5, DCEConfigHelper.GetLockWaitTimeoutInSeconds());
                Assert.Equal(30, DCEConfigHelper.GetSendMsgWaitTimeoutInSeconds());   // not a number
                Assert.Equal(16384, DCEConfigHelper.GetMemorySize());
                Assert.EndsWith("Other", DCEConfigHelper.GetWC3QBConfigurationDataFilePath());
            }
            finally
            {
                Environment.SetEnvironmentVariable("QBHOST_DCE", null);
                Directory.Delete(folder, true);
            }
        }
    }
}
