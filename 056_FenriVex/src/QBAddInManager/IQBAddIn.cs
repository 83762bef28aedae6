/*
 * Defines the IUnknown-only contract a host calls on an add-in. Initialize receives the host's
 * site object as an IDispatch pointer, and AboutToTerminate and Terminate are the shutdown calls.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QBAddInManager
{
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("143C46C1-B584-11D2-BA5C-00105AAAFF94")]
    [TypeIdentifier]
    public interface IQBAddIn
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Initialize([In] [MarshalAs(UnmanagedType.IDispatch)] object addInSite);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void AboutToTerminate();

        [MethodImpl(MethodImplOptions.InternalCall)]
        void Terminate();
    }
}
