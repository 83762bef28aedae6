/*
 * Exposes a COM list of address text lines that can be counted, enumerated, and read or written by
 * index.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace FenriVex
{
    [ComImport]
    [Guid("2D1A1FB1-F35B-11D2-9E5A-00104BD190D5")]
    [TypeIdentifier]
    public interface IAddressLines : IEnumerable
    {
        /// <summary>
        /// The index is a 16-bit short, and IndexerName gives the indexer the name AddressLine
        /// outside C#.
        /// </summary>
        [IndexerName("AddressLine")]
        [DispId(0)]
        string this[[In] short index]
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(0)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(0)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [DispId(1)]
        int Count
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1)]
            get;
        }
    }
}
