// The host item of the statement workbook, as the VSTO designer generates it (the first commit lacks it): the VSTO
// runtime creates it when a statement workbook opens, fills its cached members from the document and runs Startup.
using StatementModel;
using Microsoft.VisualStudio.Tools.Applications.Runtime;

namespace EvvoNex
{
    [StartupObject(0)]
    public sealed partial class ThisWorkbook : Microsoft.Office.Tools.Excel.Workbook
    {
        /// <summary>The statement book, kept in the document's data cache ("StatementBook" of "EvvoNex.ThisWorkbook").</summary>
        [Cached]
        public StatementBook StatementBook;

        public ThisWorkbook() : base("ThisWorkbook", "ThisWorkbook")
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            Globals.ThisWorkbook = this;
            Globals.AttachSheets(this);
            if (DataHost != null && DataHost.IsCacheInitialized)
            {
                DataHost.FillCachedData(this);
            }
        }

        protected override void FinishInitialization()
        {
            InternalStartup();
            OnStartup();
        }

        partial void InternalStartup();
    }

    /// <summary>The generated Globals: the workbook host item and its sheets by code name.</summary>
    internal static partial class Globals
    {
        internal static ThisWorkbook ThisWorkbook { get; set; }
        internal static Sheet2 Sheet2 { get; set; }
        internal static Microsoft.Office.Tools.Excel.Worksheet Sheet1, Sheet3, Sheet4, Sheet5, Sheet6, Sheet7, Sheet8, Sheet9,
            Sheet10, Sheet11, Sheet12, Sheet13, Sheet14, Sheet15, Sheet16, Sheet17;

        /// <summary>Host items for the workbook's other sheets (code names Sheet1, Sheet3 … Sheet17) that the document holds.</summary>
        internal static void AttachSheets(ThisWorkbook workbook)
        {
            foreach (System.Reflection.FieldInfo field in typeof(Globals).GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic))
            {
                if (field.FieldType != typeof(Microsoft.Office.Tools.Excel.Worksheet))
                {
                    continue;
                }
                foreach (Microsoft.Office.Interop.Excel.Worksheet sheet in workbook.Worksheets)
                {
                    if (sheet.CodeName == field.Name)
                    {
                        field.SetValue(null, new Microsoft.Office.Tools.Excel.Worksheet(field.Name, field.Name));
                    }
                }
            }
        }
    }
}
