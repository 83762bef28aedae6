using Microsoft.Office.Interop.Excel;
using Microsoft.VisualBasic;
using System;
using System.Collections.Generic;

namespace ExcelPayrollDataSourceManaged
{
    public partial class PayrollData
    {
        /// <summary>The major version of the Excel that holds the worksheet, for example 12 for "12.0".</summary>
        public int getAppVerNumber()
        {
            if (excel == null)
            {
                excel = new Microsoft.Office.Interop.Excel.Application();
            }
            return (int)Conversion.Val(excel.Version);
        }

        /// <summary>The host writes the payroll data of the range through the AXLBridge; the worksheet gets it from A1.</summary>
        public void GetPayrollData(ref Worksheet ws, ref DateTime lowDate, ref DateTime highDate)
        {
            QBRequest.SaveQuery(new[] { "QueryType" }, new[] { "qbPayrollList" });
            FillSheet(ws, lowDate, highDate);
        }

        /// <summary>The same request for report data, with the accounting basis, transaction subset and detail level.</summary>
        public void GetQBData(ref Worksheet ws, ref DateTime lowDate, ref DateTime highDate, ref optBasis accountingBasis, ref transactionSubset transSubset, ref transactionDetailLevel detailLevel)
        {
            QBRequest.SaveQuery(new[] { "QueryType", "Basis", "TransactionSubset", "TransactionDetailLevel" },
                new[] { "qbGeneralDetail", accountingBasis.ToString(), transSubset.ToString(), detailLevel.ToString() });
            FillSheet(ws, lowDate, highDate);
        }

        private void FillSheet(Worksheet ws, DateTime lowDate, DateTime highDate)
        {
            excel = ws.Application;
            evXLBridge = new AXLBridge.Handler();
            List<string> lines = QBRequest.GetData(evXLBridge, lowDate, highDate);
            for (int row = 1; row <= lines.Count; row++)
            {
                string line = lines[row - 1];
                string token = null;
                int tokenPos = 1;
                int col = 0;
                do
                {
                    tokenPos = ParseNextToken(tokenPos, ref line, ref token);
                    col++;
                    int r = row;
                    ws.get_Range(GetA1StyleFromRC(ref r, ref col)).Value = token;
                }
                while (tokenPos != 0);
            }
        }
    }
}
