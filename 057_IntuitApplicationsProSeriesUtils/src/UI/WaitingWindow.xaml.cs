/*
 * Runs a caller-supplied function on a background task while a waiting window is shown, then
 * closes the window. Window_Loaded starts the task with two UI-thread continuations that store
 * Result on success or Exception on a fault and then close the window. Window_Closing turns that
 * outcome into DialogResult and cancels the shared token when the function did not succeed.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;

namespace Intuit.Applications.ProSeries.Utils.UI
{
    public class UserAbortException : Exception
    {
        public UserAbortException(string msg) : base(msg) { }
    }

    /// <summary>
    /// Interaction logic for WaitingWindow.xaml
    /// </summary>
    public partial class WaitingWindow : Window
    {
        private bool finishedExecution;
        private Func<object> funcToRun;
        private CancellationTokenSource cancelTokenSource;
        public object Result { get; private set; }
        public Exception Exception { get; private set; }
        private bool _Cancelable;

        public WaitingWindow(Func<object> funcToRun, bool cancelable = true)
        {
            _Cancelable = cancelable;
            InitializeComponent();
            finishedExecution = false;
            this.funcToRun = funcToRun;
            this.Exception = null;
            cancelTokenSource = new CancellationTokenSource();
            if (!_Cancelable)
            {
                CancelBtn.Visibility = Visibility.Collapsed;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Show/Hide System menu
            if (!_Cancelable)
            {
                var helper = new WindowInteropHelper(this);
                // Clearing the WS_SYSMENU style bit removes the window's system menu and its
                // title-bar close button.
                SetWindowLong(helper.Handle, GWL_STYLE, GetWindowLong(helper.Handle, GWL_STYLE) & ~WS_SYSMENU);
            }

            // The token only stops the task if it is cancelled before the task starts; the
            // function takes no token, so a call that is already running is not interrupted.
            var task = new Task<object>(funcToRun, cancelTokenSource.Token);

            // Both continuations share the token and run on the UI context captured here, so after
            // a user cancel a late result no longer reaches the window.
            task.ContinueWith(t => FinishExecution(t.Result),
                cancelTokenSource.Token,
                TaskContinuationOptions.OnlyOnRanToCompletion,
                TaskScheduler.FromCurrentSynchronizationContext());

            task.ContinueWith(t => ExceptionHandler(t),
                cancelTokenSource.Token,
                TaskContinuationOptions.OnlyOnFaulted,
                TaskScheduler.FromCurrentSynchronizationContext());

            task.Start();
        }

        private void FinishExecution(object result)
        {
            this.Result = result;
            this.Exception = null;
            finishedExecution = true;
            this.Close();
        }

        private void ExceptionHandler(Task<object> task)
        {
            this.Result = null;
            // task.Exception is the AggregateException wrapping what the function threw;
            // finishedExecution stays false, so Window_Closing reports false.
            this.Exception = task.Exception;
            this.Close();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (finishedExecution)
            {
                // DialogResult can only be set on a window opened with ShowDialog, so this window
                // has to be shown that way.
                DialogResult = true;
            }
            else
            {
                // Any close before success, whether from the Cancel button, a fault or the title
                // bar, cancels the token and reports false.
                cancelTokenSource.Cancel();
                DialogResult = false;
            }
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        #region "Show/Hide System menu"
        private const int GWL_STYLE = -16;
        private const int WS_SYSMENU = 0x00080000;

        [DllImport("user32.dll", SetLastError = true)]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);
 
        #endregion
    }
}
