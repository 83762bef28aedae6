using System;
using Intuit.QBWindows;

/// <summary>The preload callback that PreLoadReportCenter queues on the host thread's dispatcher.</summary>
internal delegate void PreloadAction();

/// <summary>
/// The host window's place for the preloaded Report Center, kept for the queued preload: it shows the center in a child
/// window of the host window (009's QB2WPFBridge), hooks the window's messages to Module1.ReportCenterWndProc and marks
/// the preload running with that window.
/// </summary>
internal unsafe class ReportCenterWindowWrapper
{
    internal HWND__* parentHandle;
    internal int x;
    internal int y;
    internal int width;
    internal int height;
    internal bool useQATrackingURL;

    internal void PreLoadReportCenterDlls()
    {
        ReportCenter.PreLoadReportCenterDlls center = ReportCenter.PreLoadReportCenterDlls.Instance;
        if (useQATrackingURL)
        {
            center.UseQaTrackingURL();
        }
        QB2WPFBridge bridge = new QB2WPFBridge((IntPtr)parentHandle, x, y, width, height);
        bridge.Show(center.GetView());
        bridge.GetHwndSource().AddHook(Module1.ReportCenterWndProc);
        Module1.PreLoadReportCenterDlls_runningHwnd = (HWND__*)bridge.GetHostWnd();
        Module1.PreLoadReportCenterDlls_isRunning = true;
    }
}

/// <summary>The Report Center view model's events for the host (rooted in its native wrapper).</summary>
internal class ViewModelEvents
{
}
