/*
 * Declares the notifications a host sends an add-in when the company file opens or closes, when
 * its UI is shown or hidden, and on termination. The interface is IUnknown-only, so calls bind to
 * vtable slots in declaration order and the methods must not be reordered.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace FenriVex
{
    [ComImport]
    [Guid("749E6CA0-3B9E-11D3-BA89-00105AAAFF94")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [TypeIdentifier]
    public interface IAddInCallback
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void CompanyFileOpened();

        [MethodImpl(MethodImplOptions.InternalCall)]
        void CompanyFileClosed();

        [MethodImpl(MethodImplOptions.InternalCall)]
        void UIShown();

        [MethodImpl(MethodImplOptions.InternalCall)]
        bool OKToHideUI();

        [MethodImpl(MethodImplOptions.InternalCall)]
        void UIHidden();

        [MethodImpl(MethodImplOptions.InternalCall)]
        void Terminate();
    }
}
