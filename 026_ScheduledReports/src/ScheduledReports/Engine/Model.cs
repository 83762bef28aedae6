/*
 * Reads and writes scheduled-report data in the company database over SQL Anywhere connections,
 * and lists the company's memorized reports from ProxyToQBHelper. GetAllSchedules reads every
 * schedule row and every task row, attaches tasks to their schedule rows by schedule_id, and lets
 * SybaseEntityHelper turn each row into a Schedule. SaveSchedule runs the reverse path,
 * serializing a Schedule into rows and then inserting or updating each one. Every database call
 * opens its own connection through Open, which needs DataAccess set first. New ids come from
 * NextId, and every statement binds its values through the positional Execute overloads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ManagedCommon.Utils.Tracing;
using Sap.Data.SQLAnywhere;
using ScheduledReports.Engine.DataAccess;
using ScheduledReports.Engine.Entity;
using ScheduledTasks;
using SRModel;

namespace ScheduledReports.Engine
{
    /// <summary>
    /// The scheduled reports' data: the company's memorized reports (from the host) and the stored schedules
    /// (tables abmc_scheduled_report_schedule and abmc_scheduled_report_task of the company database).
    /// Rows are read into and written from the SRModel entities, which SybaseEntityHelper turns into schedules.
    /// </summary>
    public class Model
    {
        /// <summary>
        /// Column order is binding order. The schedule Execute overload passes values in exactly
        /// this order, and INSERT appends schedule_id last. GetAllSchedules reads ordinals 1 to 13
        /// in this order after schedule_id at 0. A column added or moved here must be changed in
        /// all three places.
        /// </summary>
        private const string ScheduleColumns = "schedule_name, schedule_is_active_bool, start_datetime, schedule_frequency, schedule_recurrence, "
            + "schedule_last_attempt_status, last_attempted_datetime, email_ids, email_body, email_subject, email_password, "
            + "email_notify_before_send_required_bool, retry_count";
        /// <summary>
        /// Task rows follow the same rule. Execute's task overload and the task reader at ordinals
        /// 1 to 7 use this order, and scheduled_report_task_id stays out of the list: it is bound
        /// last, or read at ordinal 0.
        /// </summary>
        private const string TaskColumns = "schedule_id, report_id, report_name, daterange, last_status_code, last_error_code, last_attempted_time";

        private static Model instance;

        /// <summary>
        /// Created on first access and then shared; the DataAccess set on this instance is what
        /// every query uses.
        /// </summary>
        public static Model Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Model();
                }
                return instance;
            }
        }

        /// <summary>
        /// The company database, set by ScheduledReportsMgr.Initialize
        /// </summary>
        internal SRDataAccessLayer DataAccess { get; set; }

        /// <summary>
        /// The company's memorized reports
        /// </summary>
        public static List<ReportsGroupEntity> MemorizedReportsDetails
        {
            get
            {
                return ProxyToQBHelper.GetMemorizedReports().Select(item =>
                {
                    // Each host entry is split at its first slash. "Sales/By Customer" gives group
                    // "Sales" and report "By Customer", and "A/B/C" gives group "A" and report
                    // "B/C". With no slash, slash is -1, so the group is empty and Substring(0)
                    // keeps the whole text as the report name.
                    int slash = item.IndexOf('/');
                    return new ReportsGroupEntity { GroupName = slash < 0 ? string.Empty : item.Substring(0, slash), ReportName = item.Substring(slash + 1) };
                }).ToList();
            }
        }

        public static int GetNumberOfActiveSchedule()
        {
            // A read failure makes GetAllSchedules return null, which is counted here as zero
            // active schedules.
            List<Schedule> schedules = Instance.GetAllSchedules();
            return schedules == null ? 0 : schedules.Count(s => s.IsActive);
        }

        public void MakeSchedulesInactive()
        {
            using (SAConnection connection = Open())
            {
                // There is no WHERE clause, so every stored schedule is switched off; task rows
                // are left untouched.
                SACommand command = new SACommand("UPDATE abmc_scheduled_report_schedule SET schedule_is_active_bool = ?", connection);
                command.Parameters.AddWithValue("active", false);
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// All stored schedules with their report tasks; null when they cannot be read
        /// </summary>
        public List<Schedule> GetAllSchedules()
        {
            // Keyed by schedule_id so the second query can attach each task to its schedule row. A
            // repeated id keeps only the last row read.
            var rows = new Dictionary<int, abmc_scheduled_report_schedule>();
            try
            {
                using (SAConnection connection = Open())
                {
                    // Ordinals follow ScheduleColumns. Nullable columns go through Value, so
                    // DBNull becomes null; the others use the typed getters, which need a non-null
                    // value.
                    SADataReader reader = new SACommand("SELECT schedule_id, " + ScheduleColumns + " FROM abmc_scheduled_report_schedule ORDER BY schedule_id", connection).ExecuteReader();
                    while (reader.Read())
                    {
                        var row = new abmc_scheduled_report_schedule
                        {
                            schedule_id = reader.GetInt32(0),
                            schedule_name = Value<string>(reader, 1),
                            schedule_is_active_bool = reader.GetBoolean(2),
                            start_datetime = Value<DateTime?>(reader, 3),
                            schedule_frequency = reader.GetInt16(4),
                            schedule_recurrence = reader.GetInt16(5),
                            schedule_last_attempt_status = reader.GetInt16(6),
                            last_attempted_datetime = Value<DateTime?>(reader, 7),
                            email_ids = Value<string>(reader, 8),
                            email_body = Value<string>(reader, 9),
                            email_subject = Value<string>(reader, 10),
                            email_password = Value<string>(reader, 11),
                            email_notify_before_send_required_bool = reader.GetBoolean(12),
                            retry_count = reader.GetInt16(13)
                        };
                        rows[row.schedule_id] = row;
                    }
                    // Task rows are read on the same connection; ordinal 1 is schedule_id, which
                    // finds the owning schedule row.
                    reader = new SACommand("SELECT scheduled_report_task_id, " + TaskColumns + " FROM abmc_scheduled_report_task ORDER BY scheduled_report_task_id", connection).ExecuteReader();
                    while (reader.Read())
                    {
                        abmc_scheduled_report_schedule row;
                        // A task whose schedule_id matches no schedule row is skipped, so such
                        // tasks never reach the result.
                        if (rows.TryGetValue(reader.GetInt32(1), out row))
                        {
                            row.abmc_scheduled_report_task.Add(new abmc_scheduled_report_task
                            {
                                scheduled_report_task_id = reader.GetInt32(0),
                                schedule_id = reader.GetInt32(1),
                                report_id = Value<int?>(reader, 2),
                                report_name = Value<string>(reader, 3),
                                daterange = Value<int?>(reader, 4),
                                last_status_code = reader.GetInt16(5),
                                last_error_code = reader.GetInt16(6),
                                last_attempted_time = Value<DateTime?>(reader, 7)
                            });
                        }
                    }
                }
            }
            catch (SAException ex)
            {
                // Only SAException is caught. The InvalidOperationException that Open throws when
                // DataAccess is unset reaches the caller.
                TraceMessage.Error("SR: Unable to read the schedules. " + ex.Message);
                return null;
            }

            var schedules = new List<Schedule>();
            var helper = new SybaseEntityHelper();
            foreach (abmc_scheduled_report_schedule row in rows.Values)
            {
                Schedule schedule = null;
                // Conversion runs after the connection is closed. A row that DeSerialize rejects
                // is dropped, so the list can be shorter than the table.
                if (helper.DeSerialize(row, ref schedule))
                {
                    schedules.Add(schedule);
                }
            }
            return schedules;
        }

        /// <summary>
        /// Stores the schedule and its report tasks: rows with an id are updated, the others added (and given their new id)
        /// </summary>
        public bool SaveSchedule(Schedule schedule)
        {
            var row = new abmc_scheduled_report_schedule();
            // If serialization fails, nothing is written and false is returned.
            if (!new SybaseEntityHelper().Serialize(schedule, ref row))
            {
                return false;
            }
            try
            {
                using (SAConnection connection = Open())
                {
                    // An ID of -1 marks a schedule that is not yet stored. It gets the next free
                    // id before the INSERT, and that id stays on the schedule object.
                    if (schedule.ID == -1)
                    {
                        schedule.ID = NextId(connection, "schedule_id", "abmc_scheduled_report_schedule");
                        Execute(connection, "INSERT INTO abmc_scheduled_report_schedule (" + ScheduleColumns + ", schedule_id) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)", row, schedule.ID);
                    }
                    else
                    {
                        // Replace turns the column list into assignments: "a, b, c" becomes "a =
                        // ?, b = ?, c", and the appended " = ?" completes the last one. That gives
                        // 13 placeholders, plus the one in WHERE that takes the id.
                        Execute(connection, "UPDATE abmc_scheduled_report_schedule SET " + ScheduleColumns.Replace(",", " = ?,") + " = ? WHERE schedule_id = ?", row, schedule.ID);
                    }

                    // Serialize adds the task rows in the order of the schedule's reports.
                    List<ReportsExecutionEntity> reports = schedule.Tasks.OfType<ScheduleReportTask>().SelectMany(t => t.ReportTasks).ToList();
                    int index = 0;
                    foreach (abmc_scheduled_report_task task in row.abmc_scheduled_report_task.ToList())
                    {
                        // Task rows are paired with reports by position, so Serialize must produce
                        // exactly one task row per report, in the same order. The report's Id, not
                        // the task row's, decides between insert and update.
                        ReportsExecutionEntity report = reports[index++];
                        // The schedule id is set here because a new schedule only gets its id
                        // above, after Serialize has already filled the task rows.
                        task.schedule_id = schedule.ID;
                        if (report.Id == -1)
                        {
                            // A new report task gets its id from NextId and keeps it on the
                            // ReportsExecutionEntity, so a later save updates the same row.
                            report.Id = NextId(connection, "scheduled_report_task_id", "abmc_scheduled_report_task");
                            Execute(connection, "INSERT INTO abmc_scheduled_report_task (" + TaskColumns + ", scheduled_report_task_id) VALUES (?, ?, ?, ?, ?, ?, ?, ?)", task, report.Id);
                        }
                        else
                        {
                            Execute(connection, "UPDATE abmc_scheduled_report_task SET " + TaskColumns.Replace(",", " = ?,") + " = ? WHERE scheduled_report_task_id = ?", task, report.Id);
                        }
                    }
                }
            }
            catch (SAException ex)
            {
                TraceMessage.Error("SR: Unable to store schedule " + schedule.ID + ". " + ex.Message);
                return false;
            }
            return true;
        }

        private SAConnection Open()
        {
            // Without DataAccess or its connection value, every database method fails here with
            // InvalidOperationException.
            if (DataAccess == null || DataAccess.Connection == null)
            {
                throw new InvalidOperationException("Scheduled reports are not initialized");
            }
            // Each call builds and opens its own connection from DataAccess.Connection. The caller
            // owns it and closes it through using.
            SAConnection connection = new SAConnection(DataAccess.Connection);
            connection.Open();
            return connection;
        }

        private static int NextId(SAConnection connection, string column, string table)
        {
            // The id is the table's largest value plus one: with ids 3 and 7 stored, the next is
            // 8. COALESCE makes an empty table start at 1.
            return Convert.ToInt32(new SACommand("SELECT COALESCE(MAX(" + column + "), 0) + 1 FROM " + table, connection).ExecuteScalar());
        }

        private static void Execute(SAConnection connection, string sql, abmc_scheduled_report_schedule row, int id)
        {
            // Binds a schedule row: the 13 values in ScheduleColumns order, then the id.
            Execute(connection, sql, id, row.schedule_name, row.schedule_is_active_bool, row.start_datetime, row.schedule_frequency,
                row.schedule_recurrence, row.schedule_last_attempt_status, row.last_attempted_datetime, row.email_ids, row.email_body,
                row.email_subject, row.email_password, row.email_notify_before_send_required_bool, row.retry_count);
        }

        private static void Execute(SAConnection connection, string sql, abmc_scheduled_report_task task, int id)
        {
            // Binds a task row: the 7 values in TaskColumns order, then the id.
            Execute(connection, sql, id, task.schedule_id, task.report_id, task.report_name, task.daterange,
                task.last_status_code, task.last_error_code, task.last_attempted_time);
        }

        /// <summary>
        /// Runs sql with the values as its ? parameters, in order, then the id
        /// </summary>
        private static void Execute(SAConnection connection, string sql, int id, params object[] values)
        {
            SACommand command = new SACommand(sql, connection);
            int n = 0;
            // Parameters are positional, and the names p1, p2 and so on are only labels. The id
            // always comes last, matching the final ? of each INSERT and UPDATE.
            foreach (object value in values.Concat(new object[] { id }))
            {
                // A null value is sent as DBNull.Value, so that column is written as SQL NULL.
                command.Parameters.AddWithValue("p" + (++n), value ?? DBNull.Value);
            }
            command.ExecuteNonQuery();
        }

        private static T Value<T>(SADataReader reader, int ordinal)
        {
            // DBNull gives default(T), which is null for the string and nullable types read above.
            // Any other value is cast directly, so T must match the provider's type for that
            // column.
            return reader.IsDBNull(ordinal) ? default(T) : (T)reader.GetValue(ordinal);
        }
    }
}
