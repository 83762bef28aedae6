// Dates of the common library: ranges, the relative periods a column or cell can take, fiscal years and header formats.
using System;
using System.Xml.Serialization;

namespace Fsd.Common
{
    /// <summary>A range of dates, both ends included.</summary>
    public class DateRange
    {
        public DateRange()
        {
            DateTime today = DateTime.Today;
            FromDate = new DateTime(today.Year, 1, 1);
            ToDate = DateFunctions.EndOfDay(today);
        }

        public DateRange(DateTime fromDate, DateTime toDate)
        {
            FromDate = fromDate;
            ToDate = toDate;
        }

        public DateRange(DateRange other) : this(other.FromDate, other.ToDate)
        {
        }

        public DateTime FromDate { get; set; }

        public DateTime ToDate { get; set; }

        public override bool Equals(object obj)
        {
            var other = obj as DateRange;
            return other != null && other.FromDate == FromDate && other.ToDate == ToDate;
        }

        public override int GetHashCode()
        {
            return FromDate.GetHashCode() ^ ToDate.GetHashCode();
        }
    }

    /// <summary>A period measured from the statement's date range, moved back or forward by Increment periods.</summary>
    public class RelativeDateRange
    {
        public RelativeDateRange()
        {
        }

        public RelativeDateRange(PeriodType periodType, int increment)
        {
            PeriodType = periodType;
            Increment = increment;
        }

        public PeriodType PeriodType { get; set; }

        public int Increment { get; set; }
    }

    /// <summary>
    /// The dates of a column or cell: either an absolute range or a period relative to the statement's range.
    /// </summary>
    public class DateInfo
    {
        /// <summary>The first day the company's balances are taken from.</summary>
        private static readonly DateTime Inception = new DateTime(1970, 1, 1);

        public DateInfo()
        {
            RelativeDateRange = new RelativeDateRange(PeriodType.SinceInception, 0);
            IsRelative = true;
        }

        public DateInfo(PeriodType periodType, int increment)
        {
            RelativeDateRange = new RelativeDateRange(periodType, increment);
            IsRelative = true;
        }

        public DateInfo(DateInfo other)
        {
            IsRelative = other.IsRelative;
            RelativeDateRange = new RelativeDateRange(other.RelativeDateRange.PeriodType, other.RelativeDateRange.Increment);
            _dateRange = other._dateRange == null ? null : new DateRange(other._dateRange.FromDate, other._dateRange.ToDate);
        }

        private DateRange _dateRange;

        public bool IsRelative { get; set; }

        [XmlIgnore]
        public bool IsAbsolute
        {
            get { return !IsRelative; }
        }

        public RelativeDateRange RelativeDateRange { get; set; }

        /// <summary>The absolute range; setting it makes the dates absolute.</summary>
        public DateRange DateRange
        {
            get { return _dateRange; }
            set
            {
                _dateRange = value;
                IsRelative = value == null;
            }
        }

        /// <summary>The dates this info stands for within the statement's range, with the fiscal year starting in the given month.</summary>
        public DateRange GetDateRange(DateRange statementRange, Month firstMonthFiscalYear)
        {
            if (!IsRelative && _dateRange != null)
            {
                return new DateRange(_dateRange.FromDate, _dateRange.ToDate);
            }
            DateTime from = statementRange.FromDate.Date;
            DateTime to = statementRange.ToDate;
            int n = RelativeDateRange.Increment;
            switch (RelativeDateRange.PeriodType)
            {
                case PeriodType.Today:
                    return new DateRange(DateTime.Today.AddDays(n), DateFunctions.EndOfDay(DateTime.Today.AddDays(n)));
                case PeriodType.Daily:
                    return new DateRange(to.Date.AddDays(n), DateFunctions.EndOfDay(to.Date.AddDays(n)));
                case PeriodType.Weekly:
                    return new DateRange(to.Date.AddDays(7 * n - 6), DateFunctions.EndOfDay(to.Date.AddDays(7 * n)));
                case PeriodType.SemiMonthly:
                {
                    DateTime half = to.Day <= 15 ? new DateTime(to.Year, to.Month, 1) : new DateTime(to.Year, to.Month, 16);
                    for (int i = 0; i > n; i--)
                    {
                        half = half.Day == 16 ? half.AddDays(-15) : half.AddMonths(-1).AddDays(15);
                    }
                    for (int i = 0; i < n; i++)
                    {
                        half = half.Day == 1 ? half.AddDays(15) : half.AddMonths(1).AddDays(-15);
                    }
                    DateTime end = half.Day == 1 ? half.AddDays(14) : half.AddMonths(1).AddDays(-16);
                    return new DateRange(half, DateFunctions.EndOfDay(end));
                }
                case PeriodType.Month:
                {
                    DateTime first = new DateTime(to.Year, to.Month, 1).AddMonths(n);
                    return new DateRange(first, DateFunctions.EndOfDay(first.AddMonths(1).AddDays(-1)));
                }
                case PeriodType.BeginningOfPeriod:
                    return new DateRange(Inception, DateFunctions.EndOfDay(from.AddYears(n).AddDays(-1)));
                case PeriodType.EndOfPeriod:
                    return new DateRange(Inception, DateFunctions.EndOfDay(to.AddYears(n)));
                case PeriodType.BeginningBalance:
                {
                    var functions = new DateFunctions(firstMonthFiscalYear, from);
                    int fiscalYear = functions.GetFiscalYear(from.Year, (Month)from.Month) + n;
                    return new DateRange(Inception, functions.GetEndOfFiscalYear(fiscalYear - 1));
                }
                default:
                    // SinceInception: the statement's own range, moved by whole years.
                    return new DateRange(from.AddYears(n), DateFunctions.EndOfDay(to.AddYears(n)));
            }
        }

        public override bool Equals(object obj)
        {
            var other = obj as DateInfo;
            if (other == null || other.IsRelative != IsRelative)
            {
                return false;
            }
            return IsRelative
                ? other.RelativeDateRange.PeriodType == RelativeDateRange.PeriodType && other.RelativeDateRange.Increment == RelativeDateRange.Increment
                : Equals(other._dateRange, _dateRange);
        }

        public override int GetHashCode()
        {
            return IsRelative ? ((int)RelativeDateRange.PeriodType * 397) ^ RelativeDateRange.Increment : (_dateRange?.GetHashCode() ?? 0);
        }
    }

    /// <summary>Fiscal years of a company whose fiscal year starts in a given month; a fiscal year is named by the calendar year it starts in.</summary>
    public partial class DateFunctions
    {
        private readonly Month _firstMonthFiscalYear;
        private readonly DateTime _date;

        public DateFunctions(Month firstMonthFiscalYear, DateTime date)
        {
            _firstMonthFiscalYear = firstMonthFiscalYear;
            _date = date;
        }

        public static DateTime EndOfDay(DateTime date)
        {
            return date.Date.AddDays(1).AddTicks(-1);
        }

        public int GetFiscalYear(int year, Month month)
        {
            return month >= _firstMonthFiscalYear ? year : year - 1;
        }

        public DateTime GetEndOfFiscalYear(int fiscalYear)
        {
            return EndOfDay(new DateTime(fiscalYear, (int)_firstMonthFiscalYear, 1).AddYears(1).AddDays(-1));
        }
    }

    /// <summary>A column header format: text with field codes, one per line, that can be added and taken out.</summary>
    public class DateDisplay
    {
        private readonly Month _firstMonthFiscalYear;

        public DateDisplay(string displayFormat, Month firstMonthFiscalYear)
        {
            DisplayFormat = displayFormat ?? string.Empty;
            _firstMonthFiscalYear = firstMonthFiscalYear;
        }

        public string DisplayFormat { get; private set; }

        public string Text
        {
            get { return DisplayFormat; }
        }

        public void AppendText(string text)
        {
            DisplayFormat += text;
        }

        public void PrependText(string text)
        {
            DisplayFormat = text + DisplayFormat;
        }

        /// <summary>Takes the text out; with removeLineBreak the line break that joined it to the rest goes too.</summary>
        public void RemoveText(string text, bool removeLineBreak)
        {
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            if (removeLineBreak)
            {
                DisplayFormat = DisplayFormat.Replace(text + "\n", string.Empty).Replace("\n" + text, string.Empty);
            }
            DisplayFormat = DisplayFormat.Replace(text, string.Empty);
        }
    }
}
