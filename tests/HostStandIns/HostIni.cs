using System;
using System.IO;

namespace Tests.HostStandIns
{
    // A fresh data folder and host settings file ($QBHOST_INI) for one test; Dispose puts the old setting back.
    internal sealed class HostIni : IDisposable
    {
        public readonly string Folder;
        private readonly string oldIni = Environment.GetEnvironmentVariable("QBHOST_INI");

        public HostIni(params string[] hostLines)
        {
            Folder = Path.Combine(Path.GetTempPath(), "qbhost_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            Write(hostLines);
            Environment.SetEnvironmentVariable("QBHOST_INI", Path_("host.ini"));
        }

        // Rewrites [Host] with the data folder and these "Key=value" lines.
        public void Write(params string[] hostLines)
        {
            File.WriteAllText(Path_("host.ini"), "[Host]\nDataFolder=" + Folder + "\n" + string.Join("\n", hostLines) + "\n");
        }

        public string Path_(string name) { return Path.Combine(Folder, name); }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("QBHOST_INI", oldIni);
            Directory.Delete(Folder, true);
        }
    }
}
