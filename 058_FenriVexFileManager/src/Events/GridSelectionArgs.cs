namespace FenriVexFileManager.Events
{
  #region Using Directives
  using System;
  
  #endregion

  /// <summary>
  /// Creates an object that encapsulates 1) an ID for a user definable panel.
  /// </summary>
  public class GridSelectionArgs : EventArgs
  {

    #region Data Members

    /// <summary>
    /// The -1 default is never seen, because the only constructor always assigns the ID.
    /// </summary>
    private readonly int _gridID = -1;

    #endregion

    #region Class Properties

    /// <summary>
    /// Gets the panel ID under which to look up the user's grid preferences.
    /// </summary>
    public int GridID
    {
      get { return _gridID; }
    }

    #endregion

    #region Constructors

    /// <summary>
    /// Creates an instance of a GridSelection event.
    /// </summary>
    /// <param name="gridID">The user defined grid from which the click happened.</param>
    public GridSelectionArgs(int gridID)
    {
      // Any value is accepted unchecked, including negative IDs.
      _gridID = gridID;
    }
    #endregion

  }
}
