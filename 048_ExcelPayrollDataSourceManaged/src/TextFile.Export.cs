/*
 * Exports host data to a delimited text file: GetTextFile saves all sixteen query options under
 * the QueryNames names, has a new bridge fetch the decoded lines of the date range, and writes
 * each line to the output file through ParseAndStoreTheLine. QueryNames is also read by XMLFile
 * and QBRequest, so its order must stay in step with every value array built from these
 * parameters.
 */
using Microsoft.VisualBasic;
using System;
using System.Collections.Generic;

namespace ExcelPayrollDataSourceManaged
{
    public partial class TextFile
    {
        /// <summary>Names under which the query options go to the host (QBRequest.QueryKey), in GetTextFile's order.</summary>
        internal static readonly string[] QueryNames =
        {
            "QueryType", "QuerySubtotalType", "FieldList", "SumFieldList", "TransactionSubset", "PostingStatus",
            "TransactionDetailLevel", "NameFilter", "NameTypeFilter", "NameTypeFilterLevel", "SummarySort", "DOWStart",
            "AccountFilter", "SourceAccountFilter", "ModDateFrom", "ModDateTo"
        };

        /// <summary>The host's data for the range and query options, written to optputFileName, one delimited line per row.</summary>
        public void GetTextFile(ref DateTime lowDate, ref DateTime highDate, ref string optputFileName, ref string delimiter, ref string qbQueryType, ref string qbQuerySubtotalType, ref string fieldList, ref string sumFieldList, ref string qbTransactionSubset, ref string qbPostingStatus, ref string qbTransactionDetailLevel, ref string qbNameFilter, ref string qbNameTypeFilter, ref string qbNameTypeFilterLevel, ref string qbSummarySort, ref string qbDOWStart, ref string qbAccountFilter, ref string qbSourceAccountFilter, ref string qbModDateFrom, ref string qbModDateTo)
        {
            string logThis = "GetTextFile " + optputFileName + " " + qbQueryType;
            logThisAction(ref logThis);
            // Values are matched to names by position: adding a name without its value at the same
            // index shifts every later option to the wrong name.
            QBRequest.SaveQuery(QueryNames, new[] { qbQueryType, qbQuerySubtotalType, fieldList, sumFieldList, qbTransactionSubset, qbPostingStatus, qbTransactionDetailLevel, qbNameFilter, qbNameTypeFilter, qbNameTypeFilterLevel, qbSummarySort, qbDOWStart, qbAccountFilter, qbSourceAccountFilter, qbModDateFrom, qbModDateTo });
            evXLBridge = new AXLBridge.Handler();
            List<string> lines = QBRequest.GetData(evXLBridge, lowDate, highDate);
            int fileNumber = FileSystem.FreeFile();
            // OpenMode.Output replaces an existing file; the finally below closes it even when
            // writing a line throws.
            FileSystem.FileOpen(fileNumber, optputFileName, OpenMode.Output, OpenAccess.Default, OpenShare.Default, -1);
            try
            {
                foreach (string line in lines)
                {
                    // The line goes into a local because ParseAndStoreTheLine takes it by ref, and
                    // a foreach variable can't be passed by ref.
                    string szInputString = line;
                    ParseAndStoreTheLine(ref szInputString, ref fileNumber, ref delimiter);
                }
            }
            finally
            {
                FileSystem.FileClose(new int[] { fileNumber });
            }
        }
    }
}
