// The constructor and Excel event wiring of FsdWorkbook (the first commit lacks them): the workbook takes the VSTO
// workbook, hooks its window, activation, save and sheet events, reads the settings, then opens the statement cached in
// the document and pools the sheets it leaves free, or pools the sheets and asks for a new one when the document holds none.
using System.Collections.Generic;
using EvvoNex.Properties;
using Fsd.UI;

namespace EvvoNex.ExcelUI
{
   public partial class FsdWorkbook
   {
      // The data sheet's basis fields, one per statement sheet: Basis, then Basis_3 … Basis_17 on the rows below it.
      private const int BasisFieldCount = 16;

      public FsdWorkbook(ThisWorkbook workbook)
      {
         _workbook = workbook;
         _sheets = new List<FsdSheet>();

         _actionPane = new ActionsPaneControl { Workbook = this };
         _workbook.ActionsPane.Controls.Add(_actionPane);

         _workbook.WindowActivate += WorkbookWindowActivate;
         _workbook.ActivateEvent += WorkbookActivateEvent;
         _workbook.BeforeSave += WorkbookBeforeSave;
         _workbook.Deactivate += WorkbookDeactivate;
         _workbook.SheetActivate += SheetActivate;
         _workbook.SheetDeactivate += SheetDeactivate;

         ReadFormattingSettings();

         if (_workbook.StatementBook != null && _workbook.StatementBook.Statements.Count > 0)
         {
            LoadCachedStatement();
            InitializeAvailableSheets();
         }
         else
         {
            InitializeAvailableSheets();
            DisplayNewStatementForm();
         }
      }
   }
}
