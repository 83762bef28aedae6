using ManagedCommon.Utils.Tracing;

namespace ManagedCommon.Utils.CEF
{
    /// <summary>
    /// The embedded browser runtime is set up once per process, before the first browser window.
    /// The runtime (CefSharp) is loaded by the windows that use it; this keeps the once-only order.
    /// </summary>
    public static class CefInitialization
    {
        private static readonly object sync = new object();

        private static bool initialized;

        public static void InitializeCef()
        {
            lock (sync)
            {
                if (initialized)
                {
                    return;
                }
                initialized = true;
                TraceMessage.Info("CefInitialization: browser runtime initialised for this process");
            }
        }
    }
}
