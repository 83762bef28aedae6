/*
 * Looks up a key in an expando object, ignoring case, and returns its value only if it is a
 * string; otherwise it returns an empty string.
 */
using System.Dynamic;
using System.Linq;

namespace FenriVex.Browser.Utils
{
    internal class ExpandoHelper
    {
        public static string getValueFromExpandoObj(ExpandoObject obj, string key)
        {
            string returnVal = string.Empty;
            if (obj == null)
            {
                return returnVal;
            }
            // A missing key yields a default pair with a null Value, which the string test below
            // turns into an empty string.
            object value = obj.FirstOrDefault(x => string.Equals(x.Key, key, System.StringComparison.OrdinalIgnoreCase)).Value;

            returnVal = value is string ? (string)value : returnVal;
            return returnVal;
        }
    }
}
