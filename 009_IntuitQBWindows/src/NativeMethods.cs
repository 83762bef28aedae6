/*
 * Declares two native exports of the shell library. Each takes a pointer to the native shell
 * object and is called with the cdecl convention.
 */
using System.Runtime.InteropServices;

namespace Intuit.QBWindows
{
    /// <summary>The native shell's member functions that WPFShell forwards to (the host's WPFUnmanagedShell).</summary>
    internal static unsafe class NativeMethods
    {
        /// <summary>
        /// Both imports load from this one library name, found by the normal DLL search.
        /// </summary>
        private const string ShellLibrary = "WPFUnmanagedShell";

        [DllImport(ShellLibrary, EntryPoint = "WPFUnmanagedShell_ShowModelDialog", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void ShowModelDialog(WPFUnmanagedShell* shell);

        [DllImport(ShellLibrary, EntryPoint = "WPFUnmanagedShell_Cancel", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void Cancel(WPFUnmanagedShell* shell);
    }
}
