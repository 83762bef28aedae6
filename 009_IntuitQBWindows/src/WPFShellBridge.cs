/*
 * Hosts a WPF element inside a native dialog. The native side creates the shell with a pointer to
 * its unmanaged counterpart, the element and an observer. GetChild then builds a child HwndSource
 * under a given parent window, makes the element its root visual and returns the new window
 * handle. ShowModelDialog and Cancel forward the stored pointer to NativeMethods, and CanCancel
 * defers to the observer. Dispose tears down the host window and the observer.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Interop;

namespace Intuit.QBWindows
{
    #region WPFShell class

    public class WPFShell : ManagedCommon.Dialogs.IWPFShell, System.IDisposable
    {
        private System.Windows.UIElement m_wpfUIElement;

        /// <summary>
        /// Passed unchanged to each NativeMethods call and set to null by ReleaseResources.
        /// </summary>
        private unsafe WPFUnmanagedShell* m_WPFUnmanagedShell;

        private ManagedCommon.Dialogs.IWPFShellObserver m_WPFShellObserver;

        /// <summary>
        /// Set only by GetChild, so it stays null if the shell is disposed before GetChild runs.
        /// </summary>
        private System.Windows.Interop.HwndSource m_hostWindow;

        private bool disposed;

        public WPFShell()
        {
        }

        /// <summary>Made by the host for the native dialog frame that shows element; observer decides whether it may close.</summary>
        public unsafe WPFShell(WPFUnmanagedShell* unmanagedShell, System.Windows.UIElement element, ManagedCommon.Dialogs.IWPFShellObserver observer)
        {
            this.m_WPFUnmanagedShell = unmanagedShell;
            this.m_wpfUIElement = element;
            this.m_WPFShellObserver = observer;
        }

        private unsafe void ReleaseResources()
        {
            // The flag makes repeated Dispose calls dispose the window and observer once, while
            // the fields below are still cleared on every call.
            if (!this.disposed)
            {
                System.IDisposable disposable = this.m_hostWindow;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
                System.IDisposable disposable2 = this.m_WPFShellObserver as System.IDisposable;
                if (disposable2 != null)
                {
                    disposable2.Dispose();
                }
                this.disposed = true;
            }
            this.m_WPFShellObserver = null;
            this.m_hostWindow = null;
            this.m_WPFUnmanagedShell = null;
        }

        //
        // Methods that override the ManagedCommon.Dialogs.IWPFShell interface
        //

        public unsafe virtual void ShowModelDialog()
        {
            NativeMethods.ShowModelDialog(this.m_WPFUnmanagedShell);
        }

        public unsafe virtual void Cancel()
        {
            NativeMethods.Cancel(this.m_WPFUnmanagedShell);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool CanCancel()
        {
            // Requires a non-null observer, which the three-argument constructor sets and
            // ReleaseResources clears.
            return this.m_WPFShellObserver.CanCancel();
        }

        /// <summary>Add Dialog into the parent Window.</summary>
        internal unsafe HWND__* GetChild(HWND__* parent, int width, int height)
        {
            System.IntPtr parent2 = new System.IntPtr(parent);
            // Builds a width-by-height child under the wrapped parent handle, and the cast below
            // requires the element to be a Visual.
            m_hostWindow = new System.Windows.Interop.HwndSource(0, 1342177280, 0, 0, 0, width, height, "QB WPF Shell Control", parent2);
            m_hostWindow.RootVisual = (System.Windows.Media.Visual)m_wpfUIElement;
            System.IntPtr handle = m_hostWindow.Handle;
            return (HWND__*)handle.ToPointer();
        }

        //
        // IDisposable methods
        //

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Dispose passes true, so managed resources are released only through that path.
            if (disposing)
            {
                this.ReleaseResources();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    };
    #endregion

}

/// <summary>
/// These opaque structs match only the native types' sizes so that pointers to them can cross the
/// boundary, and their fields are never read here.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
public struct HWND__
{
    private int handle;
}

[StructLayout(LayoutKind.Sequential, Size = 88)]
[UnsafeValueType]
[NativeCppClass]
[CLSCompliant(false)]
public struct WPFUnmanagedShell
{
    private long storage;
}
