using System;
using System.Windows.Forms;
using Intuit.SYBEVAN.DataHelper.QBMessaging;

namespace FenriVexMessaging
{
    static class Program
    {
        /// <summary>
        /// Started by the accounting program: FenriVexMessaging.exe [majorVersion] [/tray]. The major version names the
        /// shared memory and the window message shared with it, so it is set before anything touches them; /tray starts
        /// in the system tray.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            string majorVersion = Array.Find(args, arg => !arg.StartsWith("/"));
            if (majorVersion != null)
                QBInfo.GetInstance().SetQBMajorVersion(majorVersion);
            bool minimizeToTray = Array.Exists(args, arg => arg.Equals("/tray", StringComparison.OrdinalIgnoreCase));
            Application.Run(new MainForm(minimizeToTray));
        }
    }
}
