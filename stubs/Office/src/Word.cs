// Stand-in for Word's COM interop (Microsoft.Office.Interop.Word): called members only. A document is plain text
// (a template's merge fields are written «Field»); a document's table is kept as rows of cells and saved as
// tab-separated lines, which is how a mail-merge data source is read back; Execute merges the data into a new
// active document with the fields replaced.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace Microsoft.Office.Interop.Word
{
    public enum WdMailMergeDestination { wdSendToNewDocument = 0, wdSendToPrinter = 1 }

    public interface _Application
    {
        bool Visible { get; set; }
        Documents Documents { get; }
        Document ActiveDocument { get; }
        Template NormalTemplate { get; }
        Microsoft.Office.Core.CommandBars CommandBars { get; }
        void Activate();
        void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument);
    }

    public class Application : _Application
    {
        internal readonly List<Document> Open = new List<Document>();
        public Application() { Documents = new Documents(this); }
        public bool Visible { get; set; }
        public Documents Documents { get; }
        /// <summary>
        /// With no document open this gives null, unlike Word, which raises an error; here the last
        /// document added or opened is the active one.
        /// </summary>
        public Document ActiveDocument { get { return Open.LastOrDefault(); } }
        public Template NormalTemplate { get; } = new Template();
        public Microsoft.Office.Core.CommandBars CommandBars { get; } = new Microsoft.Office.Core.CommandBars();
        public void Activate() { }
        /// <summary>
        /// SaveChanges is ignored and only the list of open documents is emptied, whereas Word
        /// closes them and the application, saving or prompting as SaveChanges says.
        /// </summary>
        public void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument) { Open.Clear(); }
    }

    public class ApplicationClass : Application { }

    public class Template { public bool Saved { get; set; } }

    public class Documents
    {
        private readonly Application _app;
        internal Documents(Application app) { _app = app; }
        public int Count { get { return _app.Open.Count; } }

        /// <summary>A new document, from the template file when one is given.</summary>
        public Document Add(ref object Template, ref object NewTemplate, ref object DocumentType, ref object Visible)
        {
            var doc = new Document(_app);
            string file = Template as string;
            if (!string.IsNullOrEmpty(file)) doc.Text = File.ReadAllText(file);
            _app.Open.Add(doc);
            return doc;
        }

        public Document Open(ref object FileName, ref object ConfirmConversions, ref object ReadOnly, ref object AddToRecentFiles, ref object PasswordDocument, ref object PasswordTemplate, ref object Revert, ref object WritePasswordDocument, ref object WritePasswordTemplate, ref object Format, ref object Encoding, ref object Visible, ref object OpenAndRepair, ref object DocumentDirection, ref object NoEncodingDialog, ref object XMLTransform)
        {
            var doc = new Document(_app) { Text = File.ReadAllText((string)FileName), FullName = (string)FileName };
            _app.Open.Add(doc);
            return doc;
        }
    }

    public interface _Document
    {
        MailMerge MailMerge { get; }
        Tables Tables { get; }
        Range Range(ref object Start, ref object End);
        void SaveAs(ref object FileName, ref object FileFormat, ref object LockComments, ref object Password, ref object AddToRecentFiles, ref object WritePassword, ref object ReadOnlyRecommended, ref object EmbedTrueTypeFonts, ref object SaveNativePictureFormat, ref object SaveFormsData, ref object SaveAsAOCELetter, ref object Encoding, ref object InsertLineBreaks, ref object AllowSubstitutions, ref object LineEnding, ref object AddBiDiMarks);
        void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument);
        void Select();
    }

    public class Document : _Document
    {
        internal readonly Application App;
        internal Document(Application app) { App = app; MailMerge = new MailMerge(this); Tables = new Tables(); }
        public string Text { get; set; } = string.Empty;
        public string FullName { get; internal set; }
        public MailMerge MailMerge { get; }
        public Tables Tables { get; }
        /// <summary>
        /// Start and End are ignored, and InsertAfter always appends to the whole text, unlike
        /// Word, where they bound the range by character position.
        /// </summary>
        public Range Range(ref object Start, ref object End) { return new Range(this); }

        public void SaveAs(ref object FileName, ref object FileFormat, ref object LockComments, ref object Password, ref object AddToRecentFiles, ref object WritePassword, ref object ReadOnlyRecommended, ref object EmbedTrueTypeFonts, ref object SaveNativePictureFormat, ref object SaveFormsData, ref object SaveAsAOCELetter, ref object Encoding, ref object InsertLineBreaks, ref object AllowSubstitutions, ref object LineEnding, ref object AddBiDiMarks)
        {
            FullName = (string)FileName;
            string body = Tables.Count > 0 ? string.Join(Environment.NewLine, Tables[1].Rows.Select(r => string.Join("\t", r))) : Text;
            File.WriteAllText(FullName, body);
        }

        /// <summary>
        /// SaveChanges is ignored and nothing is saved, where Word saves or prompts as that
        /// argument says.
        /// </summary>
        public void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument) { App.Open.Remove(this); }
        public void Select() { }
    }

    public class Range
    {
        private readonly Document _doc;
        private readonly Table _table;
        private readonly int _row, _column;
        internal Range(Document doc) { _doc = doc; }
        internal Range(Table table, int row, int column) { _table = table; _row = row; _column = column; }
        public void InsertAfter(string Text)
        {
            if (_table != null) _table.Rows[_row - 1][_column - 1] += Text;
            else _doc.Text += Text;
        }
    }

    public class Cell
    {
        internal Cell(Table table, int row, int column) { Range = new Range(table, row, column); }
        public Range Range { get; }
    }

    public class Table
    {
        internal readonly List<string[]> Rows = new List<string[]>();
        internal Table(int rows, int columns) { for (int r = 0; r < rows; r++) Rows.Add(Enumerable.Repeat(string.Empty, columns).ToArray()); }
        public Cell Cell(int Row, int Column) { return new Cell(this, Row, Column); }
    }

    public class Tables
    {
        private readonly List<Table> _tables = new List<Table>();
        public int Count { get { return _tables.Count; } }
        public Table this[int index] { get { return _tables[index - 1]; } }
        public Table Add(Range Range, int NumRows, int NumColumns, ref object DefaultTableBehavior, ref object AutoFitBehavior)
        {
            var table = new Table(NumRows, NumColumns);
            _tables.Add(table);
            return table;
        }
    }

    public class MailMerge
    {
        private readonly Document _doc;
        private string _dataSource;
        internal MailMerge(Document doc) { _doc = doc; }
        public WdMailMergeDestination Destination { get; set; }

        public void OpenDataSource(string Name, ref object Format, ref object ConfirmConversions, ref object ReadOnly, ref object LinkToSource, ref object AddToRecentFiles, ref object PasswordDocument, ref object PasswordTemplate, ref object Revert, ref object WritePasswordDocument, ref object WritePasswordTemplate, ref object Connection, ref object SQLStatement, ref object SQLStatement1, ref object OpenExclusive, ref object SubType)
        {
            if (!File.Exists(Name)) throw new ArgumentException("No data source " + Name);
            _dataSource = Name;
        }

        /// <summary>Merges the data source's first record into a new active document (fields «Name» replaced).</summary>
        public void Execute(ref object Pause)
        {
            // Only the first record is merged, and Destination and Pause are ignored, so output
            // always goes to a new document, whereas Word merges every record and can send the
            // result to the printer.
            string[] lines = File.ReadAllLines(_dataSource);
            string[] names = lines[0].Split('\t');
            string[] values = lines.Length > 1 ? lines[1].Split('\t') : new string[0];
            string merged = Regex.Replace(_doc.Text, "«([^»]*)»", m =>
            {
                int i = Array.IndexOf(names, m.Groups[1].Value);
                return i >= 0 && i < values.Length ? values[i] : m.Value;
            });
            _doc.App.Open.Add(new Document(_doc.App) { Text = merged });
        }
    }
}
