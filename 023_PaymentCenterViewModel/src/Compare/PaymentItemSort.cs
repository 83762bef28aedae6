using System;
using System.Collections;
using System.ComponentModel;
using PaymentCenter.ViewModel;

namespace PaymentCenter.Compare
{
    /// <summary>
    /// The customer columns the lists sort by.
    /// </summary>
    public enum SortColumn
    {
        Balance,
        Aging,
        Name
    }

    /// <summary>
    /// Orders PaymentItems for a ListCollectionView's CustomSort: by total balance, by the oldest
    /// invoice's aging, or by customer name (ignoring case), in the given direction.
    /// </summary>
    public class PaymentItemSort : IComparer
    {
        private readonly ListSortDirection _Direction;
        private readonly SortColumn _Column;

        public PaymentItemSort(ListSortDirection direction, SortColumn column)
        {
            _Direction = direction;
            _Column = column;
        }

        public int Compare(object x, object y)
        {
            PaymentItem left = x as PaymentItem;
            PaymentItem right = y as PaymentItem;
            int result;
            if (left == null || right == null)
            {
                result = (left == null ? 0 : 1) - (right == null ? 0 : 1);
            }
            else
            {
                switch (_Column)
                {
                    case SortColumn.Aging:
                        result = left.MaxAging.CompareTo(right.MaxAging);
                        break;
                    case SortColumn.Name:
                        result = string.Compare(left.Name, right.Name, StringComparison.CurrentCultureIgnoreCase);
                        break;
                    default:
                        result = left.TotalAmountInDouble.CompareTo(right.TotalAmountInDouble);
                        break;
                }
            }
            return _Direction == ListSortDirection.Ascending ? result : -result;
        }
    }
}
