using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

// The native types 040's Module1 functions take that 066's NativeTypes.cs (compiled here too) lacks. They are used only
// through pointers, so each is an empty struct of the native size; HWND__ is 009's (Intuit.QBWindows).

namespace std
{
    /// <summary>The native alert name, a std::string (MSVC x64: 16-byte buffer or pointer, size at 16, capacity at 24), the
    /// key of the alert maps compared by CompareAlertNames.</summary>
    [StructLayout(LayoutKind.Sequential, Size = 32)]
    [NativeCppClass]
    internal struct AlertName
    {
    }

    // The overload-choosing tags (std::true_type/false_type, _Exact_args_t ...), passed by value and empty.
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    internal struct TrueTag
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    internal struct FalseTag
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    internal struct OverloadTag
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    internal struct _Exact_args_t
    {
    }
}

// The decompiler's namespace for a few anonymous native helper types (`using b;`); its types come as the files that
// use them are brought in.
namespace b
{
}
