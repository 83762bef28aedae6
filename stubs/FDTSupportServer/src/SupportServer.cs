// Stands in for the support cloud that File Doctor (038) sends damaged company files to, on http://127.0.0.1:<port>/:
// the upload service (GET upload/offset?session=S, POST upload/chunk?session=S&offset=N, GET upload/hash?session=S;
// session S is stored as <folder>/S.upload) and the case service FDTRequest.asmx (SOAP CreateRecord: the record is
// stored as <folder>/<case id>.xml and the case id "FDT-<n>" answered).
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace FDTSupportServer
{
    public class SupportServer : IDisposable
    {
        private readonly HttpListener m_listener = new HttpListener();
        private readonly string m_folder;
        private int m_cases;

        public SupportServer(int port, string folder)
        {
            m_folder = folder;
            Directory.CreateDirectory(folder);
            m_cases = Directory.GetFiles(folder, "FDT-*.xml").Length;
            m_listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            m_listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public static void Main(string[] args)
        {
            using (new SupportServer(int.Parse(args[0]), args[1]))
            {
                Console.WriteLine("Support server on http://127.0.0.1:" + args[0] + "/ (Enter stops it)");
                Console.ReadLine();
            }
        }

        public void Dispose()
        {
            m_listener.Close();
        }

        private void Serve()
        {
            while (m_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = m_listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    Answer(context, Handle(context.Request));
                }
                catch (Exception ex)
                {
                    context.Response.StatusCode = 400;
                    Answer(context, ex.Message);
                }
            }
        }

        private string Handle(HttpListenerRequest request)
        {
            string path = request.Url.AbsolutePath.TrimEnd('/');
            if (path.EndsWith("FDTRequest.asmx", StringComparison.OrdinalIgnoreCase))
            {
                return CreateRecord(request);
            }
            string session = request.QueryString["session"];
            if (string.IsNullOrEmpty(session) || session.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                throw new ArgumentException("no session");
            }
            string file = Path.Combine(m_folder, session + ".upload");
            long held = File.Exists(file) ? new FileInfo(file).Length : 0;
            if (path.EndsWith("/offset"))
            {
                return held.ToString();
            }
            if (path.EndsWith("/hash"))
            {
                using (SHA1 sha = SHA1.Create())
                {
                    return BitConverter.ToString(sha.ComputeHash(File.ReadAllBytes(file))).Replace("-", "").ToLowerInvariant();
                }
            }
            if (path.EndsWith("/chunk") && request.HttpMethod == "POST")
            {
                long offset = long.Parse(request.QueryString["offset"]);
                if (offset > held)
                {
                    throw new ArgumentException("offset " + offset + " beyond " + held);
                }
                using (FileStream stored = new FileStream(file, FileMode.OpenOrCreate, FileAccess.Write))
                {
                    stored.SetLength(offset);
                    stored.Position = offset;
                    request.InputStream.CopyTo(stored);
                    return stored.Length.ToString();
                }
            }
            throw new ArgumentException("unknown request " + path);
        }

        private string CreateRecord(HttpListenerRequest request)
        {
            XDocument envelope = XDocument.Load(request.InputStream);
            XElement record = envelope.Descendants().First(e => e.Name.LocalName == "record");
            string caseId = "FDT-" + Interlocked.Increment(ref m_cases);
            record.Save(Path.Combine(m_folder, caseId + ".xml"));
            XNamespace soap = "http://schemas.xmlsoap.org/soap/envelope/";
            XNamespace ns = "http://tempuri.org/";
            return new XDocument(new XElement(soap + "Envelope", new XElement(soap + "Body",
                new XElement(ns + "CreateRecordResponse", new XElement(ns + "CreateRecordResult", caseId))))).ToString();
        }

        private static void Answer(HttpListenerContext context, string text)
        {
            byte[] body = Encoding.UTF8.GetBytes(text);
            if (text.StartsWith("<"))
            {
                context.Response.ContentType = "text/xml; charset=utf-8";
            }
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }
}
