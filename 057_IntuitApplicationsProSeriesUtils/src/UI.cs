/*
 * Two enums with explicit values: a database type and a data migration state.
 */
namespace Intuit.Applications.ProSeries.Utils
{
	public enum DatabaseType
	{
		eStarkdefault = 0,
		eAvengerThrottled = 1,
		eAvengerDisabled = 2
	}

	public enum DataMigrated
	{
		eNotMigrated = 0,
		eMigrating = 1,
		eMigrated = 2
	}
}
