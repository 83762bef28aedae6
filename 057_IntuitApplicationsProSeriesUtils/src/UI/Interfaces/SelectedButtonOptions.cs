/*
 * Identifies which of up to three buttons was chosen.
 */
namespace Intuit.Applications.ProSeries.Utils.UI.Interfaces
{
	public enum SelectedButtonOptions
    {
		ePrimarySelected,
		eSecondarySelected,
		eTertiarySelected
	}
}
