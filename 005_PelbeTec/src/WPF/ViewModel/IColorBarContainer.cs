namespace PelbeTec.WPF.ViewModel
{
    /// <summary>
    /// The segments of the colour bar: unmatched, rule applied (renamed), auto matched, and
    /// manually added (reviewed).
    /// </summary>
    public enum BarTypes
    {
        Unmatched,
        Renamed,
        AutoMatched,
        Reviewed
    }

    /// <summary>
    /// The view model that hosts the colour bar and opens the list for a clicked segment.
    /// </summary>
    public interface IColorBarContainer
    {
        void OnBarClicked(BarTypes clickedItem);
    }
}
