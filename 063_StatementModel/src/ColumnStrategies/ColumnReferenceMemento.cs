/*
 * Stores a map of referenced columns keyed by column name, together with a row name and two
 * formula strings. Entries go in and out by name, and lookups by name return a default info rather
 * than failing when the name is missing. Lookups by type return the matching infos sorted by
 * column position. The copy constructor builds a fresh map filled with new info values, so later
 * additions or removals on the copy leave the source map as it was.
 */
using System;
using Fsd.Common;

namespace StatementModel.ColumnStrategies
{
    [Serializable]
    public class ColumnReferenceMemento
    {
        private string _columnFormula;
        private SerializableDictionary<string, ColumnReferenceInfo> _columnMap;
        private string _columnTotalFormula;
        private string _rowName;

        public SerializableDictionary<string, ColumnReferenceInfo> ColumnMap
        {
            get { return _columnMap; }
            set { _columnMap = value; }
        }


        public string RowName
        {
            get { return _rowName; }
            set { _rowName = value; }
        }


        public string ColumnFormula
        {
            get { return _columnFormula; }
            set { _columnFormula = value; }
        }


        public string ColumnTotalFormula
        {
            get { return _columnTotalFormula; }
            set { _columnTotalFormula = value; }
        }


        /// <summary>
        /// Both formulas start null and the row name starts empty; SetRowName maps null to empty,
        /// but the RowName setter stores whatever it is given.
        /// </summary>
        public ColumnReferenceMemento()
        {
            _columnMap = new SerializableDictionary<string, ColumnReferenceInfo>();
            _rowName = string.Empty;
        }

        
        /// <summary>
        /// A null memento ends in a NullReferenceException. The map is rebuilt entry by entry under
        /// the same keys instead of being shared with the source.
        /// </summary>
        public ColumnReferenceMemento(ColumnReferenceMemento memento)
        {
            _columnFormula = memento._columnFormula;
            _columnTotalFormula = memento._columnTotalFormula;
            _rowName = memento._rowName;
            _columnMap = new SerializableDictionary<string, ColumnReferenceInfo>();

            foreach (string columnKey in memento._columnMap.Keys)
            {
                ColumnReferenceInfo info = memento._columnMap[columnKey];
                _columnMap.Add(columnKey,
                    new ColumnReferenceInfo(info.ColumnName, info.ColumnType, info.ColumnPosition));
            }
        }

        
        public void AddColumnInfo(ColumnReferenceInfo columnInfo)
        {
            // Keyed by the info's own name, overwriting any entry already under that name, so
            // adding the same column twice keeps the last info.
            _columnMap[columnInfo.ColumnName] = columnInfo;
        }

        
        public ColumnReferenceInfo GetColumnInfo(string operandName)
        {
            // Null, empty or unknown names yield a default info with a null name, the default type
            // and position 0.
            if (!string.IsNullOrEmpty(operandName) && _columnMap.ContainsKey(operandName))
            {
                return _columnMap[operandName];
            }

            return new ColumnReferenceInfo();
        }

        
        public ColumnReferenceInfo[] GetColumnInfo(ColumnType columnType)
        {
            System.Collections.Generic.List<ColumnReferenceInfo> resultCollection = new System.Collections.Generic.List<ColumnReferenceInfo>();

            foreach (ColumnReferenceInfo row in _columnMap.Values)
            {
                if (row.ColumnType == columnType)
                {
                    resultCollection.Add(row);
                }
            }

            // Sorts by ColumnPosition through the struct's IComparable, so infos at positions 2
            // and 0 come back as 0, 2.
            resultCollection.Sort();
            return resultCollection.ToArray();
        }

        
        public bool HasColumnInfo(ColumnType columnType)
        {
            foreach (ColumnReferenceInfo row in _columnMap.Values)
            {
                if (row.ColumnType == columnType)
                {
                    return true;
                }
            }

            return false;
        }

        
        public void RemoveColumnInfo(string columnName)
        {
            // Removing a null, empty or unknown name does nothing.
            if (!string.IsNullOrEmpty(columnName) && _columnMap.ContainsKey(columnName))
            {
                _columnMap.Remove(columnName);
            }
        }

        
        public void SetRowName(string rowName)
        {
            if (rowName == null)
            {
                rowName = string.Empty;
            }

            _rowName = rowName;
        }
    }
}
