/*
 * Weekly schedule: its slots fall every 7 × WeekRecurrence days from StartDateTime, cut down to
 * the whole hour. GetCurrentScheduledTime finds the latest slot that has begun. IsDue,
 * NextOccurence and GetNextRetry combine that slot with LastScheduleSuccess, LastAttemptActual and
 * RetryCount, and IsDueIn builds on GetNextRetry. Every computation reads the clock through
 * GetCurrentTime. Serialization adds WeekRecurrence as RecurrenceValue.
 */
using System;
using System.Xml;

namespace ScheduledTasks
{
    /// <summary>
    /// Class that represents a weekly schedule: every WeekRecurrence weeks, on the start's weekday and hour
    /// </summary>
    public class WeeklySchedule : Schedule
    {
        public WeeklySchedule()
            : base()
        {
            ScheduledTaskTrace.Info("WeeklySchedule() : Initializing a weekly schedule now");
            // A new weekly schedule is active, recurs every week, has made no attempt and has no
            // ID (-1).
            WeekRecurrence = 1;
            LastScheduleSuccess = LastStatus.Idle;
            RetryCount = 0;
            IsActive = true;
            ID = -1;
        }

        /// <summary>
        /// Returns/Sets how many weeks after the start week should it be recurring
        /// </summary>
        public int WeekRecurrence { get; set; }

        public override bool IsDue()
        {
            if (IsActive == false || StartDateTime == null)
            {
                ScheduledTaskTrace.Info("WeeklySchedule IsDue : Schedule is not active or has no start.");
                return false;
            }

            bool retDueVal;
            // After a success, the schedule is due once the current slot has begun and the last
            // attempt was at or before it; a null LastAttemptActual makes the lifted comparison
            // false, so the schedule is not due. Idle waits only for the slot, and Failure stays
            // due, at any time, while RetryCount is below GetMaxRetries.
            if (LastScheduleSuccess == LastStatus.Success)
            {
                DateTime? currentScheduledTime = GetCurrentScheduledTime();
                retDueVal = LastAttemptActual <= currentScheduledTime && GetCurrentTime() >= currentScheduledTime;
            }
            else if (LastScheduleSuccess == LastStatus.Idle)
            {
                retDueVal = GetCurrentTime() >= GetCurrentScheduledTime();
            }
            else
            {
                retDueVal = RetryCount < GetMaxRetries();
            }

            ScheduledTaskTrace.Info("WeeklySchedule IsDue : Schedule isDue is : " + retDueVal + " now");
            return retDueVal;
        }

        public override DateTime? GetCurrentScheduledTime()
        {
            if (StartDateTime == null)
            {
                ScheduledTaskTrace.Error("StartDateTime is null!");
                return null;
            }
            DateTime currentTime = GetCurrentTime().Value;
            DateTime slot = StartDateTime.Value;
            // Example: start Monday 08:30, WeekRecurrence 2 (14 days), now 20 days 3 hours later.
            // TotalDays 20.125 becomes 20, 20 / 14 = 1, so the slot is start + 14 days, which
            // OnTheHour makes Monday 08:00. When days is 0 or less, the slot stays at the start.
            int days = 7 * WeekRecurrence;
            // Whole periods elapsed since the start; a start in the future is the slot itself.
            if (currentTime > slot && days > 0)
            {
                slot = slot.AddDays(((int)(currentTime - slot).TotalDays / days) * days);
            }
            return OnTheHour(slot);
        }

        public override DateTime? GetCurrentTime()
        {
            return DateTime.Now;
        }

        public override DateTime? NextOccurence()
        {
            if (StartDateTime == null)
            {
                ScheduledTaskTrace.Error("StartDateTime is null!");
                return null;
            }
            // Before the start, the first slot is the start itself, cut to the hour.
            if (GetCurrentTime() < StartDateTime)
            {
                return OnTheHour(StartDateTime.Value);
            }
            // The slot after the current one, one period later; it is already on the hour, because
            // GetCurrentScheduledTime returns it that way.
            return GetCurrentScheduledTime().Value.AddDays(7 * WeekRecurrence);
        }

        public override DateTime? GetNextRetry()
        {
            if (StartDateTime == null)
            {
                ScheduledTaskTrace.Error("StartDateTime is null.");
                return null;
            }
            DateTime? currentTime = GetCurrentTime();
            DateTime? nextRetry;
            // Idle: the start if it is still ahead, otherwise an hour from now.
            if (LastScheduleSuccess == LastStatus.Idle)
            {
                nextRetry = (currentTime < StartDateTime) ? StartDateTime : currentTime.Value.AddHours(1);
            }
            else if (LastScheduleSuccess == LastStatus.Success)
            {
                // Success whose slot has not been attempted yet: try an hour from now; otherwise
                // wait for the next slot. A null LastAttemptActual makes the comparison false, so
                // the next slot is chosen.
                nextRetry = (LastAttemptActual < GetCurrentScheduledTime()) ? currentTime.Value.AddHours(1) : NextOccurence();
            }
            else
            {
                // Failure: retry hourly until all 5 retries are used, then move on to the next
                // slot.
                nextRetry = (RetryCount >= GetMaxRetries()) ? NextOccurence() : currentTime.Value.AddHours(1);
            }
            // nextRetry is non-null here, because every branch works from a StartDateTime checked
            // above.
            return OnTheHour(nextRetry.Value);
        }

        public override bool IsDueIn(int hours)
        {
            if (IsActive == false)
            {
                return false;
            }
            DateTime? nextRetryTime = GetNextRetry();
            if (nextRetryTime == null)
            {
                ScheduledTaskTrace.Error("WeeklySchedule : IsDueIn, An error occurred because StartDateTime is null.");
                return false;
            }
            TimeSpan tsDelta = nextRetryTime.Value.Subtract(GetCurrentTime().Value);
            // Days == 0 limits this to a gap under one day, either way. A retry time already past
            // gives negative Hours and counts as due; for example, 30 minutes late gives Days 0
            // and Hours 0.
            return tsDelta.Days == 0 && tsDelta.Hours <= hours;
        }

        /// <summary>
        /// Friendly string like "Weekly, on Monday 8:00 am" or "2 weeks, on Monday 8:00 am"
        /// </summary>
        public override string GetDescription()
        {
            if (StartDateTime == null)
            {
                return string.Empty;
            }
            // Example: WeekRecurrence 2 and start hour 13 give "2 weeks, on Monday 1:00 pm"; hour
            // 0 becomes 12 am, and the minutes of the start are not shown.
            string description = (WeekRecurrence == 1) ? "Weekly" : string.Format("{0} weeks", WeekRecurrence);
            int startHour = StartDateTime.Value.Hour;
            string strTime = (startHour < 12 ? Schedule.AM : Schedule.PM);
            startHour = startHour % 12;
            if (startHour == 0)
                startHour = 12;
            return string.Format("{0}, on {1} {2}:00 {3}", description, StartDateTime.Value.DayOfWeek, startHour, strTime.ToLower());
        }

        public override int GetMaxRetries()
        {
            // The same fixed limit applies to every weekly schedule; IsDue and GetNextRetry
            // compare RetryCount against it.
            return 5;
        }

        public override bool Serialize(XmlDocument doc, ref XmlNode outNode)
        {
            bool retVal = base.Serialize(doc, ref outNode);
            if (retVal == true)
            {
                // The element is appended to the same node the base filled, after the base's
                // elements.
                XmlNode weekRecNode = doc.CreateNode(XmlNodeType.Element, SchedulerDBNameString.SCHEDULE_RECURRENCE_VALUE, null);
                weekRecNode.InnerText = WeekRecurrence.ToString();
                outNode.AppendChild(weekRecNode);
            }
            return retVal;
        }

        public override bool Deserialize(XmlNode selectedNode)
        {
            bool retVal = base.Deserialize(selectedNode);
            int val;
            // RecurrenceValue is read only when the base succeeded; when it is missing or not an
            // integer, WeekRecurrence keeps its current value (1 on a new object).
            XmlNode recNode = retVal ? selectedNode.SelectSingleNode(SchedulerDBNameString.SCHEDULE_RECURRENCE_VALUE) : null;
            if (recNode != null && int.TryParse(recNode.InnerText, out val))
            {
                WeekRecurrence = val;
            }
            return retVal;
        }

        public override ScheduleType GetScheduleType()
        {
            return ScheduleType.WeeklySchedule;
        }

        private static DateTime OnTheHour(DateTime time)
        {
            // Minutes, seconds and milliseconds are dropped, and the Kind is kept, so comparisons
            // with the clock and the round trip are unchanged.
            return new DateTime(time.Year, time.Month, time.Day, time.Hour, 0, 0, time.Kind);
        }
    }
}
