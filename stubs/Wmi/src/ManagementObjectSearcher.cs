// Stands in for WMI's System.Management query classes (Windows Management Instrumentation is not on this machine;
// Mono's System.Management throws NotImplementedException). It answers "select * from Win32_Share [where <Property> =
// '<value>']" from the shares this machine serves: the [share] sections of the Samba configuration named by the
// environment variable SAMBA_CONFIG (else /etc/samba/smb.conf), with their Name and "path =" as Path. Queries of this
// machine's operating system, memory, processor and fixed disks are answered by Win32System.cs.
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace System.Management
{
    /// <summary>
    /// Unlike WMI, which accepts any valid WQL, Get here answers only what Win32System reads from
    /// this machine and Win32_Share selects with at most one equality test, matched
    /// case-insensitively against the Samba shares; any other query throws
    /// ManagementException("Invalid query").
    /// </summary>
    public class ObjectQuery
    {
        public string QueryString { get; set; }
    }

    public class SelectQuery : ObjectQuery
    {
        public SelectQuery(string queryOrClassName)
        {
            QueryString = queryOrClassName;
        }
    }

    public class ManagementObjectCollection : IEnumerable<ManagementObject>
    {
        private readonly List<Dictionary<string, string>> _objects;

        internal ManagementObjectCollection(List<Dictionary<string, string>> objects)
        {
            _objects = objects;
        }

        public int Count => _objects.Count;

        public IEnumerator<ManagementObject> GetEnumerator()
        {
            foreach (Dictionary<string, string> properties in _objects)
            {
                yield return new ManagementObject(properties);
            }
        }

        Collections.IEnumerator Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>
    /// Every value here is a string, where WMI gives typed values such as UInt64 for a disk's Size,
    /// so a cast to the WMI type fails. A missing property gives null here, where WMI throws
    /// ManagementException.
    /// </summary>
    public class ManagementObject
    {
        private readonly Dictionary<string, string> _properties;

        internal ManagementObject(Dictionary<string, string> properties)
        {
            _properties = properties;
        }

        /// <summary>The property's value, null when the object has no such property.</summary>
        public object this[string propertyName] => _properties.TryGetValue(propertyName, out string v) ? v : null;
    }

    public class ManagementObjectSearcher
    {
        private readonly ObjectQuery _query;

        public ManagementObjectSearcher(ObjectQuery query)
        {
            _query = query;
        }

        public ManagementObjectSearcher(string queryString) : this(new ObjectQuery { QueryString = queryString })
        {
        }

        public ManagementObjectCollection Get()
        {
            List<Dictionary<string, string>> system = Win32System.Select(_query.QueryString);
            if (system != null)
            {
                return new ManagementObjectCollection(system);
            }
            Match m = Regex.Match(_query.QueryString,
                @"^\s*select\s+\*\s+from\s+(\w+)(?:\s+where\s+(\w+)\s*=\s*'((?:[^'\\]|\\.)*)')?\s*$", RegexOptions.IgnoreCase);
            if (!m.Success || !m.Groups[1].Value.Equals("Win32_Share", StringComparison.OrdinalIgnoreCase))
            {
                throw new ManagementException("Invalid query");
            }
            // WQL string literals escape '\' and '\'' with a backslash.
            string value = Regex.Replace(m.Groups[3].Value, @"\\(.)", "$1");
            List<Dictionary<string, string>> found = new List<Dictionary<string, string>>();
            foreach (Dictionary<string, string> share in SambaShares())
            {
                if (!m.Groups[2].Success || (share.TryGetValue(m.Groups[2].Value, out string v) &&
                    string.Equals(v, value, StringComparison.OrdinalIgnoreCase)))
                {
                    found.Add(share);
                }
            }
            return new ManagementObjectCollection(found);
        }

        private static List<Dictionary<string, string>> SambaShares()
        {
            List<Dictionary<string, string>> shares = new List<Dictionary<string, string>>();
            string conf = Environment.GetEnvironmentVariable("SAMBA_CONFIG") ?? "/etc/samba/smb.conf";
            if (!File.Exists(conf))
            {
                return shares;
            }
            Dictionary<string, string> share = null;
            foreach (string raw in File.ReadAllLines(conf))
            {
                string line = raw.Trim();
                Match section = Regex.Match(line, @"^\[(.+)\]$");
                if (section.Success)
                {
                    string name = section.Groups[1].Value.Trim();
                    share = name.Equals("global", StringComparison.OrdinalIgnoreCase) ? null
                        : new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase) { ["Name"] = name };
                    continue;
                }
                Match path = Regex.Match(line, @"^path\s*=\s*(.*)$", RegexOptions.IgnoreCase);
                if (share != null && path.Success)
                {
                    share["Path"] = path.Groups[1].Value.Trim();
                    shares.Add(share);
                }
            }
            return shares;
        }
    }

    public class ManagementException : SystemException
    {
        public ManagementException(string message) : base(message)
        {
        }
    }
}
