/*
 * Starts the example host under mono with its own temp folder as TMPDIR and a random host name. It
 * writes a misspelt command and then the correct one to the host's standard input. It then reads
 * standard output to check that the first is reported as unknown and the second is still forwarded
 * to the messenger.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Tests.MessengerProgram
{
    /// <summary>
    /// The example host (017_FenriVexMessaging/example/QBHost.cs) as the README starts it, with its messenger.
    /// </summary>
    public class HostTests
    {
        [Fact]
        public void AMisspeltCommandIsReportedAndTheNextCommandIsSent()
        {
            string tmp = Path.Combine(Path.GetTempPath(), "qbhost_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(tmp);
            string exe = Path.Combine(Path.GetDirectoryName(typeof(HostTests).Assembly.Location), "QBHost.exe");
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + exe + "\" host" + Guid.NewGuid().ToString("N").Substring(0, 6))
            { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true };
            start.EnvironmentVariables["TMPDIR"] = tmp;
            using (Process host = Process.Start(start))
            {
                // Both commands are written before any output is read, so the asserts expect the
                // two replies in the order the commands were sent.
                host.StandardInput.WriteLine("QBMsgOpenConversationWindw");
                host.StandardInput.WriteLine("QBMsgOpenConversationWindow");
                Assert.Equal("host: unknown command QBMsgOpenConversationWindw", host.StandardOutput.ReadLine());
                Assert.Equal("host -> messenger: QBMsgOpenConversationWindow", host.StandardOutput.ReadLine());
                // The host is killed after the checks rather than left running.
                host.Kill();
            }
        }
    }
}
