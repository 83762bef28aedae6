namespace StatementModel.Events {
  using System;

  /// <summary>
  /// The quick zoom event arguments.
  /// </summary>
  public class QuickZoomEventArgs : EventArgs {
    private readonly bool _enabled;

    /// <summary>
    /// Initializes a new instance of the <see cref="QuickZoomEventArgs"/> class.
    /// </summary>
    /// <param name="enabled">
    /// The enabled.
    /// </param>
    public QuickZoomEventArgs(bool enabled) {
      // Stored once; handlers read the state through Enabled.
      _enabled = enabled;
    }

    /// <summary>
    /// Gets a value indicating whether enabled.
    /// </summary>
    public bool Enabled {
      get { return _enabled; }
    }
  }
}
