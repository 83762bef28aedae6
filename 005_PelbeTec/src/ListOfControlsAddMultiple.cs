/*
 * Adds no members; construction defers to the ListOfControls parameterless constructor.
 */
namespace PelbeTec
{
    public class ListOfControlsAddMultiple : ListOfControls
    {
        public ListOfControlsAddMultiple() : base() { }
    }
}
