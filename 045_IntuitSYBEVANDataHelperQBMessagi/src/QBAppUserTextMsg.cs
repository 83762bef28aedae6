/*
 * Holds a message text with its recipient user names and converts it to and from XML through
 * XmlSerializer. XmlSerializer needs the public parameterless constructor and the public
 * read-write properties kept here.
 */
using System;
using System.Xml.Serialization;

namespace Intuit.SYBEVAN.DataHelper.QBMessaging
{
    public class QBAppUserTextMsg
    {
        private String[] m_users;
        private String m_msg;

        public String[] Users
        {
            get
            {
                return m_users;
            }
            set
            {
                m_users = value;
            }
        }

        public String Message
        {
            get
            {
                return m_msg;
            }
            set
            {
                m_msg = value;
            }
        }

        public QBAppUserTextMsg()
        { }

        /// <summary>
        /// Serializes into a StringWriter; its text stays readable after Close, so ToString still
        /// returns the whole document.
        /// </summary>
        public String ToXMLString()
        {
            System.IO.StringWriter writer = new System.IO.StringWriter();
            XmlSerializer serializer = new XmlSerializer(typeof(QBAppUserTextMsg));
            serializer.Serialize(writer, this);
            writer.Close();
            return writer.ToString();
        }

        /// <summary>
        /// Deserialize throws InvalidOperationException for XML that does not describe this type.
        /// </summary>
        public static QBAppUserTextMsg FromXMLString (String xml)
        {
            System.IO.StringReader reader = new System.IO.StringReader(xml);
            XmlSerializer deserializer = new XmlSerializer(typeof(QBAppUserTextMsg));
            QBAppUserTextMsg msg = (QBAppUserTextMsg)deserializer.Deserialize(reader);
            reader.Close();
            return msg;
        }
    }
}
