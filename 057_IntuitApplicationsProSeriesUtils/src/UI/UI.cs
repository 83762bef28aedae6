/*
 * Enums naming a button's kind and which side or sides take a margin.
 */
namespace Intuit.Applications.ProSeries.Utils.UI
{
	public enum ButtonType
	{
		ePrimary,
		eSecondary
	}

	public enum ButtonMargin
	{
		eCenter,
		eLeft,
		eRight,
		eBoth
	}
}
