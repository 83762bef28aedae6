// The message boxes, progress and one-time message forms of the product, in their plainest working form.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Fsd.UI
{
    /// <summary>The product's message boxes (errors are logged as well as shown).</summary>
    public static class OpsManager
    {
        public static string Caption = ProductInfo.ProductNameWithoutIntuit;

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton, MessageBoxOptions options)
        {
            return MessageBox.Show(text, caption, buttons, icon, defaultButton, options);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
        {
            return MessageBox.Show(text, caption, buttons, icon, defaultButton);
        }

        public static void Error(string message) { Error(message, Caption, null); }
        public static void Error(string message, Exception ex) { Error(message, Caption, ex); }
        public static void Error(string message, string caption) { Error(message, caption, null); }
        public static void Error(string message, string caption, Exception ex)
        {
            Fsd.Common.FsdLogger.LogErrorMessage(ex == null ? message : message + ": " + ex);
            MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static void FatalError(string message) { Error(message, Caption, null); }

        public static void WarningMessage(string message) { WarningMessage(message, Caption); }
        public static void WarningMessage(string message, string caption)
        {
            MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        public static DialogResult Query(string message)
        {
            return MessageBox.Show(message, Caption, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
        }
    }

    public static class ProductInfo
    {
        public const string ProductNameWithoutIntuit = "Statement Writer";
    }

    /// <summary>A message with a "do not show again" box.</summary>
    public class OneTimeMessage : Form
    {
        private readonly CheckBox _doNotShow = new CheckBox { Text = "Do not show this message again", Dock = DockStyle.Bottom };

        public OneTimeMessage(string message, string caption, bool showCancel) : this(message, caption, showCancel, true) { }

        public OneTimeMessage(string message, string caption, bool showCancel, bool showDoNotShowAgain)
        {
            Text = caption;
            var panel = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            panel.Controls.Add(ok);
            if (showCancel)
            {
                panel.Controls.Add(new Button { Text = "Cancel", DialogResult = DialogResult.Cancel });
            }
            Controls.Add(new Label { Text = message, Dock = DockStyle.Fill });
            _doNotShow.Visible = showDoNotShowAgain;
            Controls.Add(_doNotShow);
            Controls.Add(panel);
            AcceptButton = ok;
        }

        public bool DoNotShowAgain { get { return _doNotShow.Checked; } }
    }

    /// <summary>The progress window shown while a statement is created or opened.</summary>
    public class LoadingForm : Form
    {
        // The thread that makes and shows the form (its callers' progress thread).
        private readonly System.Threading.Thread _thread = System.Threading.Thread.CurrentThread;
        // Ticks on the form's own loop while it is shown, to close it once it is asked to.
        private readonly Timer _closeTimer = new Timer { Interval = 50 };
        private volatile bool _closeSignalled;

        public LoadingForm(string text)
        {
            // The callers abort this thread; the runtime defers an abort while a finally block runs, so it does not land
            // in the window code (Mono still lets a rare one through where a native call returns).
            try { }
            finally
            {
                Text = ProductInfo.ProductNameWithoutIntuit;
                Controls.Add(new Label { Text = text, Dock = DockStyle.Fill });
                Size = new Size(300, 100);
                _closeTimer.Tick += CloseTimer_Tick;
            }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            _closeTimer.Start();
        }

        private void CloseTimer_Tick(object sender, EventArgs e)
        {
            if (_closeSignalled || (_thread.ThreadState & System.Threading.ThreadState.AbortRequested) != 0)
            {
                _closeTimer.Stop();
                Close();
            }
        }

        /// <summary>Shows the form until it is closed, by <see cref="SignalClose"/> or its thread's abort; the abort is
        /// deferred until then, and the window is taken down on its own thread (under Mono no other thread can).</summary>
        public new DialogResult ShowDialog()
        {
            DialogResult result = DialogResult.None;
            try { }
            finally
            {
                try
                {
                    result = base.ShowDialog();
                }
                finally
                {
                    _closeTimer.Dispose();
                    Dispose();
                }
            }
            return result;
        }

        /// <summary>Closes the form from any thread and waits until its thread has ended.</summary>
        public void SignalClose()
        {
            _closeSignalled = true;
            _thread.Join();
        }
    }

    /// <summary>Opens the help pages (a folder of HTML topics: preference HelpFolder).</summary>
    public static class FsdHelp
    {
        public static void TopicHelp(string topic)
        {
            TopicHelp(topic, Fsd.Common.Preferences.ReadString(Fsd.Common.Preferences.VersionSection, "HelpFolder", string.Empty));
        }

        public static void TopicHelp(string topic, string helpFolderPath)
        {
            string page = System.IO.Path.Combine(helpFolderPath ?? string.Empty, topic + ".htm");
            if (System.IO.File.Exists(page))
            {
                System.Diagnostics.Process.Start(page);
            }
        }
    }

    /// <summary>The window functions the add-in raises other windows with.</summary>
    public static class NativeMethods
    {
        public const int SW_SHOW = 5;

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);
    }
}
