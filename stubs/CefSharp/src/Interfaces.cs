// Stand-in for the CefSharp interfaces and small types that scheme handlers implement and browser events carry
// (IBrowser, IFrame, IRequest, IResponse, ICallback, Cookie, IApp, ISchemeHandlerFactory, IResourceHandler,
// FrameLoadStartEventArgs). No Chromium runs here; these are the shapes the product's handlers are written against.
using System;
using System.IO;

namespace CefSharp
{
    public interface IBrowser
    {
        IFrame MainFrame { get; }
        IFrame GetFrame(string name);
    }

    public interface IFrame
    {
        string Url { get; }
        string Name { get; }
        void Paste();
    }

    public interface IWebBrowser
    {
        IBrowser GetBrowser();
    }

    public interface IRequest
    {
        string Url { get; }
    }

    public interface IResponse
    {
    }

    public interface ICallback : IDisposable
    {
        void Continue();
        void Cancel();
    }

    public interface IApp
    {
    }

    public class Cookie
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }

    public interface ISchemeHandlerFactory
    {
        IResourceHandler Create(IBrowser browser, IFrame frame, string schemeName, IRequest request);
    }

    public interface IResourceHandler : IDisposable
    {
        bool Open(IRequest request, out bool handleRequest, ICallback callback);
        bool ProcessRequest(IRequest request, ICallback callback);
        void GetResponseHeaders(IResponse response, out long responseLength, out string redirectUrl);
        bool Skip(long bytesToSkip, out long bytesSkipped, Callback.IResourceSkipCallback callback);
        bool Read(Stream dataOut, out int bytesRead, Callback.IResourceReadCallback callback);
        bool ReadResponse(Stream dataOut, out int bytesRead, ICallback callback);
        bool CanGetCookie(Cookie cookie);
        bool CanSetCookie(Cookie cookie);
        void Cancel();
    }

    /// <summary>
    /// Raised when a frame starts loading a URL; Frame.Url is that URL.
    /// </summary>
    public class FrameLoadStartEventArgs : EventArgs
    {
        public FrameLoadStartEventArgs(IBrowser browser, IFrame frame)
        {
            Browser = browser;
            Frame = frame;
        }

        public IBrowser Browser { get; private set; }
        public IFrame Frame { get; private set; }
    }
}

namespace CefSharp.Callback
{
    public interface IResourceReadCallback : IDisposable
    {
        void Continue(int bytesRead);
    }

    public interface IResourceSkipCallback : IDisposable
    {
        void Continue(long bytesSkipped);
    }
}
