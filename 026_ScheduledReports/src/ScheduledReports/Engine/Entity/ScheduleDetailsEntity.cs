using System;
using System.Collections.Generic;

namespace ScheduledReports.Engine.Entity
{
    /// <summary>
    /// Holds the schedule detials 
    /// </summary>
    public class ScheduleDetailsEntity
    {
        #region Public Members
        /// <summary>
        /// Constructor.
        /// </summary>
        public ScheduleDetailsEntity()
        {
            // Every field gets a value here so a new schedule starts with no name and the "Select
            // Frequency" placeholder, which is index 0 of ScheduleFreqOptions.
            ScheduleName = string.Empty;
            ScheduleFrequency = ScheduleFrequencyType.None;
            NotifyBeforeSendingEmail = false;

            ScheduleStartDate = DateTime.Today;
            // Setting the backing lists to null makes their getters build the default option lists
            // on first read.
            ScheduleStartTimeList = null;
            ScheduleStartTimeIndex = 0;
            _ScheduleStartTimeAmOrPm = null;
            // Index 0 of each option list is a placeholder ("Select Time", "Select"), so a fresh
            // schedule shows nothing chosen.
            ScheduleStartTimeAmOrPmIndex = 0;
        }


        /// <summary>
        /// Schedule Name.
        /// </summary>
        public string ScheduleName { get; set; }

        /// <summary>
        /// {None, Daily, Weekly, Bi-Weekly, Monthly, Quarterly}
        /// Gets or sets the schedule frequency.
        /// </summary>
        public string ScheduleFrequency { get; set; }

        /// <summary>
        /// Gets or sets whether email needs to be sent.
        /// </summary>
        public bool NotifyBeforeSendingEmail { get; set; }

        /// <summary>
        /// The options are built lazily; a caller may replace the list, and the selected index then
        /// reads from the replacement.
        /// </summary>
        private List<string> _ScheduleFreqOptions;
        /// <summary>
        /// Gets or sets the schedule frequency eg: Daily, weekly or monthly etc..
        /// </summary>
        public List<string> ScheduleFreqOptions
        {
            get
            {
                // Item order must match the index stored in ScheduleFreqOptionsSelectedIndex,
                // because the index is turned back into a frequency by position.
                if (_ScheduleFreqOptions == null)
                {
                    _ScheduleFreqOptions = new List<string>();
                    _ScheduleFreqOptions.Add(ScheduleFrequencyType.None);
                    _ScheduleFreqOptions.Add(ScheduleFrequencyType.Daily);
                    _ScheduleFreqOptions.Add(ScheduleFrequencyType.Weekly);
                    _ScheduleFreqOptions.Add(ScheduleFrequencyType.BiWeekly);
                    _ScheduleFreqOptions.Add(ScheduleFrequencyType.Monthly);
                    _ScheduleFreqOptions.Add(ScheduleFrequencyType.Quarterly);
                }
                return _ScheduleFreqOptions;
            }
            set
            {
                // Assigning null makes the next get rebuild the default list.
                if (value != _ScheduleFreqOptions)
                {
                    _ScheduleFreqOptions = value;
                }
            }
        }

        private int _ScheduleFreqOptionsSelectedIndex;
        /// <summary>
        /// Gets or sets the schedule frequency selected index.
        /// </summary>
        public int ScheduleFreqOptionsSelectedIndex
        {
            get { return _ScheduleFreqOptionsSelectedIndex; }
            set
            {
                // ScheduleFrequency is only updated when the index changes, so setting it to 0 on
                // a new object keeps "Select Frequency" without a lookup.
                if (value != _ScheduleFreqOptionsSelectedIndex)
                {
                    _ScheduleFreqOptionsSelectedIndex = value;

                    // The index must be within the option list or this throws; for example, 3
                    // gives "Every Two Weeks".
                    ScheduleFrequency = ScheduleFreqOptions[value];
                }
            }
        }

        private DateTime _ScheduleStartDate;
        /// <summary>
        /// Gets or set the schedule start date.
        /// </summary>
        public DateTime ScheduleStartDate
        {
            get { return _ScheduleStartDate; }
            set
            {
                if (value != _ScheduleStartDate)
                {
                    _ScheduleStartDate = value;
                }
            }
        }

        private List<string> _ScheduleStartTimeList = null;
        /// <summary>
        /// Gets or sets the list of time options.
        /// </summary>
        public List<string> ScheduleStartTimeList
        {
            get
            {
                // The list holds 13 entries: "Select Time" at index 0, then "1:00" through
                // "12:00", so index n is n o'clock.
                if (_ScheduleStartTimeList == null)
                {
                    _ScheduleStartTimeList = new List<string>();
                    _ScheduleStartTimeList.Add("Select Time");
                    for (int i = 1; i <= 12; i++)
                    {
                        // Hours are written without a leading zero, for example "9:00", and AM or
                        // PM comes from ScheduleStartTimeAmOrPmIndex.
                        _ScheduleStartTimeList.Add(i + ":00");
                    }
                }
                return _ScheduleStartTimeList;
            }
            set
            {
                if (value != _ScheduleStartTimeList)
                {
                    _ScheduleStartTimeList = value;
                }
            }
        }

        /// <summary>
        /// This index points into ScheduleStartTimeList, and no range check is made here.
        /// </summary>
        private int _ScheduleStartTimeIndex;
        /// <summary>
        /// Gets or sets the schedule start time index.
        /// </summary>
        public int ScheduleStartTimeIndex
        {
            get { return _ScheduleStartTimeIndex; }
            set
            {
                if (value != _ScheduleStartTimeIndex)
                {
                    _ScheduleStartTimeIndex = value;
                }
            }
        }

        private List<string> _ScheduleStartTimeAmOrPm;
        /// <summary>
        /// Gets the AmOrPms.
        /// </summary>
        public List<string> ScheduleStartTimeAmOrPm
        {
            get
            {
                // Order is "Select", "AM", "PM", so index 1 means AM and index 2 means PM.
                if (_ScheduleStartTimeAmOrPm == null)
                {
                    _ScheduleStartTimeAmOrPm = new List<string>();
                    _ScheduleStartTimeAmOrPm.Add(ScheduleTimeVariation.None);
                    _ScheduleStartTimeAmOrPm.Add(ScheduleTimeVariation.AM);
                    _ScheduleStartTimeAmOrPm.Add(ScheduleTimeVariation.PM);
                }
                return _ScheduleStartTimeAmOrPm;
            }
            set
            {
                if (value != _ScheduleStartTimeAmOrPm)
                {
                    _ScheduleStartTimeAmOrPm = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the AmOrPms selected index.
        /// </summary>
        public int ScheduleStartTimeAmOrPmIndex { get; set; }

        #endregion
    }

    /// <summary>
    /// Type which AM or PM.
    /// </summary>
    public class ScheduleTimeVariation
     {
        /// <summary>
        /// None
        /// </summary>
        private static string _none = "Select";
        /// <summary>
        /// This value is the placeholder shown before AM or PM is chosen.
        /// </summary>
        public static string None
        {
            get { return _none; }
        }

        /// <summary>
        /// AM
        /// </summary>
        private static string _AM = "AM";
        public static string AM
        {
            get { return _AM; }
        }

        /// <summary>
        /// PM
        /// </summary>
        private static string _PM = "PM";
        public static string PM
        {
            get { return _PM; }
        }
    }

    /// <summary>
    /// Schedule Frequnecies.
    /// </summary>
    public class ScheduleFrequencyType
    {
        /// <summary>
        /// None
        /// </summary>
        private static string _none = "Select Frequency";
        /// <summary>
        /// This is the placeholder text, and it also serves as the stored frequency when none is
        /// chosen.
        /// </summary>
        public static string None
        {
            get { return _none; }
        }

        /// <summary>
        /// Daily.
        /// </summary>
        private static string _daily = "Daily";
        public static string Daily
        {
            get { return _daily; }
        }

        /// <summary>
        /// Weekly.
        /// </summary>
        private static string _weekly = "Weekly";
        public static string Weekly
        {
            get { return _weekly; }
        }

        /// <summary>
        /// Biweekly.
        /// </summary>
        private static string _biweekly = "Every Two Weeks";
        /// <summary>
        /// The stored value is the display text "Every Two Weeks", not "BiWeekly".
        /// </summary>
        public static string BiWeekly
        {
            get { return _biweekly; }
        }

        /// <summary>
        /// Monthly.
        /// </summary>
        private static string _monthly = "Monthly";
        public static string Monthly
        {
            get { return _monthly; }
        }

        /// <summary>
        /// Quarterly.
        /// </summary>
        private static string _quarterly = "Quarterly";
        public static string Quarterly
        {
            get { return _quarterly; }
        }
    }
}
