/*
 * Pins the time arithmetic of DailySchedule and MonthlySchedule by overriding GetCurrentTime with
 * a settable clock. Daily slots fall at the start hour each day. Monthly slots fall on the start's
 * day and hour every MonthRecurrence months, counted from StartDateTime. The tests cover the
 * current slot, the next slot, whether a run is due given the last status, attempt time and retry
 * count, the next retry, the text description and the XML round trip.
 */
using System;
using System.Linq;
using System.Xml;
using ScheduledTasks;
using Xunit;

namespace Tests.ScheduledTasksTests
{
    /// <summary>
    /// GetCurrentTime is the schedule's only source of time, so setting Now moves its clock.
    /// </summary>
    internal class ClockDaily : DailySchedule
    {
        public DateTime Now;
        public override DateTime? GetCurrentTime() { return Now; }
    }

    internal class ClockMonthly : MonthlySchedule
    {
        public DateTime Now;
        public override DateTime? GetCurrentTime() { return Now; }
    }

    public class ScheduleTests
    {
        /// <summary>
        /// The 345 ms part lets the tests check that computed slots drop sub-second parts.
        /// </summary>
        private static readonly DateTime Now = new DateTime(2026, 3, 20, 14, 30, 12, 345);

        /// <summary>
        /// Starts well before Now, exactly on the given hour.
        /// </summary>
        private static ClockDaily Daily(int hour) { return new ClockDaily { Now = Now, StartDateTime = new DateTime(2026, 1, 5, hour, 0, 0) }; }

        /// <summary>
        /// Starts on the 15th at 9:00, so monthly slots fall on the 15th at 9:00.
        /// </summary>
        private static ClockMonthly Monthly(int recurrence) { return new ClockMonthly { Now = Now, StartDateTime = new DateTime(2026, 1, 15, 9, 0, 0), MonthRecurrence = recurrence }; }

        [Fact]
        public void IsDue_FollowsStatusSlotAndRetryLimit()
        {
            ClockDaily daily = Daily(8);
            Assert.True(daily.IsDue());                                   // idle, today's 8:00 has come
            daily.LastScheduleSuccess = Schedule.LastStatus.Success;
            daily.LastAttemptActual = new DateTime(2026, 3, 20, 8, 1, 0);
            Assert.False(daily.IsDue());                                  // today's run is done
            daily.LastAttemptActual = new DateTime(2026, 3, 19, 8, 1, 0);
            Assert.True(daily.IsDue());                                   // yesterday's was the last
            daily.LastScheduleSuccess = Schedule.LastStatus.Failure;
            daily.RetryCount = 4;
            Assert.True(daily.IsDue());
            daily.RetryCount = 5;                                         // retries spent: GetNextRetry waits for the next day
            Assert.False(daily.IsDue());
            Assert.Equal(new DateTime(2026, 3, 21, 8, 0, 0), daily.GetNextRetry());
            // Inactive turns IsDue false even with retries left.
            daily.IsActive = false;
            daily.RetryCount = 0;
            Assert.False(daily.IsDue());

            ClockMonthly monthly = Monthly(1);
            // One minute before the very first slot.
            monthly.Now = new DateTime(2026, 1, 15, 8, 59, 0);
            Assert.False(monthly.IsDue());                                // before the start
            monthly.Now = Now;
            monthly.LastScheduleSuccess = Schedule.LastStatus.Success;
            monthly.LastAttemptActual = new DateTime(2026, 3, 15, 9, 0, 0);
            Assert.True(monthly.IsDue());                                 // an attempt right at the slot counts as before it
            monthly.LastAttemptActual = new DateTime(2026, 3, 15, 10, 0, 0);
            Assert.False(monthly.IsDue());
        }

        [Fact]
        public void GetCurrentScheduledTime_IsTheLastSlotOnTheHour()
        {
            Assert.Equal(new DateTime(2026, 3, 20, 8, 0, 0), Daily(8).GetCurrentScheduledTime());      // milliseconds cleared too
            // At 14:30 today's 22:00 slot has not come, so the current slot is yesterday's.
            Assert.Equal(new DateTime(2026, 3, 19, 22, 0, 0), Daily(22).GetCurrentScheduledTime());
            Assert.Equal(new DateTime(2026, 3, 15, 9, 0, 0), Monthly(1).GetCurrentScheduledTime());
            ClockMonthly monthly = Monthly(1);
            monthly.Now = new DateTime(2026, 3, 14, 9, 0, 0);
            // On March 14 the March 15 slot has not come, so the current slot falls back one month
            // to February 15.
            Assert.Equal(new DateTime(2026, 2, 15, 9, 0, 0), monthly.GetCurrentScheduledTime());
            // Counting every 3 months from January 15 gives April 15 next, so the current slot is
            // still January's.
            Assert.Equal(new DateTime(2026, 1, 15, 9, 0, 0), Monthly(3).GetCurrentScheduledTime());    // quarterly: April not reached
        }

        [Fact]
        public void NextOccurence_IsTheNextSlot()
        {
            Assert.Equal(new DateTime(2026, 3, 21, 8, 0, 0), Daily(8).NextOccurence());
            Assert.Equal(new DateTime(2026, 4, 15, 9, 0, 0), Monthly(1).NextOccurence());
            // Quarterly counting from January also makes April 15 the next slot.
            Assert.Equal(new DateTime(2026, 4, 15, 9, 0, 0), Monthly(3).NextOccurence());
            ClockDaily early = Daily(8);
            early.StartDateTime = new DateTime(2026, 4, 1, 8, 0, 0);
            // A start later than now is itself the next occurrence.
            Assert.Equal(new DateTime(2026, 4, 1, 8, 0, 0), early.NextOccurence());
        }

        [Fact]
        public void GetNextRetry_DependsOnStatusAndRetries()
        {
            ClockMonthly monthly = Monthly(1);
            // Compared as text to the second: with no run yet and the start passed, the retry from
            // 14:30:12.345 lands on the next full hour, 15:00:00.
            Assert.Equal("2026-03-20 15:00:00", monthly.GetNextRetry().Value.ToString("yyyy-MM-dd HH:mm:ss"));   // never run, start passed: within the hour
            monthly.LastScheduleSuccess = Schedule.LastStatus.Success;
            monthly.LastAttemptActual = new DateTime(2026, 3, 15, 9, 5, 0);
            // After a success later than the current slot, the retry waits for the next slot.
            Assert.Equal(new DateTime(2026, 4, 15, 9, 0, 0), monthly.GetNextRetry());
            monthly.LastScheduleSuccess = Schedule.LastStatus.Failure;
            monthly.RetryCount = 5;
            // With 5 retries spent, a failure also waits for the next slot.
            Assert.Equal(new DateTime(2026, 4, 15, 9, 0, 0), monthly.GetNextRetry());
            monthly.StartDateTime = new DateTime(2026, 5, 2, 7, 0, 0);
            monthly.LastScheduleSuccess = Schedule.LastStatus.Idle;
            // Idle with a start in the future retries at the start itself.
            Assert.Equal(new DateTime(2026, 5, 2, 7, 0, 0), monthly.GetNextRetry());
        }

        [Fact]
        public void GetDescription_ReadsAsTheUserSetIt()
        {
            ClockMonthly monthly = Monthly(1);
            monthly.StartDateTime = new DateTime(2026, 1, 12, 8, 0, 0);
            Assert.Equal("Daily, at 8:00 am", Daily(8).GetDescription());
            // Hour 0 reads as 12:00 am and hour 12 as 12:00 pm.
            Assert.Equal("Daily, at 12:00 am", Daily(0).GetDescription());
            Assert.Equal("Daily, at 12:00 pm", Daily(12).GetDescription());
            Assert.Equal("Monthly, on the 12th 8:00 am", monthly.GetDescription());
            monthly.MonthRecurrence = 3;
            monthly.StartDateTime = new DateTime(2026, 1, 22, 18, 0, 0);
            Assert.Equal("Quarterly, on the 22nd 6:00 pm", monthly.GetDescription());
            // 11, 12 and 13 take th, while 1, 21 and 31 take st, 2 takes nd and 23 takes rd.
            Assert.Equal(new[] { "1st", "2nd", "3rd", "4th", "11th", "12th", "13th", "21st", "23rd", "31st" },
                new[] { 1, 2, 3, 4, 11, 12, 13, 21, 23, 31 }.Select(Schedule.GetOrdinal));
        }

        [Fact]
        public void SerializeDeserialize_RoundTrip()
        {
            ClockMonthly monthly = Monthly(3);
            monthly.ID = 7;
            monthly.Name = "Quarter end";
            monthly.LastScheduleSuccess = Schedule.LastStatus.Failure;
            monthly.LastAttemptActual = new DateTime(2026, 3, 15, 9, 0, 4);
            monthly.RetryCount = 2;
            monthly.ShowReminder = true;
            XmlDocument doc = new XmlDocument();
            XmlNode node = null;
            // Serialize is given a null node and returns the node it built through ref.
            Assert.True(monthly.Serialize(doc, ref node));

            MonthlySchedule back = new MonthlySchedule();
            Assert.True(back.Deserialize(node));
            Assert.Equal(new object[] { 7, "Quarter end", true, monthly.StartDateTime, monthly.LastAttemptActual, Schedule.LastStatus.Failure, 2, true, 3 },
                new object[] { back.ID, back.Name, back.IsActive, back.StartDateTime, back.LastAttemptActual, back.LastScheduleSuccess, back.RetryCount, back.ShowReminder, back.MonthRecurrence });

            // With the retry-count element removed, Deserialize returns false instead of using a
            // default.
            node.RemoveChild(node.SelectSingleNode(SchedulerDBNameString.SCHEDULE_RETRY_COUNT));
            Assert.False(new DailySchedule().Deserialize(node));
        }
    }
}
