/*
 * Declares the COM interface that hands out the application's lists. It offers one generic lookup
 * that takes a QBListType, plus typed getters for accounts, items, names, terms, classes,
 * employees and payroll items. Each result comes back as an interface pointer to a native object.
 * Calls reach the native side through each member's declared position and, for late binding,
 * through its DispId. Reordering members or changing a DispId would route calls to the wrong
 * native routine.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace FenriVex
{
    /// <summary>
    /// TypeIdentifier with this Guid makes the interface type-equivalent to any other definition
    /// carrying the same Guid, so objects from other assemblies cast to it.
    /// </summary>
    [ComImport, Guid("8F17229B-F114-11D2-9E5A-00104BD190D5"), TypeIdentifier]
    public interface ILists
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IList GetList(
            [In] QBListType whichList);

        [DispId(6)]
        IAccounts Accounts
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(6)]
            [return: MarshalAs(UnmanagedType.Interface)] get;
        }

        [DispId(8)]
        IItems Items
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(8)]
            [return: MarshalAs(UnmanagedType.Interface)] get;
        }

        [DispId(9)]
        Names Names
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(9)]
            [return: MarshalAs(UnmanagedType.Interface)] get;
        }

        [DispId(12)]
        Terms Terms
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(12)]
            [return: MarshalAs(UnmanagedType.Interface)] get;
        }

        [DispId(17)]
        Classes Classes
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(17)]
            [return: MarshalAs(UnmanagedType.Interface)] get;
        }

        [DispId(21)]
        Employees Employees
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(21)]
            [return: MarshalAs(UnmanagedType.Interface)] get;
        }

        [DispId(25)]
        PayrollItems PayrollItems
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(25)]
            [return: MarshalAs(UnmanagedType.Interface)] get;
        }
    }
}
