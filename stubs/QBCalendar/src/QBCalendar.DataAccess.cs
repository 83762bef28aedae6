// Stands in for the calendar screen (QBCalendar) (namespace QBCalendar.DataAccess): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives; only the members 040 calls.
using System;

namespace QBCalendar.DataAccess
{
    /// <summary>A request for the transactions of the months from FromMonth to ToMonth (first days of the months).</summary>
    public class FromToMonthEventArgs : EventArgs
    {
        public FromToMonthEventArgs(DateTime fromMonth, DateTime toMonth)
        {
            FromMonth = fromMonth;
            ToMonth = toMonth;
        }

        public DateTime FromMonth { get; private set; }

        public DateTime ToMonth { get; private set; }
    }

    /// <summary>A request for the transactions of one month (its first day).</summary>
    public class MonthEventArgs : EventArgs
    {
        public MonthEventArgs(DateTime month)
        {
            Month = month;
        }

        public DateTime Month { get; private set; }
    }
}
