// Stands in for the batch delete/void transactions screen (BDTUI) (namespace BDTUI.Model): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives: the screen's settings the host sets.
using System;

namespace BDTUI.Model
{
    public class QBBDTDataRepository
    {
        private static QBBDTDataRepository _instance;

        public static QBBDTDataRepository Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new QBBDTDataRepository();
                }
                return _instance;
            }
        }

        /// <summary>The host window the screen is shown in.</summary>
        public IntPtr QBParent { get; set; }

        /// <summary>The transaction filter the screen opens with.</summary>
        public int BatchDeleteTxnFilter { get; set; }

        /// <summary>Whether the grid's context menu offers select.</summary>
        public bool ShowRightClickSelect { get; set; }

        /// <summary>Whether bills are listed; the host turns it off. Listed unless told otherwise.</summary>
        public bool EnableBillsOnUI { get; set; } = true;

        /// <summary>Set when the host asks for the keyboard focus on the main grid.</summary>
        public bool MainGridFocusRequested { get; set; }

        public void SetFocusOnMainGrid()
        {
            MainGridFocusRequested = true;
        }
    }

    /// <summary>Whether the screen reopens with the filters and sort of its last use.</summary>
    public class QBBDTViewState
    {
        public static bool Restore { get; set; }
    }
}
