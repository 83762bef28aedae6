/*
 * Gives access to payroll data: a read-only IPayrollTransactions object, and the payroll service
 * status as a QBPayrollServiceStatus enum value. Neither can be set through this interface.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace FenriVex
{
    [ComImport, Guid("4D8B61B1-0118-11D4-9E30-00105A1EF608"), TypeIdentifier]
    public interface IPayroll
    {
        [DispId(1)]
        IPayrollTransactions PayrollTransactions
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(11)]
        QBPayrollServiceStatus PayrollServiceStatus
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(11)] get;
        }
    }
}
