/*
 * Describes one event code with its name, description, category and owner, built either directly
 * or from an XML element's attributes, and rendered by ToString as a line of quoted name=value
 * pairs.
 */
using System.Xml.Linq;

namespace Intuit.FenriVex.EventUploader
{
    public class Event
    {
        public string Code { get; private set; }
        public string Name { get; private set; }
        public string Description { get; private set; }
        public string Category { get; private set; }
        public string Owner { get; private set; }

        /// <summary>
        /// Code-only form: the other properties stay null, and ToString prints them as empty
        /// quotes.
        /// </summary>
        public Event(string code)
        {
            this.Code = code;
        }

        public Event(string code, string name, string description, string category, string owner)
        {
            this.Code = code;
            this.Name = name;
            this.Description = description;
            this.Category = category;
            this.Owner = owner;
        }

        /// <summary>
        /// Absent attributes, or a null element, become empty strings, so an Event is always
        /// returned.
        /// </summary>
        public static Event FromXElement(XElement element)
        {
            string code = GetValueOfAttribute(element, "code");
            string name = GetValueOfAttribute(element, "name");
            string description = GetValueOfAttribute(element, "description");
            string category = GetValueOfAttribute(element, "category");
            string owner = GetValueOfAttribute(element, "owner");
            return new Event(code, name, description, category, owner);
        }

        public override string ToString()
        {
            return string.Format("EventCode= \"{0}\" EventName=\"{1}\" EventDescription=\"{2}\" EventCatagory=\"{3}\" EventOwner=\"{4}\"", Code, Name, Description, Category, Owner);
        }

        /// <summary>
        /// Looks the attribute up by exact name, since XML attribute names are case-sensitive.
        /// </summary>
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
