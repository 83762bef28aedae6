/*
 * Holds a set of scalable font sizes for the insight views, plus the TrackingInfo record that
 * becomes the key/value payload of a tracking event. ComponentResized multiplies each base size by
 * the repository's FontSizeMultiplier and stores the result. Each getter returns the stored value,
 * except while print preview is on, when it returns the unscaled base size. The TrackingInfo
 * constructor fills in defaults and takes the next sequence number. GetDictionary then converts
 * the fields into string pairs, leaving out the ones still at an empty or negative default.
 */
using System;
using System.Collections.Generic;
using HomePageInsights.DataAccess;
using HomePageInsights.Utils;
using ManagedCommon.BusienssObjects;
using ManagedCommon.Utils.Tracing;
using System.Linq;

namespace HomePageInsights.Model
{
    public class SharedModel : BaseModel
    {
        #region local vars
        /// <summary>
        /// Each backing field starts at the size in its name, so views read unscaled sizes until
        /// ComponentResized runs for the first time.
        /// </summary>
        private double _baseFontSize09 = 9;
        private double _baseFontSize10 = 10;
        private double _baseFontSize11 = 11;
        private double _baseFontSize12 = 12;
        private double _baseFontSize13 = 13;
        private double _baseFontSize14 = 14;
        private double _baseFontSize16 = 16;
        private double _baseFontSize18 = 18;
        private double _baseFontSize20 = 20;
        private double _baseFontSize24 = 24;
        #endregion

        #region Public properties

        public double BaseFontSize09
        {
            get
            {
                // Print preview bypasses the scaled value but keeps it stored, so leaving preview
                // brings it back without recomputing. Switching preview on or off raises no
                // notification from this class.
                if (InsightsRepository.Instance.IsPrintPreviewOn)
                    return 9;
                else
                    return _baseFontSize09;
            }

            set
            {
                // The notification fires only when the value actually changes, so a resize with an
                // unchanged multiplier raises no events.
                if (value != _baseFontSize09)
                {
                    _baseFontSize09 = value;
                    NotifyPropertyChanged("BaseFontSize09");
                }
            }
        }

        public double BaseFontSize10
        {
            get
            {
                if (InsightsRepository.Instance.IsPrintPreviewOn)
                    return 10;
                else
                    return _baseFontSize10;
            }

            set
            {
                if (value != _baseFontSize10)
                {
                    _baseFontSize10 = value;
                    NotifyPropertyChanged("BaseFontSize10");
                }
            }
        }

        public double BaseFontSize11
        {
            get
            {
                if (InsightsRepository.Instance.IsPrintPreviewOn)
                    return 11;
                else
                    return _baseFontSize11;
            }

            set
            {
                if (value != _baseFontSize11)
                {
                    _baseFontSize11 = value;
                    NotifyPropertyChanged("BaseFontSize11");
                }
            }
        }

        public double BaseFontSize12
        {
            get
            {
                if (InsightsRepository.Instance.IsPrintPreviewOn)
                    return 12;
                else
                    return _baseFontSize12;
            }

            set
            {
                if (value != _baseFontSize12)
                {
                    _baseFontSize12 = value;
                    NotifyPropertyChanged("BaseFontSize12");
                }
            }
        }

        public double BaseFontSize13
        {
            get
            {
                if (InsightsRepository.Instance.IsPrintPreviewOn)
                    return 13;
                else
                    return _baseFontSize13;
            }

            set
            {
                if (value != _baseFontSize13)
                {
                    _baseFontSize13 = value;
                    NotifyPropertyChanged("BaseFontSize13");
                }
            }
        }

        public double BaseFontSize14
        {
            get
            {
                if (InsightsRepository.Instance.IsPrintPreviewOn)
                    return 14;
                else
                    return _baseFontSize14;
            }

            set
            {
                if (value != _baseFontSize14)
                {
                    _baseFontSize14 = value;
                    NotifyPropertyChanged("BaseFontSize14");
                }
            }
        }

        public double BaseFontSize16
        {
            get
            {
                if (InsightsRepository.Instance.IsPrintPreviewOn)
                    return 16;
                else
                    return _baseFontSize16;
            }

            set
            {
                if (value != _baseFontSize16)
                {
                    _baseFontSize16 = value;
                    NotifyPropertyChanged("BaseFontSize16");
                }
            }
        }

        public double BaseFontSize18
        {
            get
            {
                if (InsightsRepository.Instance.IsPrintPreviewOn)
                    return 18;
                else
                    return _baseFontSize18;
            }

            set
            {
                if (value != _baseFontSize18)
                {
                    _baseFontSize18 = value;
                    NotifyPropertyChanged("BaseFontSize18");
                }
            }
        }

        public double BaseFontSize20
        {
            get
            {
                if (InsightsRepository.Instance.IsPrintPreviewOn)
                    return 20;
                else
                    return _baseFontSize20;
            }

            set
            {
                if (value != _baseFontSize20)
                {
                    _baseFontSize20 = value;
                    NotifyPropertyChanged("BaseFontSize20");
                }
            }
        }

        public double BaseFontSize24
        {
            get
            {
                if (InsightsRepository.Instance.IsPrintPreviewOn)
                    return 24;
                else
                    return _baseFontSize24;
            }

            set
            {
                if (value != _baseFontSize24)
                {
                    _baseFontSize24 = value;
                    NotifyPropertyChanged("BaseFontSize24");
                }
            }
        }

        #endregion

        #region public functions

        public void ComponentResized()
        {
            // Each setter raises its own notification, so one call can raise up to ten change
            // events. For example, a FontSizeMultiplier of 1.5 makes BaseFontSize12 equal 18 and
            // BaseFontSize24 equal 36.
            BaseFontSize09 = 9 * InsightsRepository.Instance.FontSizeMultiplier;
            BaseFontSize10 = 10 * InsightsRepository.Instance.FontSizeMultiplier;
            BaseFontSize11 = 11 * InsightsRepository.Instance.FontSizeMultiplier;
            BaseFontSize12 = 12 * InsightsRepository.Instance.FontSizeMultiplier;
            BaseFontSize13 = 13 * InsightsRepository.Instance.FontSizeMultiplier;
            BaseFontSize14 = 14 * InsightsRepository.Instance.FontSizeMultiplier;
            BaseFontSize16 = 16 * InsightsRepository.Instance.FontSizeMultiplier;
            BaseFontSize18 = 18 * InsightsRepository.Instance.FontSizeMultiplier;
            BaseFontSize20 = 20 * InsightsRepository.Instance.FontSizeMultiplier;
            BaseFontSize24 = 24 * InsightsRepository.Instance.FontSizeMultiplier;
        }
        #endregion
    }

    /// <summary>
    /// The fields are public and mutable. GetDictionary rewrites CarouselUserPref, GraphName and
    /// FilterName in place. Its replacements give the same result when applied again, so a second
    /// call produces the same values.
    /// </summary>
    public class TrackingInfo
    { 
        //Basic
        public string UniqueId;
        public string Component;
        public string CarouselUserPref;
        public int GraphCarouselIndex;
        public string GraphName;
        public string FilterName;
        public string OldFilterName;
        public string NewFilterName;
        public int BarNumber;
        public EventType TrackingEvent;
        public string TimeSpent;
        public long SequenceNumber;

        /// <summary>
        /// The result always contains the unique id, the event name, the component, the sequence
        /// and the session id. GraphName, FilterName, OldFilterName and NewFilterName default to
        /// "NA", which is not empty, so they are always added and read "NA" when unset. For a
        /// TimeSpentEvent under one second the method returns null, which TrackInsightsUsingIpd
        /// treats as nothing to send.
        /// </summary>
        public Dictionary<string, string> GetDictionary()
        {
            Dictionary<string, string> str = new Dictionary<string, string>()
            {
                {"InsightsUniqueId", UniqueId},
                {"Event", TrackingEvent.ToString()},
                {"Component", Component},
                {"Sequence", SequenceNumber.ToString(System.Globalization.CultureInfo.InvariantCulture)},
                {"SessionId", SolreTecLogger.SessionId.ToString(System.Globalization.CultureInfo.InvariantCulture)}
            };

            if (!string.IsNullOrEmpty(CarouselUserPref))
            {
                // Semicolons and spaces both become hyphens. For example, "Top Sales;Cash" becomes
                // "Top-Sales-Cash".
                CarouselUserPref = CarouselUserPref.Replace(';', '-').Replace(' ', '-');
                str.Add("CarouselUserPrefs", CarouselUserPref);
            }

            // The index is added whenever it is zero or more, even when it lies beyond the
            // dictionary. In that case GraphName keeps the value the caller set, or "NA".
            if (GraphCarouselIndex >= 0)
            {
                str.Add("GraphCarouselIndex", GraphCarouselIndex.ToString(System.Globalization.CultureInfo.InvariantCulture));
                if (InsightsRepository.Instance.CarousalUserControlDictionary.Count() > GraphCarouselIndex)
                {
                    // When the index is below the count, the name looked up in the carousel
                    // dictionary replaces any GraphName the caller supplied.
                    GraphName = InsightsRepository.Instance.CarousalUserControlDictionary[GraphCarouselIndex];
                    GraphName = GraphName.Replace(' ', '-');
                }
            }

            if (!string.IsNullOrEmpty(GraphName))
            {
                str.Add("GraphName", GraphName);
            }
            
            if (!string.IsNullOrEmpty(FilterName))
            {
                FilterName = FilterName.Replace(' ', '-');
                str.Add("FilterName", FilterName);
            }

            if (!string.IsNullOrEmpty(OldFilterName))
            {
                str.Add("OldFilterName", OldFilterName);
            }

            if (!string.IsNullOrEmpty(NewFilterName))
            {
                str.Add("NewFilterName", NewFilterName);
            }

            if (BarNumber >= 0)
            {
                str.Add("BarNumber", BarNumber.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }

            if (TrackingEvent == EventType.TimeSpentEvent)
            {
                // GetElappedTime stops and then restarts the shared stopwatch. Each TimeSpentEvent
                // therefore reports the seconds since the previous read or since the last reset.
                string timeElapsed = SolreTecLogger.GetElappedTime();
                if (string.Compare(timeElapsed, "0", System.StringComparison.Ordinal) == 0)
                {
                    // A zero-second reading drops the whole record, but the stopwatch has already
                    // been restarted by this point.
                    return null;
                }
                str.Add("TimeSpent", timeElapsed);
            }
            
            // AllQueryTime carries its own preformatted duration, such as the one FinishedLoading
            // supplies. It is added only when that duration is non-empty.
            if (TrackingEvent == EventType.AllQueryTime && !string.IsNullOrEmpty(TimeSpent))
            {
                str.Add("TimeSpent", TimeSpent);
            }
            
            return str;
        }

        public TrackingInfo()
        {
            // The id is captured at construction, so later changes to the repository's id do not
            // affect this record.
            UniqueId = InsightsRepository.Instance.TrackingUniqueId;
            Component = "HomePageInsights";
            CarouselUserPref = string.Empty;
            GraphCarouselIndex = -1;
            GraphName = "NA";
            FilterName = "NA";
            OldFilterName = "NA";
            NewFilterName = "NA";
            BarNumber = -1;
            TimeSpent = string.Empty;
            // The static counter is read and then incremented, so records receive 1, 2, 3 and so
            // on in construction order until ResetSequenceNumber sets it back to 1.
            SequenceNumber = SolreTecLogger.SequenceNumber++;
        }
    }
}
