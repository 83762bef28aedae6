// Stands in for the common transaction screen pieces (WPFTransactionsCommon) (namespace WPFTransactionsCommon.DataAccess): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives: the entity loaders through which the batch delete (BDT) and bill/expense
// tracker (BT) screens ask the host for their data.
using System;
using System.Collections.Generic;
using WPFTransactionsCommon.Commands;

namespace WPFTransactionsCommon.DataAccess
{
    /// <summary>
    /// One loader per screen: BDT for batch delete/void, BT for the expense tracker. Each is made on
    /// first read; ReleaseBDTEntityLoader drops the BDT one so the next screen gets a fresh loader.
    /// </summary>
    public static class WPFEntityLoaderFactory
    {
        private static WPFEntityLoader _bdtLoader;
        private static WPFEntityLoader _btLoader;

        public static WPFEntityLoader WPFEntityLoaderBDT
        {
            get
            {
                if (_bdtLoader == null)
                {
                    _bdtLoader = new WPFEntityLoader();
                }
                return _bdtLoader;
            }
        }

        public static WPFEntityLoader WPFEntityLoaderBT
        {
            get
            {
                if (_btLoader == null)
                {
                    _btLoader = new WPFEntityLoader();
                }
                return _btLoader;
            }
        }

        public static void ReleaseBDTEntityLoader()
        {
            _bdtLoader = null;
        }
    }

    /// <summary>
    /// The screen's requests to the host (the bridge's event classes subscribe; the screen raises
    /// them) and what the host tells the screen about its transactions.
    /// </summary>
    public class WPFEntityLoader
    {
        /// <summary>Asks the host for a batch of transactions.</summary>
        public event EventHandler<AllTransactionLoadCmdArgs> AllTransactionLoadCommand;
        /// <summary>The screen is closing.</summary>
        public event EventHandler WindowCloseCommand;
        /// <summary>Asks the host for all entity (customer/vendor/...) names.</summary>
        public event EventHandler AllEntityLoadCommand;
        /// <summary>Asks the host for all vendor names.</summary>
        public event EventHandler AllVendorLoadCommand;

        private readonly List<long> _deletedTxnIds = new List<long>();

        /// <summary>The ids the host reported deleted since the last DeleteTxnCompleted.</summary>
        public IList<long> DeletedTxnIds
        {
            get { return _deletedTxnIds; }
        }

        /// <summary>Set by DeleteTxnCompleted; cleared by the next deletion.</summary>
        public bool IsDeleteCompleted { get; private set; }

        /// <summary>Set when a linked transaction changed in the host and the cached list must be reloaded.</summary>
        public bool IsCacheStale { get; set; }

        public void DeleteTxnEntity(long txnId)
        {
            if (IsDeleteCompleted)
            {
                _deletedTxnIds.Clear();
                IsDeleteCompleted = false;
            }
            _deletedTxnIds.Add(txnId);
        }

        public void DeleteTxnCompleted()
        {
            IsDeleteCompleted = true;
        }

        public void RefreshCacheListOnLinkedTransChange()
        {
            IsCacheStale = true;
        }
    }
}
