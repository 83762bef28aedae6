/*
 * Gives the host's modal message boxes. The Show overloads pass straight to the WPF MessageBox,
 * while ShowOK wraps its text in a TextBlock and hands it to ShowButtons. ShowButtons builds the
 * window in code and shows it modally. The buttons' click handlers write the captured result and
 * close the window, and that result is returned once the window is gone.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ManagedCommon.Model
{
    /// <summary>
    /// The host's message box: shows a message and gives back the button the user pressed.
    /// ShowOK shows one button with the caller's own text.
    /// </summary>
    public static class CustomMessageBox
    {
        public static MessageBoxResult Show(string message, string caption)
        {
            return MessageBox.Show(message, caption);
        }

        public static MessageBoxResult Show(string message, string caption, MessageBoxButton button)
        {
            return MessageBox.Show(message, caption, button);
        }

        public static MessageBoxResult Show(string message, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            return MessageBox.Show(message, caption, button, icon);
        }

        public static MessageBoxResult Show(Window owner, string message, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            // A null owner takes the ownerless overload, so the box is not tied to any window.
            return owner == null ? MessageBox.Show(message, caption, button, icon) : MessageBox.Show(owner, message, caption, button, icon);
        }

        public static MessageBoxResult ShowOK(string message, string caption, string okButtonText)
        {
            return ShowOK(message, caption, okButtonText, MessageBoxImage.None);
        }

        public static MessageBoxResult ShowOK(string message, string caption, string okButtonText, MessageBoxImage icon)
        {
            // The text wraps at 400 pixels, so with SizeToContent a long message makes the window
            // taller, not wider. A null cancel text leaves the OK button alone.
            return ShowButtons(new TextBlock { Text = message, TextWrapping = TextWrapping.Wrap, MaxWidth = 400 }, caption, icon,
                HorizontalAlignment.Right, okButtonText, null);
        }

        /// <summary>
        /// Shows content with an OK button and, when cancelText is given, a Cancel button, aligned as asked.
        /// Closing the window without a button gives Cancel (None when there is only OK).
        /// </summary>
        internal static MessageBoxResult ShowButtons(UIElement content, string caption, MessageBoxImage icon,
            HorizontalAlignment buttonAlignment, string okText, string cancelText)
        {
            // The click handlers below overwrite this captured value, so it stays unchanged only
            // when the window closes without a button.
            MessageBoxResult result = cancelText == null ? MessageBoxResult.None : MessageBoxResult.Cancel;
            Window window = new Window
            {
                Title = caption ?? string.Empty,
                SizeToContent = SizeToContent.WidthAndHeight,
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                ShowInTaskbar = false
            };
            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = buttonAlignment, Margin = new Thickness(0, 12, 0, 0) };
            // IsDefault lets Enter press OK, and the Cancel button's IsCancel lets Escape press
            // Cancel, so keys give the same results as clicks.
            Button ok = new Button { Content = okText, IsDefault = true, MinWidth = 75, Margin = new Thickness(4, 0, 0, 0) };
            ok.Click += (s, e) => { result = MessageBoxResult.OK; window.Close(); };
            buttons.Children.Add(ok);
            if (cancelText != null)
            {
                Button cancel = new Button { Content = cancelText, IsCancel = true, MinWidth = 75, Margin = new Thickness(4, 0, 0, 0) };
                cancel.Click += (s, e) => { result = MessageBoxResult.Cancel; window.Close(); };
                buttons.Children.Add(cancel);
            }
            StackPanel body = new StackPanel { Orientation = Orientation.Horizontal };
            if (icon != MessageBoxImage.None)
            {
                // The icon is a bold letter from IconText, not a system image, with a 12-pixel gap
                // before the content.
                body.Children.Add(new TextBlock { Text = IconText(icon), FontSize = 24, FontWeight = FontWeights.Bold, Foreground = Brushes.SteelBlue, Margin = new Thickness(0, 0, 12, 0) });
            }
            body.Children.Add(content);
            StackPanel root = new StackPanel { Margin = new Thickness(12) };
            root.Children.Add(body);
            root.Children.Add(buttons);
            window.Content = root;
            // ShowDialog blocks until a handler or the title bar closes the window, so result
            // holds its final value on the next line.
            window.ShowDialog();
            return result;
        }

        private static string IconText(MessageBoxImage icon)
        {
            switch (icon)
            {
                case MessageBoxImage.Error:
                    return "X";
                case MessageBoxImage.Warning:
                    return "!";
                case MessageBoxImage.Question:
                    return "?";
                // Information, which has the same value as Asterisk, and any other unlisted value
                // land here. None never gets here, because ShowButtons adds no icon for it.
                default:
                    return "i";
            }
        }
    }
}
