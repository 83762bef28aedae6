/*
 * Holds one vendor row of an item for a WPF grid, raising PropertyChanged from each notifying
 * setter so bindings refresh. The Status setter enforces the alternate-vendor rule through the
 * manager's shared AlternateVendorCount: switching a vendor from none to alternate is refused once
 * four alternates exist, and switching back frees a slot. Each accepted change goes into a static
 * VendRecNum-to-NameKind dictionary shared by every instance. The model later compares that
 * dictionary with the loaded values to choose the rows to save. SetStatus sets the status without
 * any of this and is used when loading stored values.
 */
namespace AlternateVendor.Entity
{
    using AlternateVendor.Convertor;
    using AlternateVendor.Resources;
    using AlternateVendor.Utils;
    using ManagedCommon.Model;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Threading;

    public class VendorItemEntity:INotifyPropertyChanged
    {
        /// <summary>
        /// These are the NameKind values the Status setter writes: NameKindNone when a row stops
        /// being an alternate, NameKindAlternate when it becomes one.
        /// </summary>
        private const short NameKindNone = 0;
        private const short NameKindAlternate = 1;

        /// <summary>
        /// The model sets this from a VendorType value and sorts rows by it. It raises no
        /// notification.
        /// </summary>
        public short VendorType { get; set; }
        /// <summary>
        /// The model fills this from ModifiedDate through the timestamp convertor. It raises no
        /// notification.
        /// </summary>
        public string ModifiedDateDB {get;set; }
        private short nameTypeID;
        private long vendRecNum;
        private long itemRecNum;
        private string itemNotes;
        private Nullable<double> itemCost;
        private string purchaseUOM;
        private Nullable<double> leadTime;
        private string modifiedTime;
        private string modifiedDateDB;
        private short nameKind;
        private string vendorName;
        private string status;
        private double lastCost;
        private double lastQty;
        private string lastDate;
        private string vendorPartNum;
        private short vendorType;
        private bool isReadOnly;

        public short NameTypeID
        {
            get
            {
                return nameTypeID;
            }

            set
            {
                nameTypeID = value;
                NotifyPropertyChanged("NameTypeID");
            }
        }

        /// <summary>
        /// Static, so every row writes into one dictionary. An entry lasts until something clears
        /// it, and the model clears it when it is constructed.
        /// </summary>
        private static Dictionary<Int64, short> updatedVendorItemMappingList = new Dictionary<Int64, short>();
        public static Dictionary<Int64, short> UpdatedVendorMappingList
        {
            get
            {
                return updatedVendorItemMappingList;
            }
        }

        public Int64 VendRecNum
        {
            get
            {
                return vendRecNum;
            }

            set
            {
                vendRecNum = value;
                NotifyPropertyChanged("VendRecNum");
            }
        }

        public Int64 ItemRecNum
        {
            get
            {
                return itemRecNum;
            }

            set
            {
                itemRecNum = value;
                NotifyPropertyChanged("ItemRecNum");
            }
        }

        public string ItemNotes
        {
            get
            {
                return itemNotes;
            }

            set
            {
                itemNotes = value;
                NotifyPropertyChanged("ItemNotes");
            }
        }

        public Nullable<double> ItemCost
        {
            get
            {
                return itemCost;
            }

            set
            {
                itemCost = value;
                NotifyPropertyChanged("ItemCost");
            }
        }

        public string PurchaseUOM
        {
            get
            {
                return purchaseUOM;
            }

            set
            {
                purchaseUOM = value;
                NotifyPropertyChanged("PurchaseUOM");
            }
        }

        public Nullable<double> LeadTime
        {
            get
            {
                return leadTime;
            }

            set
            {
                leadTime = value;
                NotifyPropertyChanged("LeadTime");
            }
        }

        public string ModifiedDate
        {
            get
            {
                return modifiedTime;
            }

            set
            {
                modifiedTime = value;
                NotifyPropertyChanged("ModifiedDate");
            }
        }

        public short NameKind
        {
            get
            {
                return nameKind;
            }

            set
            {
                nameKind = value;
                NotifyPropertyChanged("NameKind");
            }
        }

        public string VendorName
        {
            get
            {
                return vendorName;
            }

            set
            {
                vendorName = value;
                NotifyPropertyChanged("VendorName");
            }
        }

        /// <summary>
        /// Assigns the field without notifying, counting or recording a mapping, so filling rows
        /// from stored data is not treated as a user edit.
        /// </summary>
        public void SetStatus(String statusValue)
        {
            status = statusValue;
        }

        public string Status
        {
            get
            {                
                return status;
            }

            set
            {
                // Only two transitions do anything, judged by statusCodeConverter on the new and
                // old strings. Any other value, including setting the current status again, leaves
                // the field unchanged and raises no notification.
                String oldStatusValue = "";
                oldStatusValue = status;

                if (AlternateVendorManager.AlternateVendorManagerInstance.CollectionsInstance.statusCodeConverter(value).Equals(AlternateVendor.Utils.Collections.Status.None)
                    && AlternateVendorManager.AlternateVendorManagerInstance.CollectionsInstance.statusCodeConverter(oldStatusValue).Equals(AlternateVendor.Utils.Collections.Status.Alternate))
                {
                    // Going from alternate to none frees one of the four alternate slots before
                    // the change is recorded.
                    AlternateVendorManager.AlternateVendorManagerInstance.CollectionsInstance.AlternateVendorCount--;
                    NameKind = NameKindNone;                    
                    // Besides recording VendRecNum with the new NameKind, this call stores value
                    // in the status field. The field changes here, not by direct assignment.
                    this.addInUpdatedMappingList(this.VendRecNum, this.NameKind, value);
                    NotifyPropertyChanged("Status");
                }
                else if (AlternateVendorManager.AlternateVendorManagerInstance.CollectionsInstance.statusCodeConverter(value).Equals(AlternateVendor.Utils.Collections.Status.Alternate)
                         && AlternateVendorManager.AlternateVendorManagerInstance.CollectionsInstance.statusCodeConverter(oldStatusValue).Equals(AlternateVendor.Utils.Collections.Status.None))
                {
                    // The limit is checked before the increment. With 3 alternates the change is
                    // accepted and the count becomes 4; with 4 it is refused.
                    if (AlternateVendorManager.AlternateVendorManagerInstance.CollectionsInstance.AlternateVendorCount < 4)
                    {
                        AlternateVendorManager.AlternateVendorManagerInstance.CollectionsInstance.AlternateVendorCount++;
                        NameKind = NameKindAlternate;                        
                        this.addInUpdatedMappingList(this.VendRecNum, this.NameKind, value);
                        NotifyPropertyChanged("Status");
                    }
                    else
                    {
                        // On refusal the field is rewritten as the None status name and the
                        // warning box is shown.
                        this.status = AlternateVendor.Utils.Collections.Status.None.ToString();
                        ShowMoreThanFourVendorsWarning();

                        // The notification is queued on the current thread's dispatcher instead of
                        // being raised inline. It runs after this setter returns, and the binding
                        // then reads back None.
                        Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() =>
                        {
                            NotifyPropertyChanged("Status");
                        }));                        
                    }
                }
            }
        }

        /// <summary>
        /// The warning box is WPF; in a method of its own, a runtime without WPF (Mono) fails only
        /// when the box is due, not on every status change.
        /// </summary>
        private static void ShowMoreThanFourVendorsWarning()
        {
            CustomMessageBox.ShowOK(StringResources.warningMoreThanFourVendors, StringResources.warningTitle, StringResources.okButtonText, MessageBoxImage.Warning);
        }

        public double LastCost
        {
            get
            {
                return lastCost;
            }

            set
            {
                lastCost = value;
                NotifyPropertyChanged("LastCost");
            }
        }

        public double LastQty
        {
            get
            {
                return lastQty;
            }

            set
            {
                lastQty = value;
                NotifyPropertyChanged("LastQty");
            }
        }

        public string LastDate
        {
            get
            {
                return lastDate;
            }

            set
            {
                lastDate = value;
                NotifyPropertyChanged("LastDate");
            }
        }

        /// <summary>
        /// The model sets this to true for the preferred vendor's row.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return isReadOnly;
            }

            set
            {
                isReadOnly = value;
                NotifyPropertyChanged("IsReadOnly");
            }
        }

        public string VendorPartNum
        {
            get
            {
                return vendorPartNum;
            }

            set
            {
                vendorPartNum = value;
                NotifyPropertyChanged("VendorPartNum");
            }
        }

        /// <summary>
        /// Upserts the entry, so a vendor changed several times keeps only its latest NameKind.
        /// This lets the model skip a vendor that was changed back to its loaded value. The
        /// NameKind parameter hides the property of the same name here. The method also writes
        /// value into the status field.
        /// </summary>
        public void addInUpdatedMappingList(Int64 NameID, short NameKind, string value)
        {
            if (updatedVendorItemMappingList.ContainsKey(NameID))
            {
                updatedVendorItemMappingList[NameID] = NameKind;
            }
            else
            {
                updatedVendorItemMappingList.Add(NameID, NameKind);
            }

            status = value;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Method to support Notifying INotify
        /// </summary>
        /// <param name="propName">property name</param>
        protected virtual void NotifyPropertyChanged(String propName)
        {
            if (null != PropertyChanged)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }
    }    
}
