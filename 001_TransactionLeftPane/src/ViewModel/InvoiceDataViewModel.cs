/*
 * Defines the sort and filter choices as short-backed enums with explicit values, so each option
 * maps to a fixed number from 0 to 4.
 */
using System.Windows;
using TransactionLeftPane.Model;
using TransactionLeftPane.DataAccess;

namespace TransactionLeftPane.ViewModel
{
    public enum SortCriteria : short
    {
        SORT_BY_DUE_DATE = 0,
        SORT_BY_NUMBER = 1,
        SORT_BY_AMOUNT = 2,
        SORT_BY_NAME = 3,
        SORT_BY_DATE = 4
    }


    public enum FilterCriteria : short
    {
        FILTER_BY_ALL_INVOICE = 0,
        FILTER_BY_OVERDUE_INVOICE = 1,
        FILTER_BY_PENDING_INVOICE = 2,
        FILTER_BY_VOID_INVOICE = 3,
        FILTER_BY_PAID_INVOICE = 4
    }



}
