/*
 * Declares a clockwise or counterclockwise rotation choice, plus string names for two visual-state
 * groups that each hold two states.
 */
namespace Intuit.Applications.ProSeries.Utils.Controls
{
	public enum RotateDirection
	{
		CW,
		CCW
	}
	internal static class VisualStates
	{
		public const string GroupBusyStatus = "BusyStatusStates";
		public const string StateBusy = "Busy";
		public const string StateIdle = "Idle";

		public const string GroupVisibility = "VisibilityStates";
		public const string StateVisible = "Visible";
		public const string StateHidden = "Hidden";
	}
}
