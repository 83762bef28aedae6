// Stand-in for the online-banking workflow's WPF view (the product's transaction matching screen is not here): an
// empty control; the commands the host sends it are recorded (ScreenCalls.log).
using System.Windows.Controls;

namespace OLB_Center
{
    public class OLBWorkflowView : UserControl
    {
        public void ResetSelectedItemInGrid()
        {
            ScreenCalls.Record("olbworkflowview.ResetSelectedItemInGrid");
        }

        /// <summary>msg: the clipboard message (WM_CUT, WM_COPY, WM_PASTE, WM_UNDO).</summary>
        public void ExecuteKeyboardCommand(int msg)
        {
            ScreenCalls.Record("olbworkflowview.ExecuteKeyboardCommand", msg);
        }

        public void DoCloseQBFormTransactionList()
        {
            ScreenCalls.Record("olbworkflowview.DoCloseQBFormTransactionList");
        }
    }
}
