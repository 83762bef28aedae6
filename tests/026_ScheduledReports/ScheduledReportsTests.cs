/*
 * Runs the scheduled-reports manager against a settings file written per test, the company
 * database and a local SMTP listener, then reads back the status columns it stores. For each test
 * instance the constructor creates a fresh temp folder and host.ini, points QBHOST_INI at it,
 * empties both schedule tables and re-initializes the manager singleton; Dispose undoes all of
 * that. Schedules are inserted with raw SQL so that RunSchedules finds one due occurrence. The
 * tests then check the mail received, the PDF folder, and the status and retry columns. The last
 * two tests cover saving and loading schedules through Model and parsing a connection string.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Sap.Data.SQLAnywhere;
using ScheduledReports.Engine;
using ScheduledTasks;
using Xunit;

namespace Tests.ScheduledReportsTests
{
    /// <summary>
    /// The host's part: its settings (QBHOST_INI: memorized reports, company database, e-mail server) and the
    /// company database (PostgreSQL behind the SQL Anywhere replacement; stubs/Sap.Data.SQLAnywhere/start-pg.sh).
    /// </summary>
    public class ScheduledReportsTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "sr_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Captured before the constructor changes the variable, so Dispose can restore the
        /// caller's value.
        /// </summary>
        private readonly string oldIni = Environment.GetEnvironmentVariable("QBHOST_INI");
        private readonly SmtpListener smtp = new SmtpListener();

        public ScheduledReportsTests()
        {
            Directory.CreateDirectory(dir);
            // The settings file must exist before Initialize, which finds it through this
            // variable.
            Environment.SetEnvironmentVariable("QBHOST_INI", Path.Combine(dir, "host.ini"));
            Settings("Profit and Loss", smtp.Port);
            // Both tables are emptied so that no schedule from an earlier test is due.
            Sql("DELETE FROM abmc_scheduled_report_task");
            Sql("DELETE FROM abmc_scheduled_report_schedule");
            // UnInitialize comes first because the manager is a process-wide singleton and must
            // start again from the new settings.
            ScheduledReportsMgr.Instance.UnInitialize();
            Assert.True(ScheduledReportsMgr.Instance.Initialize());
        }

        public void Dispose()
        {
            ScheduledReportsMgr.Instance.UnInitialize();
            smtp.Dispose();
            Environment.SetEnvironmentVariable("QBHOST_INI", oldIni);
            Directory.Delete(dir, true);
        }

        private void Settings(string memorizedReports, int smtpPort)
        {
            // MemorizedReports is a ';' list of the reports the host can open, each optionally
            // under a folder path. The e-mail section points at the local listener's port.
            File.WriteAllText(Path.Combine(dir, "host.ini"), "[Host]\nLogFolder=" + dir + "\nMemorizedReports=" + memorizedReports + "\n" +
                "DBConnectionString=UID=dba;PWD=sql;ENG=QB_test;DBF=" + dir + "/Company.qbw\n" +
                "[Email]\nServer=127.0.0.1\nPort=" + smtpPort + "\nFrom=books@example.com\n");
        }

        private static object Sql(string sql, params object[] values)
        {
            // Opens a new connection per call. Parameters are added as p0, p1, ... in order for
            // the '?' placeholders. ExecuteScalar returns the first column of the first row, or
            // null when there is none.
            using (var connection = new SAConnection("UID=dba;PWD=sql"))
            {
                connection.Open();
                var command = new SACommand(sql, connection);
                for (int i = 0; i < values.Length; i++) command.Parameters.AddWithValue("p" + i, values[i]);
                return command.ExecuteScalar();
            }
        }

        /// <summary>A daily schedule whose slot has come (never run), with two reports.</summary>
        private static void StoreDueSchedule()
        {
            // Yesterday at the current hour, so today's daily slot at this hour has already come.
            DateTime start = DateTime.Today.AddDays(-1).AddHours(DateTime.Now.Hour);
            // Stores schedule 1 with two ';'-separated recipients and a body that contains CRLF.
            Sql("INSERT INTO abmc_scheduled_report_schedule VALUES (1, 'Numbers', true, ?, 1, 1, 0, NULL, 'a@example.com;b@example.com', ?, 'Daily numbers', '', false, 0)",
                start, "Hello\r\nsee attached");
            // Task rows 1 and 2 both belong to schedule 1.
            Sql("INSERT INTO abmc_scheduled_report_task VALUES (1, 1, NULL, 'Profit and Loss', NULL, 0, 0, NULL)");
            Sql("INSERT INTO abmc_scheduled_report_task VALUES (2, 1, NULL, 'Sales by Customer', NULL, 0, 0, NULL)");
        }

        private static string Status(string table, string columns, int id)
        {
            // The two tables name their key column differently.
            string key = table.EndsWith("task") ? "scheduled_report_task_id" : "schedule_id";
            // CONCAT_WS joins the columns with commas: status 1 and retry count 0 give "1,0".
            return Convert.ToString(Sql("SELECT CONCAT_WS(',', " + columns + ") FROM " + table + " WHERE " + key + " = ?", id));
        }

        private static string PdfFolder(int scheduleId)
        {
            // Exported PDFs sit under the temp folder, then a per-company hash, then the schedule
            // id.
            return Path.Combine(Path.GetTempPath(), QBInfoHelper.Instance.GetUniqueHashCode(), scheduleId.ToString());
        }

        [Fact]
        public void RunSchedules_ExportsEmailsCleansUpAndStoresStatus()
        {
            // Task names without the folder prefix still match these folder-qualified reports.
            Settings("Finance/Profit and Loss;Sales/Sales by Customer", smtp.Port);
            StoreDueSchedule();

            Assert.True(ScheduledReportsMgr.Instance.RunSchedules());

            // Both reports go out in one message.
            string message = Assert.Single(smtp.Messages);
            Assert.Contains("Subject: Daily numbers", message);
            Assert.Contains("Profit and Loss.pdf", message);
            Assert.Contains("Sales by Customer.pdf", message);
            // Removing "=\r\n" undoes quoted-printable soft line breaks. The CRLF in the stored
            // body arrives as <br>.
            Assert.Contains("Hello<br>see attached", message.Replace("=\r\n", string.Empty));
            // The PDFs are deleted once the mail is sent.
            Assert.Empty(Directory.GetFiles(PdfFolder(1)));
            Assert.Equal("1,0", Status("abmc_scheduled_report_schedule", "schedule_last_attempt_status, retry_count", 1));
            Assert.Equal("3,0", Status("abmc_scheduled_report_task", "last_status_code, last_error_code", 1));
            Assert.Equal("3,0", Status("abmc_scheduled_report_task", "last_status_code, last_error_code", 2));

            Assert.True(ScheduledReportsMgr.Instance.RunSchedules());    // done for this occurrence
            Assert.Single(smtp.Messages);
        }

        [Fact]
        public void RunSchedules_RetriesOnlyTheReportThatFailed()
        {
            StoreDueSchedule();                                          // the host lacks "Sales by Customer" at first

            Assert.True(ScheduledReportsMgr.Instance.RunSchedules());
            // The report that did open is still mailed on its own.
            Assert.DoesNotContain("Sales by Customer.pdf", Assert.Single(smtp.Messages));
            Assert.Equal("2,1", Status("abmc_scheduled_report_schedule", "schedule_last_attempt_status, retry_count", 1));
            Assert.Equal("3,0", Status("abmc_scheduled_report_task", "last_status_code, last_error_code", 1));
            Assert.Equal("1,4", Status("abmc_scheduled_report_task", "last_status_code, last_error_code", 2));   // PdfGenerationAttempted, OpenMemorizedReportFailed

            // Only host.ini changes and the manager is not re-initialized, yet the next run finds
            // the report.
            Settings("Profit and Loss;Sales by Customer", smtp.Port);
            Assert.True(ScheduledReportsMgr.Instance.RunSchedules());
            // The retry sends a second message holding only the report that had failed.
            Assert.Equal(2, smtp.Messages.Count);
            Assert.Contains("Sales by Customer.pdf", smtp.Messages[1]);
            Assert.DoesNotContain("Profit and Loss.pdf", smtp.Messages[1]);
            Assert.Equal("1,0", Status("abmc_scheduled_report_schedule", "schedule_last_attempt_status, retry_count", 1));
        }

        [Fact]
        public void RunSchedules_KeepsPdfsWhenTheMailServerIsUnreachable()
        {
            Settings("Profit and Loss;Sales by Customer", smtp.Port);
            // Stopping the listener makes the connection to the mail server fail.
            smtp.Dispose();
            StoreDueSchedule();

            Assert.True(ScheduledReportsMgr.Instance.RunSchedules());
            Assert.Equal("2,1", Status("abmc_scheduled_report_schedule", "schedule_last_attempt_status, retry_count", 1));
            Assert.Equal("2,18", Status("abmc_scheduled_report_task", "last_status_code, last_error_code", 1));   // EmailSendAttempted, NetworkUnreachable
            // Both PDFs stay on disk for the retry.
            Assert.Equal(2, Directory.GetFiles(PdfFolder(1), "*.pdf").Length);
        }

        [Fact]
        public void SybaseEntityHelper_RoundTripsAScheduleThroughItsRows()
        {
            var monthly = new MonthlySchedule { Name = "Quarter", StartDateTime = new DateTime(2026, 1, 12, 8, 0, 0), MonthRecurrence = 3, ShowReminder = true };
            var task = new ScheduleReportTask { schedule = monthly, EmailSubject = "Q", EmailBody = "Body", PdfPassword = "secret", EmailRecipients = new List<string> { "a@example.com", "b@example.com" } };
            task.ReportTasks.Add(new ReportsExecutionEntity { MemorizedReportName = "Profit and Loss" });
            task.ReportTasks.Add(new ReportsExecutionEntity { MemorizedReportName = "Balance Sheet", Status = ReportsExecutionEntity.StatusCode.Completed });
            monthly.Tasks.Add(task);
            var weekly = new WeeklySchedule { Name = "Week", StartDateTime = new DateTime(2026, 1, 5, 17, 0, 0), WeekRecurrence = 2 };

            // SaveSchedule assigns each schedule's ID, which the queries below use to find its
            // rows.
            Assert.True(Model.Instance.SaveSchedule(monthly));
            Assert.True(Model.Instance.SaveSchedule(weekly));
            // The recipients are stored as one ';'-joined column.
            Assert.Equal("3,3,a@example.com;b@example.com", Status("abmc_scheduled_report_schedule", "schedule_frequency, schedule_recurrence, email_ids", monthly.ID));
            Sql("INSERT INTO abmc_scheduled_report_task VALUES (-1, ?, NULL, 'Orphan', NULL, 0, 0, NULL)", monthly.ID);   // a row without a valid id is left out

            List<Schedule> schedules = Model.Instance.GetAllSchedules();
            var back = Assert.IsType<MonthlySchedule>(schedules.Single(s => s.ID == monthly.ID));
            // IsActive comes back true and the status comes back Idle, though neither was set
            // before saving.
            Assert.Equal(new object[] { "Quarter", monthly.StartDateTime, 3, true, true, Schedule.LastStatus.Idle },
                new object[] { back.Name, back.StartDateTime, back.MonthRecurrence, back.ShowReminder, back.IsActive, back.LastScheduleSuccess });
            var backTask = Assert.IsType<ScheduleReportTask>(Assert.Single(back.Tasks));
            Assert.Equal(new[] { "a@example.com", "b@example.com" }, backTask.EmailRecipients);
            Assert.Equal(new[] { "Q", "Body", "secret" }, new[] { backTask.EmailSubject, backTask.EmailBody, backTask.PdfPassword });
            // A report saved with no status set loads as NotStarted.
            Assert.Equal(new[] { "Profit and Loss:NotStarted", "Balance Sheet:Completed" }, backTask.ReportTasks.Select(r => r.MemorizedReportName + ":" + r.Status));
            // Report ids survive the round trip, in their original order.
            Assert.Equal(task.ReportTasks.Select(r => r.Id), backTask.ReportTasks.Select(r => r.Id));
            Assert.Equal(2, Assert.IsType<WeeklySchedule>(schedules.Single(s => s.ID == weekly.ID)).WeekRecurrence);
        }

        [Fact]
        public void DbConnectionData_KeepsAPasswordThatHoldsAnEqualsSign()
        {
            // The password is quoted because it contains '='. The quotes are removed and every '='
            // inside them is kept.
            var data = new ScheduledReports.Engine.DataAccess.DbConnectionData("UID=dba;PWD=\"ab=c==\";DBF=C:\\Co.qbw", true);
            Assert.Equal(new[] { "dba", "ab=c==", "C:\\Co.qbw" }, new[] { data.Uid, data.Password, data.FileName });
        }
    }
}
