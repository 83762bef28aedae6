using System;
using System.Text;
using System.Xml.Serialization;
using Fsd.Common;

namespace StatementModel
{
    /// <summary>
    /// What a statement and the template it is made from share: name, kind, version, page layout,
    /// header and footer, and the columns and rows; and the cell addresses formulas use.
    /// </summary>
    public abstract class StatementBase
    {
        /// <summary>The version written by this model.</summary>
        protected const string CurrentVersion = "ISW 3.0";
        protected const string IswStatementVersion2 = "ISW 2.0";
        /// <summary>Versions 1.x were written as "ISW 1..." or, earlier, as a bare "1...".</summary>
        protected const string InitialIswStatementVersionsPrefix = "ISW 1";
        protected const string AlternateInitialVersionPrefix = "1.";

        private ColumnCollection _columns = new ColumnCollection();
        private RowCollection _rows = new RowCollection();
        private Header _header = new Header();
        private Footer _footer = new Footer();
        private PageMargins _pageMargins = new PageMargins();

        protected StatementBase()
        {
            Name = string.Empty;
            Version = CurrentVersion;
            Orientation = Orientation.Portrait;
        }

        public string Name { get; set; }

        public string Version { get; set; }

        public StatementTypes StatementTypes { get; set; }

        public Orientation Orientation { get; set; }

        public PageMargins PageMargins
        {
            get { return _pageMargins; }
            set { _pageMargins = value ?? new PageMargins(); }
        }

        /// <summary>The number of rows at the top of the sheet that repeat on each printed page.</summary>
        public int HeaderRows { get; set; }

        /// <summary>The header format new amount columns take.</summary>
        public string DateDisplayFormat { get; set; }

        public Header Header
        {
            get { return _header; }
            set { _header = value; }
        }

        public Footer Footer
        {
            get { return _footer; }
            set { _footer = value; }
        }

        public ColumnCollection Columns
        {
            get { return _columns; }
        }

        public RowCollection Rows
        {
            get { return _rows; }
        }

        /// <summary>
        /// The sheet address of a cell from zero-based row and column indexes: column 0 row 0 is "A1", column 27 row 9 is "AB10".
        /// </summary>
        public static string GetCellAddress(int rowIndex, int columnIndex)
        {
            var letters = new StringBuilder();
            for (int n = columnIndex + 1; n > 0; n = (n - 1) / 26)
            {
                letters.Insert(0, (char)('A' + (n - 1) % 26));
            }
            return letters.ToString() + (rowIndex + 1);
        }

        /// <summary>The sheet address of the cell of a row in a column.</summary>
        public string GetCellAddress(Row row, Column column)
        {
            return GetCellAddress(Rows.IndexOf(row), Columns.IndexOf(column));
        }

        /// <summary>Version 2 files may lack a header or footer; version 3 always has both.</summary>
        protected void AdjustVersion2Headers()
        {
            if (Header == null)
            {
                Header = new Header();
            }
        }

        protected void AdjustVersion2Footers()
        {
            if (Footer == null)
            {
                Footer = new Footer();
            }
        }
    }
}
