/*
 * Holds the event types parsed from an event map XML document and resolves a numeric type id and
 * event code into an EventMessage. Every event_type descendant of the event_map root is parsed,
 * and lookups compare ids as strings.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Intuit.FenriVex.EventUploader
{
    public class EventMap
    {
        public IList<EventType> EventTypes { get; private set; } 
        public EventMap(IList<EventType> eventTypes)
        {
            this.EventTypes = eventTypes;
        }

        public static EventMap FromXML(string eventMapXML)
        {
            // The root must be named event_map; otherwise Element returns null and FromXElement
            // fails with a NullReferenceException.
            return FromXElement(XDocument.Parse(eventMapXML).Element("event_map"));
        }

        public EventMessage GetEventMessage(string companyGUID, int eventTypeId, int eventCode, string eventStr)
        {
            EventTypeInfo eventTypeInfo = null;
            Event eventToBeReported = null;
            foreach (EventType eventType in this.EventTypes)
            {
                // Ids match by exact string, so an id attribute of "07" never matches 7; the first
                // matching type wins.
                if (eventType.Id == eventTypeId.ToString())
                {
                    eventTypeInfo = EventType.ConvertToEventTypeInfo(eventType);
                    eventToBeReported = eventType.GetEvent(eventCode);
                    break;
                }
            }

            // An unknown type id still yields a message, with null type info and a null event.
            return new EventMessage(companyGUID, eventTypeInfo, eventToBeReported, eventStr);
        }
        
        private static EventMap FromXElement(XElement eventMapElement)
        {
            IEnumerable<XElement> allEventTypes = eventMapElement.Descendants("event_type");
            IList<EventType> materializedEventTypes = allEventTypes.Select(eventType => EventType.FromXElement(eventType)).Where(eventType=>eventType!=null).ToList();
            return new EventMap(materializedEventTypes);
        }
    }
}
