/*
 * Hooks this object's handlers onto the calendar view model singleton. It handles opening a
 * transaction, loading a from-to month range, and loading one or several months during navigation.
 */
using System;
using QBCalendar.ViewModel;

partial class QBCalendarViewModelEvents
{
	public QBCalendarViewModelEvents()
	{
        // If the singleton is null when this object is built, no handler is attached, and nothing
        // here tries again later.
        if (QBCalendar.ViewModel.CalendarViewModel.Instance != null)
		{
            QBCalendar.ViewModel.CalendarViewModel.Instance.QBTxnOpenCommandExecuted += new System.EventHandler<QBCalendar.Commands.ExecutedCalendarCommandEventArgs>(OnCommandExecuted);
            QBCalendar.ViewModel.CalendarViewModel.Instance.LoadCalendarDataExecuted += new System.EventHandler<QBCalendar.DataAccess.FromToMonthEventArgs>(OnLoadCalendarData);
			QBCalendar.ViewModel.CalendarViewModel.Instance.LoadCalendarDataForMonthDuringNavigateExecuted += new System.EventHandler<QBCalendar.DataAccess.MonthEventArgs>(OnLoadCalendarDataForMonthDuringNavigate);
			QBCalendar.ViewModel.CalendarViewModel.Instance.LoadCalendarDataForMonthsDuringNavigateExecuted += new System.EventHandler<QBCalendar.DataAccess.FromToMonthEventArgs>(OnLoadCalendarDataForMonthsDuringNavigate);
		}
	}
};
