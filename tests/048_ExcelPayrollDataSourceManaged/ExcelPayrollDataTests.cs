using System;
using System.IO;
using System.Linq;
using ExcelPayrollDataSourceManaged;
using FenriVexHost;
using QBXLAdinManaged;
using Tests.HostStandIns;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace Tests.ExcelPayrollDataPart
{
    // 056's add-in on the host stand-in answers the AXLBridge requests of 048's classes, as in the README example.
    internal sealed class PayrollHost : IDisposable
    {
        /// <summary>
        /// The markup uses single quotes only to keep the verbatim string readable; the constructor
        /// turns them into double quotes before writing the file.
        /// </summary>
        private const string Company = @"<Company file='Test.QBW' sku='pro'>
  <Permissions payroll='view,print' sensitiveReports='view,print' />
  <Account id='2' name='Payroll Expenses' type='atEXP' />
  <PayrollItem id='1' name='Salary' type='pitSALARY' taxTracking='1' employee='true' />
  <Employee id='10' name='Dana Fox' first='Dana' last='Fox' ssn='123-45-6789'>
    <Address>12 Main St</Address><Address>Springfield, IL 62701</Address>
  </Employee>
  <Paycheck id='100' number='1001' date='2026-01-15' employee='10'><Line item='1' account='2' amount='2500.00' /></Paycheck>
  <Paycheck id='101' number='1002' date='2026-02-15' employee='10'><Line item='1' account='2' amount='2600.00' /></Paycheck>
</Company>";

        // A January bill: its expense line, and the unpaid amount on the A/P account.
        public const string Bill = @"<Account id='4' name='Accounts Payable' number='2000' type='atAP' />
  <Paycheck id='102' type='ttBILL' typeName='Bill' number='B-9' date='2026-01-20' employee='10'>
    <Line item='1' account='2' amount='300.00' /><Line item='1' account='4' amount='-300.00' /></Paycheck>
</Company>";

        /// <summary>
        /// Path_ places every file the tests use, the company, the registry and the reports, inside
        /// this ini's folder, so disposing it last removes them.
        /// </summary>
        public readonly HostIni Ini = new HostIni();
        private readonly HostApplication host;
        private readonly XLAddin addin = new XLAddin();
        /// <summary>
        /// These are fields rather than properties because the classes under test take the dates by
        /// ref, and C# cannot pass a property by ref.
        /// </summary>
        public DateTime From = new DateTime(2026, 1, 1), To = new DateTime(2026, 1, 31);

        public PayrollHost(string moreData = null)
        {
            // The steps run in a fixed order: the company file exists before the host opens it,
            // the add-in is initialized with the host before the company opens, and only then is
            // the add-in told the file is open.
            File.WriteAllText(Ini.Path_("company.xml"), (moreData == null ? Company : Company.Replace("</Company>", moreData)).Replace('\'', '"'));
            host = new HostApplication(Ini.Path_("company.xml"));
            ((QBAddInManager.IQBAddIn)addin).Initialize(host);
            host.Goodies.OpenCompany();
            ((FenriVex.IAddInCallback)addin).CompanyFileOpened();
        }

        /// <summary>
        /// Reads a cell by its A1 address as text, so a stored 2500.00 compares as "2500".
        /// </summary>
        public static string Cell(Excel.Worksheet sheet, string a1) => Convert.ToString(sheet.get_Range(a1).Value);

        public string Registry => File.ReadAllText(Ini.Path_("Registry.ini"));

        public string TextFile(string name, string queryType, string subset = "", string detailLevel = "")
        {
            string file = Ini.Path_(name), delimiter = ",", none = "";
            // A single empty string fills every option the report does not use; From and To go in
            // by ref like the rest.
            new TextFile().GetTextFile(ref From, ref To, ref file, ref delimiter, ref queryType, ref none, ref none, ref none, ref subset, ref none,
                ref detailLevel, ref none, ref none, ref none, ref none, ref none, ref none, ref none, ref none, ref none);
            return File.ReadAllText(file);
        }

        public void Dispose()
        {
            ((FenriVex.IAddInCallback)addin).CompanyFileClosed();
            // Dispose mirrors the constructor in reverse: the add-in hears of the close, the host
            // closes the company, the add-in terminates, and the ini folder goes last.
            host.Goodies.CloseCompany();
            ((QBAddInManager.IQBAddIn)addin).AboutToTerminate();
            ((QBAddInManager.IQBAddIn)addin).Terminate();
            Ini.Dispose();
        }
    }

    public class ExcelPayrollDataTests
    {
        [Fact]
        public void GetPayrollData_FillsTheWorksheetWithTheHostsPayrollLinesOfTheRange()
        {
            using (PayrollHost host = new PayrollHost())
            {
                Excel.Worksheet sheet = new Excel.Worksheet(new Excel.Application());
                PayrollData._PayrollData payroll = new PayrollData();
                // Row 1 holds the headers and data starts at row 2; only the first paycheck is
                // dated inside From and To.
                payroll.GetPayrollData(ref sheet, ref host.From, ref host.To);

                Assert.Equal("Type", PayrollHost.Cell(sheet, "A1"));
                Assert.Equal("Amount", PayrollHost.Cell(sheet, "P1"));
                // CG is column 3 × 26 + 7 = 85, so the header row runs out to the fifteenth custom
                // column.
                Assert.Equal("Custom 15", PayrollHost.Cell(sheet, "CG1")); // column 85
                Assert.Equal("Paycheck", PayrollHost.Cell(sheet, "A2"));
                Assert.Equal("1001", PayrollHost.Cell(sheet, "C2"));
                Assert.Equal("2500", PayrollHost.Cell(sheet, "P2"));
                Assert.Null(sheet.get_Range("A3").Value); // February's paycheck is out of the range
                Assert.Contains("QueryType=qbPayrollList", host.Registry);
                Assert.Equal(12, payroll.getAppVerNumber()); // the worksheet's Excel, "12.0"
            }
        }

        [Fact]
        public void GetQBData_FillsTheWorksheetWithTheReportTheOptionsAskFor()
        {
            using (PayrollHost host = new PayrollHost(PayrollHost.Bill))
            {
                Excel.Worksheet sheet = new Excel.Worksheet(new Excel.Application());
                // Cash basis with the purchases subset and full detail: the paycheck is not a
                // purchase, and the A/P line drops out under cash basis.
                PayrollData.optBasis basis = PayrollData.optBasis.optCash;
                PayrollData.transactionSubset subset = PayrollData.transactionSubset.allPurchasesDetail;
                PayrollData.transactionDetailLevel detail = PayrollData.transactionDetailLevel.allDetails;
                ((PayrollData._PayrollData)new PayrollData()).GetQBData(ref sheet, ref host.From, ref host.To, ref basis, ref subset, ref detail);

                Assert.Equal("Trans ID", PayrollHost.Cell(sheet, "A1"));
                Assert.Equal("Amount", PayrollHost.Cell(sheet, "S1"));
                // Purchases only (no paycheck); cash basis leaves out the A/P line; the bill's source row, then its line.
                Assert.Equal("102|Bill|True|B-9|300", string.Join("|", new[] { "A2", "B2", "C2", "E2", "S2" }.Select(c => PayrollHost.Cell(sheet, c))));
                // The line row repeats the bill's Trans ID with Is Source False, and the amount
                // appears in both S and T.
                Assert.Equal("102|False|Payroll Expenses|300|300", string.Join("|", new[] { "A3", "C3", "J3", "S3", "T3" }.Select(c => PayrollHost.Cell(sheet, c))));
                Assert.Null(sheet.get_Range("A4").Value);
            }
        }

        [Fact]
        public void GetTextFile_WritesTheReportTheOptionsAskForAsDelimitedLines()
        {
            using (PayrollHost host = new PayrollHost(PayrollHost.Bill))
            {
                // RemoveEmptyEntries drops the empty piece that the final newline leaves after the
                // last line.
                string[] lines = host.TextFile("report.txt", "qbGeneralDetail", "allPayrollDetail", "summaryOnly").Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);

                Assert.Equal(2, lines.Length); // the January paycheck's source row; no bill, no detail rows, no February
                Assert.StartsWith("Trans ID,Transaction Type,Is Source,Date,Num,", lines[0]);
                // The date is written in the current culture's short date format, so the expected
                // text is built the same way.
                Assert.StartsWith("100,Paycheck,True," + new DateTime(2026, 1, 15).ToString("d") + ",1001,", lines[1]);
                Assert.Contains(",2500,2500,,", lines[1]); // Amount, Debit, Credit
            }
        }

        [Fact]
        public void XMLFile_WritesRowsNamedByTheHeader_AndAsAStringForAYear()
        {
            using (PayrollHost host = new PayrollHost())
            {
                XMLFile._XMLFile xml = new XMLFile();
                string file = host.Ini.Path_("report.xml"), queryType = "qbPayrollList", none = "";
                xml.GetXMLFile(ref host.From, ref host.To, ref file, ref queryType, ref none, ref none, ref none, ref none, ref none, ref none,
                    ref none, ref none, ref none, ref none, ref none, ref none, ref none, ref none, ref none);
                string text = File.ReadAllText(file);
                Assert.StartsWith("<QBData queryType=\"qbPayrollList\">", text);
                Assert.Contains("<Row><Type>Paycheck</Type>", text);
                // Spaces in header names are encoded as _x0020_, the XML name escape for a space,
                // so each column becomes a valid element name.
                Assert.Contains("<Source_x0020_Name>Dana Fox</Source_x0020_Name>", text);
                // The ZIP is taken from the employee's second address line, which ends in 62701.
                Assert.Contains("<ZIP>62701</ZIP>", text);

                string year = "2026";
                string all = xml.GetXMLFileAsString(ref year);
                // The year's payroll report: each paycheck's source row and its line.
                Assert.Equal(4, all.Split(new[] { "<Row>" }, StringSplitOptions.None).Length - 1);
                Assert.Contains("<Row><Trans_x0020_ID>101</Trans_x0020_ID><Transaction_x0020_Type>Paycheck</Transaction_x0020_Type><Is_x0020_Source>True</Is_x0020_Source>", all);
                Assert.Contains("QueryType=qbPayrollWorld", host.Registry);

                // The tax laws come in as one NUL-separated string, and each piece becomes a
                // TaxLaw element.
                string laws = "1\0" + "20";
                Assert.Equal("<TaxLaws><TaxLaw>1</TaxLaw><TaxLaw>20</TaxLaw></TaxLaws>", xml.getXMLForTaxLaws(ref laws));
                string field = "Pay Period", token = "a & b<";
                // The field name is encoded as a name, and the value is escaped as element text,
                // so & and < become entities.
                Assert.Equal("<Pay_x0020_Period>a &amp; b&lt;</Pay_x0020_Period>", xml.getXMLFromXLTable(ref field, ref token));
            }
        }

        [Fact]
        public void XMLFile_AnswersSafetyOptionsForTheInterfacesItSupports()
        {
            IObjectSafetyTLB.IObjectSafety safety = new XMLFile();
            Guid dispatch = new Guid("00020400-0000-0000-C000-000000000046"), stream = new Guid("00000109-0000-0000-C000-000000000046");
            int supported = 0, enabled = 0;
            safety.GetInterfaceSafetyOptions(ref dispatch, ref supported, ref enabled);
            // 3 is both option bits; IDispatch enables only the first and the stream interface
            // only the second.
            Assert.Equal(3, supported);
            Assert.Equal(1, enabled); // safe for scripting
            safety.GetInterfaceSafetyOptions(ref stream, ref supported, ref enabled);
            Assert.Equal(2, enabled); // safe for initializing
            // Setting the bit an interface already enables passes; the throwing cases below ask
            // for a bit it lacks or name an interface the class does not answer for.
            safety.SetInterfaceSafetyOptions(ref dispatch, 1, 1);
            safety.SetInterfaceSafetyOptions(ref stream, 2, 2);

            Assert.ThrowsAny<Exception>(() => safety.SetInterfaceSafetyOptions(ref dispatch, 3, 3)); // only the scripting bit
            Guid other = new Guid("00000000-0000-0000-C000-000000000046"); // IUnknown
            Assert.ThrowsAny<Exception>(() => safety.GetInterfaceSafetyOptions(ref other, ref supported, ref enabled)); // not its interface
        }
    }
}
