// Stand-in for the VSTO runtime's ServerDocument (Microsoft.VisualStudio.Tools.Applications): reads and writes a
// customised document's cached data without Excel, on the Excel stand-in's file form (the <cached> elements, keyed
// "host item/member", and the customisation's manifest on the root).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace Microsoft.VisualStudio.Tools.Applications
{
    public sealed class ServerDocument : IDisposable
    {
        private readonly string _file;
        private readonly XElement _root;

        public ServerDocument(string documentPath)
        {
            _file = documentPath;
            _root = XElement.Load(documentPath);
            CachedData = new CachedData(_root);
        }

        public CachedData CachedData { get; }

        public Uri DeploymentManifestUrl
        {
            get { string url = (string)_root.Attribute("customization"); return string.IsNullOrEmpty(url) ? null : new Uri(url); }
            set { _root.SetAttributeValue("customization", value == null ? null : value.ToString()); }
        }

        public void Save() { _root.Save(_file); }
        /// <summary>
        /// Close does nothing here and Dispose only calls it, since the constructor has already
        /// read the whole file into memory; changes not written by Save are simply dropped, whereas
        /// the VSTO ServerDocument keeps the document open until Close or Dispose releases it.
        /// </summary>
        public void Close() { }
        public void Dispose() { Close(); }

        public static void AddCustomization(string documentPath, Uri deploymentManifestUrl)
        {
            XElement root = XElement.Load(documentPath);
            root.SetAttributeValue("customization", deploymentManifestUrl.ToString());
            root.SetAttributeValue("customizationVersion", 3);
            root.Save(documentPath);
        }

        public static void RemoveCustomization(string documentPath)
        {
            XElement root = XElement.Load(documentPath);
            root.SetAttributeValue("customization", null);
            root.Save(documentPath);
        }

        public static bool IsCustomized(string documentPath)
        {
            return File.Exists(documentPath) && XElement.Load(documentPath).Attribute("customization") != null;
        }

        public static bool IsCacheEnabled(string documentPath)
        {
            return IsCustomized(documentPath);
        }

        public static int GetCustomizationVersion(string documentPath)
        {
            return (int?)XElement.Load(documentPath).Attribute("customizationVersion") ?? 0;
        }
    }

    public sealed class CachedData
    {
        internal CachedData(XElement root) { HostItems = new CachedDataHostItemCollection(root); }
        public CachedDataHostItemCollection HostItems { get; }
    }

    public sealed class CachedDataHostItemCollection
    {
        private readonly XElement _root;
        internal CachedDataHostItemCollection(XElement root) { _root = root; }
        public CachedDataHostItem this[string id] { get { return new CachedDataHostItem(_root, id); } }
    }

    public sealed class CachedDataHostItem
    {
        internal CachedDataHostItem(XElement root, string id) { CachedData = new CachedDataItemCollection(root, id); }
        public CachedDataItemCollection CachedData { get; }
    }

    public sealed class CachedDataItemCollection
    {
        private readonly XElement _root;
        private readonly string _hostItem;
        internal CachedDataItemCollection(XElement root, string hostItem) { _root = root; _hostItem = hostItem; }
        public CachedDataItem this[string id] { get { return new CachedDataItem(_root, _hostItem + "/" + id); } }
    }

    public sealed class CachedDataItem
    {
        private readonly XElement _root;
        private readonly string _key;
        internal CachedDataItem(XElement root, string key) { _root = root; _key = key; }

        private XElement Element
        {
            get { return _root.Elements("cached").FirstOrDefault(e => (string)e.Attribute("name") == _key); }
        }

        public string Xml
        {
            get { XElement e = Element; return e == null ? null : e.Value; }
            set
            {
                XElement e = Element;
                if (e == null) { e = new XElement("cached", new XAttribute("name", _key)); _root.Add(e); }
                e.Value = value;
            }
        }

        public void SerializeDataInstance(object value)
        {
            var writer = new StringWriter();
            new XmlSerializer(value.GetType()).Serialize(writer, value);
            Xml = writer.ToString();
        }
    }
}
