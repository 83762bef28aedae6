/*
 * A browser window with OK and Cancel buttons whose closing is gated by a confirmation prompt. Url
 * and CloseOnly raise PropertyChanged for bindings, and Window_Closing reads _ClickedOk and
 * CloseOnly to decide whether to close at once with DialogResult true or to ask the user first.
 */
using System;
using System.ComponentModel;
using System.Security.Policy;
using System.Windows;
using System.Windows.Controls;

namespace Intuit.Applications.ProSeries.Utils.UI
{
    public partial class WebBrowserWindow : Windows.Abstract.CenteredWindow, INotifyPropertyChanged
    {
        private bool _ClickedOk;
        private bool _CloseOnly;
        private string _Url;

        public bool CloseOnly
        {
            get { return _CloseOnly; }
            private set
            {
                _CloseOnly = value;
                OnPropertyChanged("CloseOnly");
            }
        }

        public string Url
        {
            get { return _Url; }
            set
            {
                _Url = value;
                OnPropertyChanged("URL");
            }
        }

        /// <summary>
        /// The parent handle goes to the base window constructor; width and height are applied as
        /// given.
        /// </summary>
        public WebBrowserWindow(IntPtr parent, string title, string url, int width, int height, bool closeOnly = false) : base(parent)
        {
            this.InitializeComponent();
            this.Title = title;
            this.Width = width;
            this.Height = height;
            this.Url = url;
            this._ClickedOk = false;
            // With closeOnly set, every close, Cancel included, returns true without asking.
            this.CloseOnly = closeOnly;
        }

        #region Event Handlers

        private void OKBtn_Click(object sender, RoutedEventArgs e)
        {
            this._ClickedOk = true;
            this.Close();
        }

        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            this._ClickedOk = false;
            this.Close();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (this._ClickedOk || this.CloseOnly)
            {
                this.DialogResult = true;
            }
            else
            {
                const string message = "Are you sure you want to cancel the application process?";
                const string caption = "Confirm";

                // Cancel, the title-bar close or any other close without OK asks for confirmation;
                // Yes closes with DialogResult false, and No cancels the close and leaves the
                // window open.
                MessageBoxResult result = MessageBox.Show(message, caption, MessageBoxButton.YesNo, MessageBoxImage.Question);

                if (result == MessageBoxResult.Yes)
                {
                    this.DialogResult = false;
                }
                else
                {
                    e.Cancel = true;
                }
            }
        }

        #endregion

        #region Implement INotifyPropertyChanged interface

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            // The event is raised only when a handler is attached, and the property name goes out
            // exactly as passed.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
