/*
 * Orders EmailGroup objects for a non-generic sort. Compare reads the key chosen by Column from
 * both groups and passes it to a typed helper. Each helper applies Direction by swapping its two
 * arguments rather than negating the result. Both properties are settable, so one instance can be
 * pointed at another column or direction between sorts.
 */
using System;
using System.Collections;
using System.ComponentModel;
using QBMoneyBar.Items;

namespace QBMoneyBar.Compare
{
    class EmailGroupSort : IComparer
    {
        public EmailGroupSort(ListSortDirection direction, ListSortCriteria column)
        {
            Direction = direction;
            Column = column;
        }

        public ListSortDirection Direction { get; set; }
        public ListSortCriteria Column { get; set; }

        private int StringCompare(string s1, string s2)
        {
            return Direction == ListSortDirection.Ascending ? String.Compare(s1, s2, StringComparison.CurrentCulture) : String.Compare(s2, s1, StringComparison.CurrentCulture);
        }

        private int DecimalCompare(decimal d1, decimal d2)
        {
            return Direction == ListSortDirection.Ascending ? d1.CompareTo(d2) : d2.CompareTo(d1);
        }

        private int DateTimeCompare(DateTime d1, DateTime d2)
        {
            return Direction == ListSortDirection.Ascending ? d1.CompareTo(d2) : d2.CompareTo(d1);
        }


        /// <summary>
        /// Both arguments are cast directly, so anything other than an EmailGroup throws.
        /// </summary>
        public int Compare(object x, object y)
        {
            var group1 = (EmailGroup)x;
            var group2 = (EmailGroup)y;

            if (Column == ListSortCriteria.Name)
            {
                var s1 = group1.Name;
                var s2 = group2.Name;                
                return StringCompare(s1, s2);
            }
            if (Column == ListSortCriteria.Date)
            {
                var date1 = group1.MinCreateDateAsDate;
                var date2 = group2.MinCreateDateAsDate;
                return DateTimeCompare(date1, date2);
            }
            if (Column == ListSortCriteria.Balance)
            {
                var d1 = group1.TotalAmountAsDecimal;
                var d2 = group2.TotalAmountAsDecimal;
                return DecimalCompare(d1, d2);
            }
            // Document numbers are compared as culture-aware text, not as numbers, so ascending
            // puts "10" before "9".
            if (Column == ListSortCriteria.DocNumber)
            {
                var num1 = group1.MaxDocNumber;
                var num2 = group2.MaxDocNumber;
                return StringCompare(num1, num2);
            }
            // A Column value not handled above makes every pair compare equal, leaving the order
            // to the sort algorithm.
            return 0;
        }
    }
}
