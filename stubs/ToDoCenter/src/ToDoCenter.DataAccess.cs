// Stands in for the to-do center (ToDoCenter) (namespace ToDoCenter.DataAccess): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives. Declarations only so far; the members 040 calls come next.
using System;
using System.Windows;
using System.Windows.Controls;

namespace ToDoCenter.DataAccess
{
    public class ToDoRepository
    {
    }

    public static class EntityFactory
    {
    }
}
