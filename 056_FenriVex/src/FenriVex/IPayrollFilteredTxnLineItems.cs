/*
 * Wraps a COM collection of read-only payroll line items that callers can index, count, or walk
 * with foreach.
 */
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace FenriVex
{
    /// <summary>
    /// DefaultMember together with DispId 0 makes PayrollItem the default member, so late-bound
    /// callers can index the collection without naming the method.
    /// </summary>
    [ComImport,
     DefaultMember("PayrollItem"), TypeIdentifier,
     Guid("CB38F317-01A2-11D4-9E31-00105A1EF608")]
    public interface IPayrollFilteredTxnLineItems : IEnumerable
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IPayrollReadOnlyTxnLineItem PayrollItem(
            [In, MarshalAs(UnmanagedType.Struct)] object index);

        [DispId(1)]
        int Count
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] get;
        }

        /// <summary>
        /// DispId -4 is the standard enumerator id. The custom marshaler turns the native
        /// IEnumVARIANT into an IEnumerator so foreach works, and new hides IEnumerable's version.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(-4)]
        [return:
             MarshalAs(UnmanagedType.CustomMarshaler,
                       MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
    }
}
