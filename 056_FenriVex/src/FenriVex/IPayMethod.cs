/*
 * Exposes a payment method list element; the only member declared is its read-only full name,
 * returned as a BSTR under DispId 3.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace FenriVex
{
    [ComImport, Guid("5589D7A2-181B-11D2-B41D-00805F930757"), TypeIdentifier]
    public interface IPayMethod : IListElement
    {
        [DispId(3)]
        string FullName
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
    }
}
