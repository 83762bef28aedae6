// Stands in for the to-do center (ToDoCenter) (namespace ToDoCenter.Model): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives; the data classes the host sets and reads through the bridge, values kept.
using System;

namespace ToDoCenter.Model
{
    /// <summary>A to-do: its text, due date, status, priority, type and the name (entity) it is about.</summary>
    public class ToDoModel
    {
        public int? Id { get; set; }

        public string ToDoDetails { get; set; }

        public ToDoDateTime DateTime { get; set; }

        public ToDoStatus Status { get; set; }

        public EntityType EntityType { get; set; }

        public ToDoType Type { get; set; }

        public ToDoPriority Priority { get; set; }
    }

    /// <summary>A name of the company file (customer, vendor, employee, lead, ...) a to-do can be about.</summary>
    public class QbEntity
    {
        public int? Id { get; set; }

        public string QbEntityName { get; set; }

        public string QbEntityFullName { get; set; }

        public int? ParentId { get; set; }

        public int? SubLevel { get; set; }

        public string PhoneNumber { get; set; }

        /// <summary>For a lead: converted to a customer.</summary>
        public bool IsConverted { get; set; }
    }

    /// <summary>The kind of name a to-do is about (Id) and that name's record id (FetchedQbEntityID).</summary>
    public class EntityType
    {
        public int? Id { get; set; }

        public int FetchedQbEntityID { get; set; }
    }

    public class ToDoDateTime
    {
        public DateTime ToDoDueDateName { get; set; }
    }

    public class ToDoPriority
    {
        public string ToDoPriorityName { get; set; }
    }

    /// <summary>Status ids: 0 open, 1 done, 2 hidden.</summary>
    public class ToDoStatus
    {
        public int? ID { get; set; }
    }

    public class ToDoType
    {
        public string ToDoTypeName { get; set; }
    }
}
