// Excel's part for 048's PayrollData, TextFile, XMLFile and 021's GetQBData64, with the host (056's add-in on the host
// stand-in) answering through the AXLBridge. Usage: ExcelClient.exe <output folder> <from yyyy-mm-dd> <to yyyy-mm-dd>
using System;
using System.Globalization;
using System.IO;
using ExcelPayrollDataSourceManaged;
using FenriVexHost;
using Excel = Microsoft.Office.Interop.Excel;

static class ExcelClient
{
    [STAThread]
    static void Main(string[] args)
    {
        HostApplication host = HostApplication.FromEnvironment();
        // The add-in is started as a host would start it: Initialize with the host, then the
        // company is opened and the add-in told, so the bridge can answer the requests below.
        QBXLAdinManaged.XLAddin addin = new QBXLAdinManaged.XLAddin();
        ((QBAddInManager.IQBAddIn)addin).Initialize(host);
        host.Goodies.OpenCompany();
        ((FenriVex.IAddInCallback)addin).CompanyFileOpened();

        // Both dates must be written exactly as yyyy-MM-dd, or ParseExact throws; args[0] must be
        // an existing folder, since all three output files go there.
        DateTime from = DateTime.ParseExact(args[1], "yyyy-MM-dd", CultureInfo.InvariantCulture);
        DateTime to = DateTime.ParseExact(args[2], "yyyy-MM-dd", CultureInfo.InvariantCulture);
        Excel.Application excel = new Excel.Application();
        Excel.Worksheet sheet = new Excel.Worksheet(excel);
        // GetPayrollData fills the new sheet from A1, one row per line the host returns and one
        // cell per field, so A1 and P2 show the header and the first data row.
        PayrollData._PayrollData payroll = new PayrollData();
        payroll.GetPayrollData(ref sheet, ref from, ref to);
        Console.WriteLine("Excel " + payroll.getAppVerNumber() + ", A1=" + sheet.get_Range("A1").Value + ", A2=" + sheet.get_Range("A2").Value + ", P2=" + sheet.get_Range("P2").Value);

        Excel.Worksheet report = new Excel.Worksheet(excel);
        // GetQBData saves these enum values under their names as query options before it fills the
        // report sheet.
        PayrollData.optBasis basis = PayrollData.optBasis.optCash;
        PayrollData.transactionSubset subset = PayrollData.transactionSubset.allCashDisbursementsDetail;
        PayrollData.transactionDetailLevel detail = PayrollData.transactionDetailLevel.summaryOnly;
        payroll.GetQBData(ref report, ref from, ref to, ref basis, ref subset, ref detail);
        Console.WriteLine("report: A1=" + report.get_Range("A1").Value + ", A2=" + report.get_Range("A2").Value + ", B2=" + report.get_Range("B2").Value
            + ", C2=" + report.get_Range("C2").Value + ", S2=" + report.get_Range("S2").Value + ", A3=" + report.get_Range("A3").Value);

        // The unused options are all passed as the same empty string; every option name is still
        // saved, so nothing from the earlier requests carries over.
        string text = Path.Combine(args[0], "report.txt"), delimiter = ",", queryType = "qbGeneralDetail", textSubset = "allPayrollDetail", textDetail = "detailOnly", none = "";
        new TextFile().GetTextFile(ref from, ref to, ref text, ref delimiter, ref queryType, ref none, ref none, ref none, ref textSubset, ref none,
            ref textDetail, ref none, ref none, ref none, ref none, ref none, ref none, ref none, ref none, ref none);
        string[] textLines = File.ReadAllLines(text);
        // textLines[1] is the first line after the header, printed up to its first empty field: a
        // file with fewer than two lines, or a line with no ",,", makes this line throw.
        Console.WriteLine("text file: " + textLines.Length + " lines, " + textLines[1].Substring(0, textLines[1].IndexOf(",,")));

        string xml = Path.Combine(args[0], "report.xml"), listType = "qbPayrollList";
        new XMLFile().GetXMLFile(ref from, ref to, ref xml, ref listType, ref none, ref none, ref none, ref none, ref none, ref none,
            ref none, ref none, ref none, ref none, ref none, ref none, ref none, ref none, ref none);
        Console.WriteLine("xml file: " + File.ReadAllLines(xml).Length + " lines");
        // A second XMLFile is made only to read its IObjectSafety options for the interface ID
        // below; both counts come back through the ref ints.
        IObjectSafetyTLB.IObjectSafety safety = new XMLFile();
        Guid dispatch = new Guid("00020400-0000-0000-C000-000000000046");
        int supported = 0, enabled = 0;
        safety.GetInterfaceSafetyOptions(ref dispatch, ref supported, ref enabled);
        Console.WriteLine("IObjectSafety for IDispatch: supported " + supported + ", enabled " + enabled);

        var bridge64 = (QB64XL32ConnectManaged.GetQBData64._GetQBData64)new QB64XL32ConnectManaged.GetQBData64();
        Excel.Worksheet sheet64 = new Excel.Worksheet(excel);
        string text64 = Path.Combine(args[0], "report64.txt");
        // The 64-bit path gets the same dates and options, and its text output is compared with
        // report.txt to show both paths write the same text.
        Console.WriteLine("64-bit getQBData: " + bridge64.getQBData(ref excel, ref sheet64, ref from, ref to) + ", A2=" + sheet64.get_Range("A2").Value);
        Console.WriteLine("64-bit getQBDataTextFile: " + bridge64.getQBDataTextFile(ref from, ref to, ref text64, ref delimiter, ref queryType, ref none,
            ref none, ref none, ref textSubset, ref none, ref textDetail, ref none, ref none, ref none, ref none, ref none, ref none, ref none, ref none, ref none)
            + ", same as 048's: " + (File.ReadAllText(text64) == File.ReadAllText(text)));

        ((FenriVex.IAddInCallback)addin).CompanyFileClosed();
        // Shutdown runs in reverse of startup: the add-in hears of the close before the host
        // closes the company, then AboutToTerminate comes before Terminate.
        host.Goodies.CloseCompany();
        ((QBAddInManager.IQBAddIn)addin).AboutToTerminate();
        ((QBAddInManager.IQBAddIn)addin).Terminate();
    }
}
