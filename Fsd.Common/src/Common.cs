// General classes of the common library: collections, the logger and the exception of the product.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Fsd.Common
{
    /// <summary>A collection that refuses null items.</summary>
    public class NoNullsCollection<T> : Collection<T>
    {
        protected override void InsertItem(int index, T item)
        {
            // Add and Insert both come here; for value types the null check is always false.
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            base.InsertItem(index, item);
        }

        /// <summary>
        /// The indexer's setter goes through SetItem rather than InsertItem, so it needs its own
        /// check.
        /// </summary>
        protected override void SetItem(int index, T item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            base.SetItem(index, item);
        }
    }

    /// <summary>A dictionary that the XmlSerializer can write and read: one item element per entry holding a key and a value.</summary>
    [XmlRoot("dictionary")]
    public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, IXmlSerializable
    {
        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            var keySerializer = new XmlSerializer(typeof(TKey));
            var valueSerializer = new XmlSerializer(typeof(TValue));
            // Taken before Read because an empty <dictionary/> has no end tag; returning here
            // keeps ReadEndElement from consuming the next node.
            bool empty = reader.IsEmptyElement;
            reader.Read();
            if (empty)
            {
                return;
            }
            // Each pass reads one item, key then value; Add throws on a duplicate key.
            while (reader.NodeType != XmlNodeType.EndElement)
            {
                reader.ReadStartElement("item");
                reader.ReadStartElement("key");
                var key = (TKey)keySerializer.Deserialize(reader);
                reader.ReadEndElement();
                reader.ReadStartElement("value");
                var value = (TValue)valueSerializer.Deserialize(reader);
                reader.ReadEndElement();
                Add(key, value);
                reader.ReadEndElement();
                // Skips whitespace between items so the loop test sees either the next item or the
                // closing tag.
                reader.MoveToContent();
            }
            // Consumes the dictionary's own end tag, leaving the reader on the following node.
            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            var keySerializer = new XmlSerializer(typeof(TKey));
            var valueSerializer = new XmlSerializer(typeof(TValue));
            // The enclosing element is written by the caller; each entry becomes
            // <item><key>…</key><value>…</value></item>.
            foreach (KeyValuePair<TKey, TValue> pair in this)
            {
                writer.WriteStartElement("item");
                writer.WriteStartElement("key");
                keySerializer.Serialize(writer, pair.Key);
                writer.WriteEndElement();
                writer.WriteStartElement("value");
                valueSerializer.Serialize(writer, pair.Value);
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
        }
    }

    /// <summary>The product's exception.</summary>
    [Serializable]
    public class FsdException : Exception
    {
        public FsdException(string message) : base(message)
        {
        }

        public FsdException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    /// <summary>The product's log: lines go to the trace listeners and, when FSD_LOG names a file, to that file.</summary>
    public static class FsdLogger
    {
        public static void LogMessage(string message)
        {
            Write("INFO", message);
        }

        public static void LogErrorMessage(string message)
        {
            Write("ERROR", message);
        }

        public static void LogException(Exception ex)
        {
            // A null exception gives an ERROR line with an empty message.
            Write("ERROR", ex == null ? string.Empty : ex.ToString());
        }

        private static void Write(string level, string message)
        {
            // The "u" pattern prints the local time with a trailing Z and does not convert it to
            // UTC.
            string line = string.Format("{0:u} {1} {2}", DateTime.Now, level, message);
            Trace.WriteLine(line);
            // Read on every write, so setting or clearing FSD_LOG takes effect at once; a failed
            // append throws to the caller.
            string file = Environment.GetEnvironmentVariable("FSD_LOG");
            if (!string.IsNullOrEmpty(file))
            {
                File.AppendAllText(file, line + Environment.NewLine);
            }
        }
    }
}
