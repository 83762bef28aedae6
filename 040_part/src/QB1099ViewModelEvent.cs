/*
 * Wires this object's load and update handlers to five entity data sources from the 1099 factory:
 * select-vendor, vendor, threshold, 1099 account and all accounts.
 */
using QB1099Wizard.DataAccess;
using QB1099Wizard.Commands;

partial class QB1099ViewModelEvent
{
	/// <summary>
	/// Each source gets its own pair of handlers, so adding a new entity means adding both its load
	/// and its update subscriptions here.
	/// </summary>
	public QB1099ViewModelEvent()
	{
		QB1099EntityFactory.QB1099SelectVendorEntityData.EntityLoadCommand += OnSelect1099VendorLoadCommandExecute;
		QB1099EntityFactory.QB1099SelectVendorEntityData.EntityUpdateCommand += OnSelect1099VendorUpdateCommandExecute;

		QB1099EntityFactory.QB1099VendorEntityData.EntityLoadCommand += OnVendorLoadCommandExecute;
		QB1099EntityFactory.QB1099VendorEntityData.EntityUpdateCommand += OnVendorUpdateCommandExecute;

		QB1099EntityFactory.QB1099ThresholdEntityData.EntityLoadCommand += OnThresholdLoadCommandExecute;
		QB1099EntityFactory.QB1099ThresholdEntityData.EntityUpdateCommand += OnThresholdUpdateCommandExecute;

		QB1099EntityFactory.QB1099AccountEntityData.EntityLoadCommand += OnAccountLoadCommandExecute;
		QB1099EntityFactory.QB1099AccountEntityData.EntityUpdateCommand += OnAccountUpdateCommandExecute;

		// QBAccountEntityData uses the OnAllAccount handlers, not the OnAccount ones used for
		// QB1099AccountEntityData.
		QB1099EntityFactory.QBAccountEntityData.EntityLoadCommand += OnAllAccountLoadCommandExecute;
		QB1099EntityFactory.QBAccountEntityData.EntityUpdateCommand += OnAllAccountUpdateCommandExecute;
	}
};
