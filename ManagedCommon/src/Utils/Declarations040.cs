// Common-library classes the features bridge (040) calls (Module1.5, which names this library by its older
// namespace Intuit.FenriVex.ManagedCommon) and that ManagedCommon lacks: the LED log splunker, the simple hash, the
// multi-monitor selection window, the WPF window hook and the blind-spot window. Declarations only so far; the
// members 040 calls come next.
namespace ManagedCommon.Utils
{
    public class DotNetLEDSplunker
    {
    }

    public class SimpleHash
    {
    }

    public static class LaunchMonitorSelection
    {
    }

    public static class WindowManager
    {
    }

    public static class BlindSpotUI
    {
    }
}
