/*
 * Forwards each IProxyToQB call unchanged to a P/Invoke import from FeaturesBridge.DLL; the public
 * wrappers add no logic, so how arguments and results cross to the host is set only on the private
 * extern declarations.
 */
namespace AlternateVendor.Utils
{
    using AlternateVendor.Constants;
    using System.Runtime.InteropServices;

    /// <summary>
    /// IProxyToQB over the host: every member calls the host's export of the same name in
    /// FeaturesBridge.DLL, which reads and writes the company's vendor and vendor-item rows.
    /// </summary>
    public class ProxyToQB : IProxyToQB
    {
        /// <summary>
        /// The item's record number crosses as a 64-bit long, and the returned JSON is copied into
        /// a managed string by the default marshaller.
        /// </summary>
        [DllImport(HostLibrary.FeaturesBridge, EntryPoint = "GetVendorEdlistDetails")]
        private static extern string NativeGetVendorEdlistDetails(long itemRecNum);

        [DllImport(HostLibrary.FeaturesBridge, EntryPoint = "GetVendorItemDetailsFromDB")]
        private static extern string NativeGetVendorItemDetailsFromDB(long itemRecNum);

        /// <summary>
        /// The JSON to save is marshalled as a null-terminated ANSI string (LPStr), stated
        /// explicitly; the tracking string below uses the default string marshalling.
        /// </summary>
        [DllImport(HostLibrary.FeaturesBridge, EntryPoint = "SaveVendorItemDataToDB")]
        private static extern bool NativeSaveVendorItemDataToDB([MarshalAs(UnmanagedType.LPStr)] string jsonStringWithObjectsToSave);

        /// <summary>
        /// The bool results here and above use the default P/Invoke marshalling of a 4-byte Win32
        /// BOOL.
        /// </summary>
        [DllImport(HostLibrary.FeaturesBridge, EntryPoint = "CheckIfUOMIsEnabled")]
        private static extern bool NativeCheckIfUOMIsEnabled();

        /// <summary>
        /// Nothing comes back from the host for a tracking call.
        /// </summary>
        [DllImport(HostLibrary.FeaturesBridge, EntryPoint = "TrackAlternateVendorSelection")]
        private static extern void NativeTrackAlternateVendorSelection(string trackingString);

        public string GetVendorEdlistDetails(long itemRecNum)
        {
            return NativeGetVendorEdlistDetails(itemRecNum);
        }

        public string GetVendorItemDetailsFromDB(long itemRecNum)
        {
            return NativeGetVendorItemDetailsFromDB(itemRecNum);
        }

        public bool SaveVendorItemDataToDB(string jsonStringWithObjectsToSave)
        {
            return NativeSaveVendorItemDataToDB(jsonStringWithObjectsToSave);
        }

        public bool CheckIfUOMIsEnabled()
        {
            return NativeCheckIfUOMIsEnabled();
        }

        public void TrackAlternateVendorSelection(string trackingString)
        {
            NativeTrackAlternateVendorSelection(trackingString);
        }
    }
}
