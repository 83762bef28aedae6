/*
 * Runs the GetQBData64 bridge inside a PayrollHost from the payroll data tests, through the
 * _GetQBData64 interface. getQBData must fill an Excel worksheet and return "OK", or return
 * another status string on failure. getQBDataTextFile must write a file equal to the one
 * PayrollHost.TextFile produces for the same query settings.
 */
using System;
using System.IO;
using QB64XL32ConnectManaged;
using Tests.ExcelPayrollDataPart;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace Tests.QB64XL32ConnectPart
{
    // The 64-bit class serves the same requests as 048's classes, with 056's add-in on the host stand-in answering.
    public class GetQBData64Tests
    {
        [Fact]
        public void GetQBData_FillsTheSheetAsPayrollDataDoes()
        {
            using (PayrollHost host = new PayrollHost())
            {
                GetQBData64._GetQBData64 bridge = new GetQBData64();
                Excel.Application excel = new Excel.Application();
                Excel.Worksheet sheet = new Excel.Worksheet(excel);
                // The worksheet is filled in place: A1 must hold the header "Type" and P2 the
                // value 2500.
                Assert.Equal("OK", bridge.getQBData(ref excel, ref sheet, ref host.From, ref host.To));
                Assert.Equal("Type", PayrollHost.Cell(sheet, "A1"));
                Assert.Equal("2500", PayrollHost.Cell(sheet, "P2"));

                Excel.Worksheet none = null; // a failure comes back as the status string
                // A null worksheet does not throw; the failure is returned as a status other than
                // "OK".
                Assert.NotEqual("OK", bridge.getQBData(ref excel, ref none, ref host.From, ref host.To));
            }
        }

        [Fact]
        public void GetQBDataTextFile_WritesTheSameFileAsTextFile()
        {
            using (PayrollHost host = new PayrollHost())
            {
                string expected = host.TextFile("048.txt", "qbGeneralDetail", "allPayrollDetail", "detailOnly");
                // One empty string is passed by reference for every parameter this query leaves
                // unused.
                string file = host.Ini.Path_("021.txt"), delimiter = ",", queryType = "qbGeneralDetail", subset = "allPayrollDetail", detail = "detailOnly", none = "";
                Assert.Equal("OK", ((GetQBData64._GetQBData64)new GetQBData64()).getQBDataTextFile(ref host.From, ref host.To, ref file, ref delimiter,
                    ref queryType, ref none, ref none, ref none, ref subset, ref none, ref detail, ref none, ref none, ref none, ref none, ref none,
                    ref none, ref none, ref none, ref none));
                Assert.Equal(expected, File.ReadAllText(file));
                Assert.StartsWith("Trans ID,", expected);
                Assert.Contains(Environment.NewLine + "100,Paycheck,False,", expected); // the report's detail row
            }
        }
    }
}
