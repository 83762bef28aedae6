/*
 * Posts a string body over HTTP and saves a successful response body to a new temporary .dat file,
 * returning that file's full path, or an empty string when any step throws. SendPostData is the
 * blocking entry point: it runs ICSendPostData on the thread pool and waits for its result. Each
 * call to ICSendPostData replaces the shared httpClientInstance field with a new client.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Threading;

namespace InetClntUpdated.Transport
{
    public class TransportFunctions
    {
        private HttpClient httpClientInstance;

        public TransportFunctions()
        {
            httpClientInstance = null;
        }

        public String SendPostData(string url, string content, string contentType, int timeout, int contentLength)
        {
            String destFileName = "";
            try
            {
                // Task.Run plus .Result blocks the caller until the async post finishes;
                // exceptions arrive wrapped in AggregateException and also map to an empty string.
                destFileName = System.Threading.Tasks.Task.Run(async () => { return await ICSendPostData(url, content, contentType, timeout, contentLength); }).Result;
            }
            catch (Exception e)
            {
                destFileName = "";
            }
            return destFileName;
        }

        public async System.Threading.Tasks.Task<String> ICSendPostData(string url, string content, string contentType, int timeout, int contentLength)
        {
            String tempFileName = "";
            FileInfo fileInfo = null;
            Stream testStream = null;
            FileStream fileStream = null;


            try
            {
                httpClientInstance = new HttpClient();
                httpClientInstance.Timeout = TimeSpan.FromMilliseconds(timeout);
                HttpContent httpContent = new StringContent(content);
                // Content-Length comes from the caller rather than being computed from the content
                // string.
                httpContent.Headers.ContentLength = contentLength;
                httpContent.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(contentType);
                httpClientInstance.DefaultRequestHeaders.Add("Accept", "*/*");
                // OR-ing adds TLS 1.0, 1.1 and 1.2 to the process-wide ServicePointManager setting
                // without removing protocols already enabled.
                System.Net.ServicePointManager.SecurityProtocol |= System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12 | System.Net.SecurityProtocolType.Tls;
                HttpResponseMessage result = await httpClientInstance.PostAsync(url, httpContent, new CancellationToken());
                // On a non-success status testStream stays null, so the read loop below throws and
                // the method returns an empty string.
                if (result.IsSuccessStatusCode)
                {
                    Stream streamToReadFrom = await result.Content.ReadAsStreamAsync();
                    testStream = streamToReadFrom;
                }

                string tempFile = Path.GetTempFileName();
                fileInfo = new FileInfo(tempFile);
                // GetTempFileName creates an empty file; MoveTo renames it with a .dat extension,
                // e.g. tmp3F.tmp to tmp3F.dat, and fileInfo then points to the new path, which
                // FileMode.Open below needs because the file must already exist.
                fileInfo.MoveTo(Path.ChangeExtension(tempFile, ".dat"));
                tempFileName = fileInfo.FullName;

                fileStream = System.IO.File.Open(fileInfo.FullName, FileMode.Open, FileAccess.Write);

                int bytesRead;
                byte[] dataChunk = new byte[40000];

                while ((bytesRead = testStream.Read(dataChunk, 0, 40000)) > 0)
                {
                    fileStream.Write(dataChunk, 0, bytesRead);
                }
            }
            catch (Exception e)
            {
                return "";
            }
            finally
            {
                testStream?.Close();
                fileStream?.Close();
            }

            return tempFileName;

        }
}
}
