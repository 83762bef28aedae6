// The VSTO runtime's part for a document-level customisation: opens the workbook on the Excel stand-in, hands the
// host items their Office objects and the document's data cache, and starts the startup objects in their order.
//   mono VstoHost.exe <workbook> [--save <file>]
using System;
using System.Linq;
using System.Reflection;
using Excel = Microsoft.Office.Interop.Excel;
using Microsoft.Office.Tools.Excel;
using Microsoft.VisualStudio.Tools.Applications.Runtime;

namespace VstoHost
{
    public class DocumentItems : IHostItemProvider
    {
        private readonly Excel.Workbook _book;
        public DocumentItems(Excel.Workbook book) { _book = book; }

        /// <summary>The workbook for its host item; a sheet for the host item named after the sheet's code name.</summary>
        public object GetHostObject(Type primaryType, string primaryCookie)
        {
            if (primaryType == typeof(Excel.Workbook)) return _book;
            return _book.Worksheets.Cast<Excel.Worksheet>().FirstOrDefault(s => s.CodeName == primaryCookie);
        }
    }

    public static class Runtime
    {
        /// <summary>Opens the workbook and starts the customisation's host items; returns them in start order.</summary>
        public static HostItem[] Start(Excel.Application excel, string workbookFile, Assembly customization)
        {
            Excel.Workbook book = excel.Open(workbookFile);
            HostContext.ItemProvider = new DocumentItems(book);
            HostContext.DataHost = new WorkbookDataHost(book);
            HostItem[] items = customization.GetTypes()
                .Where(t => t.IsDefined(typeof(StartupObjectAttribute), false))
                .OrderBy(t => t.GetCustomAttribute<StartupObjectAttribute>().Index)
                .Select(t => (HostItem)Activator.CreateInstance(t, true)).ToArray();
            foreach (HostItem item in items) item.RunInitialize();
            foreach (HostItem item in items) item.RunStartup();
            return items;
        }
    }

    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: VstoHost <workbook> [--save <file>]");
                return 2;
            }
            var excel = new Excel.Application();
            HostItem[] items = Runtime.Start(excel, args[0], typeof(EvvoNex.ThisWorkbook).Assembly);
            foreach (HostItem item in items) Console.WriteLine("started " + item.GetType().FullName);
            Excel.Workbook book = excel.ActiveWorkbook;
            foreach (Excel.Name name in book.Names)
            {
                object value = name.RefersToRange == null ? null : name.RefersToRange.Value2;
                if (value != null) Console.WriteLine(name.NameLocal + " = " + value);
            }
            int save = Array.IndexOf(args, "--save");
            if (save >= 0 && save + 1 < args.Length)
            {
                ((Microsoft.Office.Tools.Excel.Workbook)items[0]).SaveAs(args[save + 1]);
                Console.WriteLine("saved " + book.FullName);
            }
            return 0;
        }
    }
}
