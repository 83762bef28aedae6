using System;
using System.Runtime.InteropServices;
using ManagedCommon.Utils;

namespace BrareTro
{
    /// <summary>BrareTro's calls into the host (FeaturesBridge.DLL); the values ManagedCommon's ProxyToQb already answers are taken from it.</summary>
    public partial class ProxyToQB
    {
        private const string Bridge = "FeaturesBridge.DLL";

        [DllImport(Bridge, EntryPoint = "GetSBSSettingsParameterFor")]
        private static extern string NativeGetSBSSettingsParameterFor(string key);

        [DllImport(Bridge, EntryPoint = "SetEMVNoFallbackAIDs")]
        private static extern bool NativeSetEMVNoFallbackAIDs(string aids);

        [DllImport(Bridge, EntryPoint = "SignInToPayments")]
        private static extern bool NativeSignInToPayments();

        [DllImport(Bridge, EntryPoint = "LogErrorMessage")]
        private static extern void NativeLogErrorMessage(string message);

        private readonly ProxyToQb host = new ProxyToQb();

        public string GetSBSSettingsParameterFor(string key) { return NativeGetSBSSettingsParameterFor(key); }

        /// <summary>Hands the host the comma-separated applications whose cards may not fall back to the stripe.</summary>
        public bool SetEMVNoFallbackAIDs(string aidList) { return NativeSetEMVNoFallbackAIDs(aidList); }

        /// <summary>Has the host sign the user in to payments; true when signed in.</summary>
        public bool SignInToPayments() { return NativeSignInToPayments(); }

        public void LogErrorMessage(string message) { NativeLogErrorMessage(message); }

        public string GetDbConnectionString() { return host.GetDbConnectionString(); }
    }
}
