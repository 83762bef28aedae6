namespace QBMoneyBar.Utils
{
    using QBMoneyBar.Commands;
    using QBMoneyBar.ViewModel;
    using System;
    using System.Runtime.InteropServices;
    using System.Windows;
    using System.Windows.Interop;

    /// <summary>
    /// A abstract base class that sends the email
    /// </summary>
    abstract class EmailCSendBase
    {
        #region Win32 API Stuff
        /// <summary>
        /// MF_ENABLED and MF_BYCOMMAND are both zero, so menu items are addressed by command id,
        /// and SC_CLOSE identifies the Close item.
        /// </summary>
        const uint MF_BYCOMMAND = 0x00000000;
        const uint MF_GRAYED = 0x00000001;

        const uint SC_CLOSE = 0xF060;
        const int WM_CLOSE = 0x0010;

        [DllImport("user32.dll")]
        private static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

        const uint MF_ENABLED = 0x00000000;
        [DllImport("user32.dll")]
        private static extern bool EnableMenuItem(IntPtr hMenu, uint uIDEnableItem, uint uEnable);

        [DllImport("user32.dll")]
        private static extern int DrawMenuBar(IntPtr hwnd);
        #endregion 

        protected abstract void PrepareQBCommand();

        /// <summary>
        /// Sneds the email. Tries to toggle disables the close window to comply with the
        /// requirements for modal windows. Finally initiates the touch out to QB to do the sending.
        /// </summary>
        public void Process()
        {
            // Do whatever is required to prepare the "payload"
            PrepareQBCommand();

            // Disables closing of the consolidated email window while a send in progress.
            QBMoneyBarEmailCViewModelWrapper.Instance.ViewModel.ConsolidatedEmailWindow.IsEnabled = false;
            // The Closing handler also blocks Alt+F4 and programmatic closes, not only the grayed
            // menu item.
            QBMoneyBarEmailCViewModelWrapper.Instance.ViewModel.ConsolidatedEmailWindow.Closing += Window_Closing;
            // The window must already be shown so that it has an HwndSource.
            HwndSource hwndSource = PresentationSource.FromVisual(QBMoneyBarEmailCViewModelWrapper.Instance.ViewModel.ConsolidatedEmailWindow) as HwndSource;

            if (hwndSource.Handle != IntPtr.Zero)
            {
                IntPtr hMenu = GetSystemMenu(hwndSource.Handle, false);

                if (hMenu != IntPtr.Zero)
                {
                    // Graying the Close item of the system menu also disables the title-bar close
                    // button.
                    EnableMenuItem(hMenu, SC_CLOSE, MF_GRAYED);
                }

                // The menu bar is redrawn so the grayed state shows immediately.
                DrawMenuBar(hwndSource.Handle);

                // Send runs synchronously between disabling and re-enabling, so the window stays
                // locked only while this call blocks.
                try
                {
                    Send();
                }
                finally
                {
                    // Enable Close once more after the send has been completed.
                    QBMoneyBarEmailCViewModelWrapper.Instance.ViewModel.ConsolidatedEmailWindow.IsEnabled = true;
                    // Each Process call attaches exactly one handler, so removing it here keeps
                    // handlers from piling up over repeated sends.
                    QBMoneyBarEmailCViewModelWrapper.Instance.ViewModel.ConsolidatedEmailWindow.Closing -= Window_Closing;

                    if (hMenu != IntPtr.Zero)
                    {
                        EnableMenuItem(hMenu, SC_CLOSE, MF_ENABLED);
                    }

                    DrawMenuBar(hwndSource.Handle);
                }
            }
        }

        /// <summary>
        /// Catches the close event for the consolidated window and cancels it is a disabled window is to be closed.
        /// </summary>
        void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The close is cancelled only while the window is disabled, that is, only while a send
            // is in progress.
            if (!QBMoneyBarEmailCViewModelWrapper.Instance.ViewModel.ConsolidatedEmailWindow.IsEnabled)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// CAlls out to FenriVex to do the actual send.
        /// </summary>
        protected abstract void Send();
    }
}
