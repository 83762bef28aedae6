// Stands in for the merge vendors screen (MergeVendors) (namespace MergeVendors.ViewModel): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives. It keeps the XML the host hands it and what the screen hands back.
using System;
using System.Collections.Generic;

namespace MergeVendors.ViewModel
{
    public class MergeVendorsViewModel
    {
        private static MergeVendorsViewModel _instance;
        private readonly List<KeyValuePair<int, string>> _vendorNameChanges = new List<KeyValuePair<int, string>>();
        private readonly List<string> _balanceUpdates = new List<string>();

        public static MergeVendorsViewModel Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new MergeVendorsViewModel();
                }
                return _instance;
            }
        }

        public string AllVendorNameXML { get; set; }
        public string AllVendorTypesXML { get; set; }
        public string SelectedVendorTxnDetailsXml { get; set; }
        public string SelectedVendorReadOnlyDetailsXml { get; set; }
        public string RefreshMasterVendorEditableInfoXml { get; set; }

        /// <summary>The vendor chosen to merge, as the screen describes it to the host.</summary>
        public string SelectedVendorDetails { get; set; }

        /// <summary>The vendor kept by the merge, as the screen describes it to the host.</summary>
        public string MasterVendorDetailsXml { get; set; }

        /// <summary>The vendor name XML AddUpdateDeleteVendorName applies.</summary>
        public string AddUpdateDeleteVendorXml { get; set; }

        /// <summary>The balance XML UpdateBalance applies.</summary>
        public string UpdateBalanceXML { get; set; }

        /// <summary>The vendor name changes the host reported: operation (1 add, 2 update, 3 delete) and the XML.</summary>
        public IList<KeyValuePair<int, string>> VendorNameChanges
        {
            get { return _vendorNameChanges; }
        }

        /// <summary>The balances the host reported, in order.</summary>
        public IList<string> BalanceUpdates
        {
            get { return _balanceUpdates; }
        }

        /// <summary>Applies AddUpdateDeleteVendorXml with the given operation; empty XML changes nothing.</summary>
        public void AddUpdateDeleteVendorName(int operation)
        {
            if (!string.IsNullOrEmpty(AddUpdateDeleteVendorXml))
            {
                _vendorNameChanges.Add(new KeyValuePair<int, string>(operation, AddUpdateDeleteVendorXml));
            }
        }

        /// <summary>Applies UpdateBalanceXML; empty XML changes nothing.</summary>
        public void UpdateBalance()
        {
            if (!string.IsNullOrEmpty(UpdateBalanceXML))
            {
                _balanceUpdates.Add(UpdateBalanceXML);
            }
        }
    }
}
