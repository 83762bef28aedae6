// Stands in for the install migration helper (InstallMigrationHelper) (namespace InstallMigrationHelper): a plain
// stand-in for the product's screen/service assembly that the features bridge (040) drives. Migrating a licence to
// this computer and activating it need the licence server, which is not here: like a licence server that refuses,
// both checks answer false.
namespace InstallMigrationHelper
{
    public static class ValidationHelper
    {
        /// <summary>Whether the licence (with its end-of-cycle code) may be migrated to this computer.</summary>
        public static bool CanProceedForMigration(string licenseNumber, string eoc)
        {
            return false;
        }

        /// <summary>Activates the product under the licence; true when activated.</summary>
        public static bool ActivateQB(string licenseNumber)
        {
            return false;
        }
    }
}
