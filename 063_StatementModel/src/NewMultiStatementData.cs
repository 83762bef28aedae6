namespace StatementModel {
  using System;
  using Fsd.Common;

  /// <summary>
  /// Represents a set of generated statements.
  /// </summary>
  [Serializable]
  public class NewMultiStatementData {
    /// <summary>
    /// The file name is appended directly after this text, so the trailing space separates the two
    /// in the exception message.
    /// </summary>
    private const string ReadErrorMessage = "Unable to read statement data list ";
    private const string WriteErrorMessage = "Unable to write statement data list to ";

    private System.Collections.ObjectModel.Collection<NewStatementData> _newStatementDataList;
    private string _statementAppearanceLocation;
    private Basis _statementBasis;
    private Fsd.Common.QBAccess.FilterNamesCollection _statementClassFilter;
    private DateRange _statementDateRange;
    private string _statementFileLocation;
    private string _statementName;
    private bool _useSmartUnderlines;

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="NewMultiStatementData"/> class.
    /// </summary>
    public NewMultiStatementData() {
      // Name and file location start empty rather than null, while the appearance location is left
      // null until set.
      _statementName = "";
      _statementBasis = Basis.Cash;
      _statementClassFilter = new Fsd.Common.QBAccess.FilterNamesCollection();
      _statementDateRange = new DateRange();
      _statementFileLocation = "";
      _newStatementDataList = new System.Collections.ObjectModel.Collection<NewStatementData>();
      // New statement sets default to smart underlines on.
      _useSmartUnderlines = true;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="NewMultiStatementData"/> class.
    /// </summary>
    /// <param name="data">
    /// The data to copy from.
    /// </param>
    public NewMultiStatementData(NewMultiStatementData data) {
      // Only the statement list is copied element by element; the class filter and date range
      // objects are shared with the source instance.
      _statementAppearanceLocation = data._statementAppearanceLocation;
      _statementBasis = data._statementBasis;
      _statementClassFilter = data._statementClassFilter;
      _statementDateRange = data._statementDateRange;
      _statementFileLocation = data._statementFileLocation;
      _statementName = data._statementName;
      _useSmartUnderlines = data._useSmartUnderlines;
      _newStatementDataList = new System.Collections.ObjectModel.Collection<NewStatementData>();
      foreach (NewStatementData element in data._newStatementDataList) {
        // Each statement goes through its copy constructor so edits to the copy's list items do
        // not reach the source list.
        _newStatementDataList.Add(new NewStatementData(element));
      }
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets the list of generated statements.
    /// </summary>
    /// <value>A collection of statements.</value>
    public System.Collections.ObjectModel.Collection<NewStatementData> NewStatementDataList {
      get { return _newStatementDataList; }
      set { _newStatementDataList = value; }
    }

    /// <summary>
    /// Gets or sets the directory location where the statement appearance is located.
    /// </summary>
    /// <value>Directory location string.</value>
    public string StatementAppearanceLocation {
      get { return _statementAppearanceLocation; }
      set { _statementAppearanceLocation = value; }
    }

    /// <summary>
    /// Gets or sets the statement basis.
    /// </summary>
    /// <value>The statement basis.</value>
    public Basis StatementBasis {
      get { return _statementBasis; }
      set { _statementBasis = value; }
    }

    /// <summary>
    /// Gets or sets the statement class filter.
    /// </summary>
    /// <value>The statement class filter.</value>
    public Fsd.Common.QBAccess.FilterNamesCollection StatementClassFilter {
      get { return _statementClassFilter; }
      set { _statementClassFilter = value; }
    }

    /// <summary>
    /// Gets or sets the statement date range.
    /// </summary>
    /// <value>The statement date range.</value>
    public DateRange StatementDateRange {
      get { return _statementDateRange; }
      set { _statementDateRange = value; }
    }

    /// <summary>
    /// Gets or sets the directory location where the statement data is located.
    /// </summary>
    /// <value>Directory location string.</value>
    public string StatementFileLocation {
      get { return _statementFileLocation; }
      set { _statementFileLocation = value; }
    }

    /// <summary>
    /// Gets or sets the name of the statement.
    /// </summary>
    /// <value>Statement name string.</value>
    public string StatementName {
      get { return _statementName; }
      set { _statementName = value; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether to use smart underlines.
    /// </summary>
    /// <value>
    /// True will show single lines under amounts if they are blank.
    /// </value>
    public bool UseSmartUnderlines {
      get { return _useSmartUnderlines; }
      set { _useSmartUnderlines = value; }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Reads a statement data file from disk.
    /// </summary>
    /// <param name="fileName">
    /// The full file name to read from.
    /// </param>
    /// <returns>
    /// The statement data in <see cref="NewMultiStatementData"/>.
    /// </returns>
    public static NewMultiStatementData Read(string fileName) {
      // A null or empty name is reported as ArgumentNullException in both cases, matching Write.
      if (string.IsNullOrEmpty(fileName)) {
        throw new ArgumentNullException("fileName");
      }

      NewMultiStatementData data;

      try {
        // FileMode.Open throws when the file is missing, which lands in the IOException handler
        // below as an FsdException.
        using (System.IO.FileStream file = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read)) {
          // XmlSerializer only writes public read/write members, so every persisted setting needs
          // a public getter and setter here.
          System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(NewMultiStatementData));
          data = (NewMultiStatementData)serializer.Deserialize(file);
        }
      }
      catch (System.IO.IOException ex) {
        // The four handlers wrap the I/O, argument, access and security failures into FsdException
        // with the file name; any other exception, such as a malformed XML document, passes
        // through unwrapped.
        throw new FsdException(ReadErrorMessage + fileName, ex);
      }
      catch (ArgumentException ex) {
        throw new FsdException(ReadErrorMessage + fileName, ex);
      }
      catch (System.UnauthorizedAccessException ex) {
        throw new FsdException(ReadErrorMessage + fileName, ex);
      }
      catch (System.Security.SecurityException ex) {
        throw new FsdException(ReadErrorMessage + fileName, ex);
      }

      // Only reached when deserialization succeeded, so data is always assigned here.
      return data;
    }

    /// <summary>
    /// Writes the statement data file to disk.
    /// </summary>
    /// <param name="fileName">
    /// The full file name for writing.
    /// </param>
    /// <param name="statementData">
    /// The statement data to write.
    /// </param>
    /// <exception cref="System.ArgumentNullException">
    /// If <paramref name="fileName"/> is null or empty or <paramref name="statementData"/> is null.
    /// </exception>
    /// <exception cref="FsdException">
    /// When there is an error writing the <paramref name="fileName"/>.
    /// </exception>
    public static void Write(string fileName, NewMultiStatementData statementData) {
      if (string.IsNullOrEmpty(fileName)) {
        throw new ArgumentNullException("fileName");
      }

      if (statementData == null) {
        throw new ArgumentNullException("statementData");
      }

      try {
        // FileMode.Create truncates an existing file, so a failure partway through serialization
        // can leave the previous file lost or partly written.
        using (System.IO.FileStream file = new System.IO.FileStream(fileName, System.IO.FileMode.Create, System.IO.FileAccess.Write)) {
          System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(NewMultiStatementData));
          serializer.Serialize(file, statementData);
        }
      }
      catch (System.IO.IOException ex) {
        // Failures are wrapped the same way as in Read, using the write message and the target
        // file name.
        throw new FsdException(WriteErrorMessage + fileName, ex);
      }
      catch (ArgumentException ex) {
        throw new FsdException(WriteErrorMessage + fileName, ex);
      }
      catch (System.UnauthorizedAccessException ex) {
        throw new FsdException(WriteErrorMessage + fileName, ex);
      }
      catch (System.Security.SecurityException ex) {
        throw new FsdException(WriteErrorMessage + fileName, ex);
      }
    }

    #endregion
  }
}
