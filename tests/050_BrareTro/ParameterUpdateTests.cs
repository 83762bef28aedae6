using System;
using System.Collections.Generic;
using System.IO;
using Bbpos.BBDevice.ClassicDesktop;
using BrareTro;
using BrareTro.EMVParameterDownload;
using Sap.Data.SQLAnywhere;
using TaskQueue;
using TaskQueue.PTQTaskFactory;
using Xunit;

namespace Tests.BrareTroTests
{
    /// <summary>The EMV parameter update: the reader plugged in after the file opened, then the queued task run (the task manager's part, 040).</summary>
    public class ParameterUpdateTests
    {
        private class QueuedTask : ITask
        {
            public PTQModel.tq_task_queue tqTaskObject { get; set; }
        }

        private class KeyListener : EmvEventsListener
        {
            public List<CAPK> Keys;

            public override void onReturnCAPKList(List<CAPK> capkList) { Keys = capkList; }
        }

        private const string ParameterFile = "{\"capks\":[{\"rid\":\"A000000003\",\"index\":\"92\",\"modulus\":\"" + "AB12" + "\",\"exponent\":\"03\",\"checksum\":\"C0FFEE\"}],"
            + "\"aids\":[{\"aid\":\"A0000000031010\",\"fallbackDisabled\":true},{\"aid\":\"A0000000041010\",\"fallbackDisabled\":false}]}";

        [Fact]
        public void DownloadWritesKeysAndNoFallbackApplicationsToTheReader()
        {
            string oldConfig = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            using (var server = new LocalServer((request, body) => Tuple.Create(200, ParameterFile)))
            using (var host = new HostFolder("MASEnabled=1\nPaymentsTicket=ticket-1\nCompanyAuthId=company-7\n"
                + "[SBSSettings]\nEMV.VendorToken=vendor-token\nEMV.ParameterDownload=" + server.Url + "emv/parameters\n"
                + "[EmvReader]\nPresent=1\nSerialNumber=CHB1300002\nCAPK=A000000003:92;A000000004:05\n",
                "<DCE><Section name=\"PAYMENTS_EMV\"><Key name=\"EMVEnabled\">1</Key></Section></DCE>"))
            {
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", host.Dir);
                try
                {
                    FileOpenListener.OnFileOpen();
                    EmvProcessor emv = EmvProcessor.Instance();
                    emv.ConnectUsb();
                    emv.DisconnectUsb();

                    var task = new QueuedTask { tqTaskObject = new PTQModel.tq_task_queue { task_data = "" } };
                    Assert.Equal(UpdateStatus.UPDATE_SUCCEEDED, new PTQTask().DownloadAndApplyUpdates(task));
                    Assert.Contains("POST /emv/parameters Intuit_IAM_Authentication intuit_token=ticket-1 {\"lastUpdated\":\"12345678\" ,\"deviceType\":\"BBPOS_BT21\"}", server.Received);
                    Assert.True(host.Ini.Contains("EMVNoFallbackAIDs=A0000000031010\n"), host.Ini);

                    var keys = new KeyListener();
                    emv.RegisterCustomEmvEventsListener("test-keys", keys);
                    emv.FetchCAPKList();
                    emv.UnregisterCustomEmvEventsListener("test-keys");
                    emv.DisconnectUsb();
                    Assert.Equal("A000000003 92 AB12 C0FFEE 0010", keys.Keys[0].rid + " " + keys.Keys[0].index + " " + keys.Keys[0].modulus + " " + keys.Keys[0].checksum + " " + keys.Keys[0].size);
                    Assert.Equal("0000000000 01 00", keys.Keys[1].rid + " " + keys.Keys[1].index + " " + keys.Keys[1].modulus);
                    Assert.False(File.Exists(Path.Combine(host.Dir, "emv-param-file-BBPOS-BT21")));
                }
                finally
                {
                    Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldConfig);
                    QueuedTasks("DELETE");
                }
            }
        }
    
        /// <summary>This machine's parameter update tasks in the task table (PostgreSQL of stubs/Sap.Data.SQLAnywhere/start-pg.sh).</summary>
        private static object QueuedTasks(string verb)
        {
            using (var connection = new SAConnection("UID=dba;PWD=sql"))
            {
                connection.Open();
                var command = new SACommand(verb + " FROM tq_task_queue WHERE task_type = ? AND task_owner_value = ?", connection);
                command.Parameters.AddWithValue("type", TASK_TYPE.EMV_PARAMETER_UPDATE.ToString());
                command.Parameters.AddWithValue("owner", AddTask.GetMachineID());
                return command.ExecuteScalar();
            }
        }

        /// <summary>A session of the program (own statics): the company file opens, then the reader is plugged in.</summary>
        private static void PlugInSession()
        {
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
                    for (int session = 1; session <= 2; session++)
                    {
                        AppDomain domain = AppDomain.CreateDomain("session" + session, null, AppDomain.CurrentDomain.SetupInformation);
                        try { domain.DoCallBack(PlugInSession); } finally { AppDomain.Unload(domain); }
                        Assert.Equal(1L, QueuedTasks("SELECT count(*)"));
                    }
                    Assert.InRange((DateTime)QueuedTasks("SELECT max(expiry_date)"), DateTime.UtcNow.AddDays(29), DateTime.UtcNow.AddDays(31));
                    Assert.DoesNotContain("[ERROR]", File.ReadAllText(Path.Combine(host.Dir, "ManagedTrace.log")));
                }
                finally
                {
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
                File.WriteAllText(file, ParameterFile.Replace("AB12", "CD34").Replace("true", "false"));
                EmvProcessor emv = EmvProcessor.Instance();
                emv.ConnectUsb();
                emv.InitializeSession();
                var before = new KeyListener();
                emv.RegisterCustomEmvEventsListener("test-keys", before);
                emv.FetchCAPKList();
                emv.UnregisterCustomEmvEventsListener("test-keys");
                emv.StartEmv("3.00");
                Assert.Equal(UpdateStatus.DEVICE_BUSY, new ParameterUpdater().UpdateDevice(file));

                var after = new KeyListener();
                emv.RegisterCustomEmvEventsListener("test-keys", after);
                emv.FetchCAPKList();
                emv.UnregisterCustomEmvEventsListener("test-keys");
                emv.CancelCheckCard();
                emv.DisconnectUsb();
                Assert.Equal(before.Keys[0].rid + before.Keys[0].modulus, after.Keys[0].rid + after.Keys[0].modulus);
            }
        }
    }
}
