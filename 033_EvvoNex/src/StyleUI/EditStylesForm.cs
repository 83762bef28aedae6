/*
 * Runs a dialog that previews and edits the styles of a stylesheet on a sample report made of
 * header, body and footer grids. The sample text and a matching table of style names come from an
 * embedded DataSet, so each grid cell knows the style it shows. Picking a cell loads that style
 * into the font, size, indent, bold, italic and alignment controls. Each control change builds a
 * new Style, keeps it in a pending-changes dictionary that every lookup checks first, and redraws
 * the matching cells. Apply, OK and the save buttons merge those pending styles into the
 * stylesheet, and Apply also raises StylesApplied.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Xml;

using Fsd.Common;
using EvvoNex.Properties;
using Fsd.UI;
using Excel = Microsoft.Office.Interop.Excel;

namespace EvvoNex.StyleUI
{
	public partial class EditStylesForm : System.Windows.Forms.Form
	{
		#region Public events
		/// <summary>Occurs when the user clicks the Apply button.</summary>
		public event EventHandler StylesApplied;
		#endregion

		#region Public properties

		/// <summary>
		/// Returns the stylesheet being edited, not a snapshot. It is the sheet passed in from
		/// Excel, one loaded from disk, or a new empty Stylesheet if the default file failed to
		/// load. Pending edits reach it only after Apply, OK or a save.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate",
			Justification = "Not breaking design contract.")]
		public Stylesheet Stylesheet
		{
			get { return _selectedStylesheet; }
		}

		#endregion

		#region Private properties

		/// <summary>
		/// Finds the grid that holds the current cell selection. Grids allow no multi-select, and
		/// entering one grid clears the others, so normally at most one grid matches. Returns null
		/// when no cell is selected anywhere.
		/// </summary>
		private System.Windows.Forms.DataGridView SelectedDataGridView
		{
			get
			{
				foreach (System.Windows.Forms.DataGridView grid in _grids)
				{
					if (grid.SelectedCells.Count == 1)
						return grid;
				}
				return null;
			}
		}

		#endregion

		#region Private fields and constants

		// Database stuff
		private const string _dataSetName = "FSDExampleSheet";
		/// <summary>
		/// These names must match the tables in the embedded DataSet XML. An unknown name makes the
		/// table lookup in the constructor give null.
		/// </summary>
		private const string _headerTableName = "Header";
		private const string _bodyTableName = "Body";
		private const string _footerTableName = "Footer";

		/// <summary>
		/// Each style table has the same rows and columns as its sample table, and each cell holds
		/// the name of the style used by that sample cell. An empty string means the cell has no
		/// style.
		/// </summary>
		private const string _headerStyleTableName = "Header Styles";
		private const string _bodyStyleTableName = "Body Styles";
		private const string _footerStyleTableName = "Footer Styles";

		// Number formatting strings
		private readonly string[] _numberFormatStyles = { Resources.StylePercent,
			Resources.StylePercentDU, Resources.StylePercentU, Resources.StyleAmounts,
			Resources.StyleAmountsC, Resources.StyleAmountsCDU, Resources.StyleAmountsCU,
			Resources.StyleAmountsDU, Resources.StyleAmountsU, Resources.StyleSubtotalAmounts,
			Resources.StyleSubtotalPercent, Resources.StyleTotalAmounts, Resources.StyleTotalPercent};
		/// <summary>
		/// Styles that follow every change made to the Amounts style. The lookup is in
		/// GetRelatedStyleNames.
		/// </summary>
		private readonly string[] _amountStyles = { Resources.StyleAmountsC,
			Resources.StyleAmountsCDU, Resources.StyleAmountsCU, Resources.StyleAmountsDU,
			Resources.StyleAmountsU };
		/// <summary>
		/// Styles that follow every change made to the Percent style.
		/// </summary>
		private readonly string[] _percentStyles = { Resources.StylePercentDU,
			Resources.StylePercentU };
		private const string _defaultFont = "Arial";
		/// <summary>
		/// Preference key and fallback path used to find the default stylesheet when no preference
		/// has been written yet.
		/// </summary>
		private static readonly string DefaultStylesheetFileNameKey =
			PreferenceInfo.DefaultStylesheetFileNameKey;
		private static readonly string DefaultStylesheetFileName = System.IO.Path.Combine(
			FilePath.DefaultStyleSheetFolder, PreferenceInfo.DefaultStylesheetFileName);
		// Wildcard
		private const string _wildcard = "*";

		// Misc constants
		private const int _rowHeightPadding = 4;
		/// <summary>
		/// Pixels of left padding for each indent level. For example, an indent of 2 gives 16
		/// pixels in ApplyStyle.
		/// </summary>
		private const int _indentMultiplier = 8;
		private const int _negativeComboBoxParensIndex = 0;
		private const int _negativeComboBoxRedParensIndex = 1;
		private const int _negativeComboBoxSignIndex = 2;
		private const int _negativeComboBoxRedSignIndex = 3;
		private const int _negativeComboBoxRedIndex = 4;
		private const int _negativeFormatSection = 1;
		private const char _numberFormatSeparator = ';';
		/// <summary>
		/// Cell used to show negative sample figures: row 3, amount column 2, percent column 3 of
		/// the body grid.
		/// </summary>
		private const int _negativeSampleAmountRow = 3;
		private const int _negativeSampleAmountColumn = 2;
		private const int _negativeSamplePercentColumn = 3;

		/// <summary>
		/// Three parallel arrays share the same index: 0 is the header, 1 the body and 2 the
		/// footer. Loops over _grids read _styleTables with the same index.
		/// </summary>
		private System.Windows.Forms.DataGridView[] _grids;
		private System.Data.DataTable[] _dataTables;
		private System.Data.DataTable[] _styleTables;

		/// <summary>
		/// _selectedStylesheet is the sheet shown and edited. _excelSheet is the sheet that came
		/// from Excel, and Apply later sets it to the selected sheet. SetApplyButtonState compares
		/// the two fields by reference.
		/// </summary>
		private Stylesheet _selectedStylesheet;
		private Style _selectedStyle;
		private Stylesheet _excelSheet;

		private System.ComponentModel.BindingList<string> _comboBoxList;
		private List<FileInfo> _fileList;

		/// <summary>
		/// Pending edits keyed by style name. GetStyleFromName looks here before the stylesheet, so
		/// the preview shows edits before they are accepted. AcceptModifiedStyles and
		/// ApplyStylesheetToGridView clear it.
		/// </summary>
		private Dictionary<string, Style> _modifiedStyles;

		/// <summary>
		/// _previousComboBoxSelection is the item that RevertComboBoxSelection restores.
		/// _sheetDirty turns on with any edit and turns off after a save or a switch of stylesheet.
		/// </summary>
		private string _previousComboBoxSelection = null;
		private bool _sheetDirty = false;

		#endregion

		/// <summary>
		/// Builds the controls and reads the sample DataSet from the embedded XML string. If
		/// reading fails, Close is called, but the code still goes on to look up the tables, and
		/// any missing table is stored as null.
		/// </summary>
		public EditStylesForm()
		{
			InitializeComponent();
			_fileList = new List<FileInfo>();
			_comboBoxList = new System.ComponentModel.BindingList<string>();
			_modifiedStyles = new Dictionary<string, Style>();

			// Put table names in an array to make it easier to access them
			_grids = new System.Windows.Forms.DataGridView[3];
			_grids[0] = _headerDataGridView;
			_grids[1] = _bodyDataGridView;
			_grids[2] = _footerDataGridView;

			_dataTables = new System.Data.DataTable[3];
			_styleTables = new System.Data.DataTable[3];

			System.Data.DataSet exampleSheet = new System.Data.DataSet(_dataSetName);

			try
			{
				using (XmlReader xmlReader = XmlReader.Create(new StringReader(StylesResources.StylesheetUI_DataSet)))
				{
					exampleSheet.ReadXml(xmlReader);
				}
			}
			catch (ArgumentNullException)
			{
				this.Close();
			}
			catch (InvalidOperationException)
			{
				this.Close();
			}
			catch (System.Security.SecurityException)
			{
				this.Close();
			}
			_dataTables[0] = exampleSheet.Tables[_headerTableName];
			_dataTables[1] = exampleSheet.Tables[_bodyTableName];
			_dataTables[2] = exampleSheet.Tables[_footerTableName];

			_styleTables[0] = exampleSheet.Tables[_headerStyleTableName];
			_styleTables[1] = exampleSheet.Tables[_bodyStyleTableName];
			_styleTables[2] = exampleSheet.Tables[_footerStyleTableName];
		}

		/// <summary>
		/// Opens the dialog on styles taken from Excel. Both fields point to the same object, so
		/// Load skips the disk load and Apply starts disabled until something changes.
		/// </summary>
		public EditStylesForm(Fsd.Common.Stylesheet fromExcel) : this()
		{
			if (fromExcel == null)
			{
				throw new ArgumentNullException("fromExcel");
			}
			_excelSheet = fromExcel;
			_selectedStylesheet = fromExcel;
		}

		/// <summary>
		/// Runs when the form first shows. It loads the default stylesheet if no Excel sheet was
		/// given, binds each grid to its sample table, and keeps the style table in Tag for
		/// lookups. Then it fills the stylesheet combo box. This method draws no styles itself;
		/// cells get styled only when FilesComboBoxSelectionChange runs ApplyStylesheetToGridView.
		/// </summary>
		private void EditStylesFormLoad(object sender, EventArgs e)
		{
			if (_selectedStylesheet == null)
			{
				// The preference holds the path of the sheet last saved or accepted with OK. If
				// none is stored, the built-in default path is used.
				string path = Preferences.ReadString(Preferences.VersionSection,
					DefaultStylesheetFileNameKey, DefaultStylesheetFileName);

				_selectedStylesheet = Stylesheet.Load(path);
				if (_selectedStylesheet == null)
				{
					// read error when loading stylesheet, fall back on default
					_selectedStylesheet = new Stylesheet();
					OpsManager.WarningMessage(StylesResources.ErrorLoadingDefault);
				}
			}
			// Add fonts to fonts combo box
			foreach (System.Drawing.FontFamily family in System.Drawing.FontFamily.Families)
			{
				_fontComboBox.Items.Add(family.Name);
			}

			// Set grids to respective tables
			_headerDataGridView.Tag = _styleTables[0];
			_bodyDataGridView.Tag = _styleTables[1];
			_footerDataGridView.Tag = _styleTables[2];
			_headerDataGridView.DataSource = _dataTables[0];
			_bodyDataGridView.DataSource = _dataTables[1];
			_footerDataGridView.DataSource = _dataTables[2];

			// Size columns
			_headerDataGridView.Columns[0].Width = 100;
			_headerDataGridView.Columns[1].Width = 350;
			_headerDataGridView.Columns[2].Width = 100;

			_bodyDataGridView.Columns[0].Width = 75;
			_bodyDataGridView.Columns[1].Width = 200;
			_bodyDataGridView.Columns[2].Width = 125;
			_bodyDataGridView.Columns[3].Width = 75;
			_bodyDataGridView.Columns[4].Width = 75;

			_footerDataGridView.Columns[0].Width = 100;
			_footerDataGridView.Columns[1].Width = 350;
			_footerDataGridView.Columns[2].Width = 100;

			// Clear mouse driven selection highlighting
			_headerDataGridView.ClearSelection();
			_bodyDataGridView.ClearSelection();
			_footerDataGridView.ClearSelection();

			// Setup the combo box
			FileInfo[] files = GetStylesheetsFileInfo();

			// Combo order is: the Excel item (only when styles came from Excel), then Default,
			// then each stylesheet file name without its extension, then Browse.
			// GetPathFromComboBoxSelection turns a file name back into a path through _fileList.
			if (_excelSheet != null)
			{
				_comboBoxList.Add(StylesResources.StylesFromExcel);
			}

			_comboBoxList.Add(StylesResources.Default);

			foreach (FileInfo file in files)
			{
				_fileList.Add(file);
				_comboBoxList.Add(System.IO.Path.GetFileNameWithoutExtension(file.Name));
			}

			_comboBoxList.Add(StylesResources.BrowseComboBoxItem);
			_filesComboBox.DataSource = _comboBoxList;
		}

		/// <summary>
		/// Lists the stylesheet files directly inside the default folder, without subfolders. On
		/// any of the caught errors it warns the user and returns an empty array, so the combo box
		/// still offers Default and Browse.
		/// </summary>
		private FileInfo[] GetStylesheetsFileInfo()
		{
			FileInfo[] files;
			try
			{
				DirectoryInfo directory = new DirectoryInfo(FilePath.DefaultStyleSheetFolder);
				string extension = FileTypeHelper.GetFileTypeExtension(FileTypeHelper.FileType.Stylesheet);
				files = directory.GetFiles(_wildcard + extension, SearchOption.TopDirectoryOnly);
			}
			catch (PathTooLongException)
			{
				OpsManager.WarningMessage(ErrorMsgResource.StylesUnableToLoadIntuitSheets);
				files = new FileInfo[0];
			}
			catch (ArgumentException)
			{
				OpsManager.WarningMessage(ErrorMsgResource.StylesUnableToLoadIntuitSheets);
				files = new FileInfo[0];
			}
			catch (System.Security.SecurityException)
			{
				OpsManager.WarningMessage(ErrorMsgResource.StylesUnableToLoadIntuitSheets);
				files = new FileInfo[0];
			}
			catch (DirectoryNotFoundException)
			{
				OpsManager.WarningMessage(ErrorMsgResource.StylesUnableToLoadIntuitSheets);
				files = new FileInfo[0];
			}
			return files;
		}

		/// <summary>
		/// Makes each cell in each grid reflect the style that it should have
		/// </summary>
		private void ApplyStylesheetToGridView()
		{
			// Pending edits belong to the sheet being replaced, so they are dropped before the new
			// sheet is drawn.
			_modifiedStyles.Clear();

			for (int gridIndex = 0; gridIndex < _grids.Length; ++gridIndex)
			{
				System.Windows.Forms.DataGridView grid = _grids[gridIndex];
				for (int row = 0; row < grid.Rows.Count; ++row)
				{
					for (int column = 0; column < grid.Columns.Count; ++column)
					{
						// The style table is read at the same row and column as the grid cell.
						// Cells whose style name is not found keep their current look.
						string styleName = _styleTables[gridIndex].Rows[row][column] as string;
						Style style = GetStyleFromName(styleName);
						if (style != null)
						{
							ApplyStyle(grid[column, row], style);
						}
					}
				}
			}
		}

		/// <summary>
		/// Draws one grid cell in a style: font face, size, bold and italic, colour, row height,
		/// indent padding and alignment, with the style name shown as its tooltip.
		/// </summary>
		private void ApplyStyle(System.Windows.Forms.DataGridViewCell cell, Style style)
		{
			// Font options
			System.Drawing.FontStyle fontStyle = System.Drawing.FontStyle.Regular;
			if (style.Font.Bold)
				fontStyle |= System.Drawing.FontStyle.Bold;
			if (style.Font.Italic)
				fontStyle |= System.Drawing.FontStyle.Italic;

			// Building a Font throws ArgumentException when the family does not support the
			// requested style combination.
			try
			{
				cell.Style.Font = new System.Drawing.Font(style.Font.Name, (float)style.Font.Size, fontStyle);
			}
			catch (ArgumentException)
			{
				// The font might not be valid, the new font has an invalid style.
				if (CanBeBold(style.Font.Name))
				{
					_boldCheckBox.Checked = true;
					return;
				}
				else if (CanBeItalic(style.Font.Name))
				{
					_italicCheckBox.Checked = true;
					return;
				}
				else
				{
					// Can't do anything, use the default font
					cell.Style.Font = new System.Drawing.Font(_defaultFont, (float)style.Font.Size, fontStyle);
					OpsManager.Error(string.Format(
						StylesResources.NoValidStyle, style.Font.Name, _defaultFont));
				}
			}
			cell.Style.ForeColor = style.Font.Color;
			// The row takes its height from the last cell drawn in it, plus 4 pixels. A large font
			// in one cell grows the whole row.
			cell.OwningRow.Height = cell.Style.Font.Height + _rowHeightPadding;
			cell.Style.Padding = new System.Windows.Forms.Padding(style.IndentLevel * _indentMultiplier, 0, 0, 0);

			// Alignment stuff
			if (style.HorizontalAlignment == Excel.XlHAlign.xlHAlignCenter)
				cell.Style.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			else if (style.HorizontalAlignment == Excel.XlHAlign.xlHAlignLeft)
				cell.Style.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			else
				cell.Style.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;

			// Any alignment other than center or left is shown as right, including values that are
			// neither.
			cell.ToolTipText = style.Name;

		}

		/// <summary>
		/// Loads the named style into the appearance controls. An empty or null name only changes
		/// the label and keeps the previous _selectedStyle.
		/// </summary>
		private void SelectedStyleChanged(string styleName)
		{
			if (string.IsNullOrEmpty(styleName))
			{
				_selectedElementLabel.Text = StylesResources.NoStyleSelected;
				return;
			}
			_selectedStyle = GetStyleFromName(styleName);
			// An unknown style name gets a new Style, which is stored as a pending edit.
			// AcceptModifiedStyles only updates styles already in the sheet, so this new style is
			// never added to it.
			if (_selectedStyle == null)
			{
				_selectedStyle = new Style(styleName);
				_modifiedStyles[styleName] = _selectedStyle;
			}

			_selectedElementLabel.Text = styleName;

			// Turn off events while we update the form
			_sizeUpDown.ValueChanged -= new EventHandler(SizeUpDownValueChanged);
			_indentUpDown.ValueChanged -= new EventHandler(IndentValueChanged);
			_fontComboBox.SelectedIndexChanged -= new EventHandler(FontComboBoxSelectedIndexChanged);
			_boldCheckBox.CheckedChanged -= new EventHandler(BoldCheckedChanged);
			_italicCheckBox.CheckedChanged -= new EventHandler(ItalicCheckedChanged);
			_leftAlignRadioButton.CheckedChanged -= new EventHandler(LeftAlignCheckedChanged);
			_centerAlignRadioButton.CheckedChanged -= new EventHandler(CenterAlignCheckedChanged);
			_rightAlignRadioButton.CheckedChanged -= new EventHandler(RightAlignCheckedChanged);

			// Update the appearance controls
			_fontComboBox.SelectedItem = _selectedStyle.Font.Name;
			// The size box accepts only 5 to 999 and the indent box only 0 to 15. NumericUpDown
			// throws ArgumentOutOfRangeException for any style value outside those ranges.
			_sizeUpDown.Value = (decimal)_selectedStyle.Font.Size;
			_indentUpDown.Value = (decimal)_selectedStyle.IndentLevel;
			_boldCheckBox.Checked = _selectedStyle.Font.Bold;
			_italicCheckBox.Checked = _selectedStyle.Font.Italic;
			_leftAlignRadioButton.Checked = (_selectedStyle.HorizontalAlignment == Excel.XlHAlign.xlHAlignLeft);
			_centerAlignRadioButton.Checked = (_selectedStyle.HorizontalAlignment == Excel.XlHAlign.xlHAlignCenter);
			_rightAlignRadioButton.Checked = (_selectedStyle.HorizontalAlignment == Excel.XlHAlign.xlHAlignRight);

			// Turn control events back on
			_sizeUpDown.ValueChanged += new EventHandler(SizeUpDownValueChanged);
			_indentUpDown.ValueChanged += new EventHandler(IndentValueChanged);
			_fontComboBox.SelectedIndexChanged += new EventHandler(FontComboBoxSelectedIndexChanged);
			_boldCheckBox.CheckedChanged += new EventHandler(BoldCheckedChanged);
			_italicCheckBox.CheckedChanged += new EventHandler(ItalicCheckedChanged);
			_leftAlignRadioButton.CheckedChanged += new EventHandler(LeftAlignCheckedChanged);
			_centerAlignRadioButton.CheckedChanged += new EventHandler(CenterAlignCheckedChanged);
			_rightAlignRadioButton.CheckedChanged += new EventHandler(RightAlignCheckedChanged);
		}

		/// <summary>
		/// This method is responsible for storing style modifications (creating the
		/// necessary copies of styles) between uses of this form.  It also ensures that
		/// modified styles are displayed, even before they are applied.
		/// </summary>
		/// <param name="styleToUpdate">
		/// The style that received the modification. Its name determines which cells
		/// display that style.
		/// </param>
		private void StyleModified(Style styleToUpdate)
		{
			// Records the edited style, makes it the selected one, and redraws every cell whose
			// style name matches exactly. Cells of related styles are not redrawn here.
			_modifiedStyles[styleToUpdate.Name] = styleToUpdate;
			_selectedStyle = styleToUpdate;

			// Foreach selectable cell in the grids...
			for (int gridIndex = 0; gridIndex < _grids.Length; ++gridIndex)
			{
				System.Windows.Forms.DataGridView grid = _grids[gridIndex];
				for (int rowIndex = 0; rowIndex < grid.Rows.Count; ++rowIndex)
				{
					for (int columnIndex = 0; columnIndex < grid.Columns.Count; ++columnIndex)
					{
						System.Windows.Forms.DataGridViewCell cell = grid[columnIndex, rowIndex];
						string styleName = _styleTables[gridIndex].Rows[rowIndex][columnIndex] as string;

						if (styleName == styleToUpdate.Name)
						{
							ApplyStyle(cell, styleToUpdate);
						}
					}
				}
			}
			SetApplyButtonState();
			_sheetDirty = true;
		}

		/// <summary>
		/// Copies font, alignment, indent and number format from each pending edit onto the
		/// same-named Style in the sheet. The sheet's Style objects stay in place. Pending edits
		/// with no matching style in the sheet are dropped when the dictionary is cleared.
		/// </summary>
		private void AcceptModifiedStyles()
		{
			foreach (Style style in _selectedStylesheet.Styles)
			{
				if (_modifiedStyles.ContainsKey(style.Name))
				{
					Style modifiedStyle = _modifiedStyles[style.Name];
					style.Font = modifiedStyle.Font;
					style.HorizontalAlignment = modifiedStyle.HorizontalAlignment;
					style.IndentLevel = modifiedStyle.IndentLevel;
					style.NumberFormat = modifiedStyle.NumberFormat;
				}
			}
			_modifiedStyles.Clear();
			SetApplyButtonState();
		}

		/// <summary>
		/// Pending edits win over the sheet. The name comparison is case-sensitive and returns the
		/// first match in the sheet, or null.
		/// </summary>
		private Style GetStyleFromName(string styleName)
		{
			if (_modifiedStyles.ContainsKey(styleName))
				return _modifiedStyles[styleName];

			foreach (Style style in _selectedStylesheet.Styles)
			{
				if (styleName == style.Name)
					return style;
			}
			return null;
		}

		/// <summary>
		/// Rebuilds the file name as combo text plus the stylesheet extension and finds it in
		/// _fileList. For example, the item "Classic" matches "Classic" plus the extension. Returns
		/// null when no file matches or its full path can't be read.
		/// </summary>
		private string GetPathFromComboBoxSelection(string comboBoxName)
		{
			FileInfo selectedFileInfo = null;
			foreach (FileInfo file in _fileList)
			{
				if (file.Name == comboBoxName + FileTypeHelper.GetFileTypeExtension(FileTypeHelper.FileType.Stylesheet))
				{
					selectedFileInfo = file;
					break;
				}
			}
			if (selectedFileInfo != null)
			{
				try
				{
					return selectedFileInfo.FullName;
				}
				catch (System.Security.SecurityException)
				{
					OpsManager.WarningMessage(ErrorMsgResource.StylesUnableToLoadSelection);
					// leave function
				}
			}

			return null;
		}

		/// <summary>
		/// Apply is off only when the shown sheet is the Excel sheet and no edits are pending. For
		/// example, right after Apply, _excelSheet equals _selectedStylesheet and the dictionary is
		/// empty, so the button is disabled.
		/// </summary>
		private void SetApplyButtonState()
		{
			bool enabled = true;

			if (_excelSheet == _selectedStylesheet)
			{
				enabled = false;
			}
			if (_modifiedStyles.Count > 0)
			{
				enabled = true;
			}

			_applyButton.Enabled = enabled;
		}

		/// <summary>
		/// True when the file sits directly in the default stylesheet folder, compared without
		/// regard to case. FilesComboBoxSelectionChange uses this to disable Save for those files.
		/// </summary>
		private bool IsIntuitStylesheet(string path)
		{
			if (System.IO.Path.GetDirectoryName(path).Equals(FilePath.DefaultStyleSheetFolder,
				StringComparison.CurrentCultureIgnoreCase))
			{
				return true;
			}
			return false;
		}

		// Messages the user about unsaved styles
		// Returns false if they want to stop the attempted action
		private bool ContinueWithoutSaving(string message)
		{
			// The warning appears only when something changed since the last save or switch, and
			// the user has not turned it off. Ticking "do not show again" stores false under the
			// same key. The caller goes on only if the dialog returns OK.
			bool showWarning = Preferences.ReadBool(Preferences.VersionSection,
				FsdButtonHandler.ShowStyleChangesNotSavedWarningKey,
				PreferenceInfo.ShowStyleChangesNotSavedWarningDefault);
			if (_sheetDirty && showWarning != false)
			{
				using (OneTimeMessage oneTimeMessageBox = new OneTimeMessage(
							 message,
							 StylesResources.NotSavedMessageCaption,
							 true))
				{
					System.Windows.Forms.DialogResult result = oneTimeMessageBox.ShowDialog();
					if (oneTimeMessageBox.DoNotShowAgain)
					{
						Preferences.WriteBool(Preferences.VersionSection,
							FsdButtonHandler.ShowStyleChangesNotSavedWarningKey,
							!oneTimeMessageBox.DoNotShowAgain);
					}
					return (result == System.Windows.Forms.DialogResult.OK);
				}
			}
			return true;
		}

		// Removes parenthesis and signs from negative data representation
		// Passing null for parens removes both
		private void UpdateNegativeAmountsSampleData(bool? parens, bool red)
		{
			// Get rid of sample signs or parens
			if (parens == null)
			{
				_bodyDataGridView[_negativeSampleAmountColumn, _negativeSampleAmountRow].Value
					= StylesResources.SampleAmount;
				_bodyDataGridView[_negativeSamplePercentColumn, _negativeSampleAmountRow].Value
					= StylesResources.SamplePercent;
			}
			else if (parens == true)
			{
				_bodyDataGridView[_negativeSampleAmountColumn, _negativeSampleAmountRow].Value
					= StylesResources.ParensSampleAmount;
				_bodyDataGridView[_negativeSamplePercentColumn, _negativeSampleAmountRow].Value
					= StylesResources.ParensSamplePercent;
			}
			else
			{
				_bodyDataGridView[_negativeSampleAmountColumn, _negativeSampleAmountRow].Value
					= StylesResources.SignSampleAmount;
				_bodyDataGridView[_negativeSamplePercentColumn, _negativeSampleAmountRow].Value
					= StylesResources.SignSamplePercent;
			}
			if (red)
			{
				_bodyDataGridView[_negativeSampleAmountColumn, _negativeSampleAmountRow]
					.Style.ForeColor = System.Drawing.Color.Red;
				_bodyDataGridView[_negativeSamplePercentColumn, _negativeSampleAmountRow]
					.Style.ForeColor = System.Drawing.Color.Red;
			}
			else
			{
				_bodyDataGridView[_negativeSampleAmountColumn, _negativeSampleAmountRow]
					.Style.ForeColor = System.Drawing.Color.Black;
				_bodyDataGridView[_negativeSamplePercentColumn, _negativeSampleAmountRow]
					.Style.ForeColor = System.Drawing.Color.Black;
			}
		}

		/// <summary>
		/// Retrieves the names of styles that should have modifications applied to
		/// themselves, even though they were caused by modifications to other styles.
		/// </summary>
		/// <param name="style">
		/// A modified style that may have notified other styles that their
		/// modification can result from this one.
		/// </param>
		/// <returns>
		/// An array of the names of styles that can share modifications with the given
		/// style, or null if the style should not share modifications.
		/// </returns>
		private string[] GetRelatedStyleNames(Style style)
		{
			if (style.Name.Equals(Resources.StyleAmounts, StringComparison.CurrentCultureIgnoreCase))
			{
				return _amountStyles;
			}
			if (style.Name.Equals(Resources.StylePercent, StringComparison.CurrentCultureIgnoreCase))
			{
				return _percentStyles;
			}
			return null;
		}

		/// <summary>
		/// This method is responsible for storing style modifications (creating the
		/// necessary copies of styles) between uses of this form.
		/// </summary>
		/// <param name="relatedStyle">
		/// The style that received a modification as a side effect
		/// of a different style's modification.
		/// </param>
		private void RelatedStyleModified(Style relatedStyle)
		{
			_modifiedStyles[relatedStyle.Name] = relatedStyle;
			SetApplyButtonState();
			_sheetDirty = true;
		}

		// Call this to save the current stylesheet
		private void SaveStyleSheet()
		{
			//Save current styles, to save user time
			if (string.IsNullOrEmpty(_selectedStylesheet.FullPath))
			{
				_selectedStylesheet.Path = FilePath.MyStylesheets;
				_selectedStylesheet.Name = StylesResources.Default +
					FileTypeHelper.GetFileTypeExtension(FileTypeHelper.FileType.Stylesheet);
			}
			AcceptModifiedStyles();
			_selectedStylesheet.Save(_selectedStylesheet.FullPath);
			_sheetDirty = false;
			Preferences.WriteString(Preferences.VersionSection,
				DefaultStylesheetFileNameKey, _selectedStylesheet.FullPath);
		}

		/// <summary>
		/// Clearing every grid when one is entered keeps the selection in one grid, which
		/// SelectedDataGridView relies on.
		/// </summary>
		private void DataGridViewEnter(object sender, EventArgs e)
		{
			// When changing grids, make sure to deselect the cell in the
			// other grid
			foreach (System.Windows.Forms.DataGridView grid in _grids)
			{
				grid.ClearSelection();
			}
		}

		/// <summary>
		/// Looks up the selected cell's style name in the grid's style table, kept in Tag, at the
		/// same row and column.
		/// </summary>
		private void DataGridViewSelectionChanged(object sender, EventArgs e)
		{
			System.Windows.Forms.DataGridView grid = sender as System.Windows.Forms.DataGridView;
			if (grid.SelectedCells.Count == 0)
			{
				//When we make labels non-selectable, this will never happen
				//any more.
				return;
			}
			System.Data.DataTable styleTable = grid.Tag as System.Data.DataTable;

			int rowIndex = grid.SelectedCells[0].RowIndex;
			int columnIndex = grid.SelectedCells[0].ColumnIndex;

			string selectionStyleName = styleTable.Rows[rowIndex][columnIndex] as string;

			this.SelectedStyleChanged(selectionStyleName);
		}

		private void BoldCheckedChanged(object sender, EventArgs e)
		{
			// The new value is the opposite of the style's current flag rather than the box state.
			// This works because SelectedStyleChanged keeps the box in line with the style while
			// handlers are detached.
			Style modStyle = new Style(_selectedStyle);
			modStyle.Font.Bold = !_selectedStyle.Font.Bold;
			// Related styles are changed before the main one, so the final StyleModified call
			// updates the Apply button and dirty flag last.
			string[] relatedStyleNames = GetRelatedStyleNames(modStyle);
			if (relatedStyleNames != null)
			{
				foreach (string relatedStyleName in relatedStyleNames)
				{
					Style relatedStyle = GetStyleFromName(relatedStyleName);
					if (relatedStyle != null)
					{
						Style modifiedRelatedStyle = new Style(relatedStyle);
						modifiedRelatedStyle.Font.Bold = modStyle.Font.Bold;
						RelatedStyleModified(modifiedRelatedStyle);
					}
				}
			}
			StyleModified(modStyle);
		}

		private void ItalicCheckedChanged(object sender, EventArgs e)
		{
			Style modStyle = new Style(_selectedStyle);
			modStyle.Font.Italic = !_selectedStyle.Font.Italic;
			string[] relatedStyleNames = GetRelatedStyleNames(modStyle);
			if (relatedStyleNames != null)
			{
				foreach (string relatedStyleName in relatedStyleNames)
				{
					Style relatedStyle = GetStyleFromName(relatedStyleName);
					if (relatedStyle != null)
					{
						Style modifiedRelatedStyle = new Style(relatedStyle);
						modifiedRelatedStyle.Font.Italic = modStyle.Font.Italic;
						RelatedStyleModified(modifiedRelatedStyle);
					}
				}
			}
			StyleModified(modStyle);
		}

		private void LeftAlignCheckedChanged(object sender, EventArgs e)
		{
			// CheckedChanged fires for the button being cleared too; only the newly checked button
			// records a change.
			if (_leftAlignRadioButton.Checked)
			{
				Style modStyle = new Style(_selectedStyle);
				modStyle.HorizontalAlignment = Excel.XlHAlign.xlHAlignLeft;
				string[] relatedStyleNames = GetRelatedStyleNames(modStyle);
				if (relatedStyleNames != null)
				{
					foreach (string relatedStyleName in relatedStyleNames)
					{
						Style relatedStyle = GetStyleFromName(relatedStyleName);
						if (relatedStyle != null)
						{
							Style modifiedRelatedStyle = new Style(relatedStyle);
							modifiedRelatedStyle.HorizontalAlignment = Excel.XlHAlign.xlHAlignLeft;
							RelatedStyleModified(modifiedRelatedStyle);
						}
					}
				}
				StyleModified(modStyle);
			}
		}

		private void CenterAlignCheckedChanged(object sender, EventArgs e)
		{
			if (_centerAlignRadioButton.Checked)
			{
				Style modStyle = new Style(_selectedStyle);
				modStyle.HorizontalAlignment = Excel.XlHAlign.xlHAlignCenter;
				string[] relatedStyleNames = GetRelatedStyleNames(modStyle);
				if (relatedStyleNames != null)
				{
					foreach (string relatedStyleName in relatedStyleNames)
					{
						Style relatedStyle = GetStyleFromName(relatedStyleName);
						if (relatedStyle != null)
						{
							Style modifiedRelatedStyle = new Style(relatedStyle);
							modifiedRelatedStyle.HorizontalAlignment = Excel.XlHAlign.xlHAlignCenter;
							RelatedStyleModified(modifiedRelatedStyle);
						}
					}
				}
				StyleModified(modStyle);
			}
		}

		private void RightAlignCheckedChanged(object sender, EventArgs e)
		{
			if (_rightAlignRadioButton.Checked)
			{
				Style modStyle = new Style(_selectedStyle);
				modStyle.HorizontalAlignment = Excel.XlHAlign.xlHAlignRight;
				string[] relatedStyleNames = GetRelatedStyleNames(modStyle);
				if (relatedStyleNames != null)
				{
					foreach (string relatedStyleName in relatedStyleNames)
					{
						Style relatedStyle = GetStyleFromName(relatedStyleName);
						if (relatedStyle != null)
						{
							Style modifiedRelatedStyle = new Style(relatedStyle);
							modifiedRelatedStyle.HorizontalAlignment = Excel.XlHAlign.xlHAlignRight;
							RelatedStyleModified(modifiedRelatedStyle);
						}
					}
				}
				StyleModified(modStyle);
			}
		}

		private void SizeUpDownValueChanged(object sender, EventArgs e)
		{
			Style modStyle = new Style(_selectedStyle);
			// The size box holds a decimal, but Style keeps size as a double. The size box only
			// allows 5 to 999.
			modStyle.Font.Size = (double)_sizeUpDown.Value;
			string[] relatedStyleNames = GetRelatedStyleNames(modStyle);
			if (relatedStyleNames != null)
			{
				foreach (string relatedStyleName in relatedStyleNames)
				{
					Style relatedStyle = GetStyleFromName(relatedStyleName);
					if (relatedStyle != null)
					{
						Style modifiedRelatedStyle = new Style(relatedStyle);
						modifiedRelatedStyle.Font.Size = modStyle.Font.Size;
						RelatedStyleModified(modifiedRelatedStyle);
					}
				}
			}
			StyleModified(modStyle);
		}

		private void IndentValueChanged(object sender, EventArgs e)
		{
			Style modStyle = new Style(_selectedStyle);
			modStyle.IndentLevel = (int)_indentUpDown.Value;
			string[] relatedStyleNames = GetRelatedStyleNames(modStyle);
			if (relatedStyleNames != null)
			{
				foreach (string relatedStyleName in relatedStyleNames)
				{
					Style relatedStyle = GetStyleFromName(relatedStyleName);
					if (relatedStyle != null)
					{
						Style modifiedRelatedStyle = new Style(relatedStyle);
						modifiedRelatedStyle.IndentLevel = modStyle.IndentLevel;
						RelatedStyleModified(modifiedRelatedStyle);
					}
				}
			}
			StyleModified(modStyle);
		}

		private void FontComboBoxSelectedIndexChanged(object sender, EventArgs e)
		{
			// A selection that is not a string gives a null font name. ApplyStyle then falls into
			// its font error path.
			string selectedFontName = _fontComboBox.SelectedItem as string;

			Style modStyle = new Style(_selectedStyle);
			modStyle.Font.Name = selectedFontName;
			string[] relatedStyleNames = GetRelatedStyleNames(modStyle);
			if (relatedStyleNames != null)
			{
				foreach (string relatedStyleName in relatedStyleNames)
				{
					Style relatedStyle = GetStyleFromName(relatedStyleName);
					if (relatedStyle != null)
					{
						Style modifiedRelatedStyle = new Style(relatedStyle);
						modifiedRelatedStyle.Font.Name = modStyle.Font.Name;
						RelatedStyleModified(modifiedRelatedStyle);
					}
				}
			}
			StyleModified(modStyle);
		}

		/// <summary>
		/// Switches the sheet being edited. Switching throws away pending edits, so the user is
		/// asked first, and refusing restores the earlier item. Each path that can't get a sheet
		/// also restores it.
		/// </summary>
		private void FilesComboBoxSelectionChange(object sender, EventArgs e)
		{
			System.Windows.Forms.ComboBox cBox = sender as System.Windows.Forms.ComboBox;

			if (!ContinueWithoutSaving(StylesResources.NotSavedMessageSwitchSheet))
			{
				RevertComboBoxSelection(cBox);
				return;
			}

			string comboBoxSelection = cBox.SelectedItem as string;
			string selectedStyleSheetPath = null;

			if (comboBoxSelection == StylesResources.StylesFromExcel)
			{
				// Change to excel style
				_selectedStylesheet = _excelSheet;

				// Excel styles can't be saved to disk
				_saveButton.Enabled = false;
			}
			else if (comboBoxSelection == StylesResources.BrowseComboBoxItem)
			{
				// Shows a file picker starting in the default stylesheet folder. Cancel restores
				// the earlier item.
				System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
				openFileDialog.InitialDirectory = FilePath.DefaultStyleSheetFolder;
				openFileDialog.Multiselect = false;
				openFileDialog.DefaultExt = FileTypeHelper.GetFileTypeExtension(FileTypeHelper.FileType.Stylesheet);
				openFileDialog.Filter = FileTypeHelper.GetFileTypeFilterText(FileTypeHelper.FileType.Stylesheet);

				if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
				{
					selectedStyleSheetPath = openFileDialog.FileName;
				}
				else
				{
					RevertComboBoxSelection(cBox);
					return;
				}
			}
			else if (comboBoxSelection == StylesResources.Default)
			{
				// Change to default
				selectedStyleSheetPath = Preferences.ReadString(Preferences.VersionSection,
					DefaultStylesheetFileNameKey, DefaultStylesheetFileName);
			}
			else
			{
				selectedStyleSheetPath = GetPathFromComboBoxSelection(comboBoxSelection);
				if (selectedStyleSheetPath == null)
				{
					RevertComboBoxSelection(cBox);
					return;
				}
			}

			// If a file was selected, try to load it.
			if (selectedStyleSheetPath != null)
			{
				Stylesheet newStylesheet = Stylesheet.Load(selectedStyleSheetPath);
				if (newStylesheet == null)
				{
					OpsManager.WarningMessage(StylesResources.ErrorWhileReading);
					RevertComboBoxSelection(cBox);
					return;
				}
				else
				{
					_selectedStylesheet = newStylesheet;
				}

				// Files in the default folder can be opened but not saved in place; Save As stays
				// available.
				_saveButton.Enabled = !IsIntuitStylesheet(selectedStyleSheetPath);
			}

			ApplyStylesheetToGridView();

			// Reloads the controls for the cell that is still selected, so they show its style in
			// the new sheet.
			System.Windows.Forms.DataGridView currentGrid = this.SelectedDataGridView;

			string currentStyle = null;
			if (currentGrid != null)
			{
				System.Data.DataTable styleTable = currentGrid.Tag as System.Data.DataTable;
				int currentRowIndex = currentGrid.SelectedCells[0].RowIndex;
				int currentColumnIndex = currentGrid.SelectedCells[0].ColumnIndex;
				currentStyle = styleTable.Rows[currentRowIndex][currentColumnIndex] as string;
			}
			SelectedStyleChanged(currentStyle);

			// Loading a sheet counts as clean, and the Apply button is re-evaluated against the
			// Excel sheet.
			_previousComboBoxSelection = comboBoxSelection;
			SetApplyButtonState();
			_sheetDirty = false;
		}

		/// <summary>
		/// The handler is detached while the item is restored so this method does not call itself
		/// through SelectedIndexChanged.
		/// </summary>
		private void RevertComboBoxSelection(System.Windows.Forms.ComboBox sendingBox)
		{
			sendingBox.SelectedIndexChanged -= new EventHandler(FilesComboBoxSelectionChange);
			sendingBox.SelectedItem = _previousComboBoxSelection;
			sendingBox.SelectedIndexChanged += new EventHandler(FilesComboBoxSelectionChange);
		}

		private void SaveAsDefaultButtonClick(object sender, EventArgs e)
		{
			SaveStyleSheet();
		}

		/// <summary>
		/// The edited sheet becomes the Excel sheet before edits are accepted. AcceptModifiedStyles
		/// then finds them equal with nothing pending and disables Apply.
		/// </summary>
		private void ApplyButtonClick(object sender, EventArgs e)
		{
			// The selected stylesheet automatically becomes the one in Excel
			_excelSheet = _selectedStylesheet;
			AcceptModifiedStyles();
			OnStylesApplied(this, new EventArgs());
		}

		private void OkButtonClick(object sender, EventArgs e)
		{
			// Visual cue and code flow says cancel,
			// don't save or apply changes.
			if (!ContinueWithoutSaving(StylesResources.NotSavedMessageOKButton))
				return;
			// Edits are merged even when the user chose to go on without saving.
			AcceptModifiedStyles();

			// The stylesheet has not changed since it was saved, we need to save it as the
			// default for the runtime to use, since its the style used here.
			if (!_sheetDirty)
			{
				if (string.IsNullOrEmpty(_selectedStylesheet.FullPath))
				{
					_selectedStylesheet.Path = FilePath.MyStylesheets;
					_selectedStylesheet.Name = StylesResources.Default +
						FileTypeHelper.GetFileTypeExtension(FileTypeHelper.FileType.Stylesheet);
				}
				Preferences.WriteString(
					Preferences.VersionSection,
					DefaultStylesheetFileNameKey,
					_selectedStylesheet.FullPath);
			}

			DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}

		private void SaveButtonClick(object sender, EventArgs e)
		{
			// Save in place
			SaveStyleSheet();
		}

		private void SaveAsButtonClick(object sender, EventArgs e)
		{
			// After the user picks a file, edits are merged, the sheet is written there, and that
			// file becomes the stored default. The dialog is not disposed here.
			System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			saveFileDialog.InitialDirectory = FilePath.MyStylesheets;
			saveFileDialog.DefaultExt = FileTypeHelper.GetFileTypeExtension(
				FileTypeHelper.FileType.Stylesheet);
			saveFileDialog.Filter = FileTypeHelper.GetFileTypeFilterText(
				FileTypeHelper.FileType.Stylesheet);
			saveFileDialog.RestoreDirectory = true;
			if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				AcceptModifiedStyles();
				_selectedStylesheet.Save(saveFileDialog.FileName);
				Preferences.WriteString(Preferences.VersionSection,
					DefaultStylesheetFileNameKey,
					saveFileDialog.FileName);
				_sheetDirty = false;
				_saveButton.Enabled = true;
			}
		}

		private void BrowseButtonClick(object sender, EventArgs e)
		{
			// Selecting the Browse item runs FilesComboBoxSelectionChange, which opens the file
			// picker.
			_filesComboBox.SelectedIndex = _filesComboBox.Items.IndexOf(
				StylesResources.BrowseComboBoxItem);
		}

		private void HelpLinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			FsdHelp.TopicHelp("ChangeAppearance");
		}

		/// <summary>
		/// The sender passed in is the form itself, from ApplyButtonClick.
		/// </summary>
		private void OnStylesApplied(object sender, EventArgs e)
		{
			if (StylesApplied != null)
			{
				StylesApplied(sender, e);
			}
		}

		private static bool CanBeBold(string fontName)
		{
			System.Drawing.FontStyle value = System.Drawing.FontStyle.Bold;
			return IsValidFontStyle(fontName, value);
		}

		private static bool CanBeItalic(string fontName)
		{
			System.Drawing.FontStyle value = System.Drawing.FontStyle.Italic;
			return IsValidFontStyle(fontName, value);
		}

		/// <summary>
		/// Tests a style by building an 8-point font in it; ArgumentException means the family
		/// can't draw that style.
		/// </summary>
		private static bool IsValidFontStyle(string fontName, System.Drawing.FontStyle style)
		{
			try
			{
				System.Drawing.Font cFont = new System.Drawing.Font(
					fontName, (int)8, style);
			}
			catch (ArgumentException)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Builds the sample and style-name tables in code and writes them as XML. The result is a
		/// DataSet with the six table names the constructor reads. Because of Conditional("DEBUG"),
		/// calls to it are dropped from builds without that symbol.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG")]
		private void GenerateDataTables()
		{
			System.Data.DataSet testSet = new System.Data.DataSet(_dataSetName);
			//Create tables
			System.Data.DataTable dtblHeader = new System.Data.DataTable(_headerTableName);
			System.Data.DataTable dtblBody = new System.Data.DataTable(_bodyTableName);
			System.Data.DataTable dtblFooter = new System.Data.DataTable(_footerTableName);

			System.Data.DataTable dtblHeaderStyle = new System.Data.DataTable(_headerStyleTableName);
			System.Data.DataTable dtblBodyStyle = new System.Data.DataTable(_bodyStyleTableName);
			System.Data.DataTable dtblFooterStyle = new System.Data.DataTable(_footerStyleTableName);

			// Columns
			dtblHeader.Columns.Add();
			dtblHeader.Columns.Add();
			dtblHeader.Columns.Add();

			dtblBody.Columns.Add();
			dtblBody.Columns.Add();
			dtblBody.Columns.Add();
			dtblBody.Columns.Add();
			dtblBody.Columns.Add();

			dtblFooter.Columns.Add();
			dtblFooter.Columns.Add();
			dtblFooter.Columns.Add();

			dtblHeader.Rows.Add(new object[] { "Left Header", "", "Right Header" });
			dtblHeader.Rows.Add(new object[] { "", "Sample Builders Inc", "" });
			dtblHeader.Rows.Add(new object[] { "", "Balance Sheet", "" });
			dtblHeader.Rows.Add(new object[] { "", "December 31, 2021", "" });
			dtblHeader.Rows.Add(new object[] { "", "Additional Header", "" });
			dtblHeader.Rows.Add(new object[] { "", "", "" });
			dtblHeader.Rows.Add(new object[] { "", "Assets", "" });

			// The body has five columns. Row 3 holds the negative figures at columns 2 and 3, the
			// cell that UpdateNegativeAmountsSampleData rewrites.
			dtblBody.Rows.Add(new object[] { "", "", "2021", "%", "" });
			dtblBody.Rows.Add(new object[] { "", "CURRENT ASSETS", "", "", "" });
			dtblBody.Rows.Add(new object[] { "", "Checking", "$   100,000.00 ", "110 %", "" });
			dtblBody.Rows.Add(new object[] { "", "Accounts Receivable", "(10,000.00)", "(9)%", "" });
			dtblBody.Rows.Add(new object[] { "", "", "", "", "" });
			dtblBody.Rows.Add(new object[] { "", "Total Current Assets", "$    90,000.00 ", "100 %", "" });
			dtblBody.Rows.Add(new object[] { "", "", "", "", "" });
			dtblBody.Rows.Add(new object[] { "", "TOTAL ASSETS", "$    90,000.00 ", "100 %", "" });

			dtblFooter.Rows.Add(new object[] { "Notes", "", "" });
			dtblFooter.Rows.Add(new object[] { "", "See Accountant's Compilation Report", "" });
			dtblFooter.Rows.Add(new object[] { "", "Page 1", "" });
			dtblFooter.Rows.Add(new object[] { "Left Footer", "Additional Footer", "Right Footer" });

			dtblHeaderStyle.Columns.Add();
			dtblHeaderStyle.Columns.Add();
			dtblHeaderStyle.Columns.Add();

			dtblBodyStyle.Columns.Add();
			dtblBodyStyle.Columns.Add();
			dtblBodyStyle.Columns.Add();
			dtblBodyStyle.Columns.Add();
			dtblBodyStyle.Columns.Add();

			dtblFooterStyle.Columns.Add();
			dtblFooterStyle.Columns.Add();
			dtblFooterStyle.Columns.Add();


			dtblHeaderStyle.Rows.Add(new object[] { Resources.StyleHeaderFooterLeft, "", Resources.StyleHeaderFooterRight });
			dtblHeaderStyle.Rows.Add(new object[] { "", Resources.StyleHeader1, "" });
			dtblHeaderStyle.Rows.Add(new object[] { "", Resources.StyleHeader2, "" });
			dtblHeaderStyle.Rows.Add(new object[] { "", Resources.StyleHeader3, "" });
			dtblHeaderStyle.Rows.Add(new object[] { "", Resources.StyleHeader4, "" });
			dtblHeaderStyle.Rows.Add(new object[] { "", "", "" });
			dtblHeaderStyle.Rows.Add(new object[] { "", Resources.StyleSectionHeader, "" });

			dtblBodyStyle.Rows.Add(new object[] { "", "", Resources.StyleColumnHeader, Resources.StyleColumnHeader, "" });
			dtblBodyStyle.Rows.Add(new object[] { "", Resources.StyleAccountGroupLabel, "", "", "" });
			// Body rows 2 and 3 use the Amounts and Percent styles, the two styles whose changes
			// spread to related styles.
			dtblBodyStyle.Rows.Add(new object[] { "", Resources.StyleAccountLabel, Resources.StyleAmounts, Resources.StylePercent, "" });
			dtblBodyStyle.Rows.Add(new object[] { "", Resources.StyleAccountLabel, Resources.StyleAmounts, Resources.StylePercent, "" });
			dtblBodyStyle.Rows.Add(new object[] { "", "", "", "", "" });
			dtblBodyStyle.Rows.Add(new object[] { "", Resources.StyleSubtotalLabel, Resources.StyleSubtotalAmounts, Resources.StyleSubtotalPercent, "" });
			dtblBodyStyle.Rows.Add(new object[] { "", "", "", "", "" });
			dtblBodyStyle.Rows.Add(new object[] { "", Resources.StyleTotalLabel, Resources.StyleTotalAmounts, Resources.StyleTotalPercent, "" });

			dtblFooterStyle.Rows.Add(new object[] { Resources.StyleDefault, "", "" });
			dtblFooterStyle.Rows.Add(new object[] { "", Resources.StyleFooter1, "" });
			dtblFooterStyle.Rows.Add(new object[] { "", Resources.StyleFooter2, "" });
			dtblFooterStyle.Rows.Add(new object[] { Resources.StyleHeaderFooterLeft, Resources.StyleFooter3, Resources.StyleHeaderFooterRight });

			testSet.Tables.Add(dtblHeader);
			testSet.Tables.Add(dtblBody);
			testSet.Tables.Add(dtblFooter);

			testSet.Tables.Add(dtblHeaderStyle);
			testSet.Tables.Add(dtblBodyStyle);
			testSet.Tables.Add(dtblFooterStyle);

			testSet.WriteXml(@"C:\qb\TestTable.xml");
		}
	}
}
