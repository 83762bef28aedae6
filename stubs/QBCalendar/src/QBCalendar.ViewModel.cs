// Stands in for the calendar screen (QBCalendar) (namespace QBCalendar.ViewModel): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives; only the members 040 calls, the requests the screen sends the host, and the state the host sets.
using System;
using System.Collections.Generic;
using System.Globalization;
using QBCalendar.Commands;
using QBCalendar.DataAccess;
using QBCalendar.Model;

namespace QBCalendar.ViewModel
{
    /// <summary>
    /// The calendar's view model. The calendar screen creates it (Instance is null until then); the host fills it with the
    /// transactions of the months the screen asks for and sets the preferences it saved.
    /// </summary>
    public class CalendarViewModel
    {
        private readonly List<QBTransaction> enteredTransactions = new List<QBTransaction>();
        private readonly List<QBTransaction> dueTransactions = new List<QBTransaction>();

        public CalendarViewModel()
        {
            Instance = this;
        }

        /// <summary>The calendar screen's view model, or null while no calendar was created.</summary>
        public static CalendarViewModel Instance { get; private set; }

        /// <summary>The user opens a transaction: the host opens its form.</summary>
        public event EventHandler<ExecutedCalendarCommandEventArgs> QBTxnOpenCommandExecuted;

        /// <summary>The screen asks the host for the transactions of a range of months (on opening).</summary>
        public event EventHandler<FromToMonthEventArgs> LoadCalendarDataExecuted;

        /// <summary>Navigating to a month the screen has not loaded: the host sends that month.</summary>
        public event EventHandler<MonthEventArgs> LoadCalendarDataForMonthDuringNavigateExecuted;

        /// <summary>Navigating to a range of months not loaded yet: the host sends those months.</summary>
        public event EventHandler<FromToMonthEventArgs> LoadCalendarDataForMonthsDuringNavigateExecuted;

        /// <summary>The host has sent all transactions asked for by LoadCalendarDataExecuted.</summary>
        public event EventHandler LoadCalendarDataCompleted;

        /// <summary>The host has sent the month (or months) asked for while navigating.</summary>
        public event EventHandler<FromToMonthEventArgs> LoadCalendarDataDuringNavigateCompleted;

        /// <summary>Transactions entered on a day of the loaded months.</summary>
        public IList<QBTransaction> EnteredTransactions
        {
            get { return enteredTransactions; }
        }

        /// <summary>Transactions due on a day of the loaded months.</summary>
        public IList<QBTransaction> DueTransactions
        {
            get { return dueTransactions; }
        }

        /// <summary>The months whose transactions the host has sent (first days).</summary>
        public List<DateTime> LoadedMonths { get; } = new List<DateTime>();

        /// <summary>The host's today (company date), which the calendar shows as today.</summary>
        public DateTime SystemDate { get; private set; } = DateTime.Today;

        public short CalendarView { get; set; }

        public short LastSavedView { get; private set; }

        public short DaysInWeek { get; private set; } = 7;

        public short PanelState { get; set; }

        public short LastSavedPanelState { get; private set; }

        public short FilterSelected { get; private set; }

        public short UpcomingRange { get; private set; }

        public short PastDueRange { get; private set; }

        /// <summary>The help topic of the view shown, set by the screen; the host asks for it by its help message.</summary>
        public string HapID { get; set; }

        public bool AddEnteredTxn(QBTransaction txn)
        {
            if (txn == null)
            {
                return false;
            }
            enteredTransactions.Add(txn);
            return true;
        }

        public bool AddDueTxn(QBTransaction txn)
        {
            if (txn == null)
            {
                return false;
            }
            dueTransactions.Add(txn);
            return true;
        }

        public void RaiseLoadCalendarDataCompleted()
        {
            LoadCalendarDataCompleted?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>The host has sent the month given as text; a text that is no date is ignored.</summary>
        public void RaiseLoadCalendarDataDuringNavigateCompleted(string month)
        {
            DateTime m;
            if (TryParseMonth(month, out m))
            {
                MonthsLoaded(m, m);
            }
        }

        public void RaiseLoadCalendarDataForMonthsDuringNavigateCompleted(string startMonth, string endMonth)
        {
            DateTime s, e;
            if (TryParseMonth(startMonth, out s) && TryParseMonth(endMonth, out e))
            {
                MonthsLoaded(s, e);
            }
        }

        /// <summary>A transaction entered in the host while the calendar is open: shown on its date, and on its due date when it has one.</summary>
        public void NotifyTransactionAdded(QBTransaction txn)
        {
            AddEnteredTxn(txn);
            if (txn != null && !string.IsNullOrEmpty(txn.DueDateStr))
            {
                AddDueTxn(txn);
            }
        }

        /// <summary>Replaces the transaction with the same QBUniqueID in the entered and due lists.</summary>
        public void NotifyTransactionModified(QBTransaction txn)
        {
            Replace(enteredTransactions, txn);
            Replace(dueTransactions, txn);
        }

        public void NotifyTransactionDeleted(QBTransaction txn)
        {
            enteredTransactions.RemoveAll(t => SameTransaction(t, txn));
            dueTransactions.RemoveAll(t => SameTransaction(t, txn));
        }

        public bool SetCalenderSystemDate(string date)
        {
            DateTime d;
            if (!DateTime.TryParse(date, CultureInfo.CurrentCulture, DateTimeStyles.None, out d))
            {
                return false;
            }
            SystemDate = d.Date;
            return true;
        }

        public bool SetCalendarView(short viewPref, short lastSavedView)
        {
            CalendarView = viewPref;
            LastSavedView = lastSavedView;
            return true;
        }

        public bool SetDaysinWeek(short daysInWeek)
        {
            DaysInWeek = daysInWeek;
            return true;
        }

        public bool SetPanelState(short panelPref, short lastSavedPanelState)
        {
            PanelState = panelPref;
            LastSavedPanelState = lastSavedPanelState;
            return true;
        }

        public bool SetFilterSelected(short filterPref)
        {
            FilterSelected = filterPref;
            return true;
        }

        public bool SetUpcomingRange(short upcomingPref)
        {
            UpcomingRange = upcomingPref;
            return true;
        }

        public bool SetPastDueRange(short pastDuePref)
        {
            PastDueRange = pastDuePref;
            return true;
        }

        /// <summary>The view shown now, which the host saves when the calendar closes.</summary>
        public short GetCalendarViewPreference()
        {
            return CalendarView;
        }

        public short GetCalendarPanelPreference()
        {
            return PanelState;
        }

        public string GetHapID()
        {
            return HapID;
        }

        private void MonthsLoaded(DateTime from, DateTime to)
        {
            for (DateTime m = FirstDay(from); m <= FirstDay(to); m = m.AddMonths(1))
            {
                if (!LoadedMonths.Contains(m))
                {
                    LoadedMonths.Add(m);
                }
            }
            LoadCalendarDataDuringNavigateCompleted?.Invoke(this, new FromToMonthEventArgs(FirstDay(from), FirstDay(to)));
        }

        private static bool TryParseMonth(string text, out DateTime month)
        {
            bool ok = DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out month);
            month = FirstDay(month);
            return ok;
        }

        private static DateTime FirstDay(DateTime d)
        {
            return new DateTime(d.Year, d.Month, 1);
        }

        private static bool SameTransaction(QBTransaction a, QBTransaction b)
        {
            return ReferenceEquals(a, b) || (b != null && !string.IsNullOrEmpty(b.QBUniqueID) && a.QBUniqueID == b.QBUniqueID);
        }

        private static void Replace(List<QBTransaction> list, QBTransaction txn)
        {
            int i = list.FindIndex(t => SameTransaction(t, txn));
            if (i >= 0)
            {
                list[i] = txn;
            }
        }
    }
}
