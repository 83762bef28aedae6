/*
 * Insight view models derive from this base to clear a widget's dirty flag when the widget
 * finishes loading. When no query in the repository singleton is still running, it also stops the
 * repository's stopwatch, logs the total query time through SolreTecLogger, and marks as dirty
 * each widget queued in CarouselModel for a second run. The repository holds the shared state: the
 * query dictionary, the stopwatch, and the QueryTimeLogged flag that limits the timing block to
 * one run. The base also scales axis ranges through GetMultiplier and exposes the zero-state
 * display string.
 */
using System;
using System.Linq;
using HomePageInsights.DataAccess;
using ManagedCommon.BusienssObjects;
using ManagedCommon.Utils.Tracing;

namespace HomePageInsights.Model
{
    public class BaseModel : BusinessBase
    {
        private bool _isDirtyWidget = false;

        public void FinishedLoading()
        {
            // The flag is cleared first, so this widget's flag is reset even when other queries
            // are still running and the timing block below is skipped.
            IsDirtyWidget = false;

            // track how much time patent takes to compute everything
            if (InsightsRepository.Instance.QueryDictionary.All(query => query.Value.Status != System.Threading.Tasks.TaskStatus.Running)
                && !InsightsRepository.Instance.QueryTimeLogged) // Prevent duplicate logging
            {
                // The flag is set before logging, so FinishedLoading calls from other widgets that
                // arrive afterwards skip this block.
                InsightsRepository.Instance.QueryTimeLogged = true;
                InsightsRepository.Instance.sw.Stop();
                TimeSpan ts = InsightsRepository.Instance.sw.Elapsed;
                
                // The format is hh:mm:ss plus hundredths, because milliseconds are divided by 10.
                // For example, 1 h 2 min 3 s 456 ms gives "01:02:03.45". Whole days are not shown,
                // because only ts.Hours is used.
                string timeSpentOnAllQueries = string.Format("{0:00}:{1:00}:{2:00}.{3:00}", ts.Hours, ts.Minutes, ts.Seconds, ts.Milliseconds / 10);
                SolreTecLogger.TrackInsightsUsingIpd(new TrackingInfo { TrackingEvent = EventType.AllQueryTime, TimeSpent = timeSpentOnAllQueries });
                if (CarouselModel.CustomizeDictionaryForSecondRun.Count > 0)
                {
                    foreach (var kvp in CarouselModel.CustomizeDictionaryForSecondRun)
                    {
                        InsightsWidgetId widgetId;
                        // A key that does not parse as an InsightsWidgetId is skipped without any
                        // message.
                        if (Enum.TryParse(kvp.Key, out widgetId))
                        {
                            InsightsRepository.Instance.MarkWidgetDirty(Convert.ToInt32(widgetId));
                        }
                    }
                    // The queue is emptied after the loop rather than inside it, so the dictionary
                    // is not changed while it is being enumerated.
                    CarouselModel.CustomizeDictionaryForSecondRun.Clear();
                }
            }
        }

        public bool IsDirtyWidget
        {
            get { return _isDirtyWidget; }
            set
            {
                if (value != _isDirtyWidget)
                {
                    _isDirtyWidget = value;
                    NotifyPropertyChanged("IsDirtyWidget");
                }
            }
        }

        /// <summary>
        /// Returns the largest power of 1000, from 10^15 down to 10^3, that range exceeds ten times
        /// over, and 1 otherwise. For range 50,000, the check 10^3*10 = 10,000 is below 50,000, so
        /// 1000 is returned. Range 9,000 returns 1, and so does any negative range. Testing from
        /// the largest power down makes the first match the biggest one.
        /// </summary>
        public decimal GetMultiplier(decimal range)
        {
            for (int i = 5; i > 0; i--)
            {
                decimal currentMultiplier = Convert.ToDecimal(Math.Pow(10, i * 3));
                if (range > currentMultiplier * 10)
                {
                    return currentMultiplier;
                }
            }
            return 1;
        }

        public string ZeroStateString
        {
            get { return Resources.DisplayStringResources.ZeroStateString; }
        }
    }
}
