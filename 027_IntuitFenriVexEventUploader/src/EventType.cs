/*
 * Represents one event type from the event map: its descriptive attributes kept as raw strings,
 * plus the events it lists. FromXElement reads every attribute, with missing ones becoming empty
 * strings, and collects its event descendants. GetEvent finds an event by numeric code.
 * ConvertToEventTypeInfo copies four of the fields into an EventTypeInfo for messages.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Intuit.FenriVex.EventUploader
{
    public class EventType
    {
        public string Name { get; private set; }
        public string Id { get; private set; }
        public string Owner { get; private set; }
        public string Description { get; private set; }
        public string Record_all { get; private set; }
        public string Parameter { get; private set; }
        public string Extra_info { get; private set; }
        public IList<Event> Events { get; private set; }
        public EventType(string name, string id, string owner, string description, string record_all, string parameter, string extra_info, IList<Event> events)
        {
            this.Name = name;
            this.Id = id;
            this.Owner = owner;
            this.Description = description;
            this. Events = events;
            this.Record_all = record_all;
            this.Parameter = parameter;
            this.Extra_info = extra_info;
        }

        public static EventType FromXElement(XElement element)
        {
            string name = GetValueOfAttribute(element, "name");
            string id = GetValueOfAttribute(element, "id");
            string owner = GetValueOfAttribute(element, "owner");
            string description = GetValueOfAttribute(element, "description");
            string record_all = GetValueOfAttribute(element, "record_all");
            string parameter = GetValueOfAttribute(element, "parameter");
            string extra_info = GetValueOfAttribute(element, "extra_info");

            // Descendants searches at any depth, so event elements nested inside child nodes are
            // collected too.
            IEnumerable<XElement> eventElements = element.Descendants("event");
            IList<Event> events = eventElements.Select(eventType => Event.FromXElement(eventType)).Where(r => r != null).ToList();

            return new EventType(name, id, owner, description,record_all, parameter, extra_info, events);
        }

        /// <summary>
        /// Null in, null out; only name, id, owner and description are carried over.
        /// </summary>
        public static EventTypeInfo ConvertToEventTypeInfo(EventType eventType)
        {
            EventTypeInfo eventTypeInfo = null;
            if (eventType != null)
            {
                eventTypeInfo = new EventTypeInfo(eventType.Name, eventType.Id, eventType.Owner, eventType.Description);
            }

            return eventTypeInfo;
        }

        /// <summary>
        /// Linear search comparing each Code with the number's string form, first match wins. With
        /// codes "1" and "2", GetEvent(5) finds nothing and returns a new Event("5") whose other
        /// fields are null.
        /// </summary>
        public Event GetEvent(int eventId)
        {
            Event eventToBeReturned = null;
            foreach(Event eventElement in this.Events)
            {
                if (eventElement.Code == eventId.ToString())
                {
                    eventToBeReturned = eventElement;
                    break;
                }
            }

            if (eventToBeReturned == null)
            {
                eventToBeReturned = new Event(eventId.ToString());
            }
            return eventToBeReturned;
        }
        
        private static string GetValueOfAttribute(XElement element, string attributeName)
        {
            string stringValue = string.Empty;
            if (element != null && element.Attribute(attributeName) != null)
            {
                stringValue = element.Attribute(attributeName).Value;
            }
            return stringValue;
        }
    }
}
