using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

// The native types of the e-mail and send-forms data that Module1.13/Module1.14 take through pointers
// (SMailMessage::SEmailData, and the send-forms copy SMailMessage1::SEmailData), and the count type `hv` of a range
// move (Module1.16), and the native IUSHelper's role enums (FeaturesWrapper.Managed). Declarations only so far: their
// sizes and values come with the functions that use them.
[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 1)]
internal struct SMailMessage
{
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    internal struct SEmailData
    {
    }
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 1)]
internal struct SMailMessage1
{
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    internal struct SEmailData
    {
    }
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct hv
{
}

internal partial struct IUSHelper
{
    internal enum RealmUserBusinessRole
    {
    }

    internal enum RealmUserExecStatus
    {
    }
}

namespace std
{
    // The index-sequence tags of a std::tuple piecewise construction (Module1.10), passed by value and empty.
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    internal struct FirstIndexSequence
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    internal struct SecondIndexSequence
    {
    }
}

// The window messages Module1.12's window procedures switch on (the Win32 values).
internal enum WinMsgs
{
    WM_DESTROY = 0x0002,
    WM_ACTIVATE = 0x0006,
    WM_SETFOCUS = 0x0007,
    WM_KILLFOCUS = 0x0008,
    WM_SHOWWINDOW = 0x0018,
    WM_ACTIVATEAPP = 0x001C,
    WM_CHILDACTIVATE = 0x0022,
    WM_NCACTIVATE = 0x0086,
    WM_KEYDOWN = 0x0100,
    WM_SYSCHAR = 0x0106,
}
