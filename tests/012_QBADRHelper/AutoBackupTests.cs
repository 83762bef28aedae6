/*
 * Checks that QBADRHelperClass.StartAutoBackupExe launches AutoBackupEXE.exe from the program
 * folder with the company-file and run switches. The test drops a shell script of that name into
 * the folder, and the script records its arguments to a file.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using QBADRHelper;
using Xunit;

namespace Tests.QBADRHelper
{
    public class AutoBackupTests
    {
        private static readonly string Exe = AppDomain.CurrentDomain.BaseDirectory + "AutoBackupEXE.exe";
        private static readonly string Record = AppDomain.CurrentDomain.BaseDirectory + "AutoBackupEXE.args";

        // Puts a small program named AutoBackupEXE.exe in the program folder that writes down its arguments.
        private static void WithRecorder(Action test)
        {
            // The script writes to a .part file and then renames it, so WaitForRecord never reads
            // a half-written record.
            File.WriteAllText(Exe, "#!/bin/sh\necho \"$@\" > \"" + Record + ".part\" && mv \"" + Record + ".part\" \"" + Record + "\"\n");
            // The script cannot be started as a program until it is marked executable.
            Process.Start("chmod", "+x \"" + Exe + "\"").WaitForExit();
            File.Delete(Record);
            try { test(); }
            finally { File.Delete(Exe); File.Delete(Record); }
        }

        private static string WaitForRecord(int ms)
        {
            // Polls every 50 ms for up to ms milliseconds (500 gives 10 checks), then returns the
            // trimmed record, or null if none appeared.
            for (int i = 0; i < ms / 50 && !File.Exists(Record); i++) Thread.Sleep(50);
            return File.Exists(Record) ? File.ReadAllText(Record).Trim() : null;
        }

        [Fact]
        public void StartAutoBackupExeStartsTheProgramWithFileAndRunFlags()
        {
            WithRecorder(() =>
            {
                Assert.Equal(0, QBADRHelperClass.StartAutoBackupExe("/tmp/company.qbw"));
                Assert.Equal("/F/tmp/company.qbw /R", WaitForRecord(10000));
            });
        }

        [Fact]
        public void AnEmptyFileNameStartsNothing()
        {
            WithRecorder(() =>
            {
                Assert.Equal(0, QBADRHelperClass.StartAutoBackupExe(""));
                // Half a second with no record counts as nothing started.
                Assert.Null(WaitForRecord(500));
            });
        }
    }
}
