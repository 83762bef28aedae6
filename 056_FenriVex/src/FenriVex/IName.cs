/*
 * Describes one record of the names list exposed by a COM object. Its record number, full name,
 * balance and address objects are read-only, while contact, phone, tax, email, type and custom
 * fields can be read and written. Every string crosses as a BSTR and every object-typed value as
 * an interface pointer. Each accessor is an InternalCall that goes straight to the native object,
 * so no check or caching happens on the managed side. Member order and DispIds must stay as
 * declared, because calls are bound to the native object by position and by id.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace FenriVex
{
    [ComImport, Guid("B936B75A-061F-11D2-9DEC-0008C7A08EBA"), TypeIdentifier]
    public interface IName : IListElement
    {
        /// <summary>
        /// Only a getter is declared, so the number is assigned on the native side and managed code
        /// cannot change it.
        /// </summary>
        [DispId(1)]
        int RecordNumber
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] get;
        }

        [DispId(2)]
        string Name
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            // A null managed string goes out as a null BSTR and an empty string as a zero-length
            // BSTR, so the native side can tell the two apart.
            [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
            [param: In, MarshalAs(UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// Only readable; of the two name strings, Name alone can be written through this
        /// interface.
        /// </summary>
        [DispId(3)]
        string FullName
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        /// <summary>
        /// A bool here crosses COM as VARIANT_BOOL, where true is -1 rather than 1; managed callers
        /// still see an ordinary bool.
        /// </summary>
        [DispId(7)]
        bool Hidden
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(7)] get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(7)]
            [param: In]
            set;
        }

        [DispId(50)]
        string CompanyName
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(50)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(50)]
            [param: In, MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [DispId(51)]
        string FirstName
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(51)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(51)]
            [param: In, MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [DispId(52)]
        string MiddleInitial
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(52)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(52)]
            [param: In, MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [DispId(53)]
        string LastName
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(53)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(53)]
            [param: In, MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [DispId(60)]
        string TelephoneNumber1
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(60)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(60)]
            [param: In, MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [DispId(61)]
        string TelephoneNumber2
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(61)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(61)]
            [param: In, MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [DispId(63)]
        string ContactName1
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(63)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(63)]
            [param: In, MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [DispId(64)]
        string ContactName2
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(64)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(64)]
            [param: In, MarshalAs(UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// The enum travels as its underlying integer, so a value outside QBNameType's named
        /// members is still passed to the native side unchanged.
        /// </summary>
        [DispId(66)]
        QBNameType Type
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(66)] get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(66)]
            [param: In]
            set;
        }

        [DispId(69)]
        string AccountNumber
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(69)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(69)]
            [param: In, MarshalAs(UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// Returned as an IAmount object rather than a number, with no setter, so the balance
        /// cannot be written through this record.
        /// </summary>
        [DispId(72)]
        IAmount BalanceTotal
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(72)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(74)]
        string TaxID
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(74)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(74)]
            [param: In, MarshalAs(UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// CustomerType is split into explicit get_ and set_ methods marked SpecialName because the
        /// getter returns a CustType interface while the setter takes an object marshaled as a
        /// VARIANT. A C# property cannot use different types for get and set. Both methods share
        /// DispId 80.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(80)]
        [return: MarshalAs(UnmanagedType.Interface)]
        CustType get_CustomerType();

        /// <summary>
        /// Because the argument is an object sent as a VARIANT, a value of the wrong kind is not
        /// caught by the C# compiler; any check happens only at run time.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(80)]
        void set_CustomerType(
            [In, MarshalAs(UnmanagedType.Struct)] object pVal);

        /// <summary>
        /// Same get_/set_ split as CustomerType, under DispId 81: the getter returns a VendorType
        /// interface, and the setter takes a VARIANT.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(81)]
        [return: MarshalAs(UnmanagedType.Interface)]
        VendorType get_VendorType();

        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(81)]
        void set_VendorType(
            [In, MarshalAs(UnmanagedType.Struct)] object pVal);

        /// <summary>
        /// IndexerName exposes this indexer as the property CustomFieldData, while C# callers write
        /// name[line]. The short line argument is not range-checked here; it goes straight to the
        /// native object.
        /// </summary>
        [IndexerName("CustomFieldData"), DispId(90)]
        string this[[In] short line]
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(90)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(90)]
            [param: In, MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [DispId(94)]
        bool VendorIs1099Vendor
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(94)] get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(94)]
            [param: In]
            set;
        }

        [DispId(100)]
        string Email
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(100)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(100)]
            [param: In, MarshalAs(UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// No setter is declared, so the address object itself cannot be swapped through this
        /// interface, only read.
        /// </summary>
        [DispId(102)]
        IAddressLines BillingAddressLines
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(102)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(103)]
        IAddressLines ShippingAddressLines
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(103)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(104)]
        JobInfo JobInfo
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(104)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(106)]
        string PrintOnCheckAs
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(106)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(106)]
            [param: In, MarshalAs(UnmanagedType.BStr)]
            set;
        }
    }
}
