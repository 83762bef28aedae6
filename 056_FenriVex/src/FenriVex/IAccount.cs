/*
 * Gives .NET code typed access to an account object implemented in COM, and inherits IListElement.
 * Name, type and account number can be read and written, while the record number, full name and
 * balance can only be read. As an embedded interop type, it is matched to the COM type by its
 * GUID, so the GUID, DispIds and member order must stay as the COM type defines them.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace FenriVex
{
    [ComImport]
    [Guid("9C22A211-0480-11D2-9DEC-0008C7A08EBA")]
    [TypeIdentifier]
    public interface IAccount : IListElement
    {
        [DispId(1)]
        int RecordNumber
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1)]
            get;
        }

        [DispId(2)]
        string Name
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(2)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(2)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [DispId(3)]
        string FullName
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(3)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        [DispId(50)]
        QBAccountType Type
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(50)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(50)]
            [param: In]
            set;
        }

        [DispId(51)]
        string AccountNumber
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(51)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(51)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// The balance comes back as an IAmount interface pointer, not as a number. Read it through
        /// IAmount's Amount text or its Double property.
        /// </summary>
        [DispId(57)]
        IAmount BalanceTotal
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(57)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
    }
}
