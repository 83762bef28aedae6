/*
 * Tests the EMV parameter update from reader plug-in to a finished queued task. Each program
 * session runs in its own AppDomain so static singletons such as EmvProcessor start fresh, and
 * results cross back through AppDomain data. The task table is reached through SAConnection and is
 * cleared before and after the queue tests. A LocalServer plays the parameter download service,
 * and HostFolder writes the host's INI and DCE files. KeyListener reads the reader's key list to
 * show whether an update changed the keys.
 */
extern alias FeaturesInterop;

using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Bbpos.BBDevice.ClassicDesktop;
using BrareTro;
using BrareTro.EMVParameterDownload;
using Sap.Data.SQLAnywhere;
using TaskQueue;
using Xunit;
using Bridge = FeaturesInterop::Module1;

namespace Tests.BrareTroTests
{
    /// <summary>The EMV parameter update: the reader plugged in after the file opened, then the queued task run by the task queue.</summary>
    public class ParameterUpdateTests
    {
        /// <summary>
        /// Keeps the last CAPK list the reader reports; Keys stays null until FetchCAPKList has
        /// been answered.
        /// </summary>
        private class KeyListener : EmvEventsListener
        {
            public List<CAPK> Keys;

            public override void onReturnCAPKList(List<CAPK> capkList) { Keys = capkList; }
        }

        /// <summary>
        /// Served by LocalServer as the downloaded parameter file: one key and two AIDs, of which
        /// only the first has fallback disabled, hence the single AID expected in
        /// EMVNoFallbackAIDs.
        /// </summary>
        private const string ParameterFile = "{\"capks\":[{\"rid\":\"A000000003\",\"index\":\"92\",\"modulus\":\"" + "AB12" + "\",\"exponent\":\"03\",\"checksum\":\"C0FFEE\"}],"
            + "\"aids\":[{\"aid\":\"A0000000031010\",\"fallbackDisabled\":true},{\"aid\":\"A0000000041010\",\"fallbackDisabled\":false}]}";

        /// <summary>The queue that the host starts through 040 runs the plugged-in reader's task: a server error leaves it for a retry, the file then updates the reader and the task leaves.</summary>
        [Fact]
        public void QueueRunsTheUpdateTaskUntilItSucceeds()
        {
            // Saved so the finally block can restore it after host.Dir has stood in as the config
            // folder.
            string oldConfig = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            int calls = 0;
            // calls counts requests, so the first download gets a 500 and every later one a 200
            // with the file; that first failure forces the retry round.
            using (var server = new LocalServer((request, body) => Tuple.Create(++calls == 1 ? 500 : 200, ParameterFile)))
            using (var host = new HostFolder("MASEnabled=1\nPaymentsTicket=ticket-1\nCompanyAuthId=company-7\n"
                + "[SBSSettings]\nEMV.VendorToken=vendor-token\nEMV.ParameterDownload=" + server.Url + "emv/parameters\n"
                + "[EmvReader]\nPresent=1\nSerialNumber=CHB1300002\nCAPK=A000000003:92;A000000004:05\n",
                "<DCE><Section name=\"PAYMENTS_EMV\"><Key name=\"EMVEnabled\">1</Key></Section></DCE>"))
            {
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", host.Dir);
                // Clears tasks left by an earlier run, so the counts and retry values the session
                // reads come only from this test.
                QueuedTasks("DELETE");
                // A new domain with this domain's setup gives the session its own statics while
                // loading the same assemblies.
                AppDomain domain = AppDomain.CreateDomain("session", null, AppDomain.CurrentDomain.SetupInformation);
                try
                {
                    domain.DoCallBack(QueueSession);
                    // The session's summary holds the retry count after the failed round and the
                    // rows left once the task succeeded. It also holds the reader's keys after the
                    // update, whose first modulus, AB12, comes from ParameterFile.
                    Assert.Equal("retries 2, then 0 rows; keys A000000003 92 AB12 0010, 0000000000 01 00 0008", domain.GetData("seen"));
                    // The recorded request shows the ticket from the INI as the token and the body
                    // the update posts.
                    Assert.Contains("POST /emv/parameters Intuit_IAM_Authentication intuit_token=ticket-1 {\"lastUpdated\":\"12345678\" ,\"deviceType\":\"BBPOS_BT21\"}", server.Received);
                    Assert.True(host.Ini.Contains("EMVNoFallbackAIDs=A0000000031010\n"), host.Ini);
                    // The downloaded file must not be left behind in the config folder once the
                    // update is done.
                    Assert.False(File.Exists(Path.Combine(host.Dir, "emv-param-file-BBPOS-BT21")));
                }
                finally
                {
                    // Unloaded even when an assertion fails, before the config folder and the
                    // table are reset.
                    AppDomain.Unload(domain);
                    Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldConfig);
                    QueuedTasks("DELETE");
                }
            }
        }

        /// <summary>A session (own statics): the reader plugged in, the task made due, the host's queue started; what the queue's rounds left is kept as "seen".</summary>
        private static void QueueSession()
        {
            // Opening the file and then plugging in the reader is the order that queues the update
            // task, as in PlugInSession.
            FileOpenListener.OnFileOpen();
            EmvProcessor emv = EmvProcessor.Instance();
            emv.ConnectUsb();
            emv.DisconnectUsb();
            using (var connection = new SAConnection("UID=dba;PWD=sql"))
            {
                connection.Open();
                // Backdates the task's start by one second so it counts as due on the queue's
                // first round.
                var due = new SACommand("UPDATE tq_task_queue SET start_date = ? WHERE task_type = ?", connection);
                due.Parameters.AddWithValue("start_date", DateTime.UtcNow.AddSeconds(-1));
                due.Parameters.AddWithValue("type", TASK_TYPE.EMV_PARAMETER_UPDATE.ToString());
                due.ExecuteNonQuery();
            }
            // Starts the host's queue through Module1; from here the session follows the task's
            // progress only through retry_count in the table.
            Bridge.StartTaskQueueManager(1, 0, 10, 30, 0, 0, 0, 0);
            // Waits until max(retry_count) is no longer 3, that is until the failing round has
            // written a new count (2 in the expected summary).
            object failed = WaitForRound(3);
            // Wakes the queue for the next round, then waits for the count to move off the failed
            // value; DBNull means the task has left the table.
            Bridge.WakeUpQmt();
            WaitForRound(failed);
            // The queue is closed before the reader is asked for its keys again.
            Bridge.CloseTaskQueue();

            var keys = new KeyListener();
            emv.RegisterCustomEmvEventsListener("test-keys", keys);
            // The key list now shows what the update wrote to the reader.
            emv.FetchCAPKList();
            emv.DisconnectUsb();
            // failed prints as the retry count, and the row count is read after the queue has
            // closed.
            AppDomain.CurrentDomain.SetData("seen", "retries " + failed + ", then " + QueuedTasks("SELECT count(*)") + " rows; keys "
                + string.Join(", ", keys.Keys.ConvertAll(k => k.rid + " " + k.index + " " + k.modulus + " " + k.size)));
        }

        /// <summary>The task's retries once the queue's round has changed them (DBNull when the task left the queue).</summary>
        private static object WaitForRound(object before)
        {
            // Starting at before makes the loop run at least once.
            object retries = before;
            // At most 60 polls of 500 ms, about 30 seconds; if the value never changes, the last
            // read, equal to before, is returned. object.Equals compares the boxed values and
            // DBNull.
            for (int i = 0; i < 60 && Equals(retries, before); i++)
            {
                Thread.Sleep(500);
                retries = QueuedTasks("SELECT max(retry_count)");
            }
            return retries;
        }
    
        /// <summary>This machine's parameter update tasks in the task table (PostgreSQL of stubs/Sap.Data.SQLAnywhere/start-pg.sh).</summary>
        private static object QueuedTasks(string verb)
        {
            using (var connection = new SAConnection("UID=dba;PWD=sql"))
            {
                connection.Open();
                // verb supplies the start of the statement, so one filter serves DELETE, count(*)
                // and max(...); rows are limited to this task type and to this machine as owner.
                var command = new SACommand(verb + " FROM tq_task_queue WHERE task_type = ? AND task_owner_value = ?", connection);
                command.Parameters.AddWithValue("type", TASK_TYPE.EMV_PARAMETER_UPDATE.ToString());
                command.Parameters.AddWithValue("owner", AddTask.GetMachineID());
                return command.ExecuteScalar();
            }
        }

        /// <summary>A session of the program (own statics): the company file opens, then the reader is plugged in.</summary>
        private static void PlugInSession()
        {
            // Open first, then connect and disconnect the reader: the plug-in that queues the
            // task.
            FileOpenListener.OnFileOpen();
            EmvProcessor.Instance().ConnectUsb();
            EmvProcessor.Instance().DisconnectUsb();
        }

        /// <summary>The first session's plug-in queues the task for this machine; the next session finds it through the task model and adds none.</summary>
        [Fact]
        public void PlugInQueuesOneTaskForTheMachine()
        {
            using (var host = new HostFolder("MASEnabled=1\n[SBSSettings]\nEMV.VendorToken=vendor-token\n[EmvReader]\nPresent=1\n",
                "<DCE><Section name=\"PAYMENTS_EMV\"><Key name=\"EMVEnabled\">1</Key></Section></DCE>"))
            {
                QueuedTasks("DELETE");
                try
                {
                    // Two sessions in turn; the count must still be 1 after the second, so the
                    // second plug-in found the first task and added none.
                    for (int session = 1; session <= 2; session++)
                    {
                        AppDomain domain = AppDomain.CreateDomain("session" + session, null, AppDomain.CurrentDomain.SetupInformation);
                        // Each domain is unloaded even if its session throws, before the table is
                        // checked.
                        try { domain.DoCallBack(PlugInSession); } finally { AppDomain.Unload(domain); }
                        Assert.Equal(1L, QueuedTasks("SELECT count(*)"));
                    }
                    // The task's expiry lies about 30 days ahead, with a day's slack on either
                    // side.
                    Assert.InRange((DateTime)QueuedTasks("SELECT max(expiry_date)"), DateTime.UtcNow.AddDays(29), DateTime.UtcNow.AddDays(31));
                    // Neither session may leave an error in the managed trace.
                    Assert.DoesNotContain("[ERROR]", File.ReadAllText(Path.Combine(host.Dir, "ManagedTrace.log")));
                }
                finally
                {
                    // Leaves the table without this machine's task for later tests.
                    QueuedTasks("DELETE");
                }
            }
        }

        /// <summary>A sale waiting for a card holds the reader: the update stops as busy and leaves the reader's keys alone.</summary>
        [Fact]
        public void UpdateDuringASaleReportsBusy()
        {
            using (var host = new HostFolder("[SBSSettings]\nEMV.VendorToken=vendor-token\n[EmvReader]\nPresent=1\nCard=none\nCAPK=A000000003:92\n"))
            {
                string file = Path.Combine(host.Dir, "parameters.json");
                // A changed modulus and no fallback-disabled AID, so an update that went through
                // would show in the keys compared below.
                File.WriteAllText(file, ParameterFile.Replace("AB12", "CD34").Replace("true", "false"));
                EmvProcessor emv = EmvProcessor.Instance();
                emv.ConnectUsb();
                // The session and StartEmv put the reader into a sale; with the INI's Card=none no
                // card arrives, so the sale keeps holding the reader.
                emv.InitializeSession();
                var before = new KeyListener();
                emv.RegisterCustomEmvEventsListener("test-keys", before);
                emv.FetchCAPKList();
                emv.UnregisterCustomEmvEventsListener("test-keys");
                emv.StartEmv("3.00");
                // The update must stop with DEVICE_BUSY.
                Assert.Equal(UpdateStatus.DEVICE_BUSY, new ParameterUpdater().UpdateDevice(file));

                var after = new KeyListener();
                emv.RegisterCustomEmvEventsListener("test-keys", after);
                emv.FetchCAPKList();
                emv.UnregisterCustomEmvEventsListener("test-keys");
                // Ends the waiting sale before the reader is disconnected.
                emv.CancelCheckCard();
                emv.DisconnectUsb();
                // The rid and modulus of the first key are unchanged, so the file's CD34 modulus
                // was never written.
                Assert.Equal(before.Keys[0].rid + before.Keys[0].modulus, after.Keys[0].rid + after.Keys[0].modulus);
            }
        }
    }
}
