/*
 * Represents a COM amount whose default member is its text form. It also has a double form for
 * numbers and flags that report a percentage or a blank value.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace FenriVex
{
    [ComImport]
    [Guid("53F31A3D-BF84-11D2-9E39-00104BD190D5")]
    [DefaultMember("Amount")]
    [TypeIdentifier]
    public interface IAmount
    {
        [DispId(18)]
        bool IsPercent
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(18)]
            get;
        }

        [DispId(23)]
        bool IsBlank
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(23)]
            get;
        }

        /// <summary>
        /// DispId 0 makes Amount the value that late-bound clients get when they use the object
        /// itself.
        /// </summary>
        [DispId(0)]
        string Amount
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

        /// <summary>
        /// Reads or writes the amount as a number, for arithmetic without parsing the Amount text.
        /// </summary>
        [DispId(26)]
        double Double
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(26)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(26)]
            [param: In]
            set;
        }
    }
}
