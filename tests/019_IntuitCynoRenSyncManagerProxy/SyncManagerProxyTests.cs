/*
 * Tests the sync manager proxy against a sync manager service run over HTTP on a free loopback
 * port. The class fixture, shared by all tests here, creates a temp folder holding a company file.
 * It also writes a host settings file naming that folder and the service address and starts the
 * service; each test instance then points QBHOST_INI at that file. Tests dispatch instance and
 * file-open messages and wait for each to finish without error. They then check what the sync
 * manager registered, or call the proxy's session object directly through its authorization,
 * writeback and chunked transfer interfaces.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Text;
using System.Threading;
using Intuit.CynoRen.QBBridge;
using Intuit.CynoRen.SyncManagerProxy.Common.Interfaces;
using Intuit.CynoRen.SyncManagerProxy.Common.RequestProcessor;
using Intuit.CynoRen.SyncManagerProxy.ServiceClient;
using Intuit.CynoRen.SyncManagerServiceCommonTypes;
using Xunit;

namespace Tests.SyncManagerProxy
{
    /// <summary>
    /// A company file on disk, the host settings naming it, and the sync manager stand-in on 127.0.0.1.
    /// </summary>
    public class SyncManagerFixture : IDisposable
    {
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "smproxy_" + Guid.NewGuid().ToString("N"));
        public readonly string CompanyFile;
        public readonly string Ini;
        public readonly SyncManagerService.SyncManagerService SyncManager = new SyncManagerService.SyncManagerService();
        /// <summary>
        /// The value before the tests, put back when the fixture is disposed.
        /// </summary>
        private readonly string hostIniBefore = Environment.GetEnvironmentVariable("QBHOST_INI");

        public SyncManagerFixture()
        {
            Directory.CreateDirectory(Folder);
            CompanyFile = Path.Combine(Folder, "Books.QBW");
            File.WriteAllText(CompanyFile, "company");
            // Port 0 lets the OS pick a free port, which is read and released for the service to
            // bind.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            string address = "http://127.0.0.1:" + port + "/SyncManager";
            Ini = Path.Combine(Folder, "qbhost.ini");
            // The settings give the data folder and the address the service is started on below.
            File.WriteAllText(Ini, "[Host]\nDataFolder=" + Folder + "\n[SyncManager]\nAddress=" + address + "\n");
            SyncManager.Start(new Uri(address));
        }

        public void Dispose()
        {
            SyncManager.Stop();
            Environment.SetEnvironmentVariable("QBHOST_INI", hostIniBefore);
            Directory.Delete(Folder, true);
        }
    }

    public class SyncManagerProxyTests : IClassFixture<SyncManagerFixture>
    {
        /// <summary>
        /// Messages and GetInstance key the instance by this process's id, so all tests share the
        /// one registered instance.
        /// </summary>
        private static readonly int Pid = Process.GetCurrentProcess().Id;
        private readonly SyncManagerFixture fx;

        public SyncManagerProxyTests(SyncManagerFixture fx)
        {
            this.fx = fx;
            // Set per test instance; the fixture writes the file but does not set the variable.
            Environment.SetEnvironmentVariable("QBHOST_INI", fx.Ini);
        }

        /// <summary>
        /// Messages complete asynchronously; this waits up to 30 seconds and fails on a timeout or
        /// on any error stored on the message.
        /// </summary>
        private static void Dispatch(Message message)
        {
            message.Dispatch();
            Assert.True(message.WaitForCompletion(TimeSpan.FromSeconds(30)));
            Assert.Null(message.Error);
        }

        private void OpenCompanyFile()
        {
            // The instance is announced before the file-open message that names the same process
            // id.
            Dispatch(new QBInstanceInfoNotifyMessage(Pid, 34, "Pro", false, true));
            Dispatch(new CompanyFileOpenMessage(Pid, fx.CompanyFile, "/opt/qb", "Pro", "Pro", 34, 1, 34, 5));
        }

        // The proxy's service object, made as the WCF service host makes it for a session (net.pipe does not carry calls under Mono).
        private static object NewSession()
        {
            // The type is found by name in the assembly holding Message and made with its
            // parameterless constructor, so each call gives a separate session object.
            return Activator.CreateInstance(typeof(Message).Assembly.GetType("Intuit.CynoRen.SyncManagerProxy.ProxyService.ServiceImplementation"));
        }

        [Fact]
        public void InstanceAndOpenCompanyFileAreRecordedAndRegistered_ClosingClearsThePath()
        {
            OpenCompanyFile();

            QBInstanceInfo registered = fx.SyncManager.GetInstance(Pid);
            Assert.Equal(fx.CompanyFile, registered.PathToCompanyFileOpen);
            Assert.Equal(QBStatusForWriteback.SMIsRunning | QBStatusForWriteback.MultiInstanceModeEnabled, registered.Status);
            Assert.Equal(34, registered.QBMajorVersion);
            CompanyFileRegistrationInfo recorded = QBBridgeSharedFactory.GetCompanyFileInfoRepository().GetCompanyFileInfo(fx.CompanyFile);
            // The feature flags recorded for the file in the shared repository are checked apart
            // from what the sync manager registered.
            Assert.Equal(ProxyFeatures.ChunkedPayloadTransfer, recorded.ProxyFeaturesImplemented);
            // the proxy service registers its address once its host is open
            for (int i = 0; i < 100 && fx.SyncManager.GetInstance(Pid).ProxyEndPoint == ""; i++) Thread.Sleep(100);
            // The proxy endpoint is filled in asynchronously, so the loop above polls it up to 100
            // times, 100 ms apart, before this check.
            Assert.StartsWith("net.pipe://localhost/SMProxy", fx.SyncManager.GetInstance(Pid).ProxyEndPoint);

            Dispatch(new CompanyFileClosedMessage(Pid, fx.CompanyFile));
            // Closing sets the registered path to an empty string, not null.
            Assert.Equal("", fx.SyncManager.GetInstance(Pid).PathToCompanyFileOpen);
        }

        [Fact]
        public void AuthorizeForSync_OpenFileGetsCredentials_OtherPathIsRefused()
        {
            OpenCompanyFile();
            var authorization = (ICompanyFileAuthorization)NewSession();

            QBCredentials credentials = authorization.AuthorizeCompanyFileForSync(fx.CompanyFile);
            Assert.NotEmpty(credentials.Username);
            Assert.NotEmpty(credentials.Password);

            // A path that is not the open file is refused with a fault whose detail is
            // CompanyFileIsNotOpen.
            var fault = Assert.Throws<FaultException<AuthorizeAccessFault>>(() => authorization.AuthorizeCompanyFileForSync(fx.CompanyFile + ".other"));
            Assert.Equal(CompanyFileAuthorizationStatusCodes.CompanyFileIsNotOpen, fault.Detail.ErrorCode);
        }

        [Fact]
        public void WritebackSession_AppliesQbXmlThroughTheRequestProcessor()
        {
            OpenCompanyFile();
            var oAuth = new OAuthCredentials { ConsumerKey = "ck", ConsumerKeySecret = "cs", AccessKey = "ak", AccessKeySecret = "as" };
            ((ICompanyFileAuthorization)NewSession()).AuthorizeCompanyFileForOAuth(fx.CompanyFile, "123", oAuth);
            // The OAuth authorization was made through another session object, so the writeback
            // session sees authorizations beyond the object that made them.
            var writeback = (IWritebackRequestHandler)NewSession();

            writeback.BeginWritebackSession(fx.CompanyFile, "123", oAuth);
            // A company query in qbXML; the reply's name Books matches the company file Books.QBW.
            QBSDKServiceResult result = writeback.ApplyWritebackChanges(
                "<?xml version=\"1.0\"?><QBXML><QBXMLMsgsRq onError=\"stopOnError\"><CompanyQueryRq requestID=\"7\" /></QBXMLMsgsRq></QBXML>");
            writeback.EndWritebackSession();

            Assert.Contains("<CompanyQueryRs statusCode=\"0\"", result.SDKResponse);
            Assert.Contains("<CompanyName>Books</CompanyName>", result.SDKResponse);
        }

        [Fact]
        public void WritebackSession_RefusesOtherOAuthTokenAndOverlongCredentials()
        {
            OpenCompanyFile();
            var oAuth = new OAuthCredentials { AccessKey = "ak", AccessKeySecret = "as" };
            ((ICompanyFileAuthorization)NewSession()).AuthorizeCompanyFileForOAuth(fx.CompanyFile, "456", oAuth);
            var writeback = (IWritebackRequestHandler)NewSession();

            // The same access key with a different secret than the one authorized for this realm
            // gives an authorization fault.
            Assert.Throws<FaultException<AuthorizeAccessFault>>(() =>
                writeback.BeginWritebackSession(fx.CompanyFile, "456", new OAuthCredentials { AccessKey = "ak", AccessKeySecret = "other" }));
            // A 17-byte password is refused by the request processor with its own fault type
            // rather than an authorization fault.
            Assert.Throws<FaultException<RequestProcessorFault>>(() => writeback.BeginWritebackSessionWithQBCredentials(fx.CompanyFile,
                new QBCredentials { Username = Encoding.UTF8.GetBytes("user"), Password = Encoding.UTF8.GetBytes(new string('p', 17)) }));
        }

        [Fact]
        public void ChunkedPayload_WrittenInChunksReadsBackEqual()
        {
            // 10000 bytes with value i*7 cut to a byte, a repeating pattern rather than all equal
            // bytes.
            byte[] payload = Enumerable.Range(0, 10000).Select(i => (byte)(i * 7)).ToArray();
            var transfer = (IChunkedPayloadTransfer)NewSession();

            transfer.OpenWrite(4242);
            // The buffer is larger than each chunk and AddPayloadChunk is given count, so only the
            // first count bytes of each write may be stored.
            var buffer = new byte[1500];
            for (int offset = 0; offset < payload.Length; offset += 1000)
            {
                int count = Math.Min(1000, payload.Length - offset);
                Array.Copy(payload, offset, buffer, 0, count);
                transfer.AddPayloadChunk(buffer, count);
            }
            transfer.CloseWriter();

            transfer.OpenRead(4242);
            var read = new MemoryStream();
            byte[] chunk;
            do
            {
                chunk = transfer.ReadPayloadChunk();
                read.Write(chunk, 0, chunk.Length);
            } while (chunk.Length == 4096);
            transfer.CloseReader();

            Assert.Equal(payload, read.ToArray());
            // After CloseReader, another read faults with GenericFault.
            Assert.Throws<FaultException<GenericFault>>(() => transfer.ReadPayloadChunk());
        }
    }
}
