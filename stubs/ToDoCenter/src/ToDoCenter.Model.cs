// Stands in for the to-do center (ToDoCenter) (namespace ToDoCenter.Model): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives. Declarations only so far; the members 040 calls come next.
using System;
using System.Windows;
using System.Windows.Controls;

namespace ToDoCenter.Model
{
    public class ToDoModel
    {
    }

    public class QbEntity
    {
    }

    public class EntityType
    {
    }

    public class ToDoDateTime
    {
    }

    public class ToDoPriority
    {
    }

    public class ToDoStatus
    {
    }

    public class ToDoType
    {
    }
}
