/*
 * Drives a messenger window and plays the part of its host program for tests, one user per
 * separate application domain. Open creates the domain and runs Start inside it. Start opens the
 * user's database connection, writes the launch settings into a named shared memory block, and
 * starts an STA thread whose message loop runs MainForm; it returns only once the form has loaded.
 * Every window query goes through Run on that thread, reaching private fields and handlers by
 * reflection through Field and Call, and polling queries wrap it in Until. Stop must come last: it
 * ends the loop before closing the memory block and the connection.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using FenriVexMessaging;
using Intuit.SYBEVAN.DataHelper.QBMessaging;
using Sap.Data.SQLAnywhere;
using Block = ManagedCommon.Utils.SharedMemory.QBSharedMemory;

namespace Tests.MessengerProgram
{
    /// <summary>
    /// One user's desk in an AppDomain of its own (each messenger is its own process: its settings are per-process
    /// singletons): the accounting program's part (own database connection, launch settings and window messages
    /// through the shared memory) and the messenger's MainForm on a WinForms thread, driven through its handlers.
    /// Needs the PostgreSQL server of stubs/Sap.Data.SQLAnywhere/start-pg.sh.
    /// </summary>
    public sealed class Desk : MarshalByRefObject
    {
        /// <summary>
        /// Goes into the shared memory name, the registered window message name and the messenger's
        /// own version setting, so all three agree.
        /// </summary>
        private const string MajorVersion = "17";
        /// <summary>
        /// The single limit for every wait here: start-up, thread join, lock and signal waits, and
        /// each Until poll.
        /// </summary>
        private static readonly TimeSpan Patience = TimeSpan.FromSeconds(10);

        /// <summary>
        /// The host's own connection, held open from Start until Stop disposes it.
        /// </summary>
        private SAConnection parent;
        /// <summary>
        /// Opened under a name built only from MajorVersion, so every Desk in the session opens the
        /// same block.
        /// </summary>
        private Block memory;
        private MainForm form;
        /// <summary>
        /// The STA thread running MainForm's message loop; Stop and EndsOnApplicationExit join it.
        /// </summary>
        private Thread thread;

        public static Desk Open(string user, bool admin)
        {
            // Reuses the current domain's setup so the new domain loads the same assemblies.
            AppDomain domain = AppDomain.CreateDomain("Desk " + user, null, AppDomain.CurrentDomain.SetupInformation);
            // Desk derives from MarshalByRefObject, so the caller holds a proxy and every later
            // call on it runs inside the new domain.
            var desk = (Desk)domain.CreateInstanceAndUnwrap(typeof(Desk).Assembly.FullName, typeof(Desk).FullName);
            // Start runs in the new domain, where its per-process singletons belong to this user
            // alone.
            desk.Start(user, admin);
            return desk;
        }

        private void Start(string user, bool admin)
        {
            // CON gets a fresh GUID each time, so two desks never share a connection name.
            string connectionString = "UID=" + user + ";PWD=x;CON=QBHost_" + Guid.NewGuid().ToString("N") + ";ENG=QB_test;DBF=C:\\company.qbw";
            parent = new SAConnection(connectionString);
            parent.Open();
            string name = "QBIMSharedMemory" + MajorVersion;
            // Named mutex and event guard the block; 4096 is the size passed for the block.
            memory = new Block(name, "Local\\" + name + "::Mutex", "Local\\" + name + "::Event", null, 4096);
            memory.Open();
            // Written before the messenger thread starts, so the launch settings are already in
            // the block when MainForm is created.
            memory.PutInMemory(LaunchSettings(connectionString, admin));

            // Set by the UI thread, read here only after ready has been signalled.
            Exception failure = null;
            // Signalled either by the form's Load or by a construction failure, so the wait below
            // never has to outlast a failed start.
            var ready = new ManualResetEventSlim();
            thread = new Thread(() =>
            {
                try
                {
                    // Set on the UI thread before MainForm is built, since the form is created
                    // after this call.
                    QBInfo.GetInstance().SetQBMajorVersion(MajorVersion);
                    form = new MainForm(false);
                    // Start returns only once the form has loaded, not merely once it exists.
                    form.Load += (s, e) => ready.Set();
                }
                catch (Exception e)
                {
                    // The exception is kept and the thread ends without a message loop; Start
                    // rethrows it as a new InvalidOperationException carrying the original type
                    // name and message.
                    failure = e;
                    ready.Set();
                    return;
                }
                Application.Run(form);
            });
            // WinForms needs a single-threaded apartment for its windows and message loop.
            thread.SetApartmentState(ApartmentState.STA);
            // A background thread cannot keep the process alive if Stop is never reached.
            thread.IsBackground = true;
            thread.Start();
            // Ten seconds without Load or a failure gives a timeout instead of a hang.
            if (!ready.Wait(Patience))
                throw new TimeoutException("the messenger did not start");
            if (failure != null)
                throw new InvalidOperationException(failure.GetType().Name + ": " + failure.Message);
        }

        /// <summary>
        /// The shutdown handler runs on the UI thread only while the form is alive; the waits and
        /// releases below run either way.
        /// </summary>
        public void Stop()
        {
            // After Application.Exit the loop has ended and nothing is left to shut down, though MainForm may stay
            // undisposed: Mono drops from OpenForms a form whose window it recreated, as MainForm's when it hides.
            if (form != null && !form.IsDisposed && thread.IsAlive)
                form.Invoke(new Action(() => Call(form, "ShutDownApplication")));
            // Waits up to ten seconds, then releases the shared memory and connection whether or
            // not the thread has ended.
            thread.Join(Patience);
            memory.Close();
            parent.Dispose();
        }

        // ---- the user's side: the messenger's windows ----

        public string[] Users()
        {
            // Node texts have the form "name  -  Status", as the tests compare them.
            return Run(() => UserList().Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray());
        }

        /// <summary>Clicks a menu item of MainForm by its handler's name, e.g. awayToolStripMenuItem_Click.</summary>
        public void Click(string handler)
        {
            Run(() => Call(form, handler, form, EventArgs.Empty));
        }

        public void DoubleClickUser(string user)
        {
            Run(() =>
            {
                TreeView list = UserList();
                // Matching on the name plus "  -" keeps bob from matching a node for bobby; First
                // throws if no user matches.
                list.SelectedNode = list.Nodes.Cast<TreeNode>().First(n => n.Text.StartsWith(user + "  -"));
                // Simulates a left double click at (5, 5) on the selected node by calling the
                // private handler directly.
                return Call(form, "UserList_MouseDoubleClick", list, new MouseEventArgs(MouseButtons.Left, 2, 5, 5, 0));
            });
        }

        public void TypeAndSend(string user, string text)
        {
            Run(() =>
            {
                // The conversation must already be open, e.g. through DoubleClickUser; a missing
                // one gives a null reference.
                ConversationForm chat = Chat(user);
                chat.TextInMessageBox = text;
                return Call(chat, "SendBtn_Click", chat, EventArgs.Empty);
            });
        }

        /// <summary>The conversation with the user once it shows the text, else null after 10 s.</summary>
        public string ChatShowing(string user, string text)
        {
            // Polls every 100 ms on the UI thread and returns the whole conversation text, not
            // just the matching part.
            return Until(() => Run(() =>
            {
                ConversationForm chat = Chat(user);
                string shown = (chat == null) ? null : Field<RichTextBox>(chat, "ConversationTextBox").Text;
                return (shown != null && shown.Contains(text)) ? shown : null;
            }));
        }

        public string TextInMessageBox(string user)
        {
            return Run(() => Chat(user).TextInMessageBox);
        }

        /// <summary>Actions, "Send Message to Logged In Users...": ticks the user, types the text and presses Send.</summary>
        public void Broadcast(string user, string text)
        {
            // BeginInvoke returns without waiting for the handler, so this thread can find and
            // fill the picker while the handler is still running.
            form.BeginInvoke(new Action(() => Call(form, "broadcastMsgMenuItem_Click", form, EventArgs.Empty)));
            // Polls for a visible picker; picker is null if none shows within ten seconds.
            UserListForm picker = Until(() => Run(() => Application.OpenForms.OfType<UserListForm>().FirstOrDefault(f => f.Visible)));
            Run(() =>
            {
                var users = Field<CheckedListBox>(picker, "m_userList");
                // A user not in the list gives FindIndex -1, which SetItemChecked rejects with an
                // exception.
                users.SetItemChecked(users.Items.Cast<QBMsgAddressee>().ToList().FindIndex(a => a.Name == user), true);
                Field<TextBox>(picker, "m_msgText").Text = text;
                Field<Button>(picker, "m_okBtn").PerformClick();
                return 0;
            });
        }

        /// <summary>The countdown of the conversation with the user: its label once the timer has ticked, else null after 10 s.</summary>
        public string Countdown(string user)
        {
            return Until(() => Run(() =>
            {
                ConversationForm chat = Chat(user);
                string shown = (chat == null) ? null : Field<Label>(chat, "lblTimer").Text;
                // "00:00" or a stopped timer counts as not yet started, so polling continues until
                // the first tick has set a real time.
                return (shown != null && shown != "00:00" && Field<System.Windows.Forms.Timer>(chat, "timerLogOutCompany").Enabled) ? shown : null;
            }));
        }

        /// <summary>One tick of the countdown with the given time left: the label, and whether it still runs.</summary>
        public string CountdownWith(string user, TimeSpan left)
        {
            return Run(() =>
            {
                ConversationForm chat = Chat(user);
                // Feeds the tick handler a chosen time left instead of waiting for the timer, e.g.
                // one hour gives "60:00 running".
                Call(chat, "HandleTimerEvents", left);
                return Field<Label>(chat, "lblTimer").Text + (Field<System.Windows.Forms.Timer>(chat, "timerLogOutCompany").Enabled ? " running" : " stopped");
            });
        }

        /// <summary>The sender's cancel of its close request, shown in the conversation with it: whether the countdown still runs.</summary>
        public bool CountdownRunsAfterCancelFrom(string user)
        {
            return Run(() =>
            {
                ConversationForm chat = Chat(user);
                // The sender object comes from the open conversation itself, so the cancel is
                // matched to a participant it already holds.
                QBMsgAddressee sender = chat.UsersInConversation.Cast<QBMsgAddressee>().First(a => a.Name == user);
                // Delivers a cancel message straight to the notification panel, as if it had
                // arrived from the sender.
                chat.ShowNotificationPanel(0, 0, 0, new QBIMMsg { Sender = sender, Action = QBInterAppCmds.ActionsToQB.CancelCoCloseMsg });
                return Field<System.Windows.Forms.Timer>(chat, "timerLogOutCompany").Enabled;
            });
        }

        /// <summary>The user's Escape in the conversation with the user: whether the window stays open.</summary>
        public bool ChatStaysOpenOnEscape(string user)
        {
            // Waits outside Run for the conversation to exist, so the UI thread is free between
            // polls.
            ConversationForm chat = Until(() => Run(() => Chat(user)));
            return Run(() =>
            {
                // Simulates pressing Escape by calling the private key handler with the escape
                // character.
                Call(chat, "ConversationForm_KeyPress", chat, new KeyPressEventArgs((char)Keys.Escape));
                return !chat.IsDisposed && chat.Visible;
            });
        }

        /// <summary>Application.Exit in the messenger's process: whether no window refuses it and its message loop ends.</summary>
        public bool EndsOnApplicationExit()
        {
            // Application.Exit sets Cancel on this object if any form refuses to close.
            var exit = new System.ComponentModel.CancelEventArgs();
            Run(() => { Application.Exit(exit); return 0; });
            // True only if no form cancelled and the message loop thread ends within ten seconds.
            return !exit.Cancel && thread.Join(Patience);
        }

        // ---- the accounting program's side ----

        /// <summary>Puts the data into the shared memory and posts the action to the messenger's window, as the host does.</summary>
        public void PostFromHost(QBInterAppCmds.ActionsFromQB action, string data)
        {
            // Handle is read on the UI thread that owns the window.
            IntPtr window = Run(() => form.Handle);
            // Holding the mutex for the whole exchange keeps other writers out of the block until
            // the reply is in.
            memory.Lock(Patience);
            // Cleared first, so the wait below only sees the messenger's signal for this exchange.
            memory.ResetSourceSignal();
            memory.PutInMemory(data);
            // RegisterWindowMessage returns the same id for the same string across the session, so
            // the messenger's window knows it; the action travels in wParam.
            PostMessage(window, RegisterWindowMessage("QBInstantMessengerMsg" + MajorVersion), (int)action, 0);
            // The messenger signals the event once it has read the data.
            bool read = memory.WaitForSourceSignal(Patience);
            // Emptied before unlocking, so HostReceived on any desk sees an empty block and does
            // not take this data as outgoing.
            memory.PutInMemory(string.Empty);
            memory.Unlock();
            if (!read)
                throw new TimeoutException("the messenger did not read " + action);
        }

        /// <summary>The data the messenger hands the host (SendMessageToQB), answered as read; null after 10 s.</summary>
        public string HostReceived()
        {
            // Returns the first data found within ten seconds of polling, else null.
            return Until(() =>
            {
                // Taking the lock immediately means the messenger is not holding it, so no message
                // is waiting.
                if (memory.Lock(TimeSpan.Zero))
                {
                    memory.Unlock();
                    return null;
                }
                string data = memory.RetrieveFromMemory(Block.DataSecurity.None);
                // An already set signal or an empty block means nothing new to read.
                if (memory.WaitForSourceSignal(TimeSpan.Zero) || data.Length == 0)
                    return null;
                // Clears the block and signals the messenger, answering that the data was read.
                memory.PutInMemory(string.Empty);
                memory.SignalSource();
                return data;
            });
        }

        // ---- helpers ----

        private TreeView UserList()
        {
            return Field<TreeView>(form, "UserList");
        }

        private ConversationForm Chat(string user)
        {
            // FirstOrDefault makes this null when no open conversation includes the user.
            return Field<ArrayList>(form, "conversationWindowList").Cast<ConversationForm>()
                .FirstOrDefault(c => c.UsersInConversation.Cast<QBMsgAddressee>().Any(a => a.Name == user));
        }

        private static T Field<T>(object target, string name)
        {
            // Reads a private instance field by name; an unknown name makes GetField return null
            // and this throw.
            return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }

        /// <summary>
        /// Invokes a private instance method by name with the given arguments, rethrowing what the
        /// method itself threw.
        /// </summary>
        private static object Call(object target, string name, params object[] args)
        {
            try
            {
                return target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                // Rethrows the inner exception with its original stack; the throw after it never
                // runs but satisfies the rule that every path returns or throws.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        /// <summary>
        /// Runs the delegate on the UI thread and waits for its result, cast to T.
        /// </summary>
        private T Run<T>(Func<T> call)
        {
            try
            {
                // If the exception comes back wrapped, the catch below rethrows the inner one so
                // callers see the original exception.
                return (T)form.Invoke(call);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        /// <summary>
        /// Calls the probe at least once, then every 100 ms until it returns non-null or ten
        /// seconds pass, which is about 100 tries; returns the last result, null on timeout.
        /// </summary>
        private static T Until<T>(Func<T> probe) where T : class
        {
            DateTime end = DateTime.UtcNow + Patience;
            T found;
            while ((found = probe()) == null && DateTime.UtcNow < end)
                Thread.Sleep(100);
            return found;
        }

        private static string LaunchSettings(string connectionString, bool admin)
        {
            // 32 hex digits, written in clear into the settings and also used as the entropy for
            // protecting the connection string.
            string seed = Guid.NewGuid().ToString("N");
            // The connection string is protected with the seed and then hex-encoded, two lowercase
            // digits per byte, e.g. byte 10 becomes "0a"; Permissions is 1 for an admin and 0
            // otherwise.
            var launch = new QBIMLaunchParameters
            {
                Seed = seed,
                ConnectionString = string.Concat(Protect(Encoding.UTF8.GetBytes(connectionString), Encoding.UTF8.GetBytes(seed)).Select(b => b.ToString("x2"))),
                IsAdmin = admin,
                Permissions = admin ? 1u : 0u
            };
            var xml = new StringWriter();
            new XmlSerializer(typeof(QBIMLaunchParameters)).Serialize(xml, launch);
            return xml.ToString();
        }

        /// <summary>
        /// Mirrors the native blob layout: a byte count followed by a pointer.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct DATA_BLOB
        {
            public int cbData;
            public IntPtr pbData;
        }

        /// <summary>
        /// Windows data protection; the reading side must pass the same entropy to unprotect.
        /// </summary>
        [DllImport("Crypt32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern bool CryptProtectData(ref DATA_BLOB pDataIn, [MarshalAs(UnmanagedType.LPWStr)] string szDataDescr, ref DATA_BLOB pOptionalEntropy,
            IntPtr pvReserved, IntPtr pPromptStruct, uint dwFlags, [In, Out] ref DATA_BLOB pDataOut);

        [DllImport("user32.dll")]
        private static extern uint RegisterWindowMessage([MarshalAs(UnmanagedType.LPStr)] string lpString);

        [DllImport("user32.dll")]
        private static extern bool PostMessage(IntPtr hWnd, uint msg, int wParam, int lParam);

        private static byte[] Protect(byte[] data, byte[] entropy)
        {
            // Pinning keeps both arrays at fixed addresses while native code reads them.
            GCHandle pinData = GCHandle.Alloc(data, GCHandleType.Pinned), pinEntropy = GCHandle.Alloc(entropy, GCHandleType.Pinned);
            try
            {
                var input = new DATA_BLOB { cbData = data.Length, pbData = pinData.AddrOfPinnedObject() };
                var salt = new DATA_BLOB { cbData = entropy.Length, pbData = pinEntropy.AddrOfPinnedObject() };
                var output = new DATA_BLOB();
                // Failure throws rather than returning an empty blob.
                if (!CryptProtectData(ref input, null, ref salt, IntPtr.Zero, IntPtr.Zero, 1, ref output))
                    throw new InvalidOperationException("CryptProtectData failed");
                // The protected bytes are copied into a managed array before returning.
                var result = new byte[output.cbData];
                Marshal.Copy(output.pbData, result, 0, output.cbData);
                return result;
            }
            finally
            {
                // Runs after success or failure, so the pins never outlive the call.
                pinData.Free();
                pinEntropy.Free();
            }
        }
    }
}
