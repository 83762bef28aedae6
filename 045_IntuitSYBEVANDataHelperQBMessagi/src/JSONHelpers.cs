/*
 * Turns objects into JSON text and back with JavaScriptSerializer, creating a new serializer on
 * each call so the helpers share no state between threads.
 */
using System.Text;
using System.Web.Script.Serialization;

namespace Intuit.SYBEVAN.DataHelper.QBMessaging
{
    class JSONHelpers
    {
        internal static string AsJSON(object obj)
        {
            StringBuilder sb = new StringBuilder();

            JavaScriptSerializer serializer = new JavaScriptSerializer();
            serializer.Serialize(obj, sb);
            return sb.ToString();
        }

        internal static T FromJSON<T>(string json)
        {
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            return serializer.Deserialize<T>(json);
        }
    }
}
