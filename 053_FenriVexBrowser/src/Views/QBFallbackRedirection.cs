/*
 * User control whose Continue_Click handler hides the control and then invokes the Action given to
 * the constructor, skipping the call when that Action is null.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace FenriVex.Browser.Views
{
    public partial class QBFallbackRedirection : UserControl
    {
        Action _callback;
        public QBFallbackRedirection(Action callback)
        {
            this.InitializeComponent();
            this._callback = callback;
        }

        private void Continue_Click(object sender, RoutedEventArgs e)
        {
            // Hidden keeps the control's layout space reserved.
            this.Visibility = Visibility.Hidden;
            if (this._callback != null)
            {
                _callback();
            }
        }

    }

}
