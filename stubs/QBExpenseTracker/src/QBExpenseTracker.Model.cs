// Stands in for the expense tracker screens (QBExpenseTracker) (namespace QBExpenseTracker.Model): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives.
using System;

namespace QBExpenseTracker.Model
{
    public class QBExpenseTrackerDataRepository
    {
        private static QBExpenseTrackerDataRepository _instance;

        public static QBExpenseTrackerDataRepository Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new QBExpenseTrackerDataRepository();
                }
                return _instance;
            }
        }

        /// <summary>The host window the screen is shown in.</summary>
        public IntPtr QBParent { get; set; }
    }
}
