/*
 * Checks that ProxyToQb answers the data folder, realm id and sample-company flag from the
 * settings file HostIni writes, with the host's folder reported as the data folder.
 */
using ManagedCommon.Utils;
using Xunit;

namespace Tests.HostStandIns
{
    // FeaturesBridge.DLL host answers, through ManagedCommon's ProxyToQb.
    public class FeaturesBridgeTests
    {
        [Fact]
        public void HostValuesComeFromTheSettings()
        {
            using (var host = new HostIni("RealmId=9130350000000000", "SampleCompany=1"))
            {
                var proxy = new ProxyToQb();

                Assert.Equal(host.Folder, proxy.GetDataFolder());
                Assert.Equal("9130350000000000", proxy.GetIUSRealmId());
                Assert.True(proxy.IsSampleCoFile());
            }
        }
    }
}
