// Stands in for the advanced warehouse manager screens (QBAdvWarehouseManager) (namespace QBAdvWarehouseManager.View): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives. Empty WPF controls; the activity log keeps the transaction and task it shows.
using System;
using System.Windows;
using System.Windows.Controls;

namespace QBAdvWarehouseManager.View
{
    public class EnhancedSOFWCtrl : UserControl
    {
    }

    public class ActivityLogView : UserControl
    {
        /// <summary>The activity log of the transaction and task given.</summary>
        public ActivityLogView(int txnId, int taskId)
        {
            TxnId = txnId;
            TaskId = taskId;
        }

        public int TxnId { get; private set; }

        public int TaskId { get; private set; }
    }

    public class EnhancedPOCtrl : UserControl
    {
    }
}
