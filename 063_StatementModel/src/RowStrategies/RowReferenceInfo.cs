/*
 * Describes one referenced row by name, type and position. Instances are ordered by position,
 * which RowReferenceMemento relies on when it sorts, but compare equal by name alone under
 * current-culture rules.
 */
using System;

namespace StatementModel.RowStrategies
{
    /// <summary>
    /// Marked serializable so the struct can be stored inside RowReferenceMemento's map.
    /// </summary>
    [Serializable]
    public struct RowReferenceInfo : IComparable<RowReferenceInfo>,
        IEquatable<RowReferenceInfo>
    {
        String _rowName;
        RowType _rowType;
        int _rowPosition;

        public String RowName
        {
            get { return _rowName; }
            set { _rowName = value; }
        }

        public RowType RowType
        {
            get { return _rowType; }
            set { _rowType = value; }
        }

        public int RowPosition
        {
            get { return _rowPosition; }
            set { _rowPosition = value; }
        }

        public RowReferenceInfo(String rowName, RowType rowType,
            int rowPosition)
        {
            _rowName = rowName;
            _rowType = rowType;
            _rowPosition = rowPosition;
        }

        /// <summary>
        /// Even as an explicit implementation this drives List.Sort through the default comparer,
        /// ordering by position only; positions 2, 0, 1 sort to 0, 1, 2.
        /// </summary>
        int IComparable<RowReferenceInfo>.CompareTo(RowReferenceInfo other)
        {
            return _rowPosition.CompareTo(other._rowPosition);
        }

        /// <summary>
        /// Only the names decide equality, so two infos with the same name but a different type or
        /// position are equal.
        /// </summary>
        public bool Equals(RowReferenceInfo other)
        {
            if (Object.ReferenceEquals(other, null))
            {
                return false;
            }

            if (Object.ReferenceEquals(other, this))
            {
                return true;
            }

            return String.Equals(this._rowName, other._rowName,
                StringComparison.CurrentCulture);
        }

        public static bool operator ==(RowReferenceInfo current,
            RowReferenceInfo other)
        {
            return current.Equals(other);
        }

        public static bool operator !=(RowReferenceInfo current,
            RowReferenceInfo other)
        {
            return !(current == other);
        }

        public override bool Equals(object obj)
        {
            return ((obj is RowReferenceInfo) &&
                Equals((RowReferenceInfo)obj));
        }

        /// <summary>
        /// Combines all three fields with XOR.
        /// </summary>
        public override int GetHashCode()
        {
            return this._rowName.GetHashCode() ^
                this._rowPosition.GetHashCode() ^
                this._rowType.GetHashCode();
        }
    }
}
