// Stands in for Excel's interop types (Application, Worksheet, Range): a worksheet keeps its cell values, addressed
// in A1 form, and knows the Application it belongs to; the Application's version comes from EXCEL_VERSION.
using System;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Excel
{
    public class Application
    {
        public string Version => Environment.GetEnvironmentVariable("EXCEL_VERSION") ?? "12.0";
    }

    public class Worksheet
    {
        internal readonly Dictionary<string, object> cells = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public Worksheet(Application application) { Application = application; }

        public Application Application { get; }

        public Range get_Range(object Cell1, object Cell2 = null) => new Range(this, Convert.ToString(Cell1));
    }

    public class Range
    {
        private readonly Worksheet sheet;
        private readonly string address;

        internal Range(Worksheet sheet, string address) { this.sheet = sheet; this.address = address; }

        public object Value
        {
            get { return sheet.cells.TryGetValue(address, out object v) ? v : null; }
            set { sheet.cells[address] = value; }
        }

        public object Value2 { get { return Value; } set { Value = value; } }
    }
}
