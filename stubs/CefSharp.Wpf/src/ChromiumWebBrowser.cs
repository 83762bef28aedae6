// Stand-in for CefSharp.Wpf.ChromiumWebBrowser and CefSharp.Wpf.CefSettings. No Chromium renders here: the
// control keeps its address and, like the browser's main frame, raises FrameLoadStart for each address it is
// sent to, so the windows' redirect handling runs on the URLs they navigate to.
using System;
using System.Windows.Controls;

namespace CefSharp.Wpf
{
    public class CefSettings : CefSettingsBase
    {
        public void SetOffScreenRenderingBestPerformanceArgs()
        {
            CefCommandLineArgs["disable-gpu"] = "1";
            CefCommandLineArgs["disable-gpu-compositing"] = "1";
            CefCommandLineArgs["enable-begin-frame-scheduling"] = "1";
            CefCommandLineArgs["disable-gpu-vsync"] = "1";
        }
    }

    public class ChromiumWebBrowser : ContentControl, IDisposable, IWebBrowser, IBrowser
    {
        private string address;

        /// <summary>The browser behind the control (the control itself here: one main frame, no others).</summary>
        public IWebBrowser WebBrowser { get { return this; } }

        public IBrowser GetBrowser() { return this; }

        public IFrame MainFrame { get { return new Frame(address); } }

        public IFrame GetFrame(string name) { return name == "main" ? MainFrame : null; }

        public event EventHandler<FrameLoadStartEventArgs> FrameLoadStart;

        public string Address
        {
            get { return address; }
            set
            {
                address = value;
                FrameLoadStart?.Invoke(this, new FrameLoadStartEventArgs(null, new Frame(value)));
            }
        }

        public bool IsDisposed { get; private set; }

        public void Dispose()
        {
            FrameLoadStart = null;
            IsDisposed = true;
        }

        private class Frame : IFrame
        {
            public Frame(string url)
            {
                Url = url;
            }

            public string Url { get; private set; }
            public string Name { get { return "main"; } }

            /// <summary>No page here to paste into.</summary>
            public void Paste() { }
        }
    }
}
