/*
 * Adds one bool dependency property to a ToggleButton, defaulting to false.
 */
using System.Windows;
using System.Windows.Controls.Primitives;

namespace QBMoneyBar.View
{
    public class ToggleButtonEx : ToggleButton
    {
        public bool IsParentElementFocused
        {
            // The CLR wrapper only forwards to GetValue and SetValue, so values set through
            // bindings, styles or triggers, which bypass it, stay consistent.
            get { return (bool)GetValue(IsParentElementFocusedProperty); }
            set { SetValue(IsParentElementFocusedProperty, value); }
        }

        public static readonly DependencyProperty IsParentElementFocusedProperty
             = DependencyProperty.Register("IsParentElementFocused", typeof(bool), typeof(ToggleButtonEx), new PropertyMetadata(false));
    }
}
