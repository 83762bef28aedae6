/*
 * Tests the ManagedCommon library against a host settings file written into a fresh temporary
 * folder, with QBHOST_INI pointed at it. xUnit builds a new instance for every test, so the
 * constructor rewrites the file and environment each time and Dispose puts both variables back.
 * The tests cover tracing, host queries and commands, base URLs, HTTP calls against a local
 * HttpListener, two-sided shared memory, and file hashing.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using ManagedCommon.QBEnvironment;
using ManagedCommon.Utils;
using ManagedCommon.Utils.Network;
using ManagedCommon.Utils.SharedMemory;
using ManagedCommon.Utils.Tracing;
using Xunit;

namespace Tests.ManagedCommonLib
{
    public class ManagedCommonTests : IDisposable
    {
        /// <summary>
        /// A random folder name per instance keeps parallel or repeated runs from sharing a
        /// settings file or log.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "managedcommon_" + Path.GetRandomFileName());
        /// <summary>
        /// Saved before the constructor changes it, so Dispose can restore whatever the test
        /// process started with.
        /// </summary>
        private readonly string oldIni = Environment.GetEnvironmentVariable("QBHOST_INI");
        private readonly string oldLogDir = Environment.GetEnvironmentVariable("QBHOST_LOG_DIR");

        public ManagedCommonTests()
        {
            Directory.CreateDirectory(dir);
            // Each section feeds one test: the [Host] keys back the ProxyToQb asserts, [BaseURLs]
            // backs ReadBaseURLForKey, and [ACCESSIBILITY] backs the two-argument ReadConfigFlag.
            File.WriteAllText(Path.Combine(dir, "host.ini"),
                "[Host]\nDataFolder=" + dir + "\nLicenseNumber=1234-5678\nFiscalYearStartMonth=4\n" +
                "[BaseURLs]\nIUS=http://127.0.0.1:1/ius\n[ACCESSIBILITY]\nQBACCESSIBILITY=1\n");
            Environment.SetEnvironmentVariable("QBHOST_INI", Path.Combine(dir, "host.ini"));
            // Cleared so the trace test reads ManagedTrace.log from the data folder rather than
            // from an inherited log folder.
            Environment.SetEnvironmentVariable("QBHOST_LOG_DIR", null);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("QBHOST_INI", oldIni);
            Environment.SetEnvironmentVariable("QBHOST_LOG_DIR", oldLogDir);
        }

        [Fact]
        public void TraceMessageWritesItsLineToTheFolderTheHostGives()
        {
            TraceMessage.Error("disk full");
            TraceMessage.Info("started");

            // The folder is new, so the log holds only these two lines, in the order they were
            // traced.
            string[] lines = File.ReadAllLines(Path.Combine(dir, "ManagedTrace.log"));
            Assert.EndsWith("[ERROR] disk full", lines[0]);
            Assert.EndsWith("[INFO] started", lines[1]);
        }

        [Fact]
        public void ProxyToQbAnswersFromTheHostAndHandsCommandsToIt()
        {
            ProxyToQb proxy = new ProxyToQb();

            Assert.Equal(dir, proxy.GetDataFolder());
            Assert.Equal("1234-5678", proxy.GetLicenseNumber());
            Assert.Equal(4, proxy.GetFiscalBegin());
            Assert.True(proxy.ReadConfigFlag("ACCESSIBILITY", "QBACCESSIBILITY"));
            // With no section given and the key absent from the file, the flag reads as false.
            Assert.False(proxy.ReadConfigFlag("AutoScroll"));

            proxy.ExecQBCommand("qbw:invoice");
            // The command is checked by what it leaves in HostCalls.log in the data folder.
            Assert.Contains("ExecQBCommand qbw:invoice", File.ReadAllText(Path.Combine(dir, "HostCalls.log")));
        }

        [Fact]
        public void BaseUrlsComeFromTheSettingsAndAMissingKeyIsEmpty()
        {
            QBEnvironment environment = QBEnvironment.CreateQBEnvironment();
            Assert.Equal("http://127.0.0.1:1/ius", environment.ReadBaseURLForKey("IUS"));
            // A key absent from [BaseURLs] gives an empty string, not null.
            Assert.Equal(string.Empty, environment.ReadBaseURLForKey("OrderChecks"));
        }

        [Fact]
        public void NetworkCallsSendsTheRequestAndReportsTheStatus()
        {
            int port = FreePort();
            using (HttpListener listener = new HttpListener())
            {
                listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
                listener.Start();
                // Serves exactly two requests, matching the two SendCommand calls below. Each
                // reply echoes the method, the X-Realm header and the body, and /missing gets a
                // 404.
                Task server = Task.Run(() =>
                {
                    for (int i = 0; i < 2; i++)
                    {
                        HttpListenerContext context = listener.GetContext();
                        string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                        string reply = context.Request.HttpMethod + " " + context.Request.Headers["X-Realm"] + " " + body;
                        context.Response.StatusCode = context.Request.Url.AbsolutePath == "/missing" ? 404 : 200;
                        byte[] bytes = Encoding.UTF8.GetBytes(reply);
                        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                        context.Response.Close();
                    }
                });

                NetworkCalls calls = new NetworkCalls();
                // Headers go in as one CRLF-separated string. The echoed "POST 42 <req/>" shows
                // the lower-case "post" went out upper-cased, the header was split and sent, and
                // the body arrived.
                string answer = calls.SendCommand("http://127.0.0.1:" + port + "/eoc", "<req/>", "X-Realm: 42\r\nContent-Type: text/xml", "post", 10);
                Assert.Equal("POST 42 <req/>", answer);
                Assert.Equal(NetworkCalls.StatusSuccess, calls.NetworkCallStatus);
                Assert.Equal(HttpStatusCode.OK, calls.Statuscode);

                // A null body and null headers still make a request, and a 404 shows up as
                // StatusHttpError with Statuscode NotFound.
                calls.SendCommand("http://127.0.0.1:" + port + "/missing", null, null, "GET", 10);
                Assert.Equal(NetworkCalls.StatusHttpError, calls.NetworkCallStatus);
                Assert.Equal(HttpStatusCode.NotFound, calls.Statuscode);
                // Confirms the server loop really handled both requests before the listener is
                // disposed.
                Assert.True(server.Wait(10000));
            }

            NetworkCalls refused = new NetworkCalls();
            // FreePort released its probe, so nothing listens on that port. The refused connection
            // yields an empty string and StatusNoResponse.
            Assert.Equal(string.Empty, refused.SendCommand("http://127.0.0.1:" + FreePort() + "/", null, null, "GET", 5));
            Assert.Equal(NetworkCalls.StatusNoResponse, refused.NetworkCallStatus);
        }

        [Fact]
        public void SharedMemoryCarriesARequestAndAnEncryptedReplyBetweenTwoSides()
        {
            string name = "mc_test_" + Path.GetRandomFileName();
            // Both objects take the same names, so they share one memory block, lock and signals.
            // Only the order of calls below makes one the owner and the other the client.
            QBSharedMemory owner = new QBSharedMemory(name, name, name + "Src", name + "Dst", 1024);
            QBSharedMemory client = new QBSharedMemory(name, name, name + "Src", name + "Dst", 1024);
            Assert.True(owner.Open());
            Assert.True(client.Open());
            try
            {
                owner.SignalSource();
                Assert.True(client.Lock(TimeSpan.FromSeconds(1)));
                // The lock is shared across the two objects: while the client holds it, the
                // owner's attempt times out.
                Assert.False(owner.Lock(TimeSpan.FromMilliseconds(50)));
                Assert.True(client.WaitForSourceSignal(TimeSpan.FromSeconds(1)));
                client.ResetSourceSignal();
                client.PutInMemory("{\"Command\":\"Ping\"}");
                client.SignalDestination();

                Assert.True(owner.WaitForDestinationSignal(TimeSpan.FromSeconds(1)));
                // The request was stored without a security argument and reads back with
                // DataSecurity.None.
                Assert.Equal("{\"Command\":\"Ping\"}", owner.RetrieveFromMemory(QBSharedMemory.DataSecurity.None));
                owner.PutInMemory("{\"Status\":0}", QBSharedMemory.DataSecurity.Encrypted);
                owner.SignalSource();

                Assert.True(client.WaitForSourceSignal(TimeSpan.FromSeconds(1)));
                // The reply was stored Encrypted, so the client must read it with the same setting
                // to get the plain text back.
                Assert.Equal("{\"Status\":0}", client.RetrieveFromMemory(QBSharedMemory.DataSecurity.Encrypted));
                client.Unlock();
                // Once the client unlocks, the owner can take the lock.
                Assert.True(owner.Lock(TimeSpan.FromMilliseconds(50)));
            }
            finally
            {
                client.Close();
                owner.Close();
                // The memory is backed by a file named after the block in the temp folder, and
                // this deletes it after both sides close.
                File.Delete(Path.Combine(Path.GetTempPath(), name + ".shm"));
            }
        }

        [Fact]
        public void ComputeMD5HashGivesTheBase64DigestOfTheFile()
        {
            string file = Path.Combine(dir, "upload.txt");
            File.WriteAllText(file, "hello");
            // Expected value is the Base64 text of the MD5 digest of the five bytes written above.
            Assert.Equal("XUFAKrxLKna5cZ2REBfFkg==", new ComputeMD5Hash().GetFileContentMD5HashForAwsS3Upload(file));
        }

        /// <summary>
        /// Binding to port 0 lets the OS choose an unused loopback port. The probe is stopped right
        /// away so the caller can use that number.
        /// </summary>
        private static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }
    }
}
