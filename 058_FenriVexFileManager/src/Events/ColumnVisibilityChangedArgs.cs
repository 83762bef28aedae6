namespace FenriVexFileManager.Events
{
  #region Using Directives
  using System;

  #endregion

  /// <summary>
  /// Creates an object that encapsulates an ID for a user definable panel and a flag indicating the visibility.
  /// </summary>
  public class ColumnVisibilityChangedArgs : EventArgs
  {

    #region Data Members

    /// <summary>
    /// All values are set only by the constructor, so handlers cannot change them.
    /// </summary>
    private readonly string _columnName = string.Empty;
    private readonly bool _isVisible = false;
    /// <summary>
    /// The -1 default is never seen, because the only constructor always overwrites it.
    /// </summary>
    private readonly int _panelID = -1;

    #endregion

    #region Class Properties

    /// <summary>
    /// Gets the name of the column whose visibility changed.
    /// </summary>
    public string ColumnName
    {
      get { return _columnName; }
    }

    /// <summary>
    /// Gets the state the column has been put in (true = visible, false = invisible).
    /// </summary>
    public bool IsVisible
    {
      get { return _isVisible; }
    }

    /// <summary>
    /// Gets the ID for the user defines panel from which the click happened.
    /// </summary>
    public int PanelID
    {
      get { return _panelID; }
    }

    #endregion

    #region Constructors

    /// <summary>
    /// Creates an instance of a ColumnVisibility event.
    /// </summary>
    /// <param name="columnName">The name of the column.</param>
    /// <param name="isVisible">The new visibility of the column.</param>
    /// <param name="panelID">The user defined panel from which the event happened.</param>
    public ColumnVisibilityChangedArgs(string columnName, bool isVisible, int panelID)
    {
      // Stored as given. A null name is kept as null and not replaced by the empty default.
      _columnName = columnName;
      _isVisible = isVisible;
      _panelID = panelID;
    }
    #endregion

  }
}
