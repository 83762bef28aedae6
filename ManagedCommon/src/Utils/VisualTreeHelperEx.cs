using System.Windows;
using System.Windows.Media;

namespace ManagedCommon.Utils
{
    /// <summary>Visual tree helpers the WPF views share.</summary>
    public static class VisualTreeHelperEx
    {
        /// <summary>The screen rectangle of a control: its top-left corner on screen and the given size.</summary>
        public static Rect GetControlRectInScreenCoordinates(Visual control, double width, double height)
        {
            Point topLeft = control.PointToScreen(new Point(0, 0));
            return new Rect(topLeft.X, topLeft.Y, width, height);
        }
    }
}
