using System;
using System.Xml;

namespace ScheduledTasks
{
    /// <summary>
    /// Class that represents a daily schedule
    /// </summary>
    public class DailySchedule : Schedule
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public DailySchedule()
            : base()
        {
            // A new schedule starts Idle and active, with no retries and ID -1, so IsDue and
            // GetNextRetry take their never-run path until a status is recorded.
            ScheduledTaskTrace.Info("DailySchedule() : Initializing a daily schedule now");
            LastScheduleSuccess = LastStatus.Idle;
            RetryCount = 0;
            IsActive = true;
            ID = -1;
        }
        /// <summary>
        /// Interface to be implemented to check if this schedule is currently due
        /// </summary>
        /// <returns>Whether this schedule is due or not</returns>
        public override bool IsDue()
        {
            bool retDueVal = false;
            ScheduledTaskTrace.Info("DailySchedule : IsDue - CurrentTime is : " + GetCurrentTime());

            // Inactive schedules are never due, whatever their status or retry count.
            if (IsActive == false)
            {
                ScheduledTaskTrace.Info("DailySchedule IsDue : Schedule is not active.");
                return false;
            }

            if (StartDateTime == null)
            {
                ScheduledTaskTrace.Info("DailySchedule IsDue : StartDateTime is null");
                return false;
            }

            // Success case: due only when the last real attempt was at or before the slot for the
            // current hour of day and that slot has already arrived. On a nullable DateTime a null
            // LastAttemptActual makes the comparison false, so the schedule is not due.
            if (LastScheduleSuccess == LastStatus.Success)
            {
                DateTime? currentScheduledTime = GetCurrentScheduledTime();
                ScheduledTaskTrace.Info("DailySchedule : IsDue : case Success - currentScheduledTime is : " + currentScheduledTime);
                ScheduledTaskTrace.Info("DailySchedule : IsDue : case Success - LastAttemptActual is : " + LastAttemptActual);
                if (LastAttemptActual <= currentScheduledTime && GetCurrentTime() >= currentScheduledTime)
                {
                    retDueVal = true;
                }
            }
            else if (LastScheduleSuccess == LastStatus.Idle)
            {
                DateTime? currentScheduledTime = GetCurrentScheduledTime();
                ScheduledTaskTrace.Info("DailySchedule : IsDue : case Idle - currentScheduledTime is : " + currentScheduledTime);
                if (GetCurrentTime() >= currentScheduledTime)
                {
                    retDueVal = true;
                }
            }
            else
            {
                ScheduledTaskTrace.Info("DailySchedule : IsDue : case Fail ");
                // Any other status is handled as a failure. The schedule stays due while
                // RetryCount is below GetMaxRetries, with no time check at all.
                if (RetryCount < GetMaxRetries())
                {
                    retDueVal = true;
                }
            }

            ScheduledTaskTrace.Info("DailySchedule IsDue : Schedule isDue is : " + retDueVal + " now");
            return retDueVal;
        }

        /// <summary>
        /// Interface to be implemented to return the current scheduled time for the current day
        /// </summary>
        /// <returns>Returns current scheduled time if any to be initiated before current time</returns>
        public override DateTime? GetCurrentScheduledTime()
        {
            // This default is always replaced or discarded. A null StartDateTime returns null
            // below.
            DateTime? currentScheduledTime = new DateTime();
            if (StartDateTime != null)
            {
                DateTime? currentTime = GetCurrentTime();
                ScheduledTaskTrace.Info("DailySchedule : GetCurrentScheduledTime(), current time is : " + currentTime.Value);
                ScheduledTaskTrace.Info("DailySchedule : GetCurrentScheduledTime(), StartDateTime is : " + StartDateTime.Value);

                // A start in the future is used as-is, so the first slot is the start time itself.
                if (StartDateTime.Value >= currentTime)
                {
                    currentScheduledTime = StartDateTime.Value;
                }
                else
                {
                    // TimeSpan.Hours is only the hour part of the difference and ignores whole
                    // days, so only the start's hour of day matters. Example: start 08:00, now
                    // 14:30 on a later day gives a delta whose Hours is 6, and 14:30 - 6h = 08:30,
                    // which is cut to 08:00 below. Start 22:00, now 03:00 gives Hours 5 and a slot
                    // of 22:00 the previous day.
                    TimeSpan tsDelta = (currentTime.Value).Subtract(StartDateTime.Value);
                    currentScheduledTime = (currentTime.Value).AddHours(-1 * (tsDelta.Hours));
                }

                // Minutes, seconds and milliseconds are dropped so the slot falls on the hour.
                currentScheduledTime = currentScheduledTime.Value.AddMinutes(-1 * currentScheduledTime.Value.Minute);
                currentScheduledTime = currentScheduledTime.Value.AddSeconds(-1 * currentScheduledTime.Value.Second);
                currentScheduledTime = currentScheduledTime.Value.AddMilliseconds(-1 * currentScheduledTime.Value.Millisecond);
            }
            else
            {
                ScheduledTaskTrace.Error("StartDateTime is null!");
                return null;
            }

            ScheduledTaskTrace.Info("DailySchedule : GetCurrentScheduledTime() : CurrentScheduledTime is : " + currentScheduledTime.Value);
            return currentScheduledTime;
        }
        /// <summary>
        /// Returns the current time
        /// </summary>
        /// <returns>Current time</returns>
        public override DateTime? GetCurrentTime()
        {
            return DateTime.Now;
        }
        /// <summary>
        /// Interface to be implemented that returns next day occurrence of the schedule
        /// </summary>
        /// <returns>Returns next occurrence of the schedule if any to be initiated after current time</returns>
        public override DateTime? NextOccurence()
        {
            DateTime? NextOccurrence = null;
            DateTime? currentTime = GetCurrentTime();
            ScheduledTaskTrace.Info("DailySchedule : NextOccurence(), current time is : " + currentTime.Value);
            if(StartDateTime == null)
            {
                ScheduledTaskTrace.Error("StartDateTime is null!");
                return null;
            }
            // Before the start date, the next occurrence is the start itself, truncated to the
            // hour.
            if (currentTime < StartDateTime)
            {
                NextOccurrence = StartDateTime;
            }
            else
            {
                // Moves forward to the same hour of day tomorrow. Example: start 08:00, now 14:30
                // gives Hours 6, and 14:30 + 18h = 08:30 the next day, which becomes 08:00 once
                // minutes, seconds and milliseconds are cleared.
                TimeSpan tsDelta = (currentTime.Value).Subtract(StartDateTime.Value);
                NextOccurrence = (currentTime.Value).AddHours(24 - tsDelta.Hours);
            }

            NextOccurrence = NextOccurrence.Value.AddMinutes(-1 * NextOccurrence.Value.Minute);
            NextOccurrence = NextOccurrence.Value.AddSeconds(-1 * NextOccurrence.Value.Second);
            NextOccurrence = NextOccurrence.Value.AddMilliseconds(-1 * NextOccurrence.Value.Millisecond);
            ScheduledTaskTrace.Info("DailySchedule : NextOccurence() : nextOccurrence is : " + NextOccurrence.Value);
            return NextOccurrence;
        }
        /// <summary>
        /// Returns the time for next retry
        /// </summary>
        /// <returns>Next retry time</returns>
        public override DateTime? GetNextRetry()
        {
            DateTime? nextRetry = null;
            DateTime? currentTime = GetCurrentTime();
            ScheduledTaskTrace.Info("DailySchedule : GetNextRetry(), current time is : " + currentTime.Value);
            ScheduledTaskTrace.Info("DailySchedule : GetNextRetry(), last status of schedule is : " + LastScheduleSuccess);

            if(StartDateTime == null)
            {
                ScheduledTaskTrace.Error("StartDateTime is null.");
                return null;
            }

            // If this schedule has never run then next retry will be an hour later 
            // (if scheduled that hour has not passed) or at taskstart 
            if (LastScheduleSuccess == LastStatus.Idle)
            {
                if (currentTime < StartDateTime)
                {
                    nextRetry = StartDateTime;
                }
                else
                {
                    nextRetry = (currentTime.Value).AddHours(1);
                }
            }
            // If last run was a success, then check whether last attempt
            // was this day's scheduled attempt. If yes, next retry will be
            // the next occurrence, else retry an hour from now
            else if (LastScheduleSuccess == LastStatus.Success)
            {
                // An attempt made before the current slot means today's run is still outstanding,
                // so it is retried within the hour instead of waiting a day.
                if (LastAttemptActual < GetCurrentScheduledTime())
                {
                    nextRetry = (currentTime.Value).AddHours(1);
                }
                else
                {
                    nextRetry = NextOccurence();
                }
            }
            // If last run was a failure then retry frequenctly till MaxRetry
            // count and after that configure to run this task next day at
            // same time
            else
            {
                // At 5 or more retries, the retrying stops and the next daily occurrence is used.
                if (RetryCount >= GetMaxRetries())
                {
                    nextRetry = NextOccurence();
                }
                else
                {
                    DateTime? tempDate = (currentTime.Value).AddHours(1);
                    nextRetry = tempDate;
                }
            }
            
            // Truncation applies to every branch, including values from NextOccurence and
            // StartDateTime.
            nextRetry = nextRetry.Value.AddMinutes(-1 * nextRetry.Value.Minute);
            nextRetry = nextRetry.Value.AddSeconds(-1 * nextRetry.Value.Second);

            ScheduledTaskTrace.Info("DailySchedule : GetNextRetry(), next retry time is : " + nextRetry.Value);
            return nextRetry;
        }

        public override bool IsDueIn(int hours)
        {
            bool retDueVal = false;
            
            if (IsActive == false)
            {
                ScheduledTaskTrace.Info("DailySchedule IsDueIn : Schedule is not active.");
                return false;
            }

            DateTime? nextRetryTime = GetNextRetry();
            ScheduledTaskTrace.Info("DailySchedule : IsDueIn(), next retry time is : " + nextRetryTime);

            // GetNextRetry only returns null when StartDateTime is null.
            if (nextRetryTime == null)
            {
                ScheduledTaskTrace.Error("DailySchedule : IsDueIn, An error occurred because StartDateTime is null.");
                return retDueVal;
            }

            DateTime? currentTime = GetCurrentTime();
            ScheduledTaskTrace.Info("DailySchedule : IsDueIn, current time is: " + currentTime.Value);

            // Example: next retry 15:00, now 14:30 gives 0 days 0 hours, so the schedule is due
            // within any hours >= 0. A retry 25 hours away has Days 1 and is never reported,
            // however large hours is.
            TimeSpan tsDelta = nextRetryTime.Value.Subtract(currentTime.Value);

            if (tsDelta.Days == 0 && tsDelta.Hours <= hours)
            {
                retDueVal = true;
            }
            ScheduledTaskTrace.Info("DailySchedule : IsDueIn(" + hours + ") is : " + retDueVal);
            return retDueVal;
        }

        /// <summary>
        /// Interface to be implemented to give friendly info string about the schedule like
        /// Daily, at 12:00 am
        /// Monthly, at 12 day of month at 12:00 am
        /// </summary>
        /// <returns>Returns friendly string</returns>
        public override string GetDescription()
        {
           if(StartDateTime == null)
           {
               return string.Empty;
           }
           int startHour = StartDateTime.Value.Hour;
           // Converts the 24-hour value to 12-hour form: 0 becomes 12 am, 12 becomes 12 pm and 13
           // becomes 1 pm. Minutes are always printed as :00 because slots fall on the hour.
           string strTime = (startHour < 12 ? Schedule.AM : Schedule.PM);
           startHour = startHour % 12;
           if (startHour == 0)
               startHour = 12;

            return string.Format("Daily, at {0}:00 {1}", startHour,strTime.ToLower());
        }
        /// <summary>
        /// Interface that needs to be implemented to return the maximum retries allowed for the schedule
        /// </summary>
        /// <returns>Returns max retry count</returns>
        public override int GetMaxRetries()
        {
            return 5;
        }

        /// <summary>
        /// This method takes an xml document and fills itself into it. 
        /// </summary>
        /// <param name="doc">Xmldoc</param>
        /// <param name="outNode">Node into which schedule should fill itself</param>
        /// <returns>true incase of success. False in case of some error</returns>
        public override bool Serialize(XmlDocument doc, ref XmlNode outNode)
        {
            bool retVal = false;
            try
            {
                // Only XmlException is caught and turned into false. Other exception types reach
                // the caller.
                retVal = base.Serialize(doc, ref outNode);
            }
            catch (XmlException e)
            {
                ScheduledTaskTrace.Error("DailySchedule:Serialize()" + e.Message);
            }
            return retVal;
        }

        /// <summary>
        /// Takes a node and fills itself into it.
        /// </summary>
        /// <param name="selectedNode">Node from which needs to be deserialized</param>
        /// <returns>returns true in case of success. Otherwise false</returns>
        public override bool Deserialize(XmlNode selectedNode)
        {
            bool retVal = false;
            try
            {
                retVal = base.Deserialize(selectedNode);
            }
            catch (XmlException e)
            {
                ScheduledTaskTrace.Error("DailySchedule:Deserialize()" + e.Message);
            }
            return retVal;
        }
        public override ScheduleType GetScheduleType()
        {
            return ScheduleType.DailySchedule;
        }
    }
}
