using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace ManagedCommon.UserControls
{
    /// <summary>
    /// A button with a drop part: a click on its right end opens the button's context menu below it,
    /// a click anywhere else is a plain click.
    /// </summary>
    public class SplitButton : Button
    {
        private const double DropPartWidth = 16;

        protected override void OnClick()
        {
            if (ContextMenu != null && Mouse.LeftButton == MouseButtonState.Released
                && Mouse.GetPosition(this).X >= ActualWidth - DropPartWidth)
            {
                ContextMenu.PlacementTarget = this;
                ContextMenu.Placement = PlacementMode.Bottom;
                ContextMenu.IsOpen = true;
                return;
            }
            base.OnClick();
        }
    }
}
