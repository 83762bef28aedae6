// Stand-in for CefSharp.CefSharpSettings: process-wide settings read when the embedded browser starts.
// No browser runs here, so the values are only kept.
namespace CefSharp
{
    public static class CefSharpSettings
    {
        /// <summary>
        /// Whether the browser shuts down by itself when the process exits.
        /// </summary>
        public static bool ShutdownOnExit { get; set; } = true;
    }
}
