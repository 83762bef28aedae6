// Stands in for the mileage tracker (TrackMileageManaged) (namespace TrackMileageManaged): a plain stand-in for the
// product's screen/service assembly that the features bridge (040) drives. No window opens: the promotion is not shown
// (false); the migration's start and progress are recorded in ScreenCalls.log.
namespace TrackMileageManaged
{
    public static class TrackMileageMaster
    {
        /// <summary>Shows the mileage promotion; true when it was shown.</summary>
        public static bool ShowPromotionalMessage()
        {
            ScreenCalls.Record("TrackMileageMaster.ShowPromotionalMessage");
            return false;
        }

        public static void UpdateMigrationProgress(int val)
        {
            ScreenCalls.Record("TrackMileageMaster.UpdateMigrationProgress", val);
        }

        public static void InitiateMileageMigration(bool isOTM)
        {
            ScreenCalls.Record("TrackMileageMaster.InitiateMileageMigration", isOTM);
        }
    }
}
