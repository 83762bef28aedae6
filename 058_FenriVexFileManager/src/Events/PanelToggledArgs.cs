namespace FenriVexFileManager.Events
{
  #region Using Directives
  using System;
  #endregion

  /// <summary>
  /// Encapsulates the indication of whether the UserDefinable panel has opened or closed.
  /// </summary>
  public class PanelToggledArgs : EventArgs
  {
    #region Data Members

    /// <summary>
    /// Encapsulates the information of a user defaulable panel being toggled.
    /// </summary>
    private readonly bool _isExpanded = true;

    #endregion

    #region Class Properties

    /// <summary>
    /// Gets whether the panel is expanded.
    /// </summary>
    public bool IsExpanded
    {
      get { return _isExpanded; }
    }

    #endregion

    #region Constructors

    /// <summary>
    /// Creates an instance of a PanelToggled event.
    /// </summary>
    /// <param name="isExpanded">The state (expanded or contracted) of thecurrent user definable panelID at the time of the event.</param>
    public PanelToggledArgs(bool isExpanded)
    {
      // The true default is never seen, because the only constructor always assigns the state
      // given at the time of the toggle.
      _isExpanded = isExpanded;
    }
    #endregion
  }
}
