/*
 * Answers each request with an empty result and no cookies. Open declines and sends the browser to
 * the older ProcessRequest path, where ProcessRequest continues at once. The header and response
 * getters report zero length and no redirect. Both cookie checks refuse.
 */
using CefSharp;
using CefSharp.Callback;
using System.IO;

namespace WebmailOAuthHelper.Utils
{
    internal class CefSharpSchemeResourceHandler : IResourceHandler
    {
        public void Cancel()
        {
        }

        public bool CanGetCookie(Cookie cookie)
        {
            return false;
        }

        public bool CanSetCookie(Cookie cookie)
        {
            return false;
        }

        public void Dispose()
        {
        }

        public Stream GetResponse(IResponse response, out long responseLength, out string redirectUrl)
        {
            responseLength = 0L;
            redirectUrl = null;
            ManagedCommon.Utils.Tracing.TraceMessage.Info("WebMailOauth: Setting response length as zero and redirecturl to null");

            return null;
        }

        public void GetResponseHeaders(IResponse response, out long responseLength, out string redirectUrl)
        {
            responseLength = 0L;
            redirectUrl = null;
            ManagedCommon.Utils.Tracing.TraceMessage.Info("WebMailOauth: Setting response header length as zero and redirecturl to null");

        }

        /// <summary>
        /// Returning false with handleRequest false makes CefSharp fall back to ProcessRequest
        /// instead of handling the request here.
        /// </summary>
        public bool Open(IRequest request, out bool handleRequest, ICallback callback)
        {
            handleRequest = false;
            return false;
        }

        public bool ProcessRequest(IRequest request, ICallback callback)
        {
            // Continuing at once tells the browser the request is processed, so it moves on to the
            // response headers without waiting.
            callback.Continue();
            return true;
        }

        public bool ProcessRequestAsync(IRequest request, ICallback callback)
        {
            return false;
        }

        /// <summary>
        /// A bytesRead of -1 with false makes CefSharp fall back to ReadResponse.
        /// </summary>
        public bool Read(Stream dataOut, out int bytesRead, IResourceReadCallback callback)
        {
            bytesRead = -1;
            return false;
        }

        public bool ReadResponse(Stream dataOut, out int bytesRead, ICallback callback)
        {
            callback.Continue();
            bytesRead = 0;
            return true;
        }

        public bool Skip(long bytesToSkip, out long bytesSkipped, IResourceSkipCallback callback)
        {
            bytesSkipped = 0;
            return true;
        }
    }
}
