using System.Runtime.InteropServices;

namespace BrareTro.PaymentsIdentity
{
    /// <summary>Return codes the host reads from the payments calls.</summary>
    public enum StatusResult
    {
        OK_RESULT_RETURNED = 0,
        ERROR_OPERATION_ABORTED = 995,
    }

    /// <summary>The payments commands the browser (053) passes on by kind.</summary>
    public enum CommandType
    {
        UNKNOWN = 0,
    }

    /// <summary>The embedded IE's set-up for the identity sign-in pages (urlmon feature controls for this process).</summary>
    internal static class NativeMethods
    {
        private const int FEATURE_DISABLE_NAVIGATION_SOUNDS = 21;
        private const int SET_FEATURE_ON_PROCESS = 0x2;

        [DllImport("urlmon.dll")]
        private static extern int CoInternetSetFeatureEnabled(int feature, int flags, bool enable);

        public static void InitializeIEforIUSLogin() { SetFeature(true); }
        public static void UnInitializeIEforIUSLogin() { SetFeature(false); }

        private static void SetFeature(bool on)
        {
            try
            {
                CoInternetSetFeatureEnabled(FEATURE_DISABLE_NAVIGATION_SOUNDS, SET_FEATURE_ON_PROCESS, on);
            }
            catch (System.DllNotFoundException)
            {
                // No IE here: the sign-in window has nothing to set up.
            }
        }
    }
}

namespace BrareTro.Resources
{
    /// <summary>The payments identity's message texts.</summary>
    public static class StringResources
    {
        public const string MessageBoxTitle = "FenriVex Payments";
        public const string LogoutErrorMessageBoxLine1 = "You have been signed out of payments.";
        public const string LogoutErrorMessageBoxLine2 = "Sign in again to continue, or cancel to stop.";
        public const string LogoutErrorMessageBoxButtonOkText = "Sign In";
        public const string LogoutErrorMessageBoxButtonCancelText = "Cancel";
    }
}

namespace BrareTro.Properties
{
    // Namespace the payments identity manager imports; its settings live in the config engine (PaymentsIdentityConfiguration).
    internal static class NamespaceMarker
    {
    }
}

namespace BrareTro.ErrorHandling
{
    // Namespace the browser (053) imports from this assembly; it calls nothing in it.
    internal static class NamespaceMarker
    {
    }
}

namespace BrareTro.Util
{
    // Namespace the browser (053) imports from this assembly; it calls nothing in it.
    internal static class NamespaceMarker
    {
    }
}
