namespace FenriVexFileManager.Events
{
  #region Using Directives

  using System;
  using QfmModel;

  #endregion

  /// <summary>
  /// Encapsulates chosen File selections.
  /// </summary>
  public class FileSelectionArgs : EventArgs
  {

    #region Data Members

    /// <summary>
    /// Only the reference is readonly. The collection is stored as given, including null or empty.
    /// </summary>
    private readonly ClientFileCollection _selectedFiles;

    #endregion

    #region Class Properties

    /// <summary>
    /// Gets the selected files based on what checkboxes are checked.
    /// </summary>
    public ClientFileCollection SelectedFiles
    {
      get { return _selectedFiles; }
    }

    #endregion

    #region Constructors

    /// <summary>
    /// Creates an instance of a FileSelection event.
    /// </summary>
    /// <param name="selectedFiles">The client files that have been selected.</param>
    public FileSelectionArgs(ClientFileCollection selectedFiles)
    {
      // No copy is made, so the handler sees the same collection instance the sender passed.
      _selectedFiles = selectedFiles;
    }
    #endregion

  }
}
