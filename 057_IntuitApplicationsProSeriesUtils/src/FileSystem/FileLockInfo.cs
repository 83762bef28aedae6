using log4net;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace Intuit.Applications.ProSeries.Utils.FileSystem
{
    /// <summary>
    /// Static class to get process ids locking a given file
    /// </summary>
    public static class FileLockInfo
    {
        private static readonly ILog _Logger = LogManager.GetLogger(typeof(FileLockInfo).Name);

        #region Win32_Definition_code
        private const int RmRebootReasonNone = 0;
        private const int CCH_RM_MAX_APP_NAME = 255;
        private const int CCH_RM_MAX_SVC_NAME = 63;

        enum RM_APP_TYPE
        {
            RmUnknownApp = 0,
            RmMainWindow = 1,
            RmOtherWindow = 2,
            RmService = 3,
            RmExplorer = 4,
            RmConsole = 5,
            RmCritical = 1000
        }

        struct RM_UNIQUE_PROCESS
        {
            public int dwProcessId;
            public System.Runtime.InteropServices.ComTypes.FILETIME ProcessStartTime;
        }

        /// <summary>
        /// Must match the native Restart Manager layout. The string sizes are the maximum name
        /// lengths plus a terminator (255+1 and 63+1), stored as UTF-16.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        struct RM_PROCESS_INFO
        {
            public RM_UNIQUE_PROCESS Process;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string strAppName;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string strServiceShortName;

            public RM_APP_TYPE ApplicationType;
            public uint AppStatus;
            public uint TSSessionId;
            /// <summary>
            /// The native BOOL is 4 bytes, not the 1-byte default for bool in a struct.
            /// </summary>
            [MarshalAs(UnmanagedType.Bool)]
            public bool bRestartable;
        }

        [DllImport("rstrtmgr.dll", CharSet = CharSet.Unicode)]
        static extern int RmRegisterResources(uint pSessionHandle,
            uint nFiles,
            string[] rgsFilenames,
            uint nApplications,
            [In] RM_UNIQUE_PROCESS[] rgApplications,
            uint nServices,
            string[] rgsServiceNames);

        [DllImport("rstrtmgr.dll", CharSet = CharSet.Auto)]
        static extern int RmStartSession(out uint pSessionHandle, int dwSessionFlags, string strSessionKey);

        [DllImport("rstrtmgr.dll")]
        static extern int RmEndSession(uint pSessionHandle);

        [DllImport("rstrtmgr.dll")]
        static extern int RmGetList(uint dwSessionHandle,
            out uint pnProcInfoNeeded,
            ref uint pnProcInfo,
            [In, Out] RM_PROCESS_INFO[] rgAffectedApps,
            ref uint lpdwRebootReasons);
        #endregion

        /// <summary>
        /// Find out what process(es) have a lock on the specified file.<para />
        /// </summary>
        /// <param name="path">Path of the file.</param>
        /// <returns>List of processes locking file. Empty list if not found.</returns>
        public static List<Process> WhoIsLocking(string path)
        {
            uint _handle;
            string _key = Guid.NewGuid().ToString();
            List<Process> processes = new List<Process>();

            // If no session starts there is nothing to end, so the method returns an empty list
            // before the try/finally.
            int res = RmStartSession(out _handle, 0, _key);
            if (res != 0)
            {
                _Logger.Error($"FileLockInfo.WhoIsLocking(): {path}");
                return new List<Process>();
            }

            try
            {
                const int ERROR_MORE_DATA = 234;
                uint pnProcInfoNeeded = 0,
                    pnProcInfo = 0,
                    lpdwRebootReasons = RmRebootReasonNone;

                string[] resources = new string[] { path }; // Just checking on one resource.

                // Registers only this one file, with no applications or services.
                res = RmRegisterResources(_handle, (uint)resources.Length, resources, 0, null, 0, null);

                if (res != 0)
                    throw new Exception("Could not register resource.");

                //Note: there's a race condition here -- the first call to RmGetList() returns
                //      the total number of process. However, when we call RmGetList() again to get
                //      the actual processes this number may have increased.
                res = RmGetList(_handle, out pnProcInfoNeeded, ref pnProcInfo, null, ref lpdwRebootReasons);

                // The first call passes no buffer. It returns 0 when nothing holds the file, which
                // yields an empty list, and ERROR_MORE_DATA when the buffer must be allocated.
                if (res == ERROR_MORE_DATA)
                {
                    // Create an array to store the process results
                    RM_PROCESS_INFO[] processInfo = new RM_PROCESS_INFO[pnProcInfoNeeded];
                    // pnProcInfo is the buffer capacity on input and the number of entries filled
                    // on output.
                    pnProcInfo = pnProcInfoNeeded;

                    // Get the list
                    res = RmGetList(_handle, out pnProcInfoNeeded, ref pnProcInfo, processInfo, ref lpdwRebootReasons);
                    // If more processes appear between the two calls, this call fails again and
                    // the method logs and returns an empty list.
                    if (res == 0)
                    {
                        processes = new List<Process>((int)pnProcInfo);

                        // Enumerate all of the results and add them to the
                        // list to be returned
                        for (int i = 0; i < pnProcInfo; i++)
                        {
                            try
                            {
                                processes.Add(Process.GetProcessById(processInfo[i].Process.dwProcessId));
                            }
                            // catch the error -- in case the process is no longer running
                            catch (ArgumentException) { }
                        }
                    }
                    else
                        throw new Exception("Could not list processes locking resource.");
                }
                else if (res != 0)
                    throw new FileNotFoundException("Could not resolve input filepath.");
            }
            catch(Exception ex)
            {
                // Failures are logged, not thrown, so callers cannot tell a failure from a file
                // that nobody holds.
                _Logger.Error($"FileLockInfo.WhoIsLocking(): {path}", ex);
            }
            finally
            {
                // Ends the session on every path once it has started.
                RmEndSession(_handle);
            }

            return processes;
        }
    }
}
