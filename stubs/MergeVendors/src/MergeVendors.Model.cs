// Stands in for the merge vendors screen (MergeVendors) (namespace MergeVendors.Model): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives.
using System;

namespace MergeVendors.Model
{
    public class MergeVendorsDataRepository
    {
        private static MergeVendorsDataRepository _instance;

        public static MergeVendorsDataRepository Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new MergeVendorsDataRepository();
                }
                return _instance;
            }
        }

        /// <summary>The host window the screen is shown in.</summary>
        public IntPtr QBParent { get; set; }
    }
}
