/*
 * Host plays the accounting program for one user. It opens a database connection under a unique
 * CON name and writes XML launch parameters into the named shared-memory segment, with the
 * connection string protected by CryptProtectData and a random seed used as entropy. Messenger
 * gives each user a separate AppDomain and a ChatUser proxy into it. ChatUser runs the
 * ConversationManager on an STA thread with a message loop, sends each call through
 * Control.Invoke, and queues the events it hears as strings for Heard. Launch settings must be
 * written before Launch, and Launch must come before any other ChatUser call. Dispose stops the
 * thread before unloading the domain.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using Intuit.QBDT.Webconnector.BusinessModel.Services.LocalService;
using Intuit.SYBEVAN.DataHelper.QBMessaging;
using Intuit.SYBEVAN.DataHelper.QBMessaging.SharedMemory;
using Sap.Data.SQLAnywhere;

namespace Tests.QBMessenger
{
    /// <summary>
    /// The accounting program's part for one user: its own company database connection (the messenger
    /// finds it by its name) and the launch settings it writes into the messenger's shared memory.
    /// Needs the PostgreSQL server of stubs/Sap.Data.SQLAnywhere/start-pg.sh.
    /// </summary>
    public sealed class Host : IDisposable
    {
        // Per test process, so that test runs side by side keep to their own shared memory and users.
        public static readonly string MajorVersion = "45_" + Process.GetCurrentProcess().Id;
        /// <summary>
        /// Like MajorVersion, the user names carry the process id.
        /// </summary>
        public static readonly string Alice = "Alice" + Process.GetCurrentProcess().Id;
        public static readonly string Bob = "Bob" + Process.GetCurrentProcess().Id;
        /// <summary>
        /// The connection stays open for the Host's lifetime. It is null when the host was made
        /// without its own connection.
        /// </summary>
        private readonly SAConnection connection;

        public Host(string user, bool openOwnConnection = true)
        {
            // A new GUID makes each host's CON name unique, so the messenger finds this host's
            // connection and no other.
            ConnectionString = "UID=" + user + ";PWD=x;CON=QBHost_" + Guid.NewGuid().ToString("N") + ";ENG=QB_test;DBF=C:\\company.qbw";
            if (openOwnConnection)
            {
                connection = new SAConnection(ConnectionString);
                connection.Open();
            }
        }

        public string ConnectionString { get; private set; }

        public static Segment Memory()
        {
            // The name includes MajorVersion, which ChatUser.Launch passes to SetQBMajorVersion,
            // so the messenger opens this same 4096-byte block, mutex and event.
            string name = "QBIMSharedMemory" + MajorVersion;
            return new Segment(name, "Local\\" + name + "::Mutex", "Local\\" + name + "::Event", SharedMemoryCreationFlag.Create, 4096);
        }

        /// <summary>The launch XML: the connection string protected for this user with the seed as entropy, in hex.</summary>
        public void WriteLaunchSettings(bool isAdmin, uint permissions)
        {
            // The seed is a new GUID in "N" form. It is stored in the XML in plain text and also
            // used as the protection entropy.
            string seed = Guid.NewGuid().ToString("N");
            var launch = new QBIMLaunchParameters
            {
                Seed = seed,
                ConnectionString = string.Concat(Protect(Encoding.UTF8.GetBytes(ConnectionString), Encoding.UTF8.GetBytes(seed)).Select(b => b.ToString("x2"))),
                IsAdmin = isAdmin,
                Permissions = permissions
            };
            var xml = new StringWriter();
            new XmlSerializer(typeof(QBIMLaunchParameters)).Serialize(xml, launch);
            using (Segment memory = Memory())
            {
                // The segment is disposed once written, and the block's file stays until
                // Host.Dispose deletes it.
                memory.SetDataAsString(xml.ToString());
            }
        }

        public void Dispose()
        {
            // The null-conditional covers hosts made with openOwnConnection false.
            connection?.Dispose();
            // the block's file (ManagedCommon's QBSharedMemory), named after this process
            File.Delete(Path.Combine(Path.GetTempPath(), "QBIMSharedMemory" + MajorVersion + ".shm"));
        }

        /// <summary>
        /// The sequential layout of a byte count followed by a pointer matches the native DATA_BLOB
        /// that Crypt32 expects.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct DATA_BLOB
        {
            public int cbData;
            public IntPtr pbData;
        }

        [DllImport("Crypt32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern bool CryptProtectData(ref DATA_BLOB pDataIn, [MarshalAs(UnmanagedType.LPWStr)] string szDataDescr, ref DATA_BLOB pOptionalEntropy,
            IntPtr pvReserved, IntPtr pPromptStruct, uint dwFlags, [In, Out] ref DATA_BLOB pDataOut);

        private static byte[] Protect(byte[] data, byte[] entropy)
        {
            // Both arrays are pinned so their addresses stay fixed during the native call. They
            // are freed in finally, even when protection fails.
            GCHandle pinData = GCHandle.Alloc(data, GCHandleType.Pinned), pinEntropy = GCHandle.Alloc(entropy, GCHandleType.Pinned);
            try
            {
                var input = new DATA_BLOB { cbData = data.Length, pbData = pinData.AddrOfPinnedObject() };
                var salt = new DATA_BLOB { cbData = entropy.Length, pbData = pinEntropy.AddrOfPinnedObject() };
                var output = new DATA_BLOB();
                // A false return means no output buffer was produced, so protection failing throws
                // instead of returning bytes.
                if (!CryptProtectData(ref input, null, ref salt, IntPtr.Zero, IntPtr.Zero, 1, ref output))
                {
                    throw new InvalidOperationException("CryptProtectData failed");
                }
                var result = new byte[output.cbData];
                // The protected bytes are copied out of the natively allocated output buffer into
                // a managed array.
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

    /// <summary>
    /// One user's messenger in an AppDomain of its own (each user's messenger is its own process: its
    /// settings and preferences are per-process singletons), its ConversationManager on a WinForms thread.
    /// </summary>
    public sealed class Messenger : IDisposable
    {
        private readonly AppDomain domain;

        public Messenger(string name)
        {
            // The new domain reuses the current setup, so it loads the same test and messenger
            // assemblies. Its per-domain singletons stay apart from every other user's.
            domain = AppDomain.CreateDomain("Messenger " + name, null, AppDomain.CurrentDomain.SetupInformation);
            // ChatUser is a MarshalByRefObject, so this is a proxy and every call on User runs
            // inside the user's domain.
            User = (ChatUser)domain.CreateInstanceAndUnwrap(typeof(ChatUser).Assembly.FullName, typeof(ChatUser).FullName);
        }

        public ChatUser User { get; private set; }

        /// <summary>Host and messenger for one user, launched and in the chat room.</summary>
        public static Messenger Entered(Host host, string name)
        {
            // The settings are written before Launch, because Launch reads them. Entered users are
            // non-admins with no permissions.
            host.WriteLaunchSettings(false, 0);
            var messenger = new Messenger(name);
            messenger.User.Launch(Host.MajorVersion);
            messenger.User.Enter();
            return messenger;
        }

        public void Dispose()
        {
            // Stop leaves the room and ends the message loop before the domain is unloaded under
            // the thread.
            User.Stop();
            AppDomain.Unload(domain);
        }
    }

    public sealed class ChatUser : MarshalByRefObject
    {
        private ConversationManager manager;
        private Control ui;
        private Thread thread;
        private bool entered;
        /// <summary>
        /// Event handlers on the UI thread add to this queue, and Heard on the test thread takes
        /// from it.
        /// </summary>
        private readonly BlockingCollection<string> heard = new BlockingCollection<string>();

        public void Launch(string majorVersion)
        {
            Exception failure = null;
            var ready = new ManualResetEventSlim();
            // The thread sets the major version before creating the manager, so the manager uses
            // this process's shared memory. It creates a control so that Invoke has a window
            // handle to post to.
            thread = new Thread(() =>
            {
                try
                {
                    QBInfo.GetInstance().SetQBMajorVersion(majorVersion);
                    ui = new Control();
                    ui.CreateControl();
                    // The two callbacks given to the constructor record "parent left" and
                    // "database lost" in the same queue as the events.
                    manager = new ConversationManager(() => heard.Add("parent left"), () => heard.Add("database lost"));
                    manager.UserEntered += (s, e) => heard.Add("entered " + e.User.Name);
                    manager.UserLeft += (s, e) => heard.Add("left " + e.User.Name);
                    // The status text is looked up through the manager, not taken from the event.
                    manager.UserStatusChanged += (s, e) => heard.Add("status " + e.User.Name + " " + manager.GetUserInfoForAddress(e.User).Status.Text);
                    manager.TextReceived += (s, e) => heard.Add("text " + e.Msg.Sender.Name + ": " + e.Msg.Text);
                }
                catch (Exception e)
                {
                    failure = e;
                }
                // Ready is signalled on failure too, so Launch never waits forever. The message
                // loop then runs in either case, which lets Stop end it.
                ready.Set();
                Application.Run();
            });
            // The thread is set to STA for the WinForms control. It runs in the background, so a
            // leftover loop does not keep the process alive.
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            ready.Wait();
            if (failure != null)
            {
                // Only the failure's type name and message come back, inside an
                // InvalidOperationException, and the launch-failure test checks for that.
                throw new InvalidOperationException(failure.GetType().Name + ": " + failure.Message);
            }
        }

        /// <summary>
        /// The call runs on the UI thread. If its exception arrives wrapped in
        /// TargetInvocationException, the inner one is rethrown with its own stack trace. The bare
        /// throw after it is never reached.
        /// </summary>
        private T Run<T>(Func<T> call)
        {
            try
            {
                return (T)ui.Invoke(call);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        public string Name { get { return Run(() => manager.ThisUser.Name); } }
        public int Id { get { return Run(() => manager.ThisUser.Id); } }
        /// <summary>
        /// IsAdmin and HasPermission read the domain's settings singleton directly on the calling
        /// thread, without going through Run.
        /// </summary>
        public bool IsAdmin { get { return QBSettings.GetInstance().UserIsQBAdmin(); } }
        public bool HasPermission(uint permissions) { return QBSettings.GetInstance().UserHasPermission(permissions); }
        public string[] Users() { return Run(() => manager.ConnectedUsersList.Select(u => u.Name + "#" + u.Id).ToArray()); }

        public void Enter()
        {
            // Entered is set only if EnterQBChatRoom returns without throwing, so Stop leaves only
            // a room that was actually entered. The 0 gives Run a result.
            Run(() => { manager.EnterQBChatRoom(); entered = true; return 0; });
        }

        public void Leave()
        {
            Run(() => { manager.LeaveQBChatRoom(); entered = false; return 0; });
        }

        public void Send(string to, string text)
        {
            // The addressee is looked up by name among the users the manager knows.
            Run(() => { manager.SendMessage(new QBIMMsg(manager.ThisUser, manager.FindAddresseeByName(to), text)); return 0; });
        }

        public void ChangeStatus(UserStatus.Status status)
        {
            Run(() => { manager.ChangeUserStatus(new UserStatus(status)); return 0; });
        }

        public bool ShowMsgNotifications
        {
            // This reads and writes the per-domain preferences singleton directly, without going
            // through Run.
            get { return QBMsgPrefs.GetInstance().ShowMsgNotifications; }
            set { QBMsgPrefs.GetInstance().ShowMsgNotifications = value; }
        }

        /// <summary>The first event heard that starts with the given text, or null after 10 s.</summary>
        public string Heard(string start)
        {
            // Each TryTake waits up to 10 s for the next event, and events that do not match are
            // discarded. For example, with "entered X" then "left X" queued, Heard("left X") drops
            // the entry notice.
            string e;
            while (heard.TryTake(out e, TimeSpan.FromSeconds(10)))
            {
                if (e.StartsWith(start))
                {
                    return e;
                }
            }
            return null;
        }

        public void Stop()
        {
            // Ui is null when Launch was never called or failed before creating the control. Then
            // the thread, if one exists, is only joined.
            if (ui != null)
            {
                if (entered)
                {
                    Leave();
                }
                // ExitThread must run on the UI thread to end that thread's Application.Run, after
                // which Join can return.
                ui.Invoke(new Action(Application.ExitThread));
            }
            thread?.Join();
        }
    }
}
