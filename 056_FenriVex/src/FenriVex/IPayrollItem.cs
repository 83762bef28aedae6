/*
 * Describes a payroll item list element. Its record number, full name, id, pay item type and tax
 * law id are read-only, while the tax tracking type and the employee-record flag can also be set.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace FenriVex
{
    [ComImport, Guid("521A0B00-61F5-11D2-9E15-00805FCBE839"), TypeIdentifier]
    public interface IPayrollItem : IListElement
    {
        [DispId(1)]
        int RecordNumber
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] get;
        }

        [DispId(3)]
        string FullName
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        /// <summary>
        /// ID is a C# long, so it marshals as a 64-bit integer, unlike the 32-bit int used for
        /// RecordNumber.
        /// </summary>
        [DispId(8)]
        long ID
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(8)] get;
        }

        [DispId(51)]
        QBPayrollItemType PayItemType
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(51)] get;
        }

        /// <summary>
        /// Setting this sends the enum's integer value to the native object unchanged; no check
        /// against QBTaxTrackingType's named members happens here.
        /// </summary>
        [DispId(61)]
        QBTaxTrackingType TaxTracking
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(61)] get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(61)]
            [param: In]
            set;
        }

        [DispId(80)]
        bool IsEmployeeRec
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(80)] get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(80)]
            [param: In]
            set;
        }

        /// <summary>
        /// TaxLawID is a 16-bit short and has no setter, so it can only be read.
        /// </summary>
        [DispId(83)]
        short TaxLawID
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(83)] get;
        }
    }
}
