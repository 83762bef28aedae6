using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace QBMoneyBar.Controls
{
    /// <summary>
    /// Gives items in the open drop-down DropDownTemplate and the selection box SelectedTemplate,
    /// depending on whether the container sits inside a ComboBoxItem.
    /// </summary>
    public class EnhancedComboBoxItemTemplateSelector : DataTemplateSelector
    {
        #region Properties
        /// <summary>
        /// Get or set the template used when item is selected in the combo box.
        /// </summary>
        public DataTemplate SelectedTemplate { get; set; }

        /// <summary>
        /// Get or set the template used when items are in the drop down of the combo box.
        /// </summary>
        public DataTemplate DropDownTemplate { get; set; }
        #endregion

        #region Public override methods
        /// <summary>
        /// Get the template to use for the item.
        /// </summary>
        /// <param name="item">Item</param>
        /// <param name="container">Container</param>
        /// <returns>DataTemplate to use.</returns>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            //If the parent combo box item is not found, we must be in selection box/edit control of combo box.
            if (container.GetVisualParent<ComboBoxItem>() == null)
            {
                return SelectedTemplate;
            }

            return DropDownTemplate;
        }
        #endregion
    }

}
