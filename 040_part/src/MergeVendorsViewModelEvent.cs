/*
 * Connects this object's vendor-load and close handlers to the merge-vendors entity data through
 * the factory property at construction. RegisterEvents connects the same handlers through the
 * Instance property.
 */
using MergeVendors.DataAccess;

partial class MergeVendorsViewModelEvent
{
    public MergeVendorsViewModelEvent()
    {
		MergeVendorsEntityFactory.MergeVendorsEntityData.AllVendorLoadCommandForMerge += OnAllVendorLoadCommandExecute;
		MergeVendorsEntityFactory.MergeVendorsEntityData.MergeVendorsCloseCommand += OnMergeVendorsCloseCommandExecute;
    }

    /// <summary>
    /// Each call adds another subscription, so repeated calls make the handlers run once per call.
    /// </summary>
    public void RegisterEvents()
    {
			MergeVendorsEntityData.Instance.AllVendorLoadCommandForMerge += OnAllVendorLoadCommandExecute;
			MergeVendorsEntityData.Instance.MergeVendorsCloseCommand += OnMergeVendorsCloseCommandExecute;
    }
};
