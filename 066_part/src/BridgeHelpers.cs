using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

// Helpers the C++/CLI bridges (066, and 040 when it comes in) call and their decompiled files lack: the managed-to-native
// string hand-over, the C runtime's heap, and the module's exit list (_atexit_m). One copy for both: 040 compiles this
// file too (<Compile Include="../066_part/src/BridgeHelpers.cs" />). It names only what both bridges hold:
// EncodePointer/DecodePointer and the app-domain exit list are in each bridge's own Module1.
internal partial class Module1
{
    /// <summary>The module's exit list (process exit): encoded function pointers, begin/end, capacity.</summary>
    [FixedAddressValueType]
    internal unsafe static delegate*<void>* __onexitbegin_m;
    [FixedAddressValueType]
    internal unsafe static delegate*<void>* __onexitend_m;
    [FixedAddressValueType]
    internal static ulong __exit_list_size;

    [DllImport("msvcrt", EntryPoint = "malloc", CallingConvention = CallingConvention.Cdecl)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* malloc(ulong size);

    /// <summary>
    /// The text as a BSTR for the native side, which owns and frees it (SysFreeString, or a CComBSTR taking it); a null
    /// text gives null.
    /// </summary>
    internal static unsafe char* ToNativeString(string text) => (char*)Marshal.StringToBSTR(text);

    /// <summary>Adds func to the module's exit list (growing it as needed); 0 on success, -1 when out of memory.</summary>
    internal static unsafe int _atexit_m(delegate*<void> func) => AppendExit(ref __onexitbegin_m, ref __onexitend_m, ref __exit_list_size, func);

    /// <summary>Runs the module's exit list, last added first, and releases it.</summary>
    internal static unsafe void _exit_callback() => RunExits(ref __onexitbegin_m, ref __onexitend_m, ref __exit_list_size);

    /// <summary>Runs the app domain's exit list, last added first, and releases it.</summary>
    internal static unsafe void _app_exit_callback() => RunExits(ref __onexitbegin_app_domain, ref __onexitend_app_domain, ref __exit_list_size_app_domain);

    private static unsafe int AppendExit(ref delegate*<void>* begin, ref delegate*<void>* end, ref ulong size, delegate*<void> func)
    {
        lock (typeof(Module1))
        {
            delegate*<void>* first = begin == null ? null : (delegate*<void>*)DecodePointer(begin);
            delegate*<void>* last = end == null ? null : (delegate*<void>*)DecodePointer(end);
            ulong used = first == null ? 0 : (ulong)(last - first);
            if (first == null || used == size)
            {
                ulong grown = size < 32 ? 32 : size * 2;
                IntPtr table = first == null ? Marshal.AllocHGlobal((IntPtr)(long)(grown * 8)) : Marshal.ReAllocHGlobal((IntPtr)first, (IntPtr)(long)(grown * 8));
                if (table == IntPtr.Zero)
                {
                    return -1;
                }
                first = (delegate*<void>*)table;
                size = grown;
            }
            first[used] = (delegate*<void>)EncodePointer(func);
            begin = (delegate*<void>*)EncodePointer(first);
            end = (delegate*<void>*)EncodePointer(first + used + 1);
            return 0;
        }
    }

    private static unsafe void RunExits(ref delegate*<void>* begin, ref delegate*<void>* end, ref ulong size)
    {
        if (begin == null)
        {
            return;
        }
        delegate*<void>* first = (delegate*<void>*)DecodePointer(begin);
        delegate*<void>* last = (delegate*<void>*)DecodePointer(end);
        begin = null;
        end = null;
        size = 0;
        while (--last >= first)
        {
            ((delegate*<void>)DecodePointer(*last))();
        }
        Marshal.FreeHGlobal((IntPtr)first);
    }
}
