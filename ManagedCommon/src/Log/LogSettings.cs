using System;
using System.IO;
using ManagedCommon.Utils;

namespace ManagedCommon.Log
{
    /// <summary>Where the managed log goes: the folder the host gives.</summary>
    public static class LogSettings
    {
        /// <summary>
        /// QBHOST_LOG_DIR when set, else LogFolder of the host settings, else the host's data folder
        /// (as the host stand-ins log), else the system temp folder.
        /// </summary>
        public static string LogFolder
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("QBHOST_LOG_DIR");
                if (string.IsNullOrEmpty(dir))
                {
                    dir = HostSettings.Read("Host", "LogFolder");
                }
                if (string.IsNullOrEmpty(dir))
                {
                    dir = HostSettings.Read("Host", "DataFolder");
                }
                return string.IsNullOrEmpty(dir) ? Path.GetTempPath() : dir;
            }
        }
    }
}
