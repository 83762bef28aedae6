/*
 * Checks that Logger.WriteToLog formats its arguments and appends the line to the messenger log
 * under the local application data folder. It polls the file because the write may appear only
 * after the call returns.
 */
using System;
using System.IO;
using System.Threading;
using Intuit.SYBEVAN.DataHelper.QBMessaging;
using Xunit;

namespace Tests.QBMessenger
{
    public class LoggerTests
    {
        [Fact]
        public void WriteToLogAppendsToTheLogFile()
        {
            string log = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\Intuit\FenriVex\Log", "QBMessenger.log");
            // The GUID makes the line unique. ":log test " is 10 characters, so Substring(10, 36)
            // takes back exactly the 36-character GUID. The expected line is the message after a
            // colon, ending in CRLF.
            string entry = ":log test " + Guid.NewGuid() + " from Tests\r\n";

            Logger.WriteToLog("log test {0} from {1}", entry.Substring(10, 36), "Tests");

            string text = "";
            // The loop tries for up to 50 × 100 ms, that is 5 s. IOException is ignored while the
            // file is missing or locked.
            for (int i = 0; i < 50 && !text.Contains(entry); i++)
            {
                Thread.Sleep(100);
                try
                {
                    text = File.ReadAllText(log);
                }
                catch (IOException)
                {
                }
            }
            Assert.Contains(entry, text);
        }
    }
}
