/*
 * Static wrappers around the server proxy held by the AlternateVendorManager singleton. One sends
 * a serialized vendor-item payload to be saved; the other fetches the item's vendor list and its
 * stored vendor-item rows. Both catch any exception, log it, and leave the caller with the default
 * result.
 */
namespace AlternateVendor.DataAccessLayer
{
    using ManagedCommon.Utils.Tracing;
    using System;

    public class AlternateVendorDataAccessLayer
    {
        public static bool SaveDataToDB(string dataToBeSaved)
        {
            // Stays false if the proxy call throws, so the caller sees a failed call and a refused
            // save the same way.
            bool success = false;
            try
            {
                success = AlternateVendorManager.AlternateVendorManagerInstance.ProxyToQBInstance.SaveVendorItemDataToDB(dataToBeSaved);
            }
            catch (Exception exception)
            {
                TraceMessage.Error("Error occurred in SaveDataToDB. Error: " + exception.Message);
            }

            return success;
        }

        /// <summary>
        /// Method to get Vendor and EdList details from the server
        /// </summary>
        /// <param name="vendorEdlistDetails">Vendor Item Data Edlist</param>
        /// <param name="vendorDBDetails">Vendor Data From DB</param>
        /// <param name="itemRecNum">ItemRec Num</param>        
        public static void GetDataFromDBAndEdlist(ref string vendorEdlistDetails, ref string vendorDBDetails, Int64 itemRecNum)
        {
            try
            {                
                // The two calls run in order. If this one throws, the second is skipped and both
                // ref strings keep the caller's values.
                vendorEdlistDetails = AlternateVendorManager.AlternateVendorManagerInstance.ProxyToQBInstance.GetVendorEdlistDetails(itemRecNum);
                vendorDBDetails = AlternateVendorManager.AlternateVendorManagerInstance.ProxyToQBInstance.GetVendorItemDetailsFromDB(itemRecNum);
            }
            catch (Exception exception)
            {
                TraceMessage.Error("Error in GetDataFromDBAndEdlist. Exception: " + exception.Message);
            }
        }
    }
}
