/*
 * Finds the installed antivirus products through WMI on a worker thread and reports each one as a
 * "diagnostics"/"antivirusinfo" telemetry payload. SendAntiVirusInfo starts the thread, which runs
 * DispatchAntivirusInfo. That method queries SecurityCenter2 and falls back to SecurityCenter,
 * then looks up version, install date and vendor in Win32_Product by display name. For each named
 * product it writes the values to a cfg file through UpdateAVFile, then sends them through
 * PayloadDispatch. Each step catches its own exceptions and logs them through the Factory's
 * ILogger, so nothing reaches the caller.
 */
using Newtonsoft.Json;
using FENRIZA.Selrirex.Telemetry.Interfaces;
using System;
using System.Collections.Generic;
using System.Configuration.Assemblies;
using System.IO;
using System.Management;
using System.Runtime.InteropServices;
using System.Threading;

namespace FENRIZA.Selrirex.Telemetry
{
    #region Class 
    /// <summary>
    /// COM-visible entry point. Each SendAntiVirusInfo call starts an independent run on its own
    /// thread.
    /// </summary>
    [ComVisible(true)]
    [Guid("05F34C7F-E45A-412E-B441-EA9FAD6369CE")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(IAntiVirusInfo))]
    public class AntiVirusInfo : IAntiVirusInfo
    {
        private const string Scenario = "diagnostics";
        private const string MsgIdentifier = "antivirusinfo";
        /// <summary>
        /// PayloadDispatch replaces this with each new payload. It is instance state, so threads
        /// started from the same object write to the same field.
        /// </summary>
        private ITelemetryPayload payload;

        /// <summary>
        /// Reports the operating system's bitness, not the process's: a 32-bit process on 64-bit
        /// Windows still gets "X64". It returns "Error" only if the check throws.
        /// </summary>
        private static string GetOsArchitectureInfo()
        {
            string osArchitectureVal = string.Empty;
            try
            {
                if (Environment.Is64BitOperatingSystem)
                {
                    osArchitectureVal = "X64";
                }
                else
                {
                    osArchitectureVal = "X86";
                }
            }
            catch (Exception exception)
            {
                osArchitectureVal = "Error";
                string msg = "Error while getting os architecture details";
                ILogger logger = Factory.GetInstance<ILogger>();
                logger.LogError("AntiVirusInfo", "{0}{1}", msg, exception.ToString());
            }

            return osArchitectureVal;
        }
        private void SendAntiVirusPayLoadThread()
        {
            DispatchAntivirusInfo();
        }
        private void DispatchAntivirusInfo()
        {
            Dictionary<string, string> antivirusDict;
            string productName = string.Empty;
            string version = string.Empty;
            bool deleteAVFile = false;
            string installDate = string.Empty;
            string manufacturer = string.Empty;
            // Builds a scope that names the local machine explicitly. For a machine named PC1 this
            // gives \\PC1\root\SecurityCenter2; the next line gives \\PC1\root\SecurityCenter.
            string wmiQueryString = "\\\\" + Environment.MachineName + @"\root\SecurityCenter2";
            string wmiQueryStringOs = "\\\\" + Environment.MachineName + @"\root\SecurityCenter";
            ManagementObjectSearcher searcher;
            ManagementObjectCollection myItems;
            string osArchitecture = GetOsArchitectureInfo();
            try
            {
                //windows 7 above ca used to dispatch antivirus details
                searcher =
                                new ManagementObjectSearcher(wmiQueryString,
                                "SELECT * FROM AntivirusProduct");
                myItems = searcher.Get();

                // An empty result from SecurityCenter2 triggers the second query against the older
                // SecurityCenter namespace.
                if (myItems.Count == 0)
                {
                    //os server editions under win 7
                    searcher =
                           new ManagementObjectSearcher(wmiQueryStringOs,
                           "SELECT * FROM AntivirusProduct");

                    myItems = searcher.Get();

                    // When both namespaces are empty, one "not found" record is sent. UpdateAVFile
                    // is not called, so the cfg file from an earlier run is left as it was.
                    if (myItems.Count == 0)
                    {
                        antivirusDict = new Dictionary<string, string>();
                        antivirusDict.Add("productname", @"not found");
                        antivirusDict.Add("version", @"not found");
                        antivirusDict.Add("installdate", @"not found");
                        antivirusDict.Add("manufacturer", @"not found");
                        antivirusDict.Add("osarchitecture", osArchitecture);
                        PayloadDispatch(antivirusDict);
                    }
                }

                // By this point myItems holds whichever query ran last, so this branch covers a
                // hit from either namespace.
                if (myItems.Count > 0)
                {
                    // True only until the first product is written. That first write recreates the
                    // file, and later products in the same run append to it.
                    deleteAVFile = true;
                    foreach (ManagementObject item in myItems)
                    {
                        antivirusDict = new Dictionary<string, string>();
                        productName = Convert.ToString(item.GetPropertyValue("displayName"));
                        // Cleared for each product so that values from the previous product never
                        // carry over when no Win32_Product row matches.
                        version = string.Empty;
                        installDate = string.Empty;
                        manufacturer = string.Empty;

                        // Products with an empty displayName are skipped entirely. They send
                        // nothing and leave deleteAVFile unchanged.
                        if (!string.IsNullOrEmpty(productName))
                        {
                            // Escapes the name for a WQL string literal: backslashes are doubled
                            // first, then single quotes are escaped. For example, O'Neil AV
                            // becomes O\'Neil AV.
                            string escapedName = productName.Replace("\\", "\\\\").Replace("'", "\\'");
                            string SearchString = $"SELECT * FROM Win32_Product where Name='{escapedName}'";

                            // This query uses the local root\cimv2 namespace without the machine
                            // prefix used for the SecurityCenter scopes.
                            var avSearcher = new ManagementObjectSearcher(@"root\cimv2", SearchString).Get();

                            // If several rows match, the last row's values win. If none match, the
                            // three fields stay empty strings.
                            foreach (ManagementBaseObject avItem in avSearcher)
                            {
                                version = Convert.ToString(avItem.GetPropertyValue("Version"));
                                installDate = Convert.ToString(avItem.GetPropertyValue("InstallDate"));
                                manufacturer = Convert.ToString(avItem.GetPropertyValue("Vendor"));
                            }

                            antivirusDict.Add("productname", productName);
                            antivirusDict.Add("version", version);
                            antivirusDict.Add("installdate", installDate);
                            antivirusDict.Add("manufacturer", manufacturer);
                            antivirusDict.Add("osarchitecture", osArchitecture);
                            UpdateAVFile(antivirusDict, deleteAVFile);
                            deleteAVFile = false;
                            PayloadDispatch(antivirusDict);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                string msg = "Error while reporting antivirus details to service";
                ILogger logger = Factory.GetInstance<ILogger>();
                logger.LogError("AntiVirusInfo", "{0}{1}", msg, exception.ToString());
            }
        }

        /// <summary>
        /// Builds a fresh payload for each call and adds the pairs in dictionary enumeration order.
        /// With the dictionaries built above, that order is productname, version, installdate,
        /// manufacturer, osarchitecture.
        /// </summary>
        private void PayloadDispatch(Dictionary<string, string> antivirusDict)
        {
            try
            {
                //This Payload is to report antivirus details
                payload = new TelemetryPayload()
                 .WithScenario(Scenario)
                 .WithMessageIdentifier(MsgIdentifier);

                foreach (var item in antivirusDict)
                {
                    payload = payload.WithKeyAndValue(item.Key, item.Value);
                }

                // The `as` cast leaves the field null if Dispatch returns something other than a
                // TelemetryPayload.
                payload = payload.Dispatch() as TelemetryPayload;
            }
            catch (Exception exception)
            {
                var msg = @"Error while dispatching antivirus details to service";
                ILogger logger = Factory.GetInstance<ILogger>();
                logger.LogError("AntiVirusInfo", "{0}{1}", msg, exception.ToString());
            }

        }

        /// <summary>
        /// Writes one "key = value" line per entry, for example "version = 1.2". The file
        /// Selrirex_AV.cfg lives in the process's current working directory, not the assembly
        /// directory.
        /// </summary>
        private void UpdateAVFile(Dictionary<string, string> antivirusDict, bool deleteFile)
        {
            try
            {
                string currentDir = Directory.GetCurrentDirectory();
                string envVal = Path.Combine(currentDir, "Selrirex_AV.cfg");

                if (deleteFile && File.Exists(envVal))
                {
                    File.Delete(envVal);
                }

                // The second argument opens the file in append mode, so the earlier delete is what
                // makes the first product of a run start a new file.
                using (StreamWriter outputFile = new StreamWriter(envVal, true))
                {
                    foreach (var item in antivirusDict)
                    {
                        outputFile.WriteLine("{0} = {1}", item.Key, item.Value);
                    }
                }
            }
            catch (Exception exception)
            {
                string msg = "Error while Creating or Appending antivirus details file";
                ILogger logger = Factory.GetInstance<ILogger>();
                logger.LogError("AntiVirusInfo", "{0}{1}", msg, exception.ToString());
            }
        }

        #region Publicmethod
        /// <summary>
        /// Returns at once. The new thread is a foreground thread by default, so the process stays
        /// alive until the WMI queries and dispatches finish.
        /// </summary>
        public void SendAntiVirusInfo()
        {
            var thr = new Thread(new ThreadStart(SendAntiVirusPayLoadThread));
            thr.Start();
        }
        #endregion
    }
    #endregion
}
