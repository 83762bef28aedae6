// Shared helpers of the product's screens; the add-in's data-sheet helper names the class and calls none of its members.
namespace Fsd.UI
{
    public static class CommonUI
    {
    }
}
