using System.IO;
using Intuit.QBWindows;
using Tests.HostStandIns;
using Xunit;

namespace Tests.IntuitQBWindows
{
    // WPFShell itself does not load under Mono (its fields are WPF types); its ShowModelDialog/Cancel hand the
    // native shell pointer to these calls, which reach the host's shell (recorded by the stand-in).
    public class WPFShellTests
    {
        [Fact]
        public unsafe void ShowingAndCancellingReachTheHostsShellTheyAreCalledOn()
        {
            using (HostIni host = new HostIni())
            {
                WPFUnmanagedShell* shell = (WPFUnmanagedShell*)0x5a10;
                NativeMethods.ShowModelDialog(shell);
                NativeMethods.Cancel(shell);

                string[] lines = File.ReadAllLines(host.Path_("HostCalls.log"));
                Assert.Equal(2, lines.Length);
                Assert.EndsWith("WPFUnmanagedShell ShowModelDialog 0x5a10", lines[0]);
                Assert.EndsWith("WPFUnmanagedShell Cancel 0x5a10", lines[1]);
            }
        }
    }
}
