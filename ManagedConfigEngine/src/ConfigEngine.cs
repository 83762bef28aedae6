using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace ManagedConfigEngine
{
    /// <summary>
    /// The host's config engine (DCE): settings read by two keys (section, key) or three
    /// (section, sub-section, key). The host keeps them in a plain XML file named by the
    /// environment variable QBHOST_DCE, each level an element whose name attribute is its key:
    /// <code>
    /// &lt;DCE&gt;
    ///   &lt;Section name="WC3"&gt;
    ///     &lt;Key name="MemorySize"&gt;8192&lt;/Key&gt;
    ///     &lt;Section name="QBConfigurationData"&gt;&lt;Key name="FileName"&gt;QBConfiguration&lt;/Key&gt;&lt;/Section&gt;
    ///   &lt;/Section&gt;
    /// &lt;/DCE&gt;
    /// </code>
    /// A missing key (or no file) gives null; a key holding sub-keys gives an empty string.
    /// The file is read again when it changes.
    /// </summary>
    public class ConfigEngine
    {
        private const string FileVariable = "QBHOST_DCE";

        private static readonly ConfigEngine instance = new ConfigEngine();

        private readonly object sync = new object();
        private string loadedPath;
        private DateTime loadedTime;
        private XElement root;

        public static ConfigEngine Instance
        {
            get { return instance; }
        }

        public string GetValue(string key1, string key2)
        {
            return Find(key1, key2);
        }

        public string GetValue(string key1, string key2, string key3)
        {
            return Find(key1, key2, key3);
        }

        private string Find(params string[] keys)
        {
            XElement node = Load();
            foreach (string key in keys)
            {
                if (node == null)
                {
                    return null;
                }
                node = node.Elements().FirstOrDefault(e => e.Attribute("name") != null && e.Attribute("name").Value == key);
            }
            if (node == null)
            {
                return null;
            }
            return node.HasElements ? string.Empty : node.Value;
        }

        private XElement Load()
        {
            string path = Environment.GetEnvironmentVariable(FileVariable);
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return null;
            }
            lock (sync)
            {
                DateTime time = File.GetLastWriteTimeUtc(path);
                if (root == null || path != loadedPath || time != loadedTime)
                {
                    root = XDocument.Load(path).Root;
                    loadedPath = path;
                    loadedTime = time;
                }
                return root;
            }
        }
    }
}
