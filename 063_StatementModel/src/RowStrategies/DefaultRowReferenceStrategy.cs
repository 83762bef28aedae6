/*
 * Serves as a row reference strategy whose formula is always empty and whose total, insert and
 * sync operations do nothing or return empty results; GroupHeaderRow uses it. It still records
 * linked rows in its memento, keeping the name of the last one added in _groupFooter. Its queries
 * pass straight through to the memento. A copy gets its own memento built by RowReferenceMemento's
 * copy constructor instead of sharing this one.
 */
using System;

namespace StatementModel.RowStrategies
{
    public class DefaultRowReferenceStrategy : IRowReferenceStrategy
    {
        /// <summary>
        /// Name of the last row recorded; an automatic add happens only while this is empty.
        /// </summary>
        private string _groupFooter;
        private RowReferenceMemento _referenceMemento;


        public DefaultRowReferenceStrategy()
        {
            _referenceMemento = new RowReferenceMemento();
            _groupFooter = string.Empty;
        }


        public RowReferenceMemento ReferenceMemento
        {
            get { return _referenceMemento; }
            set { _referenceMemento = value; }
        }


        /// <summary>
        /// The setter discards values, so the formula always reads back empty.
        /// </summary>
        public string Formula
        {
            get { return string.Empty; }
            set { }
        }


        public bool AddReferenceRow(Row row, Row currentRow)
        {
            return AddReferenceRow(row, currentRow, false);
        }


        public bool AddReferenceRow(Row row, Row currentRow, bool isDemand)
        {
            if (currentRow == null)
            {
                throw new ArgumentNullException("currentRow");
            }

            // Null rows, the row itself and unnamed rows are refused with false before any state
            // changes.
            if (row == null || ReferenceEquals(row, currentRow) || string.IsNullOrEmpty(row.Name))
            {
                return false;
            }

            bool added = false;

            // Without isDemand only the first group footer or subtotal row is taken; after footer
            // F1 is recorded, a later footer F2 returns false. With isDemand a row of any type is
            // recorded and replaces _groupFooter.
            if (isDemand ||
                ((row.RowType == RowType.GroupFooter || row.RowType == RowType.GroupSubtotal) &&
                 string.IsNullOrEmpty(_groupFooter)))
            {
                _groupFooter = row.Name;
                _referenceMemento.AddRowInfo(new RowReferenceInfo(row.Name, row.RowType, 0));
                added = true;
            }

            return added;
        }


        public bool AddReferenceRowAsTotalRow(Row row, Row currentRow, bool isDemand)
        {
            // Never links total rows and always reports nothing added.
            return false;
        }


        public void CalculateTotal(Row currentRow, RowCollection rows)
        {
        }


        public void CopyReferenceInfo(IRowReferenceStrategy strategy)
        {
        }


        public IRowReferenceStrategy CreateCopy()
        {
            DefaultRowReferenceStrategy copy = new DefaultRowReferenceStrategy();
            copy._groupFooter = _groupFooter;
            copy._referenceMemento = new RowReferenceMemento(_referenceMemento);

            return copy;
        }


        public RowReferenceInfo[] GetAllRowReferenceInfo()
        {
            return _referenceMemento.GetAllRowInfo();
        }


        public RowReferenceInfo[] GetOperandRowReferenceInfo(RowType rowType)
        {
            return _referenceMemento.GetOperandRowInfo(rowType);
        }


        public RowReferenceInfo[] GetOperatorRowInfo(RowType rowType)
        {
            return _referenceMemento.GetOperatorRowInfo(rowType);
        }


        public RowReferenceInfo[] GetRowReferenceInfo(RowType rowType)
        {
            return _referenceMemento.GetRowInfo(rowType);
        }


        public RowReferenceInfo[] GetSyncReferenceInfo()
        {
            return new RowReferenceInfo[0];
        }


        public bool HasReferenceRow(string rowName)
        {
            // Checks only the memento's map; a null or empty name returns false.
            return !string.IsNullOrEmpty(rowName) && _referenceMemento.RowMap.ContainsKey(rowName);
        }


        public bool HasReferenceRowType(RowType rowType)
        {
            return _referenceMemento.HasRowInfo(rowType);
        }


        public RowCollection InsertRowAt(int currentIndex, RowCollection rows, Row currentRow)
        {
            return new RowCollection();
        }


        public bool NeedsReferenceRow(RowType rowType)
        {
            return false;
        }


        /// <summary>
        /// Clears _groupFooter on a case-insensitive name match even when the memento holds no
        /// entry, but returns true only if an entry was removed.
        /// </summary>
        public bool RemoveReferenceInfo(string infoName)
        {
            bool removed = false;

            if (!string.IsNullOrEmpty(infoName))
            {
                if (_referenceMemento.RowMap.ContainsKey(infoName))
                {
                    _referenceMemento.RemoveRowInfo(infoName);
                    removed = true;
                }

                if (string.Equals(_groupFooter, infoName, StringComparison.CurrentCultureIgnoreCase))
                {
                    _groupFooter = string.Empty;
                }
            }

            return removed;
        }


        public bool RemoveReferenceRow(Row row, Row currentRow)
        {
            if (currentRow == null)
            {
                throw new ArgumentNullException("currentRow");
            }

            if (row == null || string.IsNullOrEmpty(row.Name))
            {
                return false;
            }

            if (_referenceMemento.RowMap.ContainsKey(row.Name))
            {
                // This comparison is ordinal and case-sensitive, unlike the one in
                // RemoveReferenceInfo, and it is reached only when the map holds the name.
                if (string.Equals(row.Name, _groupFooter))
                {
                    _groupFooter = string.Empty;
                }

                _referenceMemento.RemoveRowInfo(row.Name);

                // If row reports holding currentRow's name, row.RemoveRow(currentRow) is called as
                // well, so the link is dropped from both sides.
                if (row.HasRow(currentRow.Name))
                {
                    row.RemoveRow(currentRow);
                }

                return true;
            }

            return false;
        }
    }
}
