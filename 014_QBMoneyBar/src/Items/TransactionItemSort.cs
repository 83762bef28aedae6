/*
 * Compares two TransactionItem objects for a ListCollectionView CustomSort, by amount or by
 * creation date, in the chosen direction.
 */
using System;
using System.ComponentModel;

namespace QBMoneyBar.Items
{
    class TransactionItemSort : System.Collections.IComparer
    {
        public TransactionItemSort(ListSortDirection direction, TransactionSortCriteria column)
        {
            Direction = direction;
            Column = column;
        }

        public ListSortDirection Direction { get; set; }
        public TransactionSortCriteria Column { get; set; }

        /// <summary>
        /// Both arguments must be TransactionItem objects, or the casts throw; for any criterion
        /// other than Balance and CreateDate, every pair compares as equal.
        /// </summary>
        public int Compare(object x, object y)
        {
            var tiX = (TransactionItem)x;
            var tiY = (TransactionItem)y;
            switch (Column)
            {
                case TransactionSortCriteria.Balance:
                    decimal dx = tiX.AmountAsDecimal;
                    decimal dy = tiY.AmountAsDecimal;
                    return DecimalCompare(dx, dy);

                case TransactionSortCriteria.CreateDate:
                    DateTime x_DateTime = tiX.CreateDateAsDate;
                    DateTime y_DateTime = tiY.CreateDateAsDate;
                    return DateTimeCompare(x_DateTime, y_DateTime);
            }

            return 0;
        }

        /// <summary>
        /// Descending swaps the operands: with amounts 5 and 9, ascending gives 5.CompareTo(9),
        /// below zero, so 5 sorts first, while descending gives 9.CompareTo(5), above zero, so 9
        /// sorts first.
        /// </summary>
        private int DecimalCompare(decimal d1,decimal d2)
        {
            if (Direction == ListSortDirection.Ascending)
                return d1.CompareTo(d2);
            else
                return d2.CompareTo(d1);
        }

        private int DateTimeCompare(DateTime d1, DateTime d2)
        {
            if (Direction == ListSortDirection.Ascending)
                return d1.CompareTo(d2);
            else
                return d2.CompareTo(d1);
        }

    }
}
