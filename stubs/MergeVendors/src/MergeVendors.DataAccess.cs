// Stands in for the merge vendors screen (MergeVendors) (namespace MergeVendors.DataAccess): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives: the entity data through which the screen asks the host for its vendors.
using System;

namespace MergeVendors.DataAccess
{
    public class MergeVendorsEntityFactory
    {
        private static MergeVendorsEntityData _mergeVendorsEntityData;

        /// <summary>Made on first read; the setter can replace or clear it.</summary>
        public static MergeVendorsEntityData MergeVendorsEntityData
        {
            get
            {
                if (_mergeVendorsEntityData == null)
                {
                    _mergeVendorsEntityData = new MergeVendorsEntityData();
                }
                return _mergeVendorsEntityData;
            }
            set
            {
                _mergeVendorsEntityData = value;
            }
        }
    }

    /// <summary>
    /// The screen's requests to the host; the bridge's MergeVendorsViewModelEvent subscribes, the
    /// screen raises them.
    /// </summary>
    public class MergeVendorsEntityData
    {
        private static MergeVendorsEntityData _instance;

        /// <summary>Asks the host for all vendors (names, types) to merge.</summary>
        public event EventHandler AllVendorLoadCommandForMerge;
        /// <summary>The merge vendors window is closing.</summary>
        public event EventHandler MergeVendorsCloseCommand;

        public static MergeVendorsEntityData Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new MergeVendorsEntityData();
                }
                return _instance;
            }
        }
    }
}
