using System.Windows;
using System.Windows.Media;

namespace QBMoneyBar.Controls
{
    public static class DependencyObjectExtensions
    {
        #region Public Methods
        /// <summary>
        /// Get Parent visual object of specified type T.
        /// </summary>
        /// <typeparam name="T">Type of Visual Parent Object user is looking for.</typeparam>
        /// <param name="child">Child dependency object on which to start search for Parent type.</param>
        /// <returns>Parent object with specific type, or null if no parent of Type found.</returns>
        public static T GetVisualParent<T>(this DependencyObject child) where T : Visual
        {
            // The search starts with the child itself, so a child that already is a T is returned.
            // Only visual parents are followed, and the result is null once the root is passed.
            while ((child != null) && !(child is T))
            {
                child = VisualTreeHelper.GetParent(child);
            }

            return child as T;
        }
        #endregion
    }
}
