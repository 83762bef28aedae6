/*
 * Names an item's place in a sequence: first, in between, or last.
 */
namespace Intuit.Applications.ProSeries.Utils.Converters
{
	public enum EContainerPosition
	{
		eFirst,
		eMiddle,
		eLast
	}
}
