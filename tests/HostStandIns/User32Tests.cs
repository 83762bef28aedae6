using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Xunit;

namespace Tests.HostStandIns
{
    // user32 window messages, declared as 045's InterProcessCommunication and 053's ProxyToQB declare them.
    public class User32Tests
    {
        [DllImport("user32.dll", EntryPoint = "RegisterWindowMessage")]
        private static extern uint RegisterWindowMessage([MarshalAs(UnmanagedType.LPStr)] string lpString);

        [DllImport("user32.dll")]
        private static extern bool PostMessage(IntPtr hWnd, uint Msg, Int32 wParam, Int32 lParam);

        private class Receiver : Form
        {
            public uint Wanted;
            public int Received = -1;

            protected override void WndProc(ref Message m)
            {
                if ((uint)m.Msg == Wanted) Received = m.WParam.ToInt32();
                base.WndProc(ref m);
            }
        }

        [Fact]
        public void RegisteredMessageReachesAWindowOfThisProcess()
        {
            using (new HostIni())
            {
                uint id = RegisterWindowMessage("QBInstantMessengerMsg34");
                Assert.InRange(id, 0xC000u, 0xFFFFu);
                Assert.Equal(id, RegisterWindowMessage("qbinstantmessengermsg34"));

                using (var form = new Receiver { Wanted = id, ShowInTaskbar = false })
                {
                    form.Show();
                    Assert.True(PostMessage(form.Handle, id, 7, 0));
                    var clock = Stopwatch.StartNew();
                    while (form.Received < 0 && clock.ElapsedMilliseconds < 5000) Application.DoEvents();
                    Assert.Equal(7, form.Received);
                }
            }
        }
    }
}
