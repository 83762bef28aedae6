// Example of the accounting program's part for one user of the messenger (the host program is not here):
// - opens its own connection to the company database (the messenger finds it by its name, CON=QBHost_<user>, and
//   closes when it goes away),
// - writes the launch settings into the shared memory QBIMSharedMemory<version> (the connection string protected
//   for this user with the seed as entropy, in hex) and starts the messenger (FenriVexMessaging.exe's Main) in this
//   process: user32's window messages reach only windows of this process here,
// - turns each line read from stdin, "<ActionsFromQB name> [data]", into its window message to the messenger,
//   data going first into the shared memory (for QBMsgOpenMessagingUI the data is "<user> <text>"),
// - answers the messenger's data for the host (SendMessageToQB): prints it and signals it as read.
// Run one per user, each with its own TMPDIR (the shared memory is a file there; on Windows each user has its own
// session): TMPDIR=/tmp/alice mono QBHost.exe alice [/admin] [/tray]
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using Intuit.SYBEVAN.DataHelper.QBMessaging;
using Block = ManagedCommon.Utils.SharedMemory.QBSharedMemory;
using Sap.Data.SQLAnywhere;

namespace QBHost
{
    static class Program
    {
        private const string MajorVersion = "34";
        private static readonly object s_gate = new object();
        private static Block s_memory;
        private static Form s_messenger;

        [STAThread]
        static void Main(string[] args)
        {
            string user = args[0];
            bool admin = args.Contains("/admin");
            string connectionString = "UID=" + user + ";PWD=x;CON=QBHost_" + user + ";ENG=QB_data_engine;DBF=C:\\company.qbw";
            using (var parent = new SAConnection(connectionString))
            {
                parent.Open();
                string name = "QBIMSharedMemory" + MajorVersion;
                s_memory = new Block(name, "Local\\" + name + "::Mutex", "Local\\" + name + "::Event", null, 4096);
                s_memory.Open();
                s_memory.PutInMemory(LaunchSettings(connectionString, admin));
                new Thread(AnswerMessenger) { IsBackground = true }.Start();
                new Thread(ReadCommands) { IsBackground = true }.Start();
                string[] messengerArgs = new[] { MajorVersion }.Concat(args.Where(arg => arg == "/tray")).ToArray();
                typeof(FenriVexMessaging.MainForm).Assembly.EntryPoint.Invoke(null, new object[] { messengerArgs });
            }
        }

        private static string LaunchSettings(string connectionString, bool admin)
        {
            string seed = Guid.NewGuid().ToString("N");
            byte[] protectedBytes = Protect(Encoding.UTF8.GetBytes(connectionString), Encoding.UTF8.GetBytes(seed));
            var launch = new QBIMLaunchParameters
            {
                Seed = seed,
                ConnectionString = string.Concat(protectedBytes.Select(b => b.ToString("x2"))),
                IsAdmin = admin,
                Permissions = admin ? 1u : 0u
            };
            var xml = new StringWriter();
            new XmlSerializer(typeof(QBIMLaunchParameters)).Serialize(xml, launch);
            return xml.ToString();
        }

        private static void ReadCommands()
        {
            uint messageId = RegisterWindowMessage("QBInstantMessengerMsg" + MajorVersion);
            MessengerWindow(); // found while the form is still listed
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] words = line.Trim().Split(new[] { ' ' }, 2);
                if (words[0].Length == 0)
                    continue;
                QBInterAppCmds.ActionsFromQB action;
                if (!Enum.TryParse(words[0], out action))
                {
                    Console.WriteLine("host: unknown command " + words[0]);
                    continue;
                }
                string data = (words.Length > 1) ? words[1] : string.Empty;
                if (action == QBInterAppCmds.ActionsFromQB.QBMsgOpenMessagingUI)
                {
                    string[] userAndText = data.Split(new[] { ' ' }, 2);
                    data = new QBAppUserTextMsg
                    {
                        Users = userAndText[0].Length > 0 ? new[] { userAndText[0] } : new string[0],
                        Message = (userAndText.Length > 1) ? userAndText[1] : string.Empty
                    }.ToXMLString();
                }
                lock (s_gate)
                {
                    if (data.Length > 0)
                    {
                        s_memory.Lock(Timeout.InfiniteTimeSpan);
                        s_memory.ResetSourceSignal();
                        s_memory.PutInMemory(data);
                    }
                    PostMessage(MessengerWindow(), messageId, (int)action, 0);
                    Console.WriteLine("host -> messenger: " + action);
                    if (data.Length > 0)
                    {
                        s_memory.WaitForSourceSignal(TimeSpan.FromSeconds(30));
                        s_memory.PutInMemory(string.Empty);
                        s_memory.Unlock();
                    }
                }
            }
        }

        /// <summary>
        /// The messenger holds the lock while its data waits for the host (SendMessageToQB).
        /// </summary>
        private static void AnswerMessenger()
        {
            while (true)
            {
                Thread.Sleep(50);
                lock (s_gate)
                {
                    if (s_memory.Lock(TimeSpan.Zero))
                    {
                        s_memory.Unlock();
                        continue;
                    }
                    string data = s_memory.RetrieveFromMemory(Block.DataSecurity.None);
                    if (s_memory.WaitForSourceSignal(TimeSpan.Zero) || data.Length == 0)
                        continue;
                    Console.WriteLine("messenger -> host: " + data);
                    s_memory.PutInMemory(string.Empty);
                    s_memory.SignalSource();
                }
            }
        }

        /// <summary>
        /// The form is kept once found: changing its ShowInTaskbar (as hiding it does) makes a new window and takes the
        /// form out of Application.OpenForms, so the current handle is read from the form itself.
        /// </summary>
        private static IntPtr MessengerWindow()
        {
            while (s_messenger == null && (s_messenger = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f is FenriVexMessaging.MainForm)) == null)
                Thread.Sleep(100);
            return (IntPtr)s_messenger.Invoke(new Func<IntPtr>(() => s_messenger.Handle));
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct DATA_BLOB
        {
            public int cbData;
            public IntPtr pbData;
        }

        [DllImport("Crypt32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern bool CryptProtectData(ref DATA_BLOB pDataIn, [MarshalAs(UnmanagedType.LPWStr)] string szDataDescr, ref DATA_BLOB pOptionalEntropy,
            IntPtr pvReserved, IntPtr pPromptStruct, uint dwFlags, [In, Out] ref DATA_BLOB pDataOut);

        [DllImport("user32.dll")]
        private static extern uint RegisterWindowMessage([MarshalAs(UnmanagedType.LPStr)] string lpString);

        [DllImport("user32.dll")]
        private static extern bool PostMessage(IntPtr hWnd, uint msg, int wParam, int lParam);

        private static byte[] Protect(byte[] data, byte[] entropy)
        {
            GCHandle pinData = GCHandle.Alloc(data, GCHandleType.Pinned), pinEntropy = GCHandle.Alloc(entropy, GCHandleType.Pinned);
            try
            {
                var input = new DATA_BLOB { cbData = data.Length, pbData = pinData.AddrOfPinnedObject() };
                var salt = new DATA_BLOB { cbData = entropy.Length, pbData = pinEntropy.AddrOfPinnedObject() };
                var output = new DATA_BLOB();
                if (!CryptProtectData(ref input, null, ref salt, IntPtr.Zero, IntPtr.Zero, 1, ref output))
                    throw new InvalidOperationException("CryptProtectData failed");
                var result = new byte[output.cbData];
                Marshal.Copy(output.pbData, result, 0, output.cbData);
                return result;
            }
            finally
            {
                pinData.Free();
                pinEntropy.Free();
            }
        }
    }
}
