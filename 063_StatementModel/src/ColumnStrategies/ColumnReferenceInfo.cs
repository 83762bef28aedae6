/*
 * Describes one column that a formula refers to: its name, its type and its position. Sorting
 * orders values by position only, while equality looks at the name alone.
 */
using System;
namespace StatementModel.ColumnStrategies
{
    [Serializable]
	public struct ColumnReferenceInfo : IComparable<ColumnReferenceInfo>, IEquatable<ColumnReferenceInfo>
	{
		private string _columnName;
		private ColumnType _columnType;
		private int _columnPosition;
		
		public string ColumnName
		{
			get { return _columnName; }
			set { _columnName = value; }
		}

		
		public ColumnType ColumnType
		{
			get { return _columnType; }
			set { _columnType = value; }
		}


		public int ColumnPosition
		{
			get { return _columnPosition; }
			set { _columnPosition = value; }
		}
		
		
		public ColumnReferenceInfo(string columnName, ColumnType columnType, int columnPosition)
		{
			_columnName = columnName;
			_columnType = columnType;
			_columnPosition = columnPosition;
		}

        
        /// <summary>
        /// Explicit interface implementation, which List.Sort reaches through the default comparer.
        /// It orders by position only, so infos at positions 3 and 1 sort as 1, 3, and name and
        /// type play no part.
        /// </summary>
        int IComparable<ColumnReferenceInfo>.CompareTo(ColumnReferenceInfo other)
        {
            return _columnPosition.CompareTo(other._columnPosition);
        }

        public bool Equals(ColumnReferenceInfo other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }

            if (ReferenceEquals(other, this))
            {
                return true;
            }

            // Equality depends on the name alone, compared case-sensitively under the current
            // culture, so two infos naming the same column at different positions or types count
            // as equal.
            return string.Equals(_columnName, other._columnName, StringComparison.CurrentCulture);
        }

        public static bool operator ==(ColumnReferenceInfo current, ColumnReferenceInfo other)
        {
            return current.Equals(other);
        }

        public static bool operator !=(ColumnReferenceInfo current, ColumnReferenceInfo other)
        {
            return !(current == other);
        }

        public override bool Equals(Object obj)
        {
            // Null or a boxed value of any other type is unequal; otherwise the typed name
            // comparison decides.
            return (obj is ColumnReferenceInfo) && Equals((ColumnReferenceInfo)obj);
        }

        public override int GetHashCode()
        {
            return _columnName.GetHashCode() ^ _columnPosition.GetHashCode() ^ _columnType.GetHashCode();
        }
	}
}
