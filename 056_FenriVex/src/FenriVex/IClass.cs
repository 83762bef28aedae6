/*
 * Exposes a COM class record as a list element with a read-only record number and full name, using
 * the same DispIds 1 and 3 as those properties on IAccount.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace FenriVex
{
    [ComImport]
    [Guid("B6B823C2-1B29-11D2-9E05-006097E0FCE5")]
    [TypeIdentifier]
    public interface IClass : IListElement
    {
        [DispId(1)]
        int RecordNumber
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1)]
            get;
        }

        [DispId(3)]
        string FullName
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(3)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
    }
}
