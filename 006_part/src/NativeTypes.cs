using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

// The host's native types that Module1's functions take. OLB_Bridge (the host's bridge object) is only passed
// along as a pointer; HWND__ is 009's (Intuit.QBWindows).
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct OLB_Bridge
{
}

namespace ATL
{
    /// <summary>
    /// ATL's BSTR holder: one pointer slot holding a BSTR that the native side owns and frees.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct CComBSTR
    {
        internal IntPtr m_str;
    }
}
