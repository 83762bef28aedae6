using System;
namespace Intuit.FenriVex.EventUploader
{
    /// <summary>
    /// EventTypeInfo class holds details regardig an event type like EventTypename, Id, EventOwner and EventDescription
    /// </summary>
    public class EventTypeInfo
    {
        #region Properties

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name { get; private set; }

        /// <summary>
        /// Gets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        public string Id { get; private set; }

        /// <summary>
        /// Gets the owner.
        /// </summary>
        /// <value>
        /// The owner.
        /// </value>
        public string Owner { get; private set; }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        public string Description { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="EventTypeInfo" /> class. 
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="id">The identifier.</param>
        /// <param name="owner">The owner.</param>
        /// <param name="description">The description.</param>
        public EventTypeInfo(string name, string id, string owner, string description)
        {
            // Any argument may be null, since nothing is validated here.
            this.Name = name;
            this.Id = id;
            this.Owner = owner;
            this.Description = description;
        }

        /// <summary>
        ///  Getsv the <see cref="String" /> representation of the EventTypeInfo object
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // The output is space-separated key="value" pairs, and null properties format as
            // empty. Example: name "Save", id "7" and the rest null give EventTypeName="Save"
            // EventTypeId="7" EventTypeOwner="" EventTypeDescription="".
            return string.Format
                    (
                        "EventTypeName=\"{0}\" EventTypeId=\"{1}\" EventTypeOwner=\"{2}\" EventTypeDescription=\"{3}\"",
                        this.Name,
                        this.Id,
                        this.Owner,
                        this.Description
                     );
        }

        #endregion
    }
}
