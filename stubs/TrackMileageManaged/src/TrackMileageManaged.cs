// Stands in for the mileage tracker (TrackMileageManaged) (namespace TrackMileageManaged): a plain stand-in for the
// product's screen/service assembly that the features bridge (040) drives. No window opens: the promotion is not shown
// (false); the migration's start and progress are kept and recorded in ScreenCalls.log.
namespace TrackMileageManaged
{
    public static class TrackMileageMaster
    {
        /// <summary>Percent done of the running mileage migration.</summary>
        public static int MigrationProgress { get; private set; }

        /// <summary>True when the running migration is the one-time migration (OTM).</summary>
        public static bool IsOTM { get; private set; }

        /// <summary>Shows the mileage promotion; true when it was shown.</summary>
        public static bool ShowPromotionalMessage()
        {
            ScreenCalls.Record("TrackMileageMaster.ShowPromotionalMessage");
            return false;
        }

        public static void UpdateMigrationProgress(int val)
        {
            MigrationProgress = val;
            ScreenCalls.Record("TrackMileageMaster.UpdateMigrationProgress", val);
        }

        public static void InitiateMileageMigration(bool isOTM)
        {
            IsOTM = isOTM;
            MigrationProgress = 0;
            ScreenCalls.Record("TrackMileageMaster.InitiateMileageMigration", isOTM);
        }
    }
}
