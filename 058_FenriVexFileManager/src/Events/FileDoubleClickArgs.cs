namespace FenriVexFileManager.Events
{
  #region Using Directives
  using System;
  using QfmModel;
  #endregion

  /// <summary>
  /// Encapsulates client file information passed on when a client file is double-clicked
  /// </summary>
  public class FileDoubleClickArgs : EventArgs
  {
    #region Data Members

    /// <summary>
    /// Only the reference is readonly. The constructor stores whatever it is given, including null.
    /// </summary>
    private readonly ClientFile _selectedFile;

    #endregion

    #region Class Properties

    /// <summary>
    /// Gets the client file that has been doubleclicked in the grid.
    /// </summary>
    public ClientFile SelectedFile
    {
      get { return _selectedFile; }
    }

    #endregion

    #region Constructors

    /// <summary>
    /// Creates an instance of a ClientFile double-click event.
    /// </summary>
    /// <param name="selectedFile">The client file selected for double-click.</param>
    public FileDoubleClickArgs(ClientFile selectedFile)
    {
      // No null check is made, so handlers must allow for a null file.
      _selectedFile = selectedFile;
    }
    #endregion

  }
}
