using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Intuit.FenriVex.EventUploader
{
    /// <summary>
    /// <p>A utility for a logging component to persist their entries into a stream and retrieve them later</p>
    /// </summary>
    /// <remarks>
    /// <para><c>ContextPersist</c> is a persisted dictionary of key value pairs. The key and value are defined by client component</para>
    /// <para>Client components can add entries to diagnostics which are of the form &lt;context,identifier,value&gt;. Along with &lt;context&gt; being unique within the dictionary, the indenfiers should also be unique within each context</para>
    /// <para>In case there are multiple entries for the same context and identifier the last entry is replaced with new one</para>
    /// </remarks>
    public class ContextPersist
    {
        private string rootNodeName;
        private string elementRootName;
        private IDictionary<DiagnosticsKey, string> entries = null;
        private bool isInitialized = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="ContextPersist"/> class for persisting entries
        /// </summary>
        /// <param name="rootNodeName">The name of the root node in the xml that is persisted which contains all the entries</param>
        /// <param name="elementRootName">The name of the node in the xml that is persisted which contains a single entry</param>
        /// <exception cref="ArgumentException">when rootNodeName or elementRootName are null or empty string</exception>
        public ContextPersist(string rootNodeName, string elementRootName)
        {
            // Despite its name, this check also rejects empty strings and throws
            // ArgumentException, not ArgumentNullException.
            this.EnsureNotNull(rootNodeName, "rootNodeName");
            this.EnsureNotNull(elementRootName, "elementRootName");
            this.rootNodeName = rootNodeName;
            this.elementRootName = elementRootName;
            this.entries = new Dictionary<DiagnosticsKey, string>(new DiagnosticEntryKeyComparer());
            this.isInitialized = false;
        }

        /// <summary>
        /// Adds the diagnostic entry for the context
        /// </summary>
        /// <param name="context">The context for which diagnostics are being added</param>
        /// <param name="identifier">The name of diagnostic data point</param>
        /// <param name="value">The value that is being reported as diagnostic data</param>
        /// <exception cref="ArgumentNullException"><paramref name="context" /> or <paramref name="identifier" /> is null</exception>
        public void AddEntry(string context, string identifier, string value)
        {
            CommonUtils.EnsureNotNull(context, "context");
            CommonUtils.EnsureNotNull(identifier, "identifier");
            this.EnsureInitialized();
            // A null value is allowed and stored as is.
            DiagnosticsKey key = new DiagnosticsKey(context, identifier);
            this.entries[key] = value;
        }


        /// <summary>
        /// Adds the diagnostic entry for the context
        /// If the entry with same context and identified exists its appened to the existing values
        /// </summary>
        /// <param name="context">The context for which diagnostics are being added</param>
        /// <param name="identifier">The name of diagnostic data point</param>
        /// <param name="value">The value that is being reported as diagnostic data</param>
        /// <exception cref="ArgumentNullException"><paramref name="context" /> or <paramref name="identifier" /> is null</exception>
        public void AddEntryWithSameKey(string context, string identifier, string value)
        {
            CommonUtils.EnsureNotNull(context, "context");
            CommonUtils.EnsureNotNull(identifier, "identifier");
            this.EnsureInitialized();
            DiagnosticsKey key = new DiagnosticsKey(context, identifier);
            string existingValue = string.Empty;
            // TryGetEntry also sets existingValue to null when the key is missing, so the else
            // branch must not read it.
            if (this.TryGetEntry(context, identifier, out existingValue) && !string.IsNullOrEmpty(value))
            {
                existingValue += value;
                this.entries[key] = existingValue;
            }
            else if (!this.entries.ContainsKey(key))
            {
                this.entries[key] = value;
            }
        }

        /// <summary>
        /// Gets the value of the entry that was added
        /// </summary>
        /// <param name="context">The context for which diagnostics are being retrieved</param>
        /// <param name="identifier">The name of diagnostic data point</param>
        /// <param name="value">The value that is being reported as diagnostic data</param>
        /// <returns><c>true</c> if entry with context and identifier is found; else false</returns>
        public bool TryGetEntry(string context, string identifier, out string value)
        {
            this.EnsureInitialized();
            DiagnosticsKey key = new DiagnosticsKey(context, identifier);
            return this.entries.TryGetValue(key, out value);
        }

        /// <summary>
        /// Restores any previously persisted diagnostics, in the provided stream
        /// </summary>
        /// <param name="stream">The stream from to retrieve diagnostics</param>
        public void Load(Stream stream)
        {
            XmlDocument doc = new XmlDocument();
            // A null resolver stops the XML document from fetching external DTDs or entities while
            // it loads.
            doc.XmlResolver = null;
            doc.Load(stream);

            // Only direct children of the root element that carry the entry name are read. Entries
            // with a missing or empty Context or Identifier are skipped.
            XmlNodeList allEntries = doc.SelectNodes(string.Format("{0}/{1}", this.rootNodeName, this.elementRootName));
            foreach (XmlNode entryNode in allEntries)
            {
                string context = GetElementText("Context", entryNode);
                string identifier = GetElementText("Identifier", entryNode);
                if (!string.IsNullOrEmpty(context) && !string.IsNullOrEmpty(identifier))
                {
                    string value = GetElementText("Value", entryNode);
                    // Loaded entries overwrite any entry already held under the same key, so call
                    // Load before adding new values that must win.
                    this.AddEntry(context, identifier, value);
                }
            }
        }

        /// <summary>
        /// Persists the diagnostics entries to the stream
        /// </summary>
        /// <param name="stream">The stream in which the diagnostics is persisted</param>
        public void DumpToStream(Stream stream)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement topElem = doc.CreateElement(rootNodeName);
            doc.AppendChild(topElem);

            // Dictionary enumeration order is not guaranteed, so the order of persisted entries
            // may differ from insertion order.
            foreach (KeyValuePair<DiagnosticsKey, string> pair in this.entries)
            {
                XmlElement elem = doc.CreateElement(this.elementRootName);
                XmlElement contextElem = doc.CreateElement("Context");
                contextElem.InnerText = pair.Key.Context;
                XmlElement identifierElem = doc.CreateElement("Identifier");
                identifierElem.InnerText = pair.Key.Identifier;
                XmlElement valueElem = doc.CreateElement("Value");
                valueElem.InnerText = pair.Value;

                elem.AppendChild(contextElem);
                elem.AppendChild(identifierElem);
                elem.AppendChild(valueElem);
                topElem.AppendChild(elem);
            }

            doc.Save(stream);
        }

        /// <summary>
        /// The flag is set before Initialize runs, so an override that calls back into AddEntry or
        /// TryGetEntry does not recurse.
        /// </summary>
        private void EnsureInitialized()
        {
            if (!this.isInitialized)
            {
                this.isInitialized = true;
                this.Initialize();
            }
        }

        /// <summary>
        /// Runs lazily, once, on first access. It is a hook for subclasses to prefill entries.
        /// </summary>
        protected virtual void Initialize()
        {
        }

        private string GetElementText(string childElementName, XmlNode containingNode)
        {
            string value = null;
            XmlNode node = containingNode.SelectSingleNode(childElementName);
            if (node != null)
            {
                value = node.InnerText;
            }

            return value;
        }

        private void EnsureNotNull(string elementRootName, string p)
        {
            if (string.IsNullOrEmpty(elementRootName))
            {
                throw new ArgumentException(string.Format("Parameter {0} is null or empty", p));
            }
        }

        /// <summary>
        /// A class which will be used to uniquely identify a value in this persisted dictionary
        /// </summary>
        private class DiagnosticsKey
        {
            public string Context { get; private set; }
            public string Identifier { get; private set; }

            public DiagnosticsKey(string context, string identifier)
            {
                this.Context = context;
                this.Identifier = identifier;
            }

            public override string ToString()
            {
                return string.Format("{0}.{1}", Context, Identifier);
            }
        }

        /// <summary>
        /// Comparer for <see cref="DiagnosticsKey"/>
        /// </summary>
        private class DiagnosticEntryKeyComparer : IEqualityComparer<DiagnosticsKey>
        {
            public bool Equals(DiagnosticsKey x, DiagnosticsKey y)
            {
                if (x == null && y == null)
                {
                    return true;
                }

                if ((x == null && y != null) || (x != null && y == null))
                {
                    return false;
                }

                return string.Compare(x.Context.ToUpperInvariant(), y.Context.ToUpperInvariant()) == 0
                    && string.Compare(x.Identifier.ToUpperInvariant(), y.Identifier.ToUpperInvariant()) == 0;
            }

            /// <summary>
            /// The hash uses the same upper-invariant form as Equals, so keys that differ only in
            /// case hash alike. A null Context or Identifier throws here.
            /// </summary>
            public int GetHashCode(DiagnosticsKey obj)
            {
                return string.Format("{0}.{1}", obj.Context.ToUpperInvariant(), obj.Identifier.ToUpperInvariant()).GetHashCode();
            }
        }
    }
}
