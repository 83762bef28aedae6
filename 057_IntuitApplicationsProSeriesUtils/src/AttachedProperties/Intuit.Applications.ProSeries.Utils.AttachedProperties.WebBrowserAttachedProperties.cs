/*
 * Lets XAML bind a string to a WebBrowser's address through an attached property. The change
 * callback turns each new string into a Uri and assigns it to Source.
 */
namespace Intuit.Applications.ProSeries.Utils.AttachedProperties
{
    using System;
    using System.Windows;
    using System.Windows.Controls;

    public static class WebBrowserAttachedProperties
    {
        public static readonly DependencyProperty BindableSourceProperty =
            DependencyProperty.RegisterAttached("BindableSource", typeof(string), typeof(WebBrowserAttachedProperties), new UIPropertyMetadata(null, BindableSourcePropertyChanged));

        public static string GetBindableSource(DependencyObject obj)
        {
            return (string)obj.GetValue(BindableSourceProperty);
        }

        public static void SetBindableSource(DependencyObject obj, string value)
        {
            obj.SetValue(BindableSourceProperty, value);
        }

        public static void BindableSourcePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            WebBrowser browser = obj as WebBrowser;
            if (browser != null)
            {
                string uri = e.NewValue as string;
                // Null or empty text clears Source. Any other text goes through new Uri, which
                // throws UriFormatException for text that is not an absolute URI.
                browser.Source = !string.IsNullOrEmpty(uri) ? new Uri(uri) : null;
            }
        }
    }
}
