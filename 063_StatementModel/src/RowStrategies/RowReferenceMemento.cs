/*
 * Keeps a name-keyed map of referenced rows and answers queries over it. Position 0 marks operator
 * rows and positions above 0 mark operand rows. Each list query copies the matching entries and
 * sorts them by position. RowType.Any works as a wildcard only in the operand and operator
 * queries.
 */
using System;
using System.Collections.Generic;

namespace StatementModel.RowStrategies
{
    [Serializable]
    public class RowReferenceMemento
    {
        Fsd.Common.SerializableDictionary<String,
            RowReferenceInfo> _rowMap;

        public Fsd.Common.SerializableDictionary<String,
            RowReferenceInfo> RowMap
        {
            get { return _rowMap; }
            set { _rowMap = value; }
        }

        public RowReferenceMemento()
        {
            _rowMap = new Fsd.Common.SerializableDictionary
                <String, RowReferenceInfo>();
        }

        /// <summary>
        /// Builds a separate map with a new RowReferenceInfo for each key, so adding or removing
        /// entries in the copy leaves the source map unchanged.
        /// </summary>
        public RowReferenceMemento(RowReferenceMemento memento)
        {
            _rowMap = new Fsd.Common.SerializableDictionary
                <String, RowReferenceInfo>();

            foreach (String key in memento.RowMap.Keys)
            {
                RowReferenceInfo info = (memento.RowMap)[key];
                _rowMap.Add(key, new RowReferenceInfo(info.RowName,
                    info.RowType, info.RowPosition));
            }
        }

        /// <summary>
        /// Keyed by the info's own name, so a second info with the same name replaces the first.
        /// </summary>
        public void AddRowInfo(RowReferenceInfo rowInfo)
        {
            (_rowMap)[rowInfo.RowName] = rowInfo;
        }

        public RowReferenceInfo[] GetAllRowInfo()
        {
            List<RowReferenceInfo> rowList = new List<RowReferenceInfo>();
            foreach (RowReferenceInfo info in _rowMap.Values)
            {
                rowList.Add(info);
            }
            rowList.Sort();
            return rowList.ToArray();
        }

        /// <summary>
        /// Example: with entries A (Total, 0), B (Amount, 2) and C (Amount, 1), Amount or Any
        /// returns C then B, and Total returns nothing.
        /// </summary>
        public RowReferenceInfo[] GetOperandRowInfo(RowType rowType)
        {
            List<RowReferenceInfo> rowList = new List<RowReferenceInfo>();
            foreach (RowReferenceInfo info in _rowMap.Values)
            {
                if (info.RowPosition > 0)
                {
                    if (info.RowType == rowType || rowType == RowType.Any)
                    {
                        rowList.Add(info);
                    }
                }
            }
            rowList.Sort();
            return rowList.ToArray();
        }

        /// <summary>
        /// Counterpart of GetOperandRowInfo for position 0 only; in the example above, Total or Any
        /// returns A.
        /// </summary>
        public RowReferenceInfo[] GetOperatorRowInfo(RowType rowType)
        {
            List<RowReferenceInfo> rowList = new List<RowReferenceInfo>();
            foreach (RowReferenceInfo info in _rowMap.Values)
            {
                if (info.RowPosition == 0)
                {
                    if (info.RowType == rowType || rowType == RowType.Any)
                    {
                        rowList.Add(info);
                    }
                }
            }
            rowList.Sort();
            return rowList.ToArray();
        }

        /// <summary>
        /// Returns a default info with a null name and position 0, which is also the operator
        /// position, when the name is empty or unknown; callers must check RowName.
        /// </summary>
        public RowReferenceInfo GetRowInfo(string operandName)
        {
            RowReferenceInfo info = new RowReferenceInfo();

            if (!String.IsNullOrEmpty(operandName) &&
                _rowMap.ContainsKey(operandName))
            {
                info = _rowMap[operandName];
            }

            return info;
        }

        /// <summary>
        /// Matches the type exactly; passing RowType.Any here finds only entries stored with that
        /// type.
        /// </summary>
        public RowReferenceInfo[] GetRowInfo(RowType rowType)
        {
            List<RowReferenceInfo> rowList = new List<RowReferenceInfo>();
            foreach (RowReferenceInfo info in _rowMap.Values)
            {
                if (info.RowType == rowType)
                {
                    rowList.Add(info);
                }
            }
            rowList.Sort();
            return rowList.ToArray();
        }

        public bool HasRowInfo(RowType rowType)
        {
            foreach (RowReferenceInfo info in _rowMap.Values)
            {
                if (info.RowType == rowType)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Empty or unknown names are ignored.
        /// </summary>
        public void RemoveRowInfo(string rowName)
        {
            if (!String.IsNullOrEmpty(rowName) && _rowMap.ContainsKey(rowName))
            {
                _rowMap.Remove(rowName);
            }
        }
    }
}
