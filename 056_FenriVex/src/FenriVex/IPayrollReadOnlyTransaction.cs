/*
 * Gives read-only access to header fields of a payroll transaction. The reference number, FOB and
 * ship date come back as values, and the terms, sales rep and ship method come back as interface
 * objects. No setters are declared, so none of these can be changed through this interface.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace FenriVex
{
    [ComImport, TypeIdentifier,
     Guid("CB38F316-01A2-11D4-9E31-00105A1EF608")]
    public interface IPayrollReadOnlyTransaction
    {
        [DispId(2)]
        string ReferenceDocumentNumber
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        [DispId(5)]
        string FOB
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        /// <summary>
        /// DateTime is a value type, so callers cannot test this property for null.
        /// </summary>
        [DispId(7)]
        DateTime ShipDate
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(7)] get;
        }

        /// <summary>
        /// Terms here returns a single ITerm, unlike ILists.Terms, which returns the Terms
        /// collection.
        /// </summary>
        [DispId(8)]
        ITerm Terms
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(8)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(9)]
        ISalesRep SalesRep
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(9)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(11)]
        IShipMethod ShipVia
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(11)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
    }
}
