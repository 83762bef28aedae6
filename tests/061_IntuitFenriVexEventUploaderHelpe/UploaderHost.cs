using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using CLSCLientLibrary.Crypto;
using Intuit.FenriVex.EventUploader;
using Intuit.FenriVex.EventUploader.Helper;

namespace Tests.EventUploaderHelper
{
    /// <summary>
    /// One host for a test: data folder with the encrypted uploader config and event map (same CryptUtil),
    /// the CLS library config naming an upload server on 127.0.0.1, $QBHOST_INI and the trace folder;
    /// then the uploader context is built again from them as the host does.
    /// </summary>
    internal sealed class UploaderHost : IDisposable
    {
        public const string CompanyGuid = "{5E3C4F2A-1B7D-4C19-9A0E-2F6B8D3C7A11}";
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "evup_" + Guid.NewGuid().ToString("N"));
        public readonly BlockingCollection<Dictionary<string, string>> Posts = new BlockingCollection<Dictionary<string, string>>();
        public int ReplyStatus = 200;
        // Each reply body is told apart (the uploader records it as its STTLogEntry), so a test reads the dump of its own event.
        readonly string replyTag = Guid.NewGuid().ToString("N");
        int replies;
        volatile string lastReply;
        readonly HttpListener listener = new HttpListener();
        readonly string oldIni = Environment.GetEnvironmentVariable("QBHOST_INI"), oldLogDir = Environment.GetEnvironmentVariable("QBHOST_LOG_DIR");

        public UploaderHost()
        {
            Directory.CreateDirectory(Path.Combine(Folder, "Components", "messages"));
            Directory.CreateDirectory(Path.Combine(Folder, "Components", "ti"));
            // The persistence folder, named in lower case by the code (one folder with the above on Windows).
            Directory.CreateDirectory(Path.Combine(Folder, "components", "messages"));
            File.WriteAllText(Path.Combine(Folder, "host.ini"), "[Host]\nDataFolder=" + Folder + "\nCompanyGuid=" + CompanyGuid +
                "\nVersion=34.0 R5\nLicenseNumber=1234-5678-9012-345\n");
            Environment.SetEnvironmentVariable("QBHOST_INI", Path.Combine(Folder, "host.ini"));
            Environment.SetEnvironmentVariable("QBHOST_LOG_DIR", Folder);
            Encrypt(@"Components/messages/TrackingUploaderConfig.xml",
                "<UploaderConfig><DiagnosticsFilePath>" + Path.Combine(Folder, "diag.xml") + "</DiagnosticsFilePath>" +
                "<WaitingTimeToUploadInMin>1</WaitingTimeToUploadInMin><EventsToUploadinAnAssync>0</EventsToUploadinAnAssync>" +
                "<ControlledRelease EnableQBN=\"false\" EnableSTT=\"true\" BucketSize=\"1\"/><Token>test-token</Token></UploaderConfig>");
            Encrypt(@"Components/ti/EncryptedDecodeMap.xml",
                "<event_map><event_type name=\"Banking\" id=\"12\" owner=\"olb\" description=\"Bank feeds\">" +
                "<event code=\"3\" name=\"Connect\" description=\"Connected a bank\" category=\"setup\" owner=\"olb\"/></event_type></event_map>");

            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/log/";
            probe.Stop();
            listener.Prefixes.Add(url);
            listener.Start();
            listener.BeginGetContext(OnRequest, null);
            File.WriteAllText(Path.Combine(Folder, "Components", "messages", "CLSLibraryConfig.xml"),
                "<CLSLibraryConfig><APIClient><Name>qbdt</Name><ApiKey>k1</ApiKey><RequestHeader>Authorization</RequestHeader>" +
                "<RequestHeaderValue>Intuit_APIKey intuit_apikey={APIKey}</RequestHeaderValue><ApiGatewayUrl>" + url + "</ApiGatewayUrl></APIClient></CLSLibraryConfig>");

            EventUploaderAPI.SetUploaderContextUnInitialized();
        }

        void Encrypt(string name, string xml)
        {
            File.WriteAllBytes(Path.Combine(Folder, name), new CryptUtil().EncryptData(Encoding.UTF8.GetBytes(xml)));
        }

        void OnRequest(IAsyncResult ar)
        {
            HttpListenerContext ctx;
            try { ctx = listener.EndGetContext(ar); } catch (Exception) { return; }
            listener.BeginGetContext(OnRequest, null);
            var form = new Dictionary<string, string>();
            foreach (string pair in new StreamReader(ctx.Request.InputStream).ReadToEnd().Split('&'))
            {
                string[] kv = pair.Split('=');
                form[Decode(kv[0])] = kv.Length > 1 ? Decode(kv[1]) : "";
            }
            lastReply = "status=done&n=1&reply=" + replyTag + "." + Interlocked.Increment(ref replies);
            byte[] reply = Encoding.UTF8.GetBytes(lastReply);
            Posts.Add(form);
            ctx.Response.StatusCode = ReplyStatus;
            ctx.Response.OutputStream.Write(reply, 0, reply.Length);
            ctx.Response.Close();
        }

        static string Decode(string s) { return Uri.UnescapeDataString(s.Replace('+', ' ')); }

        public Dictionary<string, string> NextPost()
        {
            Dictionary<string, string> post;
            if (!Posts.TryTake(out post, 10000)) throw new TimeoutException("no upload reached the server");
            return post;
        }

        /// <summary>The last reply as the uploader records it in STTLogEntry.</summary>
        public string LastReplyEntry { get { return lastReply.Replace("&", " ") + "||"; } }

        /// <summary>
        /// Waits for the worker's diagnostics dump of the event the server answered last (its STTLogEntry ends with
        /// that reply), and reads it back.
        /// </summary>
        public ContextPersist Diagnostics()
        {
            string path = Path.Combine(Folder, "diag.xml"), value;
            for (int i = 0; i < 100; i++, Thread.Sleep(100))
            {
                try
                {
                    var diag = new ContextPersist("UploaderDiagnostics", "DiagnosticInfo");
                    using (var file = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)) diag.Load(file);
                    if (diag.TryGetEntry("AnalyticsReporter", "STTLogEntry", out value) && value.EndsWith(LastReplyEntry)) return diag;
                }
                catch (Exception) { }
            }
            throw new TimeoutException("no diagnostics were dumped for " + lastReply);
        }

        public bool WaitForTrace(string text)
        {
            string path = Path.Combine(Folder, "ManagedTrace.log");
            for (int i = 0; i < 100; i++, Thread.Sleep(100))
            {
                if (File.Exists(path) && File.ReadAllText(path).Contains(text)) return true;
            }
            return false;
        }

        public void Dispose()
        {
            // the worker dumps after the reply: let it finish with this folder before it goes
            if (lastReply != null) try { Diagnostics(); } catch (TimeoutException) { }
            listener.Close();
            try { Directory.Delete(Folder, true); } catch (Exception) { }
            Environment.SetEnvironmentVariable("QBHOST_INI", oldIni);
            Environment.SetEnvironmentVariable("QBHOST_LOG_DIR", oldLogDir);
        }
    }
}
