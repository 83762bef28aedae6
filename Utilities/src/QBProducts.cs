using System.Collections.Generic;
using System.IO;
using System.Linq;
using ManagedCommon.Utils;

namespace Utilities
{
    /// <summary>
    /// The accounting programs installed on this machine: the program the tool came with and those listed in
    /// [QBFD] Products of the host settings (comma separated), each counted when its file exists.
    /// </summary>
    public class QBProducts
    {
        public QBProducts(string installPath)
        {
            IEnumerable<string> listed = (HostSettings.Read("QBFD", "Products") ?? "").Split(',')
                .Select(s => s.Trim()).Where(s => s.Length > 0);
            Installed = new[] { installPath }.Concat(listed).Where(p => !string.IsNullOrEmpty(p) && File.Exists(p))
                .Distinct().ToList();
        }

        public IList<string> Installed { get; }

        public int NumberOfQBVersions => Installed.Count;
    }
}
