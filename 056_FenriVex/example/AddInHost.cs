// The host's add-in manager for the payroll-to-Excel add-in: creates XLAddin, Initialize, company file opened,
// optionally Excel's request for payroll data through the AXLBridge, company file closed, terminate.
// Usage: AddInHost.exe [<export file> <from yyyy-mm-dd> <to yyyy-mm-dd>]
using System;
using System.Globalization;
using System.Windows.Forms;
using FenriVexHost;

static class AddInHost
{
    [STAThread]
    static void Main(string[] args)
    {
        HostApplication host = HostApplication.FromEnvironment();
        QBXLAdinManaged.XLAddin addin = new QBXLAdinManaged.XLAddin();
        ((QBAddInManager.IQBAddIn)addin).Initialize(host);

        host.Goodies.OpenCompany();
        ((FenriVex.IAddInCallback)addin).CompanyFileOpened();
        foreach (MenuEntry entry in host.Goodies.MenuItems)
        {
            Console.WriteLine("menu: " + entry);
        }

        if (args.Length == 3)
        {
            DateTime from = DateTime.ParseExact(args[1], "yyyy-MM-dd", CultureInfo.InvariantCulture);
            DateTime to = DateTime.ParseExact(args[2], "yyyy-MM-dd", CultureInfo.InvariantCulture);
            new AXLBridge.Handler().RequestData(args[0], from, to);
            Console.WriteLine("company connections: " + host.Goodies.Connections);
            Console.WriteLine("export: " + (System.IO.File.Exists(args[0]) ? new System.IO.FileInfo(args[0]).Length + " bytes" : "none"));
        }

        Console.WriteLine("OKToHideUI: " + ((FenriVex.IAddInCallback)addin).OKToHideUI());
        ((FenriVex.IAddInCallback)addin).CompanyFileClosed();
        host.Goodies.CloseCompany();
        Console.WriteLine("menus after close: " + host.Goodies.MenuItems.Count + ", company connections: " + host.Goodies.Connections);
        ((QBAddInManager.IQBAddIn)addin).AboutToTerminate();
        ((QBAddInManager.IQBAddIn)addin).Terminate();
    }
}
