// Stand-in for BrowserCore's interfaces: the window that hosts a browser control, and the logger handed to the platform.
using System;

namespace BrowserCore.Interfaces
{
    public interface IBrowserHostingWindow
    {
        void DoClose(IntPtr windowHandle);
        bool CanCloseBrowser();
    }

    public interface IBrowserLogger
    {
        void Info(string message);
        void Error(string message);
        void Warning(string message);
    }
}
