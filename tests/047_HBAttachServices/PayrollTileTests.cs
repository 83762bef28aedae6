/*
 * Checks the payroll plug-in both as the engine loads it and as a service built directly. The
 * first test lays the plug-in and a non-assembly file in HomeBase subfolders, loads them through
 * the QBServiceManager singleton, and reads the one tile the host XML describes. It then runs both
 * subtypes and unloads. The second test builds the service itself, captures the tiles Init
 * reports, and shows that UpdateServiceData re-reads the host's answer.
 */
using System.IO;
using System.Linq;
using HBServiceEngine;
using Tests.HostStandIns;
using Xunit;

namespace Tests.HBAttachServices_047
{
    // The engine loads the payroll plug-in from the HomeBase folder beside HBServiceEngine.dll (laid there by the
    // test as a host's build lays it) and keeps its tile from the host's HOMEBASE XML.
    public class PayrollTileTests
    {
        /// <summary>
        /// The tile's text, icon, subscription flag and command all come from these nodes; the
        /// direct-build test shows the defaults for nodes that are left out.
        /// </summary>
        private const string Xml = "<HOMEBASE><Subscribed>false</Subscribed><Title>Payroll</Title><Description>Pay your team</Description>"
            + "<Iconsource>/HBUI;component/Res/payroll.png</Iconsource><Action>qbw:payrolloneclick</Action></HOMEBASE>";

        [Fact]
        public void EngineLoadsThePayrollTileAndRunsItsHostCommand()
        {
            string homeBase = Path.Combine(Path.GetDirectoryName(typeof(QBServiceManager).Assembly.Location), "HomeBase");
            try
            {
                Directory.CreateDirectory(Path.Combine(homeBase, "PayrollHBAttach"));
                File.Copy(typeof(PayrollHBAttach.PayrollServiceImpl).Assembly.Location, Path.Combine(homeBase, "PayrollHBAttach", "PayrollHBAttach.dll"));
                Directory.CreateDirectory(Path.Combine(homeBase, "Broken"));
                // The text file cannot load as an assembly, yet the engine still loads the payroll
                // plug-in and reports a single tile.
                File.WriteAllText(Path.Combine(homeBase, "Broken", "Broken.dll"), "not an assembly");   // left out, the rest loads

                using (var host = new HostIni("[HomebaseServiceInfo]", "HomeBasePayrollAttach=" + Xml))
                {
                    QBServiceManager manager = QBServiceManager.Instance;
                    manager.LoadServices();

                    srvMetaData tile = Assert.Single(manager.GetServiceMetaData());
                    Assert.Equal("PAYROLLHB", tile.serviceID);
                    Assert.Equal("PayrollOneClick", tile.subTypeID);
                    Assert.Equal("Payroll", tile.srvText4Image);
                    Assert.Equal("Pay your team", tile.srvTextunderImage);
                    Assert.Equal("/HBUI;component/Res/payroll.png", tile.srvIcon);
                    Assert.False(tile.isSubscribed);

                    IQBService payroll = manager.GetService("PAYROLLHB");
                    // Only the payroll subtype runs the host command from Action, through
                    // ProcessQBCommand, and reports in-progress; any other subtype is invalid.
                    Assert.Equal(SERVICE_STATUS.SS_INPROGRESS, payroll.Execute("PayrollOneClick"));
                    Assert.Equal(SERVICE_STATUS.SS_INVALID, payroll.Execute("SecurePlusCheck"));
                    Assert.Single(File.ReadAllLines(host.Path_("HostCalls.log")), l => l.EndsWith("FeaturesBridge ProcessQBCommand url qbw:payrolloneclick"));

                    // Unloading clears both the tile list and the service lookup.
                    manager.UnloadServices();
                    Assert.Empty(manager.GetServiceMetaData());
                    Assert.Null(manager.GetService("PAYROLLHB"));
                }
            }
            finally
            {
                // This runs again even after a successful unload, so an assertion that fails
                // before the unload still leaves the singleton empty.
                QBServiceManager.Instance.UnloadServices();
                Directory.Delete(homeBase, true);
            }
        }

        [Fact]
        public void TileFollowsTheHostsAnswerOnUpdate()
        {
            using (var host = new HostIni("[HomebaseServiceInfo]", "HomeBasePayrollAttach=<HOMEBASE><Title>Payroll</Title></HOMEBASE>"))
            {
                IQBService payroll = new global::HBAttachServices.ServiceCreator().CreateService();
                System.Collections.Generic.List<srvMetaData> tiles = null;
                payroll.Init(list => tiles = list.ToList());

                srvMetaData tile = Assert.Single(tiles);                     // nodes left out keep the defaults
                Assert.Equal("/PayrollHBAttach;component/Res/ac_payroll.png", tile.srvIcon);
                Assert.True(tile.isSubscribed);

                // The ini is rewritten with no entries, so the host now gives no payroll XML.
                host.Write();                                                // the host has no payroll tile now
                payroll.UpdateServiceData();
                // ToList made a new list on each callback, so an empty tiles shows that the update
                // called the Init callback again with no tiles.
                Assert.Empty(tiles);
            }
        }
    }
}
