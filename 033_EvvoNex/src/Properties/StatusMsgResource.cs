// The status bar messages of the add-in (the first commit lacks their resource).
namespace EvvoNex.Properties
{
    internal static class StatusMsgResource
    {
        internal const string CreatingStatement = "Creating statement...";
        internal const string LoadingStyles = "Loading appearance...";
        internal const string OpeningStatement = "Opening statement...";
        internal const string Ready = "Ready";
        internal const string RefreshingData = "Refreshing data...";
        internal const string WritingToExcel = "Writing statement to Excel...";
    }
}
