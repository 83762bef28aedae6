using System.Windows;

namespace ManagedCommon.Model
{
    /// <summary>Message boxes whose content is any element (formatted text) and whose buttons carry the caller's text.</summary>
    public static class CustomMessageBoxExtended
    {
        public static MessageBoxResult CustomShowOkCancel(UIElement content, string caption, string okButtonText, string cancelButtonText,
            MessageBoxImage icon, HorizontalAlignment buttonAlignment)
        {
            return CustomMessageBox.ShowButtons(content, caption, icon, buttonAlignment, okButtonText, cancelButtonText);
        }
    }
}
