// The workbook's startup (the user half of the generated ThisWorkbook, which the first commit lacks): the statement
// workbook, the commands' response, and the ribbon (Excel 2007 and later) or the Office 2003 toolbar and menu.
using System;
using EvvoNex.ExcelUI;
using Fsd.UI;

namespace EvvoNex
{
    public sealed partial class ThisWorkbook
    {
        /// <summary>The Excel version from which the ribbon replaces the toolbar and menu.</summary>
        private const int RibbonVersion = 12;

        public FsdWorkbook FsdWorkbook { get; private set; }
        internal QuatalorButtonResponse ButtonResponse { get; private set; }
        internal ExcelRibbonControl Ribbon { get; private set; }

        partial void InternalStartup()
        {
            Startup += ThisWorkbook_Startup;
            Shutdown += ThisWorkbook_Shutdown;
        }

        private void ThisWorkbook_Startup(object sender, EventArgs e)
        {
            // The data sheet's named cells are what the statement book's client, basis and dates are written to.
            QuatalorDataSheetHelper.DataSheet = Globals.Sheet2;
            FsdWorkbook = new FsdWorkbook(this);
            ButtonResponse = new QuatalorButtonResponse(FsdWorkbook);
            FsdButtonHandler.ButtonResponse = ButtonResponse;
            if ((int)double.Parse(Application.Version, System.Globalization.CultureInfo.InvariantCulture) >= RibbonVersion)
            {
                Ribbon = new ExcelRibbonControl();
                Ribbon.OnLoad();
                Ribbon.Workbook = FsdWorkbook;
                // the ribbon lets the workbook go when it is deactivated; it takes it again when the workbook is activated
                ActivateEvent += () => Ribbon.Workbook = FsdWorkbook;
            }
            else
            {
                FsdToolbar.CreateFsdToolbar(Application, FsdWorkbook);
                FsdCustomMenu.CreateFsdCustomMenu(Application, FsdWorkbook);
            }
        }

        private void ThisWorkbook_Shutdown(object sender, EventArgs e)
        {
            if (FsdWorkbook != null)
            {
                FsdWorkbook.Dispose();
            }
        }
    }
}
