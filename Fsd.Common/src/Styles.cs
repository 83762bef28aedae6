// Cell styles of the statements, as the add-in loads and applies them; the model only passes them on.
namespace Fsd.Common
{
    public class Style
    {
    }

    public class Stylesheet
    {
    }
}
