/*
 * Fixed message strings: a format with one placeholder for an argument's name, and the product
 * name.
 */
namespace QfmCommon.Properties
{
    public static class CommonErrorMessage
    {
        public static string NullArgument { get { return "The argument {0} must not be null."; } }
    }

    public static class Resources
    {
        public static string ProductName { get { return "FenriVex"; } }
    }
}
