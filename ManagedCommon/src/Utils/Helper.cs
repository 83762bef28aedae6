namespace ManagedCommon.Utils
{
    public static partial class Helper
    {
        /// <summary>True for null or empty.</summary>
        public static bool IsNullOrEmpty(string value)
        {
            return string.IsNullOrEmpty(value);
        }
    }
}
