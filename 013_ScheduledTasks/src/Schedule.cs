/*
 * Base class for schedules: it holds the fields common to all kinds of schedule, the tasks to run,
 * and an XML round trip of those fields. Subclasses supply the timing through the abstract
 * members. They extend Serialize and Deserialize by calling the base version first and then adding
 * or reading their own elements, as WeeklySchedule does with RecurrenceValue. Each field is one
 * child element, named by SchedulerDBNameString. Dates are written in round-trip form, and a null
 * date is written as an empty element.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace ScheduledTasks
{
    /// <summary>
    /// Base of all schedules: when a schedule is due, and the tasks it runs then
    /// </summary>
    public abstract class Schedule
    {
        /// <summary>
        /// Result of the last attempt. Stored as its number, so the order must not change.
        /// </summary>
        public enum LastStatus
        {
            /// <summary>
            /// Serialize writes the member's name, and Deserialize reads it back with Enum.Parse,
            /// which also accepts the number; Idle is 0, the value of a field that was never set.
            /// </summary>
            Idle,
            Success,
            Failure
        }

        /// <summary>
        /// GetDescription in a subclass picks one of these by the hour; WeeklySchedule writes it in
        /// lower case.
        /// </summary>
        public static string AM = "AM";
        public static string PM = "PM";

        protected Schedule()
        {
            // Name and Tasks start non-null, so Serialize and readers of Tasks never see null; the
            // other fields keep their defaults (0, false, Idle, null) unless a subclass sets them.
            Name = string.Empty;
            Tasks = new List<ScheduleTask>();
        }

        public int ID { get; set; }
        public string Name { get; set; }
        public bool IsActive { get; set; }
        public DateTime? StartDateTime { get; set; }
        public DateTime? LastAttemptActual { get; set; }
        public LastStatus LastScheduleSuccess { get; set; }
        public int RetryCount { get; set; }
        public bool ShowReminder { get; set; }
        public List<ScheduleTask> Tasks { get; set; }

        /// <summary>
        /// Timing members each subclass implements; WeeklySchedule derives all of them from
        /// StartDateTime and the clock that GetCurrentTime reads.
        /// </summary>
        public abstract bool IsDue();
        public abstract DateTime? GetCurrentScheduledTime();
        public abstract DateTime? GetCurrentTime();
        public abstract DateTime? NextOccurence();
        public abstract DateTime? GetNextRetry();
        public abstract bool IsDueIn(int hours);
        public abstract string GetDescription();
        public abstract int GetMaxRetries();
        public abstract ScheduleType GetScheduleType();

        /// <summary>
        /// Day of month with its English ordinal ending: 1st, 2nd, 3rd, 4th, 11th, 12th, 13th, 21st ...
        /// </summary>
        public static string GetOrdinal(int number)
        {
            // Values whose last two digits are 11 to 13 keep "th". Examples: 11 gives "11th", 112
            // gives "112th", 21 gives "21st" (21 > 13, 21 % 10 = 1), 23 gives "23rd". For -1, both
            // remainders are -1, so the result is "-1th".
            string suffix = "th";
            if (number % 100 < 11 || number % 100 > 13)
            {
                switch (number % 10)
                {
                    case 1: suffix = "st"; break;
                    case 2: suffix = "nd"; break;
                    case 3: suffix = "rd"; break;
                }
            }
            return number + suffix;
        }

        /// <summary>
        /// Fills the schedule's own fields into outNode (a new Schedule element of doc when outNode is null)
        /// </summary>
        public virtual bool Serialize(XmlDocument doc, ref XmlNode outNode)
        {
            // With no document, no node is created, outNode is left as passed, and false is
            // returned.
            if (doc == null)
            {
                ScheduledTaskTrace.Error("Schedule:Serialize() document is null");
                return false;
            }
            // A caller may pass an existing node to fill; the elements are appended to it, so
            // filling the same node twice gives each element twice.
            if (outNode == null)
            {
                outNode = doc.CreateElement(SchedulerDBNameString.SCHEDULE);
            }
            AddNode(doc, outNode, SchedulerDBNameString.SCHEDULE_ID, XmlConvert.ToString(ID));
            AddNode(doc, outNode, SchedulerDBNameString.SCHEDULE_NAME, Name);
            AddNode(doc, outNode, SchedulerDBNameString.SCHEDULE_IS_ACTIVE, XmlConvert.ToString(IsActive));
            AddNode(doc, outNode, SchedulerDBNameString.SCHEDULE_START_DATETIME, ToXml(StartDateTime));
            AddNode(doc, outNode, SchedulerDBNameString.SCHEDULE_LAST_ATTEMPT, ToXml(LastAttemptActual));
            AddNode(doc, outNode, SchedulerDBNameString.SCHEDULE_LAST_STATUS, LastScheduleSuccess.ToString());
            AddNode(doc, outNode, SchedulerDBNameString.SCHEDULE_RETRY_COUNT, XmlConvert.ToString(RetryCount));
            AddNode(doc, outNode, SchedulerDBNameString.SCHEDULE_SHOW_REMINDER, XmlConvert.ToString(ShowReminder));
            return true;
        }

        /// <summary>
        /// Reads the schedule's own fields from selectedNode; false when the node is missing or a value is not readable
        /// </summary>
        public virtual bool Deserialize(XmlNode selectedNode)
        {
            if (selectedNode == null)
            {
                ScheduledTaskTrace.Error("Schedule:Deserialize() node is null");
                return false;
            }
            // A missing element makes NodeText throw a FormatException, which lands in the catch;
            // fields assigned before the failing one keep their new values.
            try
            {
                ID = XmlConvert.ToInt32(NodeText(selectedNode, SchedulerDBNameString.SCHEDULE_ID));
                Name = NodeText(selectedNode, SchedulerDBNameString.SCHEDULE_NAME);
                IsActive = XmlConvert.ToBoolean(NodeText(selectedNode, SchedulerDBNameString.SCHEDULE_IS_ACTIVE));
                StartDateTime = FromXml(NodeText(selectedNode, SchedulerDBNameString.SCHEDULE_START_DATETIME));
                LastAttemptActual = FromXml(NodeText(selectedNode, SchedulerDBNameString.SCHEDULE_LAST_ATTEMPT));
                // An unknown status name makes Enum.Parse throw an ArgumentException, so
                // Deserialize returns false.
                LastScheduleSuccess = (LastStatus)Enum.Parse(typeof(LastStatus), NodeText(selectedNode, SchedulerDBNameString.SCHEDULE_LAST_STATUS));
                RetryCount = XmlConvert.ToInt32(NodeText(selectedNode, SchedulerDBNameString.SCHEDULE_RETRY_COUNT));
                ShowReminder = XmlConvert.ToBoolean(NodeText(selectedNode, SchedulerDBNameString.SCHEDULE_SHOW_REMINDER));
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is OverflowException)
            {
                ScheduledTaskTrace.Error("Schedule:Deserialize()" + e.Message);
                return false;
            }
            return true;
        }

        private static void AddNode(XmlDocument doc, XmlNode parent, string name, string value)
        {
            // The element is created with no namespace, which matches the plain names that
            // NodeText selects.
            XmlNode node = doc.CreateNode(XmlNodeType.Element, name, null);
            node.InnerText = value;
            parent.AppendChild(node);
        }

        private static string NodeText(XmlNode parent, string name)
        {
            // The name works as a relative XPath, so it matches a direct child element; if there
            // are several, the first one is used.
            XmlNode node = parent.SelectSingleNode(name);
            if (node == null)
            {
                throw new FormatException(name + ":node is null");
            }
            return node.InnerText;
        }

        private static string ToXml(DateTime? value)
        {
            // RoundtripKind keeps the DateTime's Kind, for example a trailing Z for a UTC value,
            // so FromXml restores the same Kind; null is written as empty text.
            return value.HasValue ? XmlConvert.ToString(value.Value, XmlDateTimeSerializationMode.RoundtripKind) : string.Empty;
        }

        private static DateTime? FromXml(string text)
        {
            // Empty text means no date was stored, which mirrors ToXml's handling of null.
            if (text.Length == 0)
                return null;
            return XmlConvert.ToDateTime(text, XmlDateTimeSerializationMode.RoundtripKind);
        }
    }
}
