/*
 * Parameter value kinds stored as short, numbered 0 to 2.
 */
namespace HomePageInsights.DataAccess
{
    public enum ParamType : short
    {
        String,
        Int,
        Decimal
    }
}
