// Stand-in for Excel's COM interop (Microsoft.Office.Interop.Excel): called members only. A workbook keeps its
// sheets, cells (value, formula, number format, style), names and styles in memory; SaveAs writes it to a plain
// XML file and Application.Open reads it back, so what the add-in writes can be read back.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlHAlign { xlHAlignGeneral = 1, xlHAlignLeft = -4131, xlHAlignCenter = -4108, xlHAlignRight = -4152 }
    public enum XlSheetVisibility { xlSheetVisible = -1, xlSheetHidden = 0, xlSheetVeryHidden = 2 }
    public enum XlMousePointer { xlDefault = -4143, xlWait = 2 }
    public enum XlSaveAsAccessMode { xlNoChange = 1, xlShared = 2, xlExclusive = 3 }
    public enum XlFileFormat { xlWorkbookNormal = -4143, xlTemplate = 17 }
    public enum XlUnderlineStyle { xlUnderlineStyleNone = -4142, xlUnderlineStyleSingle = 2, xlUnderlineStyleDouble = -4119 }

    public delegate void WorkbookEvents_WindowActivateEventHandler(Window Wn);
    public delegate void WorkbookEvents_ActivateEventHandler();
    public delegate void WorkbookEvents_DeactivateEventHandler();
    public delegate void WorkbookEvents_BeforeSaveEventHandler(bool SaveAsUI, ref bool Cancel);
    public delegate void WorkbookEvents_SheetActivateEventHandler(object Sh);
    public delegate void WorkbookEvents_SheetDeactivateEventHandler(object Sh);

    public class Application
    {
        private readonly List<Workbook> _workbooks = new List<Workbook>();
        public bool ScreenUpdating { get; set; } = true;
        public bool DisplayAlerts { get; set; } = true;
        public bool DisplayDocumentActionTaskPane { get; set; }
        public object StatusBar { get; set; } = false;
        /// <summary>
        /// Excel reports its own version, while this stub reads the EXCEL_VERSION environment
        /// variable and gives "12.0" when it is unset.
        /// </summary>
        public string Version { get { return Environment.GetEnvironmentVariable("EXCEL_VERSION") ?? "12.0"; } }
        public string Caption { get; set; } = "Microsoft Excel";
        public XlMousePointer Cursor { get; set; } = XlMousePointer.xlDefault;
        public Microsoft.Office.Core.CommandBars CommandBars { get; } = new Microsoft.Office.Core.CommandBars();
        public IList<Workbook> Workbooks { get { return _workbooks; } }
        /// <summary>
        /// The last workbook opened or created counts as active here, whereas Excel uses the
        /// workbook whose window has focus.
        /// </summary>
        public Workbook ActiveWorkbook { get { return _workbooks.LastOrDefault(); } }
        public object ActiveSheet { get { return ActiveWorkbook == null ? null : ActiveWorkbook.ActiveSheet; } }
        public bool HasQuit { get; private set; }

        public Workbook NewWorkbook(params string[] sheetNames)
        {
            var book = new Workbook(this);
            foreach (string name in sheetNames)
            {
                book.Worksheets.AddSheet(name, name);
            }
            _workbooks.Add(book);
            return book;
        }

        /// <summary>Opens a workbook saved by Workbook.SaveAs.</summary>
        public Workbook Open(string fileName)
        {
            // Only files in this stub's own XML layout open here. A real Excel workbook file fails
            // to load.
            var book = Workbook.Load(this, fileName);
            _workbooks.Add(book);
            return book;
        }

        /// <summary>
        /// Quit only sets HasQuit here: no process ends and the open workbooks stay in the list,
        /// unlike Excel, which closes.
        /// </summary>
        public void Quit()
        {
            HasQuit = true;
        }
    }

    public class Window
    {
        public string Caption { get; set; }
    }

    public class Font
    {
        public object Name { get; set; } = "Arial";
        public object Size { get; set; } = 10.0;
        public object Bold { get; set; } = false;
        public object Italic { get; set; } = false;
        public object Underline { get; set; } = XlUnderlineStyle.xlUnderlineStyleNone;
        public object Color { get; set; } = 0.0;
    }

    public class Style
    {
        internal Style(string name) { Name = name; }
        public string Name { get; private set; }
        public string NameLocal { get { return Name; } }
        public string NumberFormat { get; set; } = "General";
        public Font Font { get; } = new Font();
        public object HorizontalAlignment { get; set; } = XlHAlign.xlHAlignGeneral;
        public object IndentLevel { get; set; } = 0;
        public bool WrapText { get; set; }
        public bool Locked { get; set; } = true;
        public bool IncludeProtection { get; set; } = true;
        /// <summary>
        /// Empty here, so the style stays in the collection, whereas Excel removes it.
        /// </summary>
        public void Delete() { }
    }

    public class Styles : IEnumerable
    {
        private readonly List<Style> _styles = new List<Style> { new Style("Normal") };
        public int Count { get { return _styles.Count; } }
        public Style this[object index]
        {
            get
            {
                if (index is int)
                {
                    return _styles[(int)index - 1];
                }
                Style style = _styles.FirstOrDefault(s => string.Equals(s.Name, (string)index, StringComparison.OrdinalIgnoreCase));
                if (style == null)
                {
                    // An unknown style name throws ArgumentException here, where Excel raises a
                    // COM error.
                    throw new ArgumentException("No style " + index);
                }
                return style;
            }
        }
        /// <summary>
        /// BasedOn is ignored, so a new style starts from default settings instead of copying a
        /// range's format as Excel does.
        /// </summary>
        public Style Add(string Name, object BasedOn)
        {
            if (_styles.Any(s => string.Equals(s.Name, Name, StringComparison.OrdinalIgnoreCase)))
            {
                throw new ArgumentException("Style exists: " + Name);
            }
            var style = new Style(Name);
            _styles.Add(style);
            return style;
        }
        public IEnumerator GetEnumerator() { return _styles.ToList().GetEnumerator(); }
    }

    public class Name
    {
        internal Workbook Book;
        public string NameLocal { get; internal set; }
        public string RefersTo { get; set; }
        public bool Visible { get; set; } = true;
        /// <summary>The cell a "=Sheet!$A$1" reference names; null for a formula name.</summary>
        public Range RefersToRange { get { return Book.ResolveReference(RefersTo); } }
        public string Name_ { get { return NameLocal; } }
        public void Delete() { Book.Names.Remove(this); }
    }

    public class Names : IEnumerable
    {
        private readonly Workbook _book;
        private readonly List<Name> _names = new List<Name>();
        internal Names(Workbook book) { _book = book; }
        public int Count { get { return _names.Count; } }
        public Name Item(object index, object indexLocal = null, object refersTo = null)
        {
            if (index is int)
            {
                return _names[(int)index - 1];
            }
            // An unknown name gives null here, where Excel raises an error.
            return _names.FirstOrDefault(n => string.Equals(n.NameLocal, (string)index, StringComparison.OrdinalIgnoreCase));
        }
        public Name Add(object Name, object RefersTo, object Visible = null, object MacroType = null, object ShortcutKey = null, object Category = null, object NameLocal = null, object RefersToLocal = null, object CategoryLocal = null, object RefersToR1C1 = null, object RefersToR1C1Local = null)
        {
            Name existing = Item((string)Name);
            if (existing != null)
            {
                _names.Remove(existing);
            }
            var name = new Name { Book = _book, NameLocal = (string)Name, RefersTo = Convert.ToString(RefersTo, CultureInfo.InvariantCulture) };
            _names.Add(name);
            return name;
        }
        internal void Remove(Name name) { _names.Remove(name); }
        public IEnumerator GetEnumerator() { return _names.ToList().GetEnumerator(); }
    }

    public class Cell
    {
        public object Value;
        public string Formula;
        public string NumberFormat = "General";
        public string StyleName = "Normal";
    }

    /// <summary>A rectangle of cells of one sheet (1-based rows and columns).</summary>
    public class Range : IEnumerable
    {
        internal Range(Worksheet sheet, int row, int column, int rows = 1, int columns = 1)
        {
            Worksheet = sheet; Row = row; Column = column; RowCount = rows; ColumnCount = columns;
        }
        public Worksheet Worksheet { get; }
        public int Row { get; }
        public int Column { get; }
        internal int RowCount;
        internal int ColumnCount;
        public int Count { get { return RowCount * ColumnCount; } }
        public Range Cells { get { return this; } }
        public Range this[object row, object column]
        {
            get { return new Range(Worksheet, Row + Convert.ToInt32(row) - 1, Column + Convert.ToInt32(column) - 1); }
        }
        public string Address { get { return "$" + Worksheet.ColumnLetters(Column) + "$" + Row; } }
        private Cell Cell { get { return Worksheet.GetCell(Row, Column, true); } }
        private IEnumerable<Cell> All()
        {
            for (int r = Row; r < Row + RowCount; r++)
                for (int c = Column; c < Column + ColumnCount; c++)
                    yield return Worksheet.GetCell(r, c, true);
        }
        public object Value2
        {
            // Only the top-left cell is read, so a multi-cell range gives one value here instead
            // of Excel's two-dimensional array.
            get { Cell cell = Worksheet.GetCell(Row, Column, false); return cell == null ? null : cell.Value; }
            // An array is stored whole in every cell here rather than spread across the cells as
            // Excel does.
            set { foreach (Cell c in All()) { c.Value = value; c.Formula = null; } }
        }
        public object Value { get { return Value2; } set { Value2 = value; } }
        /// <summary>
        /// The number format is ignored here: the raw value is converted with the current culture,
        /// not shown as Excel would display it.
        /// </summary>
        public object Text { get { return Convert.ToString(Value2, CultureInfo.CurrentCulture) ?? string.Empty; } }
        public object Formula
        {
            get { Cell cell = Worksheet.GetCell(Row, Column, false); return cell == null ? string.Empty : (cell.Formula ?? Convert.ToString(cell.Value, CultureInfo.InvariantCulture) ?? string.Empty); }
            set
            {
                string text = Convert.ToString(value, CultureInfo.InvariantCulture);
                foreach (Cell c in All())
                {
                    // Formulas are stored but never calculated, so a formula cell's value stays
                    // null here, unlike Excel.
                    if (text != null && text.StartsWith("=")) { c.Formula = text; c.Value = null; }
                    else { c.Formula = null; c.Value = value; }
                }
            }
        }
        public object NumberFormat
        {
            get { return Cell.NumberFormat; }
            set { foreach (Cell c in All()) c.NumberFormat = (string)value; }
        }
        public object Style
        {
            get { return Worksheet.Book == null ? null : Worksheet.Book.Styles[Cell.StyleName]; }
            set
            {
                string name = value is Style ? ((Style)value).Name : (string)value;
                foreach (Cell c in All()) c.StyleName = name;
            }
        }
        /// <summary>Setting it names the range in the workbook (a name refers to "=Sheet!$C$R").</summary>
        public object Name
        {
            get { return Worksheet.Book.Names.Cast<Name>().FirstOrDefault(n => n.RefersTo == Reference); }
            set { Worksheet.Book.Names.Add((string)value, Reference); }
        }
        private string Reference { get { return "=" + Worksheet.Name + "!" + Address; } }
        public object ColumnWidth { get; set; }
        public object RowHeight { get; set; }
        public bool Hidden { get; set; }
        public Range EntireRow { get { return new Range(Worksheet, Row, 1, RowCount, Worksheet.MaxColumn); } }
        public Range EntireColumn { get { return new Range(Worksheet, 1, Column, Worksheet.MaxRow, ColumnCount); } }
        public object Select() { Worksheet.Selection = this; return true; }
        public object Activate() { Worksheet.Selection = this; return true; }
        public object Clear() { foreach (var key in Worksheet.CellKeys().Where(k => k.Item1 >= Row && k.Item1 < Row + RowCount && k.Item2 >= Column && k.Item2 < Column + ColumnCount).ToList()) Worksheet.RemoveCell(key); return true; }
        public object ClearContents() { foreach (Cell c in All()) { c.Value = null; c.Formula = null; } return true; }
        public IEnumerator GetEnumerator()
        {
            for (int r = Row; r < Row + RowCount; r++)
                for (int c = Column; c < Column + ColumnCount; c++)
                    yield return new Range(Worksheet, r, c);
        }
    }

    public class PageSetup
    {
        public string LeftHeader { get; set; } = string.Empty;
        public string CenterHeader { get; set; } = string.Empty;
        public string RightHeader { get; set; } = string.Empty;
        public string LeftFooter { get; set; } = string.Empty;
        public string CenterFooter { get; set; } = string.Empty;
        public string RightFooter { get; set; } = string.Empty;
        public string PrintArea { get; set; } = string.Empty;
        public string PrintTitleRows { get; set; } = string.Empty;
    }

    public class Worksheet
    {
        private readonly Dictionary<Tuple<int, int>, Cell> _cells = new Dictionary<Tuple<int, int>, Cell>();
        internal Worksheet(Workbook book, string name, string codeName) { Book = book; Name = name; CodeName = codeName; }
        public Worksheet(Application application) : this(new Workbook(application), "Sheet1", "Sheet1") { }
        public Application Application { get { return Book.Application; } }
        internal Workbook Book;
        /// <summary>
        /// The grid is fixed at 65536 rows by 256 columns here, while Excel 2007 and later
        /// workbooks in the newer file format have 1,048,576 rows by 16,384 columns.
        /// </summary>
        internal const int MaxRow = 65536;
        internal const int MaxColumn = 256;
        public string Name { get; set; }
        public string CodeName { get; internal set; }
        public XlSheetVisibility Visible { get; set; } = XlSheetVisibility.xlSheetVisible;
        public bool ProtectContents { get; private set; }
        public PageSetup PageSetup { get; } = new PageSetup();
        public Range Selection { get; internal set; }
        public Workbook Parent { get { return Book; } }
        public int Index { get { return Book.Worksheets.IndexOf(this) + 1; } }
        public Range Cells { get { return new Range(this, 1, 1, MaxRow, MaxColumn); } }
        public Range get_Range(object cell1, object cell2 = null)
        {
            Range first = cell1 as Range ?? ParseAddress((string)cell1);
            if (cell2 == null || cell2 == Type.Missing) return first;
            Range last = cell2 as Range ?? ParseAddress((string)cell2);
            return new Range(this, first.Row, first.Column, last.Row - first.Row + 1, last.Column - first.Column + 1);
        }
        public Range Range { get { return Cells; } }
        internal Cell GetCell(int row, int column, bool create)
        {
            Cell cell;
            var key = Tuple.Create(row, column);
            if (!_cells.TryGetValue(key, out cell) && create)
            {
                cell = new Cell();
                _cells[key] = cell;
            }
            return cell;
        }
        internal IEnumerable<Tuple<int, int>> CellKeys() { return _cells.Keys; }
        internal void RemoveCell(Tuple<int, int> key) { _cells.Remove(key); }
        internal static string ColumnLetters(int column)
        {
            string letters = string.Empty;
            for (; column > 0; column = (column - 1) / 26) letters = (char)('A' + (column - 1) % 26) + letters;
            return letters;
        }
        /// <summary>
        /// Only a single-cell address such as "$B$3" parses. A span like "A1:B2" throws
        /// FormatException here, where Excel's Range accepts it.
        /// </summary>
        internal Range ParseAddress(string address)
        {
            string a = address.Replace("$", string.Empty).ToUpperInvariant();
            int i = 0, column = 0;
            while (i < a.Length && char.IsLetter(a[i])) column = column * 26 + (a[i++] - 'A' + 1);
            return new Range(this, int.Parse(a.Substring(i), CultureInfo.InvariantCulture), column);
        }
        public void Select(object replace = null) { Book.ActiveSheet = this; }
        /// <summary>
        /// SheetDeactivate is never raised here for the sheet left behind, unlike Excel.
        /// </summary>
        public void Activate() { Book.ActiveSheet = this; Book.RaiseSheetActivate(this); }
        public void Delete() { Book.Worksheets.RemoveSheet(this); }
        /// <summary>
        /// Every argument, the password included, is ignored, and protection only sets
        /// ProtectContents. Writes to locked cells still succeed here, whereas Excel rejects them.
        /// </summary>
        public void Protect(object Password = null, object DrawingObjects = null, object Contents = null, object Scenarios = null, object UserInterfaceOnly = null, object AllowFormattingCells = null, object AllowFormattingColumns = null, object AllowFormattingRows = null, object AllowInsertingColumns = null, object AllowInsertingRows = null, object AllowInsertingHyperlinks = null, object AllowDeletingColumns = null, object AllowDeletingRows = null, object AllowSorting = null, object AllowFiltering = null, object AllowUsingPivotTables = null) { ProtectContents = true; }
        /// <summary>
        /// The password is not checked here, while Excel refuses to unprotect with a wrong one.
        /// </summary>
        public void Unprotect(object Password = null) { ProtectContents = false; }

        internal XElement ToXml()
        {
            return new XElement("sheet", new XAttribute("name", Name), new XAttribute("codeName", CodeName), new XAttribute("visible", (int)Visible),
                new XElement("pageSetup", new XAttribute("leftHeader", PageSetup.LeftHeader), new XAttribute("centerHeader", PageSetup.CenterHeader), new XAttribute("rightHeader", PageSetup.RightHeader),
                    new XAttribute("leftFooter", PageSetup.LeftFooter), new XAttribute("centerFooter", PageSetup.CenterFooter), new XAttribute("rightFooter", PageSetup.RightFooter)),
                _cells.Select(kv => new XElement("cell", new XAttribute("r", kv.Key.Item1), new XAttribute("c", kv.Key.Item2),
                    new XAttribute("value", Convert.ToString(kv.Value.Value, CultureInfo.InvariantCulture) ?? string.Empty),
                    new XAttribute("type", kv.Value.Value == null ? "" : kv.Value.Value.GetType().FullName),
                    new XAttribute("formula", kv.Value.Formula ?? string.Empty), new XAttribute("format", kv.Value.NumberFormat), new XAttribute("style", kv.Value.StyleName))));
        }

        internal void FromXml(XElement e)
        {
            Visible = (XlSheetVisibility)(int)e.Attribute("visible");
            XElement p = e.Element("pageSetup");
            PageSetup.LeftHeader = (string)p.Attribute("leftHeader"); PageSetup.CenterHeader = (string)p.Attribute("centerHeader"); PageSetup.RightHeader = (string)p.Attribute("rightHeader");
            PageSetup.LeftFooter = (string)p.Attribute("leftFooter"); PageSetup.CenterFooter = (string)p.Attribute("centerFooter"); PageSetup.RightFooter = (string)p.Attribute("rightFooter");
            foreach (XElement c in e.Elements("cell"))
            {
                Cell cell = GetCell((int)c.Attribute("r"), (int)c.Attribute("c"), true);
                string type = (string)c.Attribute("type"), value = (string)c.Attribute("value"), formula = (string)c.Attribute("formula");
                cell.Value = type.Length == 0 ? null : Convert.ChangeType(value, Type.GetType(type), CultureInfo.InvariantCulture);
                cell.Formula = formula.Length == 0 ? null : formula;
                cell.NumberFormat = (string)c.Attribute("format");
                cell.StyleName = (string)c.Attribute("style");
            }
        }
    }

    public class Sheets : IEnumerable
    {
        private readonly Workbook _book;
        private readonly List<Worksheet> _sheets = new List<Worksheet>();
        internal Sheets(Workbook book) { _book = book; }
        public int Count { get { return _sheets.Count; } }
        [System.Runtime.CompilerServices.IndexerName("Entry")]
        public object this[object index] { get { return get_Item(index); } }
        public object get_Item(object index)
        {
            if (index is int) return _sheets[(int)index - 1];
            // An unknown sheet name gives null here, where Excel raises an error.
            return _sheets.FirstOrDefault(s => string.Equals(s.Name, (string)index, StringComparison.OrdinalIgnoreCase));
        }
        internal int IndexOf(Worksheet sheet) { return _sheets.IndexOf(sheet); }
        public Worksheet AddSheet(string name, string codeName)
        {
            var sheet = new Worksheet(_book, name, codeName);
            _sheets.Add(sheet);
            if (_book.ActiveSheet == null) _book.ActiveSheet = sheet;
            return sheet;
        }
        internal void RemoveSheet(Worksheet sheet) { _sheets.Remove(sheet); }
        public IEnumerator GetEnumerator() { return _sheets.ToList().GetEnumerator(); }
    }

    public class Workbook
    {
        internal Workbook(Application application)
        {
            Application = application;
            Worksheets = new Sheets(this);
            Names = new Names(this);
        }
        public Application Application { get; }
        public Sheets Worksheets { get; }
        public Sheets Sheets { get { return Worksheets; } }
        public Names Names { get; }
        public Styles Styles { get; } = new Styles();
        public object ActiveSheet { get; internal set; }
        public string FullName { get; private set; } = "Book1";
        public string Name { get { return System.IO.Path.GetFileName(FullName); } }
        public string Path { get { return System.IO.Path.GetDirectoryName(FullName); } }
        public bool Saved { get; set; }
        public bool ReadOnly { get; set; }
        /// <summary>The document's cached data (the VSTO runtime keeps it in the file beside the sheets).</summary>
        public Dictionary<string, string> CachedData { get; } = new Dictionary<string, string>();

        public event WorkbookEvents_WindowActivateEventHandler WindowActivate;
        public event WorkbookEvents_ActivateEventHandler ActivateEvent;
        public event WorkbookEvents_DeactivateEventHandler Deactivate;
        public event WorkbookEvents_BeforeSaveEventHandler BeforeSave;
        public event WorkbookEvents_SheetActivateEventHandler SheetActivate;
        public event WorkbookEvents_SheetDeactivateEventHandler SheetDeactivate;

        internal void RaiseSheetActivate(Worksheet sheet) { if (SheetActivate != null) SheetActivate(sheet); }
        public void Activate() { if (ActivateEvent != null) ActivateEvent(); if (WindowActivate != null) WindowActivate(new Window { Caption = Name }); }

        internal Range ResolveReference(string reference)
        {
            if (string.IsNullOrEmpty(reference)) return null;
            string r = reference.TrimStart('=');
            int bang = r.LastIndexOf('!');
            if (bang < 0) return null;
            var sheet = Worksheets.get_Item(r.Substring(0, bang).Trim('\'')) as Worksheet;
            return sheet == null ? null : sheet.ParseAddress(r.Substring(bang + 1));
        }

        public void Save() { SaveAs(FullName); }

        /// <summary>
        /// File format, passwords and access mode are ignored. The workbook is always written as
        /// this stub's XML, and BeforeSave always gets SaveAsUI false.
        /// </summary>
        public void SaveAs(object Filename, object FileFormat = null, object Password = null, object WriteResPassword = null, object ReadOnlyRecommended = null, object CreateBackup = null, XlSaveAsAccessMode AccessMode = XlSaveAsAccessMode.xlNoChange, object ConflictResolution = null, object AddToMru = null, object TextCodepage = null, object TextVisualLayout = null, object Local = null)
        {
            bool cancel = false;
            if (BeforeSave != null) BeforeSave(false, ref cancel);
            if (cancel) return;
            FullName = System.IO.Path.GetFullPath((string)Filename);
            var doc = new XElement("workbook",
                Worksheets.Cast<Worksheet>().Select(s => s.ToXml()),
                Names.Cast<Name>().Select(n => new XElement("name", new XAttribute("name", n.NameLocal), new XAttribute("refersTo", n.RefersTo ?? string.Empty))),
                Styles.Cast<Style>().Select(s => new XElement("style", new XAttribute("name", s.Name), new XAttribute("numberFormat", s.NumberFormat),
                    new XAttribute("font", Convert.ToString(s.Font.Name, CultureInfo.InvariantCulture)), new XAttribute("size", Convert.ToString(s.Font.Size, CultureInfo.InvariantCulture)),
                    new XAttribute("bold", Convert.ToBoolean(s.Font.Bold)), new XAttribute("italic", Convert.ToBoolean(s.Font.Italic)),
                    new XAttribute("align", Convert.ToInt32(s.HorizontalAlignment)), new XAttribute("indent", Convert.ToInt32(s.IndentLevel)))),
                CachedData.Select(kv => new XElement("cached", new XAttribute("name", kv.Key), kv.Value)));
            doc.Save(FullName);
            Saved = true;
        }

        public void SaveCopyAs(object Filename)
        {
            string current = FullName;
            // Saved ends true here because SaveAs sets it, whereas Excel's SaveCopyAs leaves the
            // workbook's Saved state unchanged.
            SaveAs(Filename);
            FullName = current;
        }

        public void Close(object SaveChanges = null, object Filename = null, object RouteWorkbook = null)
        {
            // SaveChanges and Filename are ignored. Nothing is saved or asked, and after
            // Deactivate the workbook is just dropped from Application.Workbooks, unlike Excel,
            // which saves when SaveChanges is true.
            if (Deactivate != null) Deactivate();
            Application.Workbooks.Remove(this);
        }

        internal static Workbook Load(Application application, string fileName)
        {
            XElement doc = XElement.Load(fileName);
            var book = new Workbook(application) { FullName = System.IO.Path.GetFullPath(fileName) };
            foreach (XElement s in doc.Elements("sheet"))
            {
                book.Worksheets.AddSheet((string)s.Attribute("name"), (string)s.Attribute("codeName")).FromXml(s);
            }
            foreach (XElement n in doc.Elements("name"))
            {
                book.Names.Add((string)n.Attribute("name"), (string)n.Attribute("refersTo"));
            }
            foreach (XElement s in doc.Elements("style"))
            {
                string name = (string)s.Attribute("name");
                Style style = book.Styles.Cast<Style>().Any(x => x.Name == name) ? book.Styles[name] : book.Styles.Add(name, null);
                style.NumberFormat = (string)s.Attribute("numberFormat");
                style.Font.Name = (string)s.Attribute("font");
                style.Font.Size = double.Parse((string)s.Attribute("size"), CultureInfo.InvariantCulture);
                style.Font.Bold = (bool)s.Attribute("bold");
                style.Font.Italic = (bool)s.Attribute("italic");
                style.HorizontalAlignment = (XlHAlign)(int)s.Attribute("align");
                style.IndentLevel = (int)s.Attribute("indent");
            }
            foreach (XElement c in doc.Elements("cached"))
            {
                book.CachedData[(string)c.Attribute("name")] = c.Value;
            }
            book.Saved = true;
            return book;
        }
    }
}
