using InetClntUpdated.InternetConnection;
using Xunit;

namespace Tests.HostStandIns
{
    // wininet.dll InternetGetConnectedState, through 039's connection check.
    public class WinInetTests
    {
        [Fact]
        public void ConnectedStateFollowsTheHostSetting()
        {
            using (var host = new HostIni("ConnectionState=2"))
            {
                Assert.True(InternetConnectionFunctions.ICGetInternetConnectedState());

                host.Write("ConnectionState=34"); // LAN | offline
                Assert.False(InternetConnectionFunctions.ICGetInternetConnectedState());
            }
        }
    }
}
