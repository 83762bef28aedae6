// Stands in for the cycle count widget (QBCycleCount) (namespace QBCycleCount.Viewmodels): a plain stand-in for the product's screen/service assembly
// that the features bridge (040) drives. The widget's view model holds no counts here, so closing it asks nothing.
using System;
using System.Windows;
using System.Windows.Controls;

namespace QBCycleCount.Viewmodels
{
    public class CycleCountWidgetViewModel
    {
        private static readonly CycleCountWidgetViewModel instance = new CycleCountWidgetViewModel();

        public static CycleCountWidgetViewModel GetInstance()
        {
            return instance;
        }

        /// <summary>Asks about unsaved counts before the widget closes: the answer, None when nothing was asked.</summary>
        public MessageBoxResult BeforeClosingWindow()
        {
            return MessageBoxResult.None;
        }
    }
}
