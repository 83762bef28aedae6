using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;

namespace Intuit.Applications.ProSeries.Utils.JSON
{
    /// <summary>
    /// JSON text for [DataContract] types; the DataMember names are the property names on the wire.
    /// </summary>
    public static class JSONHelper
    {
        public static string Serialise<T>(T obj)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                new DataContractJsonSerializer(typeof(T)).WriteObject(ms, obj);
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }

        public static T Deserialise<T>(string json)
        {
            using (MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(json)))
            {
                return (T)new DataContractJsonSerializer(typeof(T)).ReadObject(ms);
            }
        }
    }
}
