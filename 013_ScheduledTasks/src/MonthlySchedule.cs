/*
 * Tracks a task that recurs every MonthRecurrence months at the day and hour of StartDateTime.
 * GetCurrentScheduledTime finds the latest slot at or before now, and NextOccurence finds the slot
 * after it. Both estimate a period as 30 days per month, or February's real length when the
 * current month is February, and then move to the real date with AddMonths. IsDue and GetNextRetry
 * choose between these slots, a retry an hour ahead or the start date, based on
 * LastScheduleSuccess and RetryCount. IsDueIn builds on GetNextRetry, and Serialize and
 * Deserialize add the recurrence value to the base XML.
 */
using System;
using System.Xml;
using System.Collections;

namespace ScheduledTasks
{
    /// <summary>
    /// Class that represents a monthly schedule
    /// </summary>
    public class MonthlySchedule : Schedule
    {
        /// <summary>
        /// Constructor. Presets data members to default values
        /// </summary>
        public MonthlySchedule()
            :base()
        {
            ScheduledTaskTrace.Info("MonthlySchedule() : Initializing a monthly schedule now");
            // One month is the default, so a schedule read without a recurrence element still has
            // a positive period.
            MonthRecurrence = 1;
            LastScheduleSuccess = LastStatus.Idle;
            RetryCount = 0;
            IsActive = true;
            ID = -1;
        }
        /// <summary>
        /// Returns/Sets how many months after the start month should it be recurring
        /// </summary>
        public int MonthRecurrence
        {
            // Zero or a negative value makes the period length computed below zero or less; the
            // period math then skips its division, logs an error and falls back to StartDateTime.
            set;
            get;
        }

        /// <summary>
        /// Returns/Sets the the bit array specifying on which dates this schedule is
        /// supposed to recur.
        /// </summary>
        public BitArray RecurringDates
        {
            set;
            get;
        }
        /// <summary>
        /// Interface to be implemented to check if this schedule is currently due
        /// </summary>
        /// <returns>Whether this schedule is due or not</returns>
        public override bool IsDue()
        {
            bool retDueVal = false;
            ScheduledTaskTrace.Info("MonthlySchedule : IsDue - recurrence value is : " + MonthRecurrence);

            if (IsActive == false)
            {
                ScheduledTaskTrace.Info("MonthlySchedule IsDue : Schedule is not active.");
                return false;
            }

            if (StartDateTime == null)
            {
                ScheduledTaskTrace.Info("MonthlySchedule IsDue : StartDateTime is null");
                return false;
            }

            // Success means this period's slot is due only if the last real attempt came at or
            // before that slot and the clock has reached it.
            if (LastScheduleSuccess == LastStatus.Success)
            {
                DateTime? currentScheduledTime = GetCurrentScheduledTime();
                ScheduledTaskTrace.Info("MonthlySchedule : IsDue : case Success - currentScheduledTime is : " + currentScheduledTime);
                ScheduledTaskTrace.Info("MonthlySchedule : IsDue : case Success - LastAttemptActual is : " + LastAttemptActual);
                if (LastAttemptActual <= currentScheduledTime && GetCurrentTime() >= currentScheduledTime)
                {
                    retDueVal = true;
                }
            }
            else if (LastScheduleSuccess == LastStatus.Idle)
            {
                DateTime? currentScheduledTime = GetCurrentScheduledTime();
                ScheduledTaskTrace.Info("MonthlySchedule : IsDue : case Idle - currentScheduledTime is : " + currentScheduledTime);
                // A schedule that has never run is due as soon as the current slot has passed;
                // before StartDateTime the slot is StartDateTime itself, so this stays false until
                // then.
                if (GetCurrentTime() >= currentScheduledTime)
                {
                    retDueVal = true;
                }
            }
            else
            {
                ScheduledTaskTrace.Info("MonthlySchedule : IsDue : case Fail ");
                // The failure case ignores time. The schedule is due while RetryCount is below
                // GetMaxRetries.
                if (RetryCount < GetMaxRetries())
                {
                    retDueVal = true;
                }
            }

            ScheduledTaskTrace.Info("MonthlySchedule IsDue : Schedule isDue is : " + retDueVal + " now");
            return retDueVal;
        }

        /// <summary>
        /// Interface to be implemented to return the current scheduled time for the current month
        /// </summary>
        /// <returns>Returns current scheduled time if any to be initiated before current time</returns>
        public override DateTime? GetCurrentScheduledTime()
        {
            DateTime? retTime = null;
            DateTime? currentTime = GetCurrentTime();
            // Estimated length of one recurrence period in days, used only to count how many whole
            // periods have passed.
            int day = MonthRecurrence * 30;

            // In February the estimate uses that month's real length, 28 or 29 days per recurrence
            // month.
            if (currentTime.Value.Month == 2)
                day = DateTime.DaysInMonth(currentTime.Value.Year, 2) * MonthRecurrence;

            ScheduledTaskTrace.Info("WeeklySchedule : GetCurrentScheduledTime(), current time is : " + currentTime);
            ScheduledTaskTrace.Info("WeeklySchedule : GetCurrentScheduledTime(), StartDateTime is : " + StartDateTime);

            if (StartDateTime == null)
            {
                ScheduledTaskTrace.Error("StartDateTime is null!");
                return null;
            }
            // Before the first run the slot is StartDateTime itself.
            if (currentTime < StartDateTime)
            {
                retTime = StartDateTime;
            }
            else
            {
                TimeSpan tsDelta = (currentTime.Value).Subtract(StartDateTime.Value);
                // Whole elapsed days divided by the period estimate gives the number of periods
                // that have passed, rounded down.
                int numDays = tsDelta.Days;
                int nextOccur = 0;
                if (day > 0)
                {
                    nextOccur = numDays / day;
                }
                else
                    ScheduledTaskTrace.Error("Month recurrence value is not set properly.");

                int months = (nextOccur) * MonthRecurrence;

                // AddMonths clamps to the last valid day, so a start of Jan 31 10:00 with one
                // month and a current time of Mar 2 12:00 in a non-leap year gives 30 days, one
                // period and Feb 28 10:00.
                retTime = StartDateTime.Value.AddMonths(months);

                // The 30-day estimate can overshoot. With a start of Jan 1 10:00 and a current
                // time of Jan 31 11:00, 30 days give Feb 1 10:00, which is still ahead, so the
                // result steps back to Jan 1 10:00.
                if (currentTime < retTime && retTime != StartDateTime)
                {
                    retTime = StartDateTime.Value.AddMonths(months - MonthRecurrence);
                }
            }


            // The slot is cut to the start of its hour, so the start's minutes never take part in
            // comparisons.
            retTime = retTime.Value.AddMinutes(-1 * retTime.Value.Minute);
            retTime = retTime.Value.AddSeconds(-1 * retTime.Value.Second);
            retTime = retTime.Value.AddMilliseconds(-1 * retTime.Value.Millisecond);

            return retTime;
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
        /// Interface to be implemented that returns next monthly occurrence of the schedule
        /// </summary>
        /// <returns>Returns next occurrence of the schedule if any to be initiated after current time</returns>
        public override DateTime? NextOccurence()
        {
            DateTime? retTime = null;
            DateTime? currentTime = GetCurrentTime();
            // Same period estimate as in GetCurrentScheduledTime; this method calls that one
            // below, so both see the same clock reading only to the extent DateTime.Now moves
            // little between calls.
            int day = MonthRecurrence * 30;

            if (currentTime.Value.Month == 2)
                day = DateTime.DaysInMonth(currentTime.Value.Year, 2) * MonthRecurrence;

            if (StartDateTime == null)
            {
                ScheduledTaskTrace.Error("StartDateTime is null!");
                return null;
            }
            if (currentTime < StartDateTime)
            {
                retTime = StartDateTime;
            }
            else
            {
                TimeSpan tsDelta = (currentTime.Value).Subtract(StartDateTime.Value);
                int numDays = tsDelta.Days;
                int nextOccur = 0;
                if (day > 0)
                {
                    nextOccur = numDays / day;
                }
                else
                    ScheduledTaskTrace.Error("Month recurrence value is not set correctly.");

                // One recurrence past the periods already elapsed. Example: start Jan 1 10:00, one
                // month, now Jan 15 12:00, so 14 days, zero periods, one month and Feb 1 10:00.
                int months = (nextOccur) * MonthRecurrence + MonthRecurrence;

                retTime = StartDateTime.Value.AddMonths(months);

                // If the clock is already past that candidate, jump one more recurrence ahead.
                if (currentTime > retTime)
                {
                    retTime = StartDateTime.Value.AddMonths(months + MonthRecurrence);
                }
                // The distance from the current slot is measured in period estimates; when it is
                // two or more, the result is pulled back by one recurrence from the first
                // candidate. For the Feb 1 example, the 31 days to Jan 1 give 1, so Feb 1 stays.
                DateTime? currentScheduledTime = GetCurrentScheduledTime();
                TimeSpan retTimeDiff = (retTime.Value).Subtract(currentScheduledTime.Value);
                int anyMonthsInvolved = 1;
                if (day > 0)
                {
                    anyMonthsInvolved = retTimeDiff.Days / day;
                }
                if (anyMonthsInvolved > 1)
                {
                    retTime = StartDateTime.Value.AddMonths(months - MonthRecurrence);
                }
            }


            retTime = retTime.Value.AddMinutes(-1 * retTime.Value.Minute);
            retTime = retTime.Value.AddSeconds(-1 * retTime.Value.Second);
            retTime = retTime.Value.AddMilliseconds(-1 * retTime.Value.Millisecond);

            return retTime;
        }
        /// <summary>
        /// Returns the time for next retry
        /// </summary>
        /// <returns>Next retry time</returns>
        public override DateTime? GetNextRetry()
        {
            DateTime? nextRetry = null;
            DateTime? currentTime = GetCurrentTime();
            if (StartDateTime == null)
            {
                ScheduledTaskTrace.Error("StartDateTime is null.");
                return null;
            }

            // Never run: the first retry is the start time, or an hour from now once the start has
            // passed.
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
            else if (LastScheduleSuccess == LastStatus.Success)
            {
                // After a success, a last attempt earlier than the current slot means this period
                // has not run yet, so the task tries again in an hour; otherwise it waits for the
                // next occurrence.
                if (LastAttemptActual < GetCurrentScheduledTime())
                {
                    nextRetry = (currentTime.Value).AddHours(1);
                }
                else
                {
                    nextRetry = NextOccurence();
                }
            }
            else
            {
                // After a failure, hourly retries continue until RetryCount reaches GetMaxRetries;
                // after that the task waits for the next monthly occurrence.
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

            // Only minutes and seconds are cleared, so an hourly retry from 14:25:40 lands at
            // 15:00:00 plus any leftover milliseconds.
            nextRetry = nextRetry.Value.AddMinutes(-1 * nextRetry.Value.Minute);
            nextRetry = nextRetry.Value.AddSeconds(-1 * nextRetry.Value.Second);

            return nextRetry;
        }
  
        public override bool IsDueIn(int hours)
        {
            bool retDueVal = false;
            
            if (IsActive == false)
            {
                ScheduledTaskTrace.Info("MonthlySchedule IsDueIn : Schedule is not active.");
                return false;
            }

            DateTime? nextRetryTime = GetNextRetry();
            
            if (nextRetryTime == null)
            {
                ScheduledTaskTrace.Error("An error occurred because StartDateTime is null.");
                return retDueVal;
            }

            DateTime? currentTime = GetCurrentTime();

            // Uses a fresh clock reading, so the gap is measured against the time after
            // GetNextRetry has run.
            TimeSpan tsDelta = nextRetryTime.Value.Subtract(currentTime.Value);

            // Hours is the hour component from 0 to 23, and Days must be zero, so any argument of
            // 23 or more gives the same result. Example: a retry at 15:00 with the time now
            // 14:25:40 gives 0 hours, which is due for any argument of zero or more.
            if (tsDelta.Days == 0 && tsDelta.Hours <= hours)
            {
                retDueVal = true;
            }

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
            if (StartDateTime == null)
            {
                return string.Empty;
            }

            string ord = Schedule.GetOrdinal(StartDateTime.Value.Day);
            
            // Only 1 and 3 get names; any other count is shown as a number of months, for example
            // "6 months".
            string description = ((MonthRecurrence == 1) ? "Monthly" :
                                 ((MonthRecurrence == 3) ? "Quarterly" :
                                  string.Format("{0} months", MonthRecurrence)));

            int startHour = StartDateTime.Value.Hour;
            string strTime = (startHour < 12 ? Schedule.AM : Schedule.PM);
            // Converts to a 12-hour clock: hour 0 becomes 12 with the AM text and hour 13 becomes
            // 1 with the PM text.
            startHour = startHour % 12;
            if (startHour == 0)
                startHour = 12;

            return string.Format("{0}, on the {1} {2}:00 {3}", description,ord, startHour, strTime.ToLower());
        }
     
        /// <summary>
        /// Interface that needs to be implemented to return the maximum retries allowed for the schedule
        /// </summary>
        /// <returns>Returns max retry count</returns>
        public override int GetMaxRetries()
        {
            // Shared limit for IsDue's failure branch and GetNextRetry's switch to the next
            // occurrence.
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
                retVal = base.Serialize(doc, ref outNode);
                // The recurrence element is added only after the base fields are written; only
                // XmlException is caught here, and any other exception reaches the caller.
                if (retVal == true)
                {
                    XmlNode monthRecNode = doc.CreateNode(XmlNodeType.Element, SchedulerDBNameString.SCHEDULE_RECURRENCE_VALUE, null);
                    monthRecNode.InnerText = MonthRecurrence.ToString();
                    outNode.AppendChild(monthRecNode);
                }
            }
            catch (XmlException e)
            {
                ScheduledTaskTrace.Error("MonthlySchedule:Serialize()" + e.Message);
                retVal = false;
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
                if (retVal == true)
                {
                    XmlNode rootNode = selectedNode.SelectSingleNode(SchedulerDBNameString.SCHEDULE_RECURRENCE_VALUE);
                    if (rootNode != null)
                    {
                        string nodeVal = rootNode.InnerText;
                        // On a failed parse TryParse leaves val at zero, but the property is set
                        // only on success, so unreadable text keeps the earlier value.
                        int val = 1;
                        if (int.TryParse(nodeVal, out val))
                        {
                            MonthRecurrence = val;
                        }
                    }
                    else
                    {
                        // A missing recurrence element is logged but still returns true, keeping
                        // the value set earlier, one month after the constructor.
                        ScheduledTaskTrace.Error("Schedule:Deserialize()" + SchedulerDBNameString.SCHEDULE_RECURRENCE_VALUE + ":node is null");
                    }
                }
            }
            catch (XmlException e)
            {
                ScheduledTaskTrace.Error("MonthlySchedule:Deserialize()" + e.Message);
                retVal = false;
            }
            return retVal;
        }
        public override ScheduleType GetScheduleType()
        {
            return ScheduleType.MonthlySchedule;
        }
    }
}
