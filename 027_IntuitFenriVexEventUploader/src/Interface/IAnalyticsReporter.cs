using System.Collections.Generic;

namespace Intuit.FenriVex.EventUploader.Interface
{
    /// <summary>
    /// Interface used to push events to Analytics System.
    /// </summary>
    public interface IAnalyticsReporter
    {
        /// <summary>
        /// Pushes the event to the upstream destination
        /// </summary>
        /// <param name="eventMessages">eventMessages in the offline bucket.</param>
        void Push(IList<EventMessage> eventMessages);
    }
}
