/*
 * Holds a statement's rows in order and adds lookups by position, account name, row type and row
 * name, plus a search for the next group-footer row at or after an index. These lookups return
 * null, or an empty collection, instead of throwing when nothing matches or an argument is null or
 * out of range.
 */
namespace StatementModel {   
    using System;
    using Fsd.Common;

    public class RowCollection : NoNullsCollection<Row> {
        
        public RowCollection () {
        }

        /// <summary>
        /// A null argument is ignored, and rows the collection already contains are skipped, so
        /// repeated calls add no duplicates.
        /// </summary>
        public void AddCollection(RowCollection rows)
        {
            if (rows == null)
            {
                return;
            }
            foreach (Row row in rows)
            {
                if (!Contains(row))
                    Add(row);
            }
        }

        public Row GetRowAt( int rowIndex ) {
            if ((rowIndex >= 0) && (rowIndex < this.Count)) {
                return this[rowIndex];
            }
            else {
                return null;
            }
        }

        public Row FindAccount(string accountFullName) {
            if (accountFullName == null) {
                return null;
            }
            // Returns the first row, in order, whose account names contain the full name; matching
            // follows that names collection's Contains.
            foreach (Row row in this) {
                if (row != null && row.AccountNames != null &&
                    row.AccountNames.Contains(accountFullName))
                {
                    return row;
                }
            }
            return null;
        }

        public RowCollection FindRowsOfType(RowType rowType) {
            RowCollection rows = new RowCollection();
            foreach (Row row in this) 
            {
                if (row.RowType == rowType) {
                    rows.Add(row);
                }
            }
            return rows;
        }

        /// <summary>
        /// Scans from startingRow inclusive, so a footer at startingRow itself is returned; a start
        /// outside the collection yields null.
        /// </summary>
        internal Row FindNextSumRow(int startingRow)
        {
            if (startingRow >= 0 && startingRow < this.Count)
            {
                for (int i = startingRow; i < this.Count; ++i)
                {
                    Row row = this[i];
                    if (row != null && row is GroupFooterRow)
                    {
                        return row;
                    }
                }
            }
            return null;
        }

        #region Accessors / Mutators

        /// <summary>
        /// Hides the base indexer for string keys. Names are compared with ==, so case matters, and
        /// the first of several rows with the same name wins.
        /// </summary>
        public new Row this[string rowName] {
            get {
                if (rowName == null) {
                    return null;
                }
                foreach (Row row in this)
                {
                    if (row != null && row.Name == rowName)
                    {
                        return row;
                    }
                }

                return null;
            }
        }
        #endregion
    }
}
