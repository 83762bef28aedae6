/*
 * Two entry points for the 64-bit host's requests. Each hands its arguments to a data source class
 * and turns the outcome into a string. Neither lets an exception escape: success returns "OK" and
 * any failure returns the exception's message. Callers must compare against "OK" to tell success
 * from an error text.
 */
using System;
using ExcelPayrollDataSourceManaged;
using Excel = Microsoft.Office.Interop.Excel;

namespace QB64XL32ConnectManaged;

public partial class GetQBData64
{
    /// <summary>048's payroll data request for the 64-bit host: the worksheet filled from the host's data.</summary>
    public string getQBData(ref Excel.Application xlApp, ref Excel.Worksheet targetSheet, ref DateTime startDate, ref DateTime endDate)
    {
        // A new PayrollData is called through its _PayrollData interface and fills targetSheet for
        // the date range. Because the arguments are passed by ref, anything the callee writes to
        // them reaches this method's caller.
        try
        {
            ((PayrollData._PayrollData)new PayrollData()).GetPayrollData(ref targetSheet, ref startDate, ref endDate);
            return "OK";
        }
        catch (Exception ex)
        {
            return ex.Message;
        }
    }

    /// <summary>048's text file request: the host's data for the range and query options in dataFileName.</summary>
    public string getQBDataTextFile(ref DateTime startDate, ref DateTime endDate, ref string dataFileName, ref string delimiter,
        ref string qbQueryType, ref string qbQuerySubtotalType, ref string fieldList, ref string sumFieldList,
        ref string qbTransactionSubset, ref string qbPostingStatus, ref string qbTransactionDetailLevel, ref string qbNameFilter,
        ref string qbNameTypeFilter, ref string qbNameTypeFilterLevel, ref string qbSummarySort, ref string qbDOWStart,
        ref string qbAccountFilter, ref string qbSourceAccountFilter, ref string qbModDateFrom, ref string qbModDateTo)
    {
        try
        {
            // Every argument is passed on by ref in the same order, so any value GetTextFile
            // changes flows back to the caller.
            new TextFile().GetTextFile(ref startDate, ref endDate, ref dataFileName, ref delimiter, ref qbQueryType, ref qbQuerySubtotalType,
                ref fieldList, ref sumFieldList, ref qbTransactionSubset, ref qbPostingStatus, ref qbTransactionDetailLevel, ref qbNameFilter,
                ref qbNameTypeFilter, ref qbNameTypeFilterLevel, ref qbSummarySort, ref qbDOWStart, ref qbAccountFilter,
                ref qbSourceAccountFilter, ref qbModDateFrom, ref qbModDateTo);
            return "OK";
        }
        catch (Exception ex)
        {
            return ex.Message;
        }
    }
}
