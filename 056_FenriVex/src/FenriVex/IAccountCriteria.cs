/*
 * Exposes a COM criteria object with a settable MayBeEmpty flag and the Selection object it holds
 * for accounts.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace FenriVex
{
    [ComImport]
    [Guid("9717F2F0-2802-11D2-9E1F-006097E0FCE5")]
    [TypeIdentifier]
    public interface IAccountCriteria
    {
        [DispId(5)]
        bool MayBeEmpty
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(5)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(5)]
            [param: In]
            set;
        }

        /// <summary>
        /// There is no setter, so the selection can only be changed through the returned object.
        /// </summary>
        [DispId(7)]
        Selection AccountSelection
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(7)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
    }
}
