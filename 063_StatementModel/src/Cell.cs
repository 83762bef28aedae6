namespace StatementModel {
  using System;
  using System.Globalization;
  using System.Xml.Serialization;
  using Fsd.Common;
  using Fsd.Common.QBAccess;

  /// <summary>
  /// Represents a cell in the spreadsheet.
  /// </summary>
  public class Cell {
    /// <summary>
    /// Initializes a new instance of the <see cref="Cell"/> class.
    /// </summary>
    public Cell() {
      _roundOffAccountName = string.Empty;
      _roundOffAccountValue = 0.0;
      _styleName = string.Empty;
      _columnSpan = 1;
      _text = string.Empty;
      _formula = string.Empty;
      // Operands start as an empty array, never null, so ApplyFormula can read their length
      // without a check.
      _formulaOperands = new string[0];
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Cell"/> class.
    /// </summary>
    /// <param name="cell">
    /// The cell to copy from.
    /// </param>
    public Cell(Cell cell) {
      // A null source leaves every field at its default, so ColumnSpan is 0 and text and formula
      // are null, unlike the parameterless constructor.
      if (cell != null) {
        _styleName = cell.StyleName;
        _columnSpan = cell.ColumnSpan;
        _indent = cell.Indent;
        _text = cell._text;
        _showCurrencySymbol = cell.ShowCurrencySymbol;
        _formula = cell._formula;
        // The operand array and the override objects are shared with the source cell, not
        // duplicated.
        _formulaOperands = cell._formulaOperands;
        _dateOverride = cell._dateOverride;
        _overrideTrialBalance = cell._overrideTrialBalance;
      }
    }

    /// <summary>
    /// Gets or sets the name of the cell.
    /// </summary>
    /// <value>The name of the cell.</value>
    public string Name {
      get { return _name; }
      set { _name = value; }
    }

    /// <summary>
    /// Gets or sets the name of the style for this cell.
    /// </summary>
    /// <value>The name of the style.</value>
    public string StyleName {
      get { return _styleName; }
      set { _styleName = value; }
    }

    /// <summary>
    /// Gets or sets the number of columns to span.
    /// </summary>
    /// <value>The number of columns.</value>
    public int ColumnSpan {
      get {
        return _columnSpan;
      }
      set {
        _columnSpan = value;
      }
    }

    /// <summary>
    /// Gets or sets the indent level for the cell's text.
    /// </summary>
    /// <value>An integer providing the indent level.</value>
    public int Indent {
      get { return _indent; }
      set { _indent = value; }
    }

    /// <summary>
    /// Gets or sets the text that should appear in the cell.
    /// </summary>
    /// <value>The text.</value>
    public string Text {
      get { return _text; }
      set { _text = value; }
    }

    /// <summary>
    /// Gets or sets the design (non amount) text in the cell.
    /// </summary>
    /// <value>The design text.</value>
    [XmlIgnore]
    public string DesignText {
      get { return _designText; }
      set { _designText = value; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the cell should show a currency symbol.
    /// </summary>
    /// <value>True if it should show a currency symbol.</value>
    public bool ShowCurrencySymbol {
      get { return _showCurrencySymbol; }
      set { _showCurrencySymbol = value; }
    }

    /// <summary>
    /// Gets or sets the formula for conversion.
    /// </summary>
    /// <value>The formula.</value>
    public string Formula {
      get { return _formula; }
      set { _formula = value; }
    }

    /// <summary>
    /// Gets or sets the formula operands. Gives the positional operands of the formula.
    /// </summary>
    /// <value>The formula operands.</value>
    public string[] FormulaOperands {
      get { return _formulaOperands; }
      // Null is replaced by an empty array to keep the never-null rule for operands.
      set { _formulaOperands = value == null ? new string[0] : value; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether text in the cell should wrap.
    /// </summary>
    /// <value>True if the text should wrap to multiple lines.</value>
    public bool WrapText {
      get { return _wrapText; }
      set { _wrapText = value; }
    }

    /// <summary>
    /// Gets or sets the user's override of the date range for a cell.
    /// </summary>
    /// <value>The date override.  Null if it does not exist;</value>
    public DateInfo DateOverride {
      get { return _dateOverride; }
      set { _dateOverride = value; }
    }

    /// <summary>
    /// Gets a value indicating whether this Cell has a date override.
    /// </summary>
    [XmlIgnore]
    public bool HasDateOverride {
      get { return _dateOverride != null; }
    }

    /// <summary>
    /// Gets or sets the user's override of the trial balance for a cell.
    /// </summary>
    /// <value>The overridden trial balance.</value>
    [XmlIgnore]
    public AccountCollection OverrideTrialBalance {
      get { return _overrideTrialBalance; }
      set { _overrideTrialBalance = value; }
    }

    /// <summary>
    /// Gets or sets the adjusted balance for the cell.
    /// </summary>
    /// <remarks>Used for making adjustments for accounts with round off amounts.</remarks>
    /// <value>The new balance.</value>
    [XmlIgnore]
    public double AdjustedBalance {
      get { return _adjustedBalance; }
      set { _adjustedBalance = value; }
    }

    /// <summary>
    /// Gets or sets the unadjusted balance for the cell.
    /// </summary>
    /// <remarks>Used for making adjustments for accounts with round off amounts.</remarks>
    /// <value>The new balance.</value>
    [XmlIgnore]
    public double UnadjustedBalance {
      get { return _unadjustedBalance; }
      set { _unadjustedBalance = value; }
    }

    /// <summary>
    /// Gets or sets the name of the round off account associated with this cell.
    /// </summary>
    [XmlIgnore]
    public string RoundOffAccountName {
      get { return _roundOffAccountName; }
      // Null is stored as an empty string so the name is never null after assignment.
      set { _roundOffAccountName = value == null ? string.Empty : value; }
    }

    /// <summary>
    /// Gets or sets the round off value associated with this cell.
    /// </summary>
    [XmlIgnore]
    public double RoundOffAccountValue {
      get { return _roundOffAccountValue; }
      set { _roundOffAccountValue = value; }
    }

    /// <summary>
    /// Applies the formula.
    /// </summary>
    /// <param name="convertedOperands">
    /// The converted operands.
    /// </param>
    /// <returns>
    /// True if the Text changed.
    /// </returns>
    public bool ApplyFormula(string[] convertedOperands) {
      bool valueChanged = false;
      // The formula is applied only when the converted operands match the stored operands one for
      // one in count.
      if (convertedOperands != null && !string.IsNullOrEmpty(_formula) && (convertedOperands.Length == _formulaOperands.Length)) {
        string oldText = _text;
        foreach (string operand in convertedOperands) {
          // Any missing operand blanks the cell rather than formatting a formula with a gap.
          if (string.IsNullOrEmpty(operand)) {
            _text = string.Empty;
            return !string.Equals(oldText, _text, StringComparison.CurrentCultureIgnoreCase);
          }
        }

        // Operands fill the positional slots, e.g. "=ROUND(SUM({0}:{1}),2)" with B and D gives
        // "=ROUND(SUM(B:D),2)".
        _text = string.Format(CultureInfo.CurrentCulture, _formula, convertedOperands);
        // Change detection ignores case, so a result differing only in letter case reports no
        // change.
        valueChanged = !string.Equals(oldText, _text, StringComparison.CurrentCultureIgnoreCase);
      }

      return valueChanged;
    }

    /// <summary>
    /// Creates the copy.
    /// </summary>
    /// <returns>A cell.</returns>
    public Cell CreateCopy() {
      // Unlike the copy constructor, this copies the unserialized balance, round-off and design
      // fields as well; arrays and override objects stay shared.
      Cell cell = new Cell();
      cell._adjustedBalance = _adjustedBalance;
      cell._columnSpan = _columnSpan;
      cell._dateOverride = _dateOverride;
      cell._designText = _designText;
      cell._formula = _formula;
      cell._formulaOperands = _formulaOperands;
      cell._indent = _indent;
      cell._name = _name;
      cell._overrideTrialBalance = _overrideTrialBalance;
      cell._roundOffAccountName = _roundOffAccountName;
      cell._roundOffAccountValue = _roundOffAccountValue;
      cell._showCurrencySymbol = _showCurrencySymbol;
      cell._styleName = _styleName;
      cell._text = _text;
      cell._unadjustedBalance = _unadjustedBalance;
      cell._wrapText = _wrapText;
      return cell;
    }

    /// <summary>
    /// Gets the accessible date range for the cell.
    /// </summary>
    /// <param name="columnDateRange">
    /// Default column date range, if the Cell does not define an override.
    /// </param>
    /// <param name="firstMonthInFiscalYear">
    /// The first month in fiscal year.
    /// </param>
    /// <returns>
    /// The date range of the override, otherwise the column date range.
    /// </returns>
    public DateRange GetDateRange(DateRange columnDateRange, Month firstMonthInFiscalYear) {
      // An override is applied only when a column range exists to resolve it against; otherwise
      // the column range, possibly null, is returned.
      if (HasDateOverride && columnDateRange != null) {
        return DateOverride.GetDateRange(columnDateRange, firstMonthInFiscalYear);
      }

      return columnDateRange;
    }

    /// <summary>
    /// Clears the date overrides.
    /// </summary>
    public void ClearDateOverride() {
      DateOverride = null;
      // The trial balance override belongs to the date override, so both are cleared together.
      OverrideTrialBalance = null;
    }

    #region Private Members
    private double _adjustedBalance;
    private double _unadjustedBalance;

    private string _name;
    private string _roundOffAccountName;

    private double _roundOffAccountValue;
    private string _styleName;
    private int _columnSpan;

    private int _indent;
    private string _text;
    private string _designText;
    private bool _showCurrencySymbol;
    private string _formula;
    private string[] _formulaOperands;
    private bool _wrapText;
    private DateInfo _dateOverride;
    private AccountCollection _overrideTrialBalance;
    #endregion
  }
}
