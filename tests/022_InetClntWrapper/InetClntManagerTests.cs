/*
 * Tests the InetClnt wrapper's static entry points. For the update-directory call, each test
 * builds a folder with two installed files and an index.ini, plus a JSON request naming it. It
 * also starts a one-shot HttpListener on a free loopback port that answers with a fixed-width
 * reply built by Reply and Part and hands back the posted body. The tests check that body, the
 * files written, the stamped index.ini and the returned error code. Other tests drive the
 * connected state through the settings file named by QBHOST_INI and check that opening a URL runs
 * a program found on PATH.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using InetClntUpdated.UpdateDirectory;
using InetClntWrapper;
using Newtonsoft.Json;
using Xunit;
using QFError = InetClntUpdated.Utils.CommonEnumAndConstants.QFError;

namespace Tests.InetClntWrapper
{
    public class InetClntManagerTests : IDisposable
    {
        /// <summary>
        /// One root folder per test instance, removed with everything under it in Dispose.
        /// </summary>
        private readonly string root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "fidir_" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose() { Directory.Delete(root, true); }

        /// <summary>
        /// Pads with leading zeros to the width and never truncates: Num(7, 3) is "007", Num(2700,
        /// 3) stays "2700".
        /// </summary>
        private static string Num(int n, int width) { return n.ToString().PadLeft(width, '0'); }

        // An update-directory reply as 039 reads it: the transaction summary, then one part per file.
        private static string Reply(params string[] parts)
        {
            // The three-digit count written here is the number of parts, which follow in the order
            // given.
            return "AUS" + Num(0, 10) + Num(0, 10) + "QFN" + Num(0, 8) + "110" + "04" + "01" + Num(parts.Length, 3) + "43" + "00" + "005"
                + "".PadLeft(32) + Num(0, 5) + Num(2700, 5) + "".PadLeft(32) + Num(0, 8) + string.Concat(parts);
        }

        private static string Part(string status, string name, string data)
        {
            // The length field is 118 plus the data length, and the data hash uses the same
            // IcsUpDir.CalculateMD5Hash the tests use to check the request body.
            return "052" + Num(118 + data.Length, 8) + "01" + "03" + "01" + Num(1, 10) + Num(0, 5) + "".PadLeft(20)
                + "118" + "01" + "FIDIR".PadRight(20) + status.PadRight(2) + name.PadRight(25) + Num(data.Length, 8)
                + IcsUpDir.CalculateMD5Hash(data) + "00" + Num(0, 8) + Num(0, 8) + Num(0, 8) + data;
        }

        private static string FreeUrl()
        {
            var l = new TcpListener(IPAddress.Loopback, 0); l.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)l.LocalEndpoint).Port + "/updir/"; l.Stop();
            return url;
        }

        // Answers one POST with the reply and hands back the request body.
        private static Task<string> Serve(string url, string reply)
        {
            // The listener starts before the task is returned, so it is already listening when the
            // client posts.
            var listener = new HttpListener(); listener.Prefixes.Add(url); listener.Start();
            // The task answers exactly one request and then closes the listener, so each update
            // call needs its own Serve.
            return Task.Run(() =>
            {
                var ctx = listener.GetContext();
                string body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
                byte[] bytes = Encoding.ASCII.GetBytes(reply);
                ctx.Response.ContentLength64 = bytes.Length;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close(); listener.Close();
                return body;
            });
        }

        // The update directory the host keeps: installed files and index.ini.
        private string UpdateDir()
        {
            // The trailing slash lets file paths be built by plain concatenation, as here and in
            // the asserts.
            string dir = Path.Combine(root, Guid.NewGuid().ToString("N")) + "/";
            Directory.CreateDirectory(dir);
            File.WriteAllText(dir + "fidir.txt", "FI list v1");
            File.WriteAllText(dir + "banks.txt", "banks");
            File.WriteAllText(dir + "index.ini", "[UpdateDir]\nLastUpdate=2026-01-01\n");
            return dir;
        }

        private static string Json(string dir, string url, string files)
        {
            // RequiredFilesList holds the file names separated by '#', each followed by a '#'.
            return JsonConvert.SerializeObject(new
            {
                NumberOfRequiredFiles = 3, RequiredFilesList = files, UpdateDirectory = dir, UpdateChannel = "FIDIR",
                UpdateDirectoryUrl = url, CurrentDate = "2026-12-13", AppIDVersion = 2700, ContentType = "application/x-www-form-urlencoded"
            });
        }

        [Fact]
        public void UpdateCopiesNewAndUpdatedRequiredFilesAndStampsIndexIni()
        {
            string dir = UpdateDir(), url = FreeUrl();
            // A longer index.ini left in the temp folder must not leave its tail in the stamped copy.
            File.WriteAllText(Path.Combine(Path.GetTempPath(), "index.ini"), new string(';', 500));
            // The parts update fidir.txt, add new.txt, mark banks.txt with "s" and no data, and
            // add other.txt, which was not asked for.
            var server = Serve(url, Reply(Part("u", "fidir.txt", "FI list v2"), Part("n", "new.txt", "new FI"), Part("s", "banks.txt", ""), Part("n", "other.txt", "not asked for")));

            long result = InetClntManager.CallSendAndReceiveOLBFIDIRUpdate(Json(dir, url, "fidir.txt#banks.txt#new.txt#"));

            Assert.True(server.Wait(10000));
            Assert.StartsWith("DATA=AUC01QFN", server.Result);
            // Each required file is sent with the hash of its installed content; new.txt, not
            // installed yet, goes with the hash of an empty string.
            Assert.Contains("fidir.txt".PadRight(25) + IcsUpDir.CalculateMD5Hash("FI list v1"), server.Result);
            Assert.Contains("new.txt".PadRight(25) + IcsUpDir.CalculateMD5Hash(""), server.Result);
            Assert.Equal((long)QFError.ERR_OK, result);
            // Updated and new files get the reply's data, while banks.txt keeps its content under
            // the "s" part with empty data.
            Assert.Equal(new[] { "FI list v2", "new FI", "banks" }, new[] { File.ReadAllText(dir + "fidir.txt"), File.ReadAllText(dir + "new.txt"), File.ReadAllText(dir + "banks.txt") });
            Assert.False(File.Exists(dir + "other.txt"));
            // Only LastUpdate changes, to the JSON's CurrentDate, and nothing of the longer
            // index.ini in the temp folder remains.
            Assert.Equal("[UpdateDir]\nLastUpdate=2026-12-13\n", File.ReadAllText(dir + "index.ini"));
        }

        [Fact]
        public void BadInputGivesItsErrorCodeBeforeAnythingIsSent()
        {
            string dir = UpdateDir(), url = FreeUrl();
            // Bad JSON and JSON missing the other fields both give ERR_BAD_ARGS; an empty name
            // between '#' gives ERR_BAD_FILENAME.
            Assert.Equal((long)QFError.ERR_BAD_ARGS, InetClntManager.CallSendAndReceiveOLBFIDIRUpdate("{ not json"));
            Assert.Equal((long)QFError.ERR_BAD_ARGS, InetClntManager.CallSendAndReceiveOLBFIDIRUpdate("{\"UpdateDirectory\":\"" + dir + "\"}"));
            Assert.Equal((long)QFError.ERR_BAD_FILENAME, InetClntManager.CallSendAndReceiveOLBFIDIRUpdate(Json(dir, url, "fidir.txt##")));
            // No Serve call here, so nothing listens at the URL and the send fails with ERR_RECV.
            Assert.Equal((long)QFError.ERR_RECV, InetClntManager.CallSendAndReceiveOLBFIDIRUpdate(Json(dir, url, "fidir.txt#")));
        }

        [Fact]
        public void AReplyWithoutFilesOrAMissingIndexIniIsAnError()
        {
            string dir = UpdateDir(), url = FreeUrl();
            var server = Serve(url, Reply());
            // A reply with zero parts gives ERR_INVALIDARG and leaves the stored date in index.ini
            // unchanged.
            Assert.Equal((long)QFError.ERR_INVALIDARG, InetClntManager.CallSendAndReceiveOLBFIDIRUpdate(Json(dir, url, "fidir.txt#")));
            Assert.True(server.Wait(10000));
            Assert.Contains("LastUpdate=2026-01-01", File.ReadAllText(dir + "index.ini"));

            File.Delete(dir + "index.ini");
            server = Serve(url, Reply(Part("u", "fidir.txt", "FI list v2")));
            // Without index.ini the call gives ERR_BAD_ARGS, though the wait below shows the
            // request was still sent.
            Assert.Equal((long)QFError.ERR_BAD_ARGS, InetClntManager.CallSendAndReceiveOLBFIDIRUpdate(Json(dir, url, "fidir.txt#")));
            Assert.True(server.Wait(10000));
        }

        [Fact]
        public void ConnectedStateFollowsTheHostSetting()
        {
            string ini = Path.GetTempFileName(), old = Environment.GetEnvironmentVariable("QBHOST_INI");
            Environment.SetEnvironmentVariable("QBHOST_INI", ini);
            try
            {
                File.WriteAllText(ini, "[Host]\nConnectionState=2\n");
                // The file is rewritten between calls and the result follows it, so the setting is
                // read again on each call: 2 gives true, 0 false.
                Assert.True(InetClntManager.CallICGetInternetConnectedState());
                File.WriteAllText(ini, "[Host]\nConnectionState=0\n");
                Assert.False(InetClntManager.CallICGetInternetConnectedState());
            }
            finally { Environment.SetEnvironmentVariable("QBHOST_INI", old); File.Delete(ini); }
        }

        [Fact]
        public void UrlIsStartedThroughTheShell()
        {
            // Recording stand-ins first on PATH for the desktop opener (xdg-open) and the code's fallback (IExplore.exe):
            // whichever Mono's shell start reaches writes down the URL, and no browser opens.
            string bin = Path.Combine(root, "bin"), opened = Path.Combine(bin, "opened");
            Directory.CreateDirectory(bin);
            foreach (string name in new[] { "xdg-open", "IExplore.exe" })
            {
                // The script writes to a temp name and then renames, so the polling loop never
                // reads a half-written file.
                File.WriteAllText(Path.Combine(bin, name), "#!/bin/sh\necho \"$1\" > " + opened + ".tmp && mv " + opened + ".tmp " + opened + "\n");
                System.Diagnostics.Process.Start("chmod", "755 " + Path.Combine(bin, name)).WaitForExit();
            }
            string path = Environment.GetEnvironmentVariable("PATH");
            // Prepending bin puts these scripts ahead of any other program of the same name on
            // PATH.
            Environment.SetEnvironmentVariable("PATH", bin + ":" + path);
            try
            {
                InetClntManager.CallICOpenUrl("http://127.0.0.1/fidir/help.html");
                for (int i = 0; i < 100 && !File.Exists(opened); i++) Thread.Sleep(50);
                // The trailing newline is the one echo adds.
                Assert.Equal("http://127.0.0.1/fidir/help.html\n", File.ReadAllText(opened));
            }
            finally { Environment.SetEnvironmentVariable("PATH", path); }
        }
    }
}
