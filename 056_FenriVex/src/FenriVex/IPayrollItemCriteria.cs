/*
 * Exposes one read-write flag, MustBeUsed, on a payroll item criteria object; the bool crosses COM
 * as a VARIANT_BOOL, so true is sent as -1.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace FenriVex
{
    [ComImport, Guid("56CBECE0-3C75-11D2-9DF0-00104BD190D5"), TypeIdentifier]
    public interface IPayrollItemCriteria
    {
        [DispId(4)]
        bool MustBeUsed
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(4)] get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
            [param: In]
            set;
        }
    }
}
