using System;
using System.ComponentModel;
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace QBMoneyBar.Controls
{
    /// <summary>
    /// Base grid that adds INotifyPropertyChanged. Its key and sort overrides only forward to
    /// DataGrid.
    /// </summary>
    public class EnhancedDataGrid : DataGrid,INotifyPropertyChanged
    {       

        protected override void OnKeyDown(System.Windows.Input.KeyEventArgs e)
        {
            base.OnKeyDown(e);
        }

        protected override void OnKeyUp(System.Windows.Input.KeyEventArgs e)
        {
            base.OnKeyUp(e);
        }

        protected override void OnSorting(DataGridSortingEventArgs eventArgs)
        {
            base.OnSorting(eventArgs);
        }

        /// <summary>
        /// Remove proxy created for GUI automation assistive tools to request specific types of service from the EnhancedDataGridIncome.
        /// Enhanced when used when GUI is collapsed results in a message "QBMoneyBar.exe has encountered a problem and needs to close."
        /// </summary>        
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            // Returning null means no automation peer is created, so UI automation clients see no
            // element tree for this grid or its subclasses.
            return null;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(String propertyName)
        {
            // Copying the handler first keeps the null check and the call on the same delegate if
            // the last subscriber leaves in between.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (null != handler)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }       
    }
}
