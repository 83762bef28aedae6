using System;
namespace Intuit.FenriVex.EventUploader
{
    /// <summary>
    /// Event holds the event struct whicg gets uploaded
    /// </summary>
    public class EventMessage
    {
        #region properties

        /// <summary>
        /// Gets the company file guid.
        /// </summary>
        /// <value>
        /// The company file.
        /// </value>

        public string CompanyGUID { get; private set; }

        /// <summary>
        /// Gets the type of the event.
        /// </summary>
        /// <value>
        /// The type of the event.
        /// </value>
        public EventTypeInfo EventTypeInfo { get; private set; }

        /// <summary>
        /// Gets the event data.
        /// </summary>
        /// <value>
        /// The event data.
        /// </value>

        public Event EventData { get; private set; }


        /// <summary>
        /// Gets the event string.
        /// </summary>
        /// <value>
        /// The event string.
        /// </value>
        public string EventString { get; private set; }

        #endregion

        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="EventMessage" /> class.
        /// </summary>
        /// <param name="companyGUID">company file guid</param>
        /// <param name="eventTypeDetails"> The type of the event.</param>
        /// <param name="eventData">The event data.</param>
        /// <param name="eventString">The event string.</param>
        public EventMessage(string companyGUID, EventTypeInfo eventTypeDetails, Event eventData, string eventString)
        {
            // Values are stored as given, with no null or format checks. ToString is where the
            // nulls are handled.
            this.CompanyGUID = companyGUID;
            this.EventTypeInfo = eventTypeDetails;
            this.EventData = eventData;
            this.EventString = eventString;
        }

        /// <summary>
        ///  Getsv the <see cref="String" /> representation of the Event object
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            string eventMsg = string.Empty;
            // If EventTypeInfo is null, neither branch runs and the result is the empty string,
            // even when the other fields are set.
            if (this.EventTypeInfo != null && EventData != null)
            {
                // EventTypeInfo and EventData appear through their own ToString, so their
                // key="value" pairs sit between the GUID and EventString.
                eventMsg = string.Format
                (
                    "CompanyGUID=\"{0}\" {1} {2} EventString=\"{3}\"",
                    this.CompanyGUID,
                    this.EventTypeInfo,
                    this.EventData,
                    this.EventString
                 );
            }

            // This condition and the one above exclude each other, so at most one format applies.
            // Example: GUID "abc", no EventData and EventString "x" give CompanyGUID="abc"
            // followed by the type pairs, then EventString="x".
            if (this.EventTypeInfo != null && EventData == null)
            {
                eventMsg = string.Format
                (
                    "CompanyGUID=\"{0}\" {1} EventString=\"{2}\"",
                    this.CompanyGUID,
                    this.EventTypeInfo,
                    this.EventString
                 );
            }

            return eventMsg;
        }
        #endregion
    }
}
