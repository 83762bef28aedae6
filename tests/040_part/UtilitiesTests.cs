/*
 * Calls the bridge's utilities and two window procedures through raw pointers, as the native host
 * does. Network calls go to an HttpListener on a free loopback port, where a one-shot handler
 * records each request. PDF search runs on a small hand-built PDF, MD5 on a three-byte file. The
 * window procedures are given a zeroed lParam buffer and a log folder. Each test gets its own
 * temporary folder and two 8-byte unmanaged blocks; Dispose frees them and restores QBHOST_INI.
 */
extern alias FeaturesInterop;

using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using Xunit;
using Bridge = FeaturesInterop::Module1;

namespace Tests.FeaturesInteropTests
{
    // The bridge's utilities (network calls, PDF search, MD5) and a window procedure, called as the native host calls
    // them: wide C strings, an 8-byte NetworkCalls block, a zeroed CComBSTR slot, lParam pointing at a zeroed buffer.
    public unsafe class UtilitiesTests : IDisposable
    {
        readonly string savedIni = Environment.GetEnvironmentVariable("QBHOST_INI");
        readonly string dir = Path.Combine(Path.GetTempPath(), "fiutil-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// block is passed as the NetworkCalls pointer and response as the CComBSTR slot. The
        /// bridge writes a BSTR pointer into response.
        /// </summary>
        readonly IntPtr block = Marshal.AllocHGlobal(8), response = Marshal.AllocHGlobal(8);

        public UtilitiesTests()
        {
            Directory.CreateDirectory(dir);
            // Zeroes the response slot so the bridge starts from an empty BSTR.
            Marshal.WriteInt64(response, 0);
        }

        public void Dispose()
        {
            Marshal.FreeHGlobal(block);
            Marshal.FreeHGlobal(response);
            Environment.SetEnvironmentVariable("QBHOST_INI", savedIni);
            Directory.Delete(dir, true);
        }

        [Fact]
        public void NetworkCommandAndS3UploadReachTheServerAndHandBackItsAnswer()
        {
            // Binding to port 0 makes the OS choose a free port. The listener is then stopped so
            // HttpListener can take over the same port.
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
            free.Stop();
            var server = new HttpListener();
            server.Prefixes.Add(url);
            server.Start();
            try
            {
                // Answer is started before the bridge call so a request is already being waited
                // for when it arrives.
                Task<string> seen = Answer(server, 200);
                fixed (char* u = url + "eoc", body = "<Ping/>", headers = "Content-Type: text/xml", verb = "post")
                {
                    // Returns 0 when the server answers 200. The lowercase verb arrives as POST,
                    // and the header's content type and the body reach the server.
                    Assert.Equal(0, Bridge.SendNetworkCommand((FeaturesInterop::NetworkCalls*)block, u, body, headers, verb, 10, (FeaturesInterop::ATL.CComBSTR*)response));
                }
                Assert.Equal("POST /eoc text/xml <Ping/>", seen.Result);
                Assert.Equal("answer to POST", Marshal.PtrToStringBSTR(Marshal.ReadIntPtr(response)));

                File.WriteAllText(Path.Combine(dir, "log.txt"), "upload me");
                // With a 403 answer, UploadFileToS3 returns 1, but the server's body is still
                // written to the response slot.
                seen = Answer(server, 403);
                fixed (char* u = url + "bucket/log.txt?X-Amz-Signature=1", file = Path.Combine(dir, "log.txt"), headers = "")
                {
                    Assert.Equal(1, Bridge.UploadFileToS3((FeaturesInterop::NetworkCalls*)block, u, file, headers, 10, (FeaturesInterop::ATL.CComBSTR*)response));
                }
                // The double space is the empty content type, since no headers were passed; the
                // file's text is the request body.
                Assert.Equal("PUT /bucket/log.txt  upload me", seen.Result);
                Assert.Equal("answer to PUT", Marshal.PtrToStringBSTR(Marshal.ReadIntPtr(response)));
            }
            finally
            {
                server.Close();
            }
        }

        /// <summary>
        /// Handles exactly one request on a pool thread. It returns "METHOD path content-type body"
        /// and replies with the given status and the text "answer to" plus the method.
        /// </summary>
        static Task<string> Answer(HttpListener server, int status)
        {
            return Task.Run(() =>
            {
                HttpListenerContext context = server.GetContext();
                string got;
                using (var reader = new StreamReader(context.Request.InputStream))
                {
                    got = context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath + " " + context.Request.ContentType + " " + reader.ReadToEnd();
                }
                byte[] answer = Encoding.UTF8.GetBytes("answer to " + context.Request.HttpMethod);
                context.Response.StatusCode = status;
                context.Response.OutputStream.Write(answer, 0, answer.Length);
                context.Response.Close();
                return got;
            });
        }

        [Fact]
        public void PdfSearchFindsBothStringsAndTheSinHoweverSpaced()
        {
            string pdf = Path.Combine(dir, "t4.pdf");
            string content = "BT /F1 12 Tf 72 720 Td (T4 Statement of Remuneration Paid) Tj 0 -20 Td (SIN 123 456 789) Tj ET";
            // The Length entry is the character count of the stream content, which ASCII writes at
            // one byte per character.
            File.WriteAllText(pdf, "%PDF-1.4\n1 0 obj\n<</Length " + content.Length + ">> stream\n" + content + "\nendstream\nendobj\n%%EOF\n", Encoding.ASCII);
            fixed (char* path = pdf, title = "Remuneration", sin = "123-456-789", spaced = "456 789", absent = "Jane Doe", empty = "", missing = Path.Combine(dir, "none.pdf"))
            {
                // The return is 1 when both strings are found and 0 when one is missing. A second
                // string that is empty, or whose spacing differs only in whitespace, counts as
                // found.
                Assert.Equal(1u, Bridge.IsStringPresentInPdf(path, title, spaced));
                Assert.Equal(1u, Bridge.IsStringPresentInPdf(path, title, empty));
                Assert.Equal(0u, Bridge.IsStringPresentInPdf(path, title, absent));
                // The SIN is given with dashes but is found in text where its groups are separated
                // by spaces.
                Assert.Equal(1u, Bridge.IsSinPresentInPdfForT4(path, sin));
                Assert.Equal(0u, Bridge.IsSinPresentInPdfForT4(path, absent));
                // A missing file gives uint.MaxValue rather than 0.
                Assert.Equal(uint.MaxValue, Bridge.IsStringPresentInPdf(missing, title, empty));
            }
        }

        [Fact]
        public void FileMd5IsTheBase64DigestS3Takes()
        {
            string file = Path.Combine(dir, "abc.txt");
            File.WriteAllText(file, "abc");
            fixed (char* path = file)
            {
                char* md5 = Bridge.ComputeFileMd5ForS3Upload(null, path);
                // The expected value is the Base64 form of the MD5 digest of "abc". The bridge
                // returns a BSTR, which the caller frees with FreeBSTR.
                Assert.Equal("kAFQmDzST7DWlj99KOF/cg==", new string(md5));
                Marshal.FreeBSTR((IntPtr)md5);
            }
        }

        [Fact]
        public void WindowsAnswerTheHapIdMessageAndSaveStateOnDestroy()
        {
            string ini = Path.Combine(dir, "qbhost.ini");
            File.WriteAllText(ini, "[Host]\nLogFolder=" + dir + "\n");
            Environment.SetEnvironmentVariable("QBHOST_INI", ini);
            // A 128-byte buffer, zeroed below, serves as lParam. The procedure writes the HAP id
            // into it as UTF-16.
            IntPtr buffer = Marshal.AllocHGlobal(128);
            try
            {
                Marshal.Copy(new byte[128], 0, buffer, 128);
                bool handled = false;
                // For the message id from GetWindowsHapIdMessage, the procedure returns zero and
                // fills the buffer.
                Assert.Equal(IntPtr.Zero, Bridge.ScheduledReportsCenterWindowProc(IntPtr.Zero, Bridge.GetWindowsHapIdMessage(), IntPtr.Zero, buffer, ref handled));
                Assert.Equal("HAP_SCHEDULED_REPORTS_CENTER", Marshal.PtrToStringUni(buffer));
                // Message 2 is WM_DESTROY. Handling it writes the SaveToDoRPTState call to
                // HostCalls.log in LogFolder.
                Bridge.ToDoWindowProc(IntPtr.Zero, 2, IntPtr.Zero, IntPtr.Zero, ref handled);
                Assert.Contains("FeaturesBridge SaveToDoRPTState", File.ReadAllText(Path.Combine(dir, "HostCalls.log")));
                // handled is still false after both window procedure calls.
                Assert.False(handled);
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }
    }
}
