/*
 * Presents a COM account collection as an IList whose Item is the default member, so it can be
 * indexed, counted and enumerated from .NET.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace FenriVex
{
    [ComImport]
    [Guid("B4E07380-4C13-11D2-9DF9-00104BD190D5")]
    [DefaultMember("Item")]
    [TypeIdentifier]
    public interface IAccounts : IList
    {
        /// <summary>
        /// The index is passed in, and the element returned, as a VARIANT object, so callers cast
        /// the result.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Item([In] [MarshalAs(UnmanagedType.Struct)] object index);

        [DispId(1)]
        int Count
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1)]
            get;
        }

        /// <summary>
        /// DispId -4 is the COM new-enumerator id. The custom marshaler wraps the returned
        /// IEnumVARIANT as an IEnumerator, which foreach uses.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        IEnumerator GetEnumerator();
    }
}
