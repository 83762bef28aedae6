/*
 * Keeps a case-insensitive map from a (context, identifier) pair to a string value and moves it to
 * and from XML. Entries enter through AddEntry or Load and leave through TryGetEntry or
 * DumpToStream. DumpToStream writes the same root, element and Context/Identifier/Value layout
 * that Load reads. Subclasses can override Initialize, which runs once, lazily, on the first
 * AddEntry or TryGetEntry call.
 */
namespace Intuit.FenriVex.FactsEngine
{
    using System.Collections.Generic;
    using System.IO;
    using System.Xml;
    using Intuit.FenriVex.FactsEngine.Interfaces;

    public class ContextPersist
    {
        private string rootNodeName;
        private string elementRootName;

        private IDictionary<DiagnosticsKey, string> entries;
        private bool isInitialized;

        public ContextPersist(string rootNodeName, string elementRootName)
        {
            // Unlike CommonUtils.EnsureNotNull, the private overload also rejects empty names and
            // throws ArgumentException.
            EnsureNotNull(rootNodeName, "rootNodeName");
            EnsureNotNull(elementRootName, "elementRootName");

            this.rootNodeName = rootNodeName;
            this.elementRootName = elementRootName;

            // The comparer makes keys case-insensitive, so ("Ctx","Id") and ("CTX","id") address
            // the same entry.
            entries = new Dictionary<DiagnosticsKey, string>(new DiagnosticEntryKeyComparer());

            isInitialized = false;
        }

        public void AddEntry(string context, string identifier, string value)
        {
            CommonUtils.EnsureNotNull(context, "context");
            CommonUtils.EnsureNotNull(identifier, "identifier");
            EnsureInitialized();

            DiagnosticsKey key = new DiagnosticsKey(context, identifier);
            // Indexer assignment overwrites an existing entry instead of throwing, and a null
            // value is stored as is.
            entries[key] = value;
        }

        public bool TryGetEntry(string context, string identifier, out string value)
        {
            EnsureInitialized();

            DiagnosticsKey key = new DiagnosticsKey(context, identifier);
            return entries.TryGetValue(key, out value);
        }

        public void Load(Stream stream)
        {

            XmlDocument doc = new XmlDocument();
            // With no resolver, external DTDs and entities referenced by the stream are not
            // fetched.
            doc.XmlResolver = null;
            doc.Load(stream);


            // The path is relative to the document, so only a top-level element named rootNodeName
            // is searched; with the EngineDiagnostics names this is
            // FactEngineDiagnostics/DiagnosticInfo.
            XmlNodeList eventsInfo = doc.SelectNodes(string.Format("{0}/{1}", rootNodeName, elementRootName));
            foreach (XmlNode infoElement in eventsInfo)
            {
                string context = GetElementText("Context", infoElement);
                string identifier = GetElementText("Identifier", infoElement);
                // Items with a missing or empty Context or Identifier are skipped, and a missing
                // Value is stored as null. Loaded entries merge into existing ones, replacing
                // values that have the same key.
                if (!string.IsNullOrEmpty(context) && !string.IsNullOrEmpty(identifier))
                {
                    string value = GetElementText("Value", infoElement);
                    AddEntry(context, identifier, value);
                }
            }
        }

        public void DumpToStream(Stream stream)
        {
            XmlDocument doc = new XmlDocument();

            XmlElement root = doc.CreateElement(rootNodeName);
            doc.AppendChild(root);

            foreach (var entry in entries)
            {
                XmlElement element = doc.CreateElement(elementRootName);

                XmlElement context = doc.CreateElement("Context");
                context.InnerText = entry.Key.Context;

                XmlElement identifier = doc.CreateElement("Identifier");
                identifier.InnerText = entry.Key.Identifier;

                XmlElement value = doc.CreateElement("Value");
                value.InnerText = entry.Value;

                element.AppendChild(context);
                element.AppendChild(identifier);
                element.AppendChild(value);

                root.AppendChild(element);
            }

            doc.Save(stream);
        }

        void EnsureInitialized()
        {
            if (!isInitialized)
            {
                // The flag is set before Initialize runs, so an override that calls AddEntry or
                // TryGetEntry does not re-enter Initialize.
                isInitialized = true;
                Initialize();
            }
        }

        protected virtual void Initialize()
        {
        }

        static string GetElementText(string childElementName, XmlNode containingNode)
        {
            string elementText = null;
            var element = containingNode.SelectSingleNode(childElementName);
            if (element != null)
            {
                elementText = element.InnerText;
            }
            // Returns null when the child element is absent, which Load treats like an empty
            // string.
            return elementText;
        }

        private void EnsureNotNull(string elementRootName, string p)
        {
            if (string.IsNullOrEmpty(elementRootName))
            {
                throw new System.ArgumentException(string.Format("Parameter {0} is null or empty", p));
            }

        }

        private class DiagnosticsKey
        {
            public string Context { get; private set; }
            public string Identifier { get; private set; }

            public DiagnosticsKey(string context, string identifier)
            {
                Context = context;
                Identifier = identifier;
            }

            public override string ToString()
            {
                return string.Format("{0}.{1}", Context, Identifier);
            }
        }

        private class DiagnosticEntryKeyComparer : IEqualityComparer<DiagnosticsKey>
        {

            #region IEqualityComparer<DiagnosticKey> Members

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

            public int GetHashCode(DiagnosticsKey obj)
            {
                // Hashes the same upper-cased text that Equals compares, so keys that are equal
                // ignoring case land in the same bucket.
                return string.Format("{0}.{1}", obj.Context.ToUpperInvariant(), obj.Identifier.ToUpperInvariant()).GetHashCode();
            }

            #endregion
        }
    }
}
