using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace ManagedCommon.Utils
{
    /// <summary>Turns XML packets into serialisable objects and back.</summary>
    public static class XmlParser
    {
        /// <summary>Reads the packet into a T (XmlSerializer); throws on XML that does not fit T.</summary>
        public static T GetXmlDeserializedObject<T>(string xml)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            using (StringReader reader = new StringReader(xml))
            {
                return (T)serializer.Deserialize(reader);
            }
        }

        /// <summary>The object as a packet: the utf-8 declaration, then the element, with no namespace declarations.</summary>
        public static string GetXmlPacket<T>(T value)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
            namespaces.Add(string.Empty, string.Empty);
            using (MemoryStream stream = new MemoryStream())
            {
                using (XmlWriter writer = XmlWriter.Create(stream, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
                {
                    serializer.Serialize(writer, value, namespaces);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }
    }
}
