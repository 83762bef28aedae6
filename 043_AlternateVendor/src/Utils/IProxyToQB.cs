using AlternateVendor.Entity;

namespace AlternateVendor.Utils
{
    /// <summary>
    /// The "Interface to QB" is the proxy or the Interop assembly to the 
    /// actual QB assembly
    /// </summary>
    public interface IProxyToQB
    {
        /// <summary>
        /// Record numbers identify the item in the host application.
        /// </summary>
        string GetVendorEdlistDetails(long itemRecNum);
        string GetVendorItemDetailsFromDB(long itemRecNum);
        /// <summary>
        /// Takes the JSON produced by ListToJSONStringConvertor; the result reports whether saving
        /// succeeded.
        /// </summary>
        bool SaveVendorItemDataToDB(string jsonStringWithObjectsToSave);
        bool CheckIfUOMIsEnabled();
        void TrackAlternateVendorSelection(string trackingString);
    }
}
