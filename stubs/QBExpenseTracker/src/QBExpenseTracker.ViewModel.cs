// Stands in for the expense tracker screens (QBExpenseTracker) (namespace QBExpenseTracker.ViewModel): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives. It keeps the XML the host hands it; its requests to the host go through
// WPFTransactionsCommon's WPFEntityLoaderFactory.WPFEntityLoaderBT.
using System;
using System.Collections.Generic;

namespace QBExpenseTracker.ViewModel
{
    public class QBExpenseTrackerViewModal
    {
        private static QBExpenseTrackerViewModal _instance;
        private readonly List<KeyValuePair<int, string>> _vendorNameChanges = new List<KeyValuePair<int, string>>();

        public static QBExpenseTrackerViewModal Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new QBExpenseTrackerViewModal();
                }
                return _instance;
            }
        }

        /// <summary>The transactions XML the host answered the last load with.</summary>
        public string MoneyBarXML { get; set; }

        /// <summary>All vendor names, as the host answered the vendor load.</summary>
        public string AllVendorNameXML { get; set; }

        /// <summary>The vendor name XML AddUpdateDeleteVendorName applies.</summary>
        public string AddUpdateDeleteVendorXml { get; set; }

        /// <summary>The vendor name changes the host reported: operation (1 add, 2 update, 3 delete) and the XML.</summary>
        public IList<KeyValuePair<int, string>> VendorNameChanges
        {
            get { return _vendorNameChanges; }
        }

        /// <summary>Applies AddUpdateDeleteVendorXml with the given operation; empty XML changes nothing.</summary>
        public void AddUpdateDeleteVendorName(int operation)
        {
            if (!string.IsNullOrEmpty(AddUpdateDeleteVendorXml))
            {
                _vendorNameChanges.Add(new KeyValuePair<int, string>(operation, AddUpdateDeleteVendorXml));
            }
        }
    }
}
