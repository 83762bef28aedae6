/*
 * Resource handler for requests on the custom scheme, supplying no content.
 * CefSharpSchemeHandlerFactory builds one handler per matching request. Open declines the request,
 * and cookies are refused. ProcessRequest continues at once. The response has zero length and no
 * redirect, and reads return no bytes.
 */
using System.IO;
using CefSharp;
using ManagedCommon.Utils.Tracing;

namespace PAuthHelper.Utils
{
    /// <summary>
    /// This is a custom class that implements the CefSharp IResourceHandler Interface to handle 
    /// all the processing for the request by the custom schemes opened in CefSharp.Wpf.ChromiumWebBrowser.
    /// </summary>
    class CefSharpSchemeResourceHandler : IResourceHandler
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
            // Zero length and a null redirect mean the browser gets an empty response rather than
            // being sent elsewhere.
            responseLength = 0;
            redirectUrl = null;
            TraceMessage.Info("Setting response length as zero and redirecturl to null");
            return null;
        }

        public void GetResponseHeaders(IResponse response, out long responseLength, out string redirectUrl)
        {
            responseLength = 0;
            redirectUrl = null;
            TraceMessage.Info("Setting response header length as zero and redirecturl to null");
        }

        public bool Open(IRequest request, out bool handleRequest, ICallback callback)
        {
            // Both outputs are false, so the request is not taken through this path.
            handleRequest = false;
            return false;
        }

        public bool ProcessRequest(IRequest request, ICallback callback)
        {
            // Proceed onto next request since we don't handle the request.
            callback.Continue();
            return true;
        }

        public bool ProcessRequestAsync(IRequest request, ICallback callback)
        {
            // Always process it synchronously
            return false;
        }

        public bool Read(Stream dataOut, out int bytesRead, CefSharp.Callback.IResourceReadCallback callback)
        {
            // Returns false with no bytes, so no body data comes from this path.
            bytesRead = -1;
            return false;
        }

        public bool ReadResponse(Stream dataOut, out int bytesRead, ICallback callback)
        {
            // The callback is signalled before returning, so the read completes at once with zero
            // bytes.
            callback.Continue();
            bytesRead = 0;
            return true;
        }

        public bool Skip(long bytesToSkip, out long bytesSkipped, CefSharp.Callback.IResourceSkipCallback callback)
        {
            // Nothing is ever skipped, yet the skip is reported as successful.
            bytesSkipped = 0;
            return true;
        }
    }
}
