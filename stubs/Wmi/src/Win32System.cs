// Stands in for WMI's Win32_OperatingSystem, Win32_ComputerSystem, Win32_Processor and Win32_LogicalDisk classes
// (part of the System.Management stand-in): "SELECT <properties> FROM <class> [WHERE DriveType=3]" is answered from
// this machine: the OS version, /proc/meminfo (FreePhysicalMemory in kilobytes, TotalPhysicalMemory in bytes, as
// WMI gives them), /proc/cpuinfo, and the fixed drives (DriveType 3) with their size and free space in bytes.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace System.Management
{
    internal static class Win32System
    {
        /// <summary>The objects of the query's class, or null when the query is not about one of these classes.</summary>
        internal static List<Dictionary<string, string>> Select(string query)
        {
            Match m = Regex.Match(query, @"^\s*select\s+[\w\s,*]+\s+from\s+(\w+)(?:\s+where\s+DriveType\s*=\s*(\d+))?\s*$",
                RegexOptions.IgnoreCase);
            if (!m.Success)
            {
                return null;
            }
            List<Dictionary<string, string>> objects = new List<Dictionary<string, string>>();
            Dictionary<string, string> one = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            switch (m.Groups[1].Value.ToLowerInvariant())
            {
                case "win32_operatingsystem":
                    Version version = Environment.OSVersion.Version;
                    one["Version"] = version.ToString();
                    one["BuildNumber"] = version.Build.ToString();
                    one["CSDVersion"] = Environment.OSVersion.ServicePack;
                    one["FreePhysicalMemory"] = MemInfoKB("MemAvailable")?.ToString();
                    break;
                case "win32_computersystem":
                    one["TotalPhysicalMemory"] = (MemInfoKB("MemTotal") * 1024)?.ToString();
                    break;
                case "win32_processor":
                    string model = File.Exists("/proc/cpuinfo") ? File.ReadLines("/proc/cpuinfo")
                        .Where(l => l.StartsWith("model name")).Select(l => l.Substring(l.IndexOf(':') + 1).Trim()).FirstOrDefault() : null;
                    one["Name"] = model ?? RuntimeInformation.OSArchitecture.ToString();
                    break;
                case "win32_logicaldisk":
                    foreach (DriveInfo drive in DriveInfo.GetDrives())
                    {
                        if (m.Groups[2].Success && (m.Groups[2].Value != "3" || drive.DriveType != DriveType.Fixed))
                        {
                            continue;
                        }
                        objects.Add(new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
                        {
                            ["Name"] = drive.Name.Length > 1 ? drive.Name.TrimEnd('/') : drive.Name,
                            ["Size"] = drive.TotalSize.ToString(),
                            ["FreeSpace"] = drive.AvailableFreeSpace.ToString()
                        });
                    }
                    return objects;
                default:
                    return null;
            }
            objects.Add(one);
            return objects;
        }

        private static long? MemInfoKB(string key)
        {
            if (!File.Exists("/proc/meminfo"))
            {
                return null;
            }
            string line = File.ReadLines("/proc/meminfo").FirstOrDefault(l => l.StartsWith(key + ":"));
            return line == null ? (long?)null : long.Parse(Regex.Match(line, @"\d+").Value);
        }
    }
}
