/*
 * Changes how a combo box handles keys. Enter is swallowed on key-down and passed to the base
 * key-down handler on key-up. Tab with the drop-down open closes it and moves focus. Down opens a
 * closed drop-down.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace QBMoneyBar.Controls
{
    public class EnhancedComboBox : ComboBox
    {
        protected override void OnKeyUp(KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                base.OnKeyDown(e);
                return;
            }
            if (e.Key == Key.Tab && IsDropDownOpen)
            {
                IsDropDownOpen = false;
                e.Handled = true;

                // Only Shift alone moves focus backward; because the test is exact equality, Shift
                // combined with another modifier moves focus forward.
                if (Keyboard.Modifiers == ModifierKeys.Shift)
                {
                    MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
                    return;
                }
                MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));

                return;
            }
            base.OnKeyUp(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                e.Handled = true;
                return;
            }
            base.OnKeyDown(e);
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Down)
            {
                // When the drop-down is already open, Down is neither handled nor passed to the
                // base preview handler, so it keeps routing to the open list.
                if (IsDropDownOpen == false)
                {
                    IsDropDownOpen = true;
                    e.Handled = true;
                }
            }
            else
            {
                base.OnPreviewKeyDown(e);
            }
        }
    }
}
