/*
 * Loads, compares and saves the vendor rows of one item. GetData merges the server's vendor list
 * with the stored vendor-item rows, records each vendor's loaded NameKind in an instance
 * dictionary, and resets and recounts the alternates. The user's edits then go through
 * VendorItemEntity.Status into that class's static updated dictionary. GetUpdatedData picks the
 * rows whose recorded NameKind differs from the loaded one or that had no loaded entry, and
 * SaveDataBacktoDB serializes them to JSON and sends them through the data access layer.
 * Construction clears both dictionaries, and the initial one is filled with Add, so GetData is
 * meant to run once per model.
 */
namespace AlternateVendor.Model
{
    using AlternateVendor.Convertor;
    using AlternateVendor.DataAccessLayer;
    using AlternateVendor.Entity;
    using AlternateVendor.Resources;
    using AlternateVendor.Utils;
    using ManagedCommon.Utils.Tracing;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class AlternateVendorModel
    {
        /// <summary>
        /// Replaced on each GetData call and searched by VendRecNum in GetUpdatedData, so
        /// GetUpdatedData works on the last load.
        /// </summary>
        private List<VendorItemEntity> vendorItemData;

        /// <summary>
        /// Gets or sets vendorItemData
        /// </summary>
        public List<VendorItemEntity> VendorItemData
        {
            get { return vendorItemData; }
            set { vendorItemData = value; }
        }

        /// <summary>
        /// Maps VendRecNum to NameKind as loaded. It is filled with Add, so a repeated VendRecNum
        /// throws.
        /// </summary>
        private Dictionary<Int64, short> intialVendorItemMappingList = new Dictionary<Int64, short>();

        public AlternateVendorModel()
        {
            // The updated dictionary is static on VendorItemEntity, so this also discards edits
            // recorded by rows of any earlier model.
            ClearUpdatedVendorMappingList();
            ClearIntitalVendorMappingList();
        }

        /// <summary>
        /// Merges the server's vendor list with the stored vendor-item rows by VendRecNum, marks
        /// the preferred vendor, and records each row's starting NameKind. AlternateVendorCount starts
        /// again from the item's stored alternates.
        /// </summary>
        public List<VendorItemEntity> GetData(Int64 itemRecNum, Int64 prefVendRecNum)
        {
            List<VendorItemEntity> vendorItemDetailsFromDB = new List<VendorItemEntity>();
            vendorItemData = new List<VendorItemEntity>();
            VendorItemEntity vendorItemFromDB = null;
            StringAndJsonConvertor jsonConvertor = new StringAndJsonConvertor();
            String vendorItemDataDetails = String.Empty;
            String vendorItemDataFromDBDetails = String.Empty;
            // Reset before the loop recounts the stored alternates, so the four-alternate limit in
            // the Status setter starts from this item's data.
            AlternateVendorManager.AlternateVendorManagerInstance.CollectionsInstance.AlternateVendorCount = 0;

            try
            {
                // Both strings start empty and stay empty if the fetch fails, since the data
                // access layer catches its own exceptions.
                AlternateVendorDataAccessLayer.GetDataFromDBAndEdlist(ref vendorItemDataDetails, ref vendorItemDataFromDBDetails, itemRecNum);
                vendorItemData = jsonConvertor.JSONStringToListConvertor(vendorItemDataDetails, StringResources.vendorDataEdlistKey);
                vendorItemDetailsFromDB = jsonConvertor.JSONStringToListConvertor(vendorItemDataFromDBDetails, StringResources.vendorDataDBKey);


                if (vendorItemData != null && vendorItemData.Count != 0)
                {
                    if (vendorItemDetailsFromDB != null && vendorItemDetailsFromDB.Count != 0)
                    {
                        foreach (VendorItemEntity vendorItemIter in vendorItemData)
                        {
                            // Each row starts as None; the preferred vendor becomes Preferred and
                            // read-only.
                            vendorItemIter.VendorType = (short)VendorType.None;
                            if (vendorItemIter.VendRecNum == prefVendRecNum)
                            {
                                vendorItemIter.IsReadOnly = true;
                                vendorItemIter.VendorType = (short)VendorType.Preferred;
                            }

                            // Find returns the first stored row with the same VendRecNum, or null
                            // when the vendor has none.
                            vendorItemFromDB = vendorItemDetailsFromDB.Find(x => x.VendRecNum == vendorItemIter.VendRecNum);

                            if (vendorItemFromDB != null)
                            {
                                vendorItemIter.ItemCost = vendorItemFromDB.ItemCost;
                                vendorItemIter.NameTypeID = (short)AlternateVendor.Resources.Codes.Vendor;
                                vendorItemIter.ItemNotes = vendorItemFromDB.ItemNotes;
                                vendorItemIter.NameKind = vendorItemFromDB.NameKind;
                                // Uses SetStatus rather than Status, so loading neither moves
                                // AlternateVendorCount nor records an edit.
                                vendorItemIter.SetStatus(AlternateVendorManager.AlternateVendorManagerInstance.CollectionsInstance.getStatusFromNameKind(vendorItemFromDB.NameKind));
                                vendorItemIter.ModifiedDate = vendorItemFromDB.ModifiedDate;
                                vendorItemIter.ModifiedDateDB = TimestampToDateConvertor.convertFromtimestamp(vendorItemFromDB.ModifiedDate);
                                vendorItemIter.LeadTime = vendorItemFromDB.LeadTime;
                                vendorItemIter.ItemRecNum = vendorItemFromDB.ItemRecNum;
                                vendorItemIter.PurchaseUOM = vendorItemFromDB.PurchaseUOM;
                                vendorItemIter.VendorPartNum = vendorItemFromDB.VendorPartNum;

                                // A duplicate VendRecNum makes Add throw. The catch then ends the
                                // merge, and rows not yet reached keep the server values.
                                this.intialVendorItemMappingList.Add(vendorItemFromDB.VendRecNum, vendorItemFromDB.NameKind);

                                // A stored alternate that is not the preferred vendor takes one of
                                // the four slots and sorts as Alternate. For example, two such
                                // rows leave the count at 2.
                                if (vendorItemFromDB.NameKind == (short)NameKind.Alternate && vendorItemFromDB.VendRecNum != prefVendRecNum)
                                {
                                    AlternateVendorManager.AlternateVendorManagerInstance.CollectionsInstance.AlternateVendorCount++;
                                    vendorItemIter.VendorType = (short)VendorType.Alternate;
                                }
                                else if (vendorItemFromDB.NameKind == (short)NameKind.Alternate && vendorItemFromDB.VendRecNum == prefVendRecNum)
                                {
                                    // A preferred vendor stored as alternate is shown as None, and
                                    // the change is recorded. GetUpdatedData then finds it differs
                                    // from the loaded Alternate and includes it for saving.
                                    VendorItemEntity.UpdatedVendorMappingList.Add(vendorItemIter.VendRecNum, (short)NameKind.None);
                                    vendorItemIter.NameKind = (short)NameKind.None;
                                }
                            }
                            else
                            {
                                // A vendor with no stored row gets this item's number and a loaded
                                // NameKind of None.
                                vendorItemIter.NameTypeID = (short)AlternateVendor.Resources.Codes.Vendor;
                                vendorItemIter.ItemRecNum = itemRecNum;
                                intialVendorItemMappingList.Add(vendorItemIter.VendRecNum, (short)NameKind.None);
                            }
                        }
                    }
                    else
                    {
                        // With no stored rows at all, every vendor loads as None except the
                        // preferred one, which is marked Preferred and read-only.
                        foreach (VendorItemEntity vendorItem in vendorItemData)
                        {
                            vendorItem.VendorType = (short)VendorType.None;
                            if (vendorItem.VendRecNum == prefVendRecNum)
                            {
                                vendorItem.VendorType = (short)VendorType.Preferred;
                                vendorItem.IsReadOnly = true;
                            }
                            
                            vendorItem.ItemRecNum = itemRecNum;
                            vendorItem.NameTypeID = (short)AlternateVendor.Resources.Codes.Vendor;
                            intialVendorItemMappingList.Add(vendorItem.VendRecNum, (short)NameKind.None);
                        }
                    }
                }

                vendorItemDetailsFromDB = null;
            }
            catch (Exception exception)
            {
                TraceMessage.Error("Error in GetDataFromDBAndEdlist. Exception: " + exception.Message);
            }

            // Sorts by the numeric VendorType value, highest first. OrderByDescending is stable,
            // so rows of the same type keep the server's order.
            vendorItemData = vendorItemData.OrderByDescending(x => x.VendorType).ToList<VendorItemEntity>();
            return vendorItemData;
        }

        public Dictionary<Int64, short> GetUpdatedVendorMappingList()
        {
            return VendorItemEntity.UpdatedVendorMappingList;
        }

        public void ClearUpdatedVendorMappingList()
        {
            VendorItemEntity.UpdatedVendorMappingList.Clear();
        }

        public void ClearIntitalVendorMappingList()
        {
            intialVendorItemMappingList.Clear();
        }

        public Dictionary<Int64, short> GetInitialVendorItemMappingList()
        {
            return intialVendorItemMappingList;
        }

        /// <summary>
        /// Stores the caller's dictionary reference itself, so later changes made through either
        /// side are seen by both.
        /// </summary>
        public void SetInitialVendorItemMappingList(Dictionary<Int64, short> initialvendoritemmapping)
        {
            this.intialVendorItemMappingList = initialvendoritemmapping;
        }

        /// <summary>
        /// Builds the rows to save from the static updated dictionary. A recorded vendor's row is
        /// added when it had no loaded entry or its NameKind now differs. For example, a vendor
        /// loaded as None, set to Alternate and back to None is recorded as None and left out.
        /// </summary>
        public List<VendorItemEntity> GetUpdatedData()
        {
            List<VendorItemEntity> updatedRowDetails = new List<VendorItemEntity>();
            Dictionary<Int64, short> updatedVendorList = new Dictionary<Int64, short>();

            try
            {                
                updatedVendorList = this.GetUpdatedVendorMappingList();
                if (updatedVendorList != null && updatedVendorList.Count > 0)
                {
                    foreach (KeyValuePair<Int64, short> iter in updatedVendorList)
                    {
                        if (intialVendorItemMappingList.ContainsKey(iter.Key))
                        {
                            if (this.intialVendorItemMappingList[iter.Key] != iter.Value)
                            {
                                updatedRowDetails.Add(this.vendorItemData.Find(x => x.VendRecNum == iter.Key));
                            }
                        }
                        else
                        {
                            updatedRowDetails.Add(this.vendorItemData.Find(x => x.VendRecNum == iter.Key));
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                TraceMessage.Error("Error in GetUpdatedData. Error: " + exception.Message);
            }

            return updatedRowDetails;
        }

        public bool SaveDataBacktoDB(List<VendorItemEntity> updatedRowDetails)
        {
            // Starts true, so a null or empty list reports success without calling the server.
            bool success = true;
            StringAndJsonConvertor jsonConvertor = new StringAndJsonConvertor();

            try
            {                
                if (updatedRowDetails != null && updatedRowDetails.Count != 0)
                {
                    // Returns the data access layer's result unchanged; that result is false when
                    // the proxy call threw.
                    success = AlternateVendorDataAccessLayer.SaveDataToDB(jsonConvertor.ListToJSONStringConvertor(updatedRowDetails));
                }
            }
            catch (Exception exception)
            {
                TraceMessage.Error("Error in SaveDataBackToDB. Error: " + exception.Message);
            }

            return success;
        }
    }
}
