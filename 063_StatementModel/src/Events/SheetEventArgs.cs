namespace StatementModel.Events {
  using System;

  using StatementModel.Interfaces;

  /// <summary>
  /// Bridge event args to pass through to the event arg for the sheet.
  /// </summary>
  public class SheetEventArgs : EventArgs {
    /// <summary>
    /// Held read-only so handlers always see the sheet given at construction.
    /// </summary>
    private readonly ISheet _sheet;

    /// <summary>
    /// Initializes a new instance of the <see cref="SheetEventArgs"/> class.
    /// </summary>
    /// <param name="sheet">
    /// The sheet.
    /// </param>
    public SheetEventArgs(ISheet sheet) {
      // Null is accepted and passed on to handlers as is.
      _sheet = sheet;
    }

    /// <summary>
    /// Gets the sheet that changed.
    /// </summary>
    public ISheet Sheet {
      get { return _sheet; }
    }
  }
}
