using System;
using System.Diagnostics;
using Microsoft.Win32;

namespace QBADRHelper
{
    public class QBADRHelperClass
    {
        /// <summary>
        /// Starts AutoBackupEXE.exe from the application's base directory with fileName passed
        /// after /F, and returns 0 in every case, including empty input or a failed launch.
        /// </summary>
        public static int StartAutoBackupExe(string fileName)
        {
            try
            {
                // A null or empty fileName skips the launch.
                if (fileName != null && fileName.Length > 0)
                {
                    string qbPath = AppDomain.CurrentDomain.BaseDirectory;
                    qbPath += "AutoBackupEXE.exe"; 
                    // For fileName "C:\a.qbw" the arguments are "/FC:\a.qbw /R", and the call does
                    // not wait for the process to exit.
                    Process.Start(new ProcessStartInfo { FileName = qbPath, Arguments = "/F" + fileName + " /R" });
                }
            }
            catch (Exception) { }
            return 0;
        }
    }
}
