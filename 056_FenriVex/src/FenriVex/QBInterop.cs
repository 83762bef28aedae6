/*
 * Declares managed views of COM interfaces and one event delegate so that .NET code can read a
 * company file, its company info, federal tax settings and item lists. The runtime matches each
 * interface to the COM side by its Guid and each member by its DispId, and MethodImpl InternalCall
 * leaves every body to the runtime's COM interop layer. The objects chain together: a company file
 * hands out info and list objects, lists yield elements through Item, and money values arrive as
 * IAmount on reads but go out as VARIANT objects on writes. Every type carries TypeIdentifier,
 * which marks it for type equivalence with other declarations of the same identity.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace FenriVex
{
  /// <summary>
  /// The root object of the chain, found by the runtime through this Guid. Changing the Guid makes
  /// the cast or interface query on the COM object fail.
  /// </summary>
  [Guid("18EADBE1-E8B1-11D3-9E2F-00105A1EF608")]
  [TypeIdentifier]
  [ComImport]
  public interface ICompanyFile2 
  {
    /// <summary>
    /// DispIds need not be contiguous. Each one must equal the number the COM object publishes for
    /// that member, or the call reaches a different member or fails.
    /// </summary>
    [DispId(1)]
    string FileName { [DispId(1), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }

    [DispId(4)]
    int CreationID { [DispId(4), MethodImpl(MethodImplOptions.InternalCall)] get; }

    /// <summary>
    /// Interface-typed getters are marshalled as COM interface pointers, so the caller gets a
    /// wrapped live object whose later calls go back to the COM server.
    /// </summary>
    [DispId(11)]
    ITransactions Transactions { [DispId(11), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }

    [DispId(12)]
    ILists Lists { [DispId(12), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }

    [DispId(13)]
    IPayroll Payroll { [DispId(13), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }

    [DispId(15)]
    IPermissions Permissions { [DispId(15), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }

    [DispId(16)]
    ICompanyInfo CompanyInfo { [DispId(16), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }

    [DispId(17)]
    ITimeActivities TimeActivities { [DispId(17), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }

    [DispId(25)]
    CompanyProfile CompanyProfile { [DispId(25), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
  }

  /// <summary>
  /// Holds read-only company details: every member has only a getter. String results arrive as
  /// BSTRs, which the marshaller turns into managed strings.
  /// </summary>
  [ComImport]
  [Guid("8F17229C-F114-11D2-9E5A-00104BD190D5")]
  [TypeIdentifier]
  public interface ICompanyInfo 
  {
    [DispId(1)]
    string CompanyName { [DispId(1), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }

    [DispId(7)]
    string LegalAddress1 { [DispId(7), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }

    [DispId(8)]
    string LegalAddress2 { [DispId(8), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }

    [DispId(9)]
    string LegalCity { [DispId(9), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }

    [DispId(10)]
    string LegalState { [DispId(10), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }

    [DispId(11)]
    string LegalZip { [DispId(11), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }

    [DispId(12)]
    string LegalCountry { [DispId(12), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }

    /// <summary>
    /// The COM date value is converted to a DateTime by the marshaller.
    /// </summary>
    [DispId(13)]
    DateTime CurrentFiscalYear { [DispId(13), MethodImpl(MethodImplOptions.InternalCall)] get; }

    [DispId(14)]
    DateTime CurrentTaxYear { [DispId(14), MethodImpl(MethodImplOptions.InternalCall)] get; }

    [DispId(15)]
    string FederalTaxID { [DispId(15), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }

    [DispId(16)]
    string TaxFormName { [DispId(16), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }

    [DispId(19)]
    PayrollSubscriptionStatusType PayrollSubscriptionStatus { [DispId(19), MethodImpl(MethodImplOptions.InternalCall)] get; }

    [DispId(20)]
    string RegistrationNumber { [DispId(20), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }

    [DispId(21)]
    string SerialNumber { [DispId(21), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }

    [DispId(23)]
    string CompanyType { [DispId(23), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }

    [DispId(24)]
    string LegalCompanyName { [DispId(24), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
  }

  /// <summary>
  /// DefaultMember together with DispId 0 on FilingStatus makes filing status the object's default
  /// value, the member that a late-bound call without a member name reaches.
  /// </summary>
  [DefaultMember("FilingStatus")]
  [Guid("ED107B70-F9AB-11D2-9E15-00105A08D378")]
  [TypeIdentifier]
  [ComImport]
  public interface IFederalTax 
  {
    [DispId(0)]
    QBFilingStatus FilingStatus { [DispId(0), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(0), MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }

    [DispId(1)]
    short Allowances { [DispId(1), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1), MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }

    /// <summary>
    /// Extra is split into explicit get_/set_ methods because the getter returns an IAmount
    /// interface while the setter takes an object marshalled as a VARIANT, and a C# property cannot
    /// have two types. The shared DispId 2 and SpecialName keep the pair one COM property.
    /// </summary>
    [SpecialName]
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(2)]
    [return: MarshalAs(UnmanagedType.Interface)]
    IAmount get_Extra();

    /// <summary>
    /// UnmanagedType.Struct on an object parameter marshals it as a VARIANT. The caller passes a
    /// plain managed value, and the marshaller maps its type to a variant type.
    /// </summary>
    [DispId(2)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    [SpecialName]
    void set_Extra([In, MarshalAs(UnmanagedType.Struct)] object pVal);

    [DispId(3)]
    bool SubjectToFUTA { [DispId(3), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3), MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }

    [DispId(4)]
    bool SubjectToSSEC { [DispId(4), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4), MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }

    [DispId(5)]
    bool SubjectToMCARE { [DispId(5), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5), MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }

    [DispId(6)]
    bool SubjectToAEIC { [DispId(6), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6), MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
  }

  /// <summary>
  /// Extends IFederalTax under a new Guid. FilingStatus is redeclared with new, so calls made
  /// through an IFederalTax2 reference bind to this interface's member and hide the inherited one.
  /// </summary>
  [DefaultMember("FilingStatus")]
  [Guid("E58EFF6E-49A4-4A79-9D8A-C7C325431BAB")]
  [ComImport]
  [TypeIdentifier]
  public interface IFederalTax2 : IFederalTax
  {
    [DispId(0)]
    new QBFilingStatus FilingStatus
    {
      [DispId(0), MethodImpl(MethodImplOptions.InternalCall)] get;
      [DispId(0), MethodImpl(MethodImplOptions.InternalCall)] [param: In] set;
    }
  }

  /// <summary>
  /// Redeclares every IFederalTax member with new, so code holding this interface reaches them on
  /// it directly. It then adds the deduction, other-income and dependent amounts, FedW4Year and
  /// FedMultipleJobsBool.
  /// </summary>
  [TypeIdentifier]
  [Guid("CA1567A6-4050-4BF6-9C45-7E283DC29CBA")]
  [ComImport]
  [DefaultMember("FilingStatus")]
  public interface IFederalTax3 : IFederalTax2
  {
    [DispId(0)]
    new QBFilingStatus FilingStatus { [DispId(0), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(0), MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }

    [DispId(1)]
    new short Allowances { [DispId(1), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(1), MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }

    [DispId(2)]
    [return: MarshalAs(UnmanagedType.Interface)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    [SpecialName]
    new IAmount get_Extra();

    [SpecialName]
    [DispId(2)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    new void set_Extra([In, MarshalAs(UnmanagedType.Struct)] object pVal);

    [DispId(3)]
    new bool SubjectToFUTA { [DispId(3), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(3), MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }

    [DispId(4)]
    new bool SubjectToSSEC { [DispId(4), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(4), MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }

    [DispId(5)]
    new bool SubjectToMCARE { [DispId(5), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(5), MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }

    [DispId(6)]
    new bool SubjectToAEIC { [DispId(6), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(6), MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }

    /// <summary>
    /// Uses the same split as Extra: reads return IAmount and writes take a VARIANT object, and
    /// DispId 8 joins the two into one COM property.
    /// </summary>
    [DispId(8)]
    [return: MarshalAs(UnmanagedType.Interface)]
    [SpecialName]
    [MethodImpl(MethodImplOptions.InternalCall)]
    IAmount get_FedDeductionAmount();

    [SpecialName]
    [DispId(8)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void set_FedDeductionAmount([In, MarshalAs(UnmanagedType.Struct)] object pVal);

    [SpecialName]
    [return: MarshalAs(UnmanagedType.Interface)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(9)]
    IAmount get_FedOtherIncomeAmount();

    [SpecialName]
    [DispId(9)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void set_FedOtherIncomeAmount([In, MarshalAs(UnmanagedType.Struct)] object pVal);

    [SpecialName]
    [DispId(10)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.Interface)]
    IAmount get_FedDependentAmount();

    [DispId(10)]
    [SpecialName]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void set_FedDependentAmount([In, MarshalAs(UnmanagedType.Struct)] object pVal);

    [DispId(11)]
    short FedW4Year { [DispId(11), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(11), MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }

    [DispId(12)]
    bool FedMultipleJobsBool { [DispId(12), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(12), MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
  }

  /// <summary>
  /// Represents the item list collection. It redeclares Item with new, so calls made on IItems use
  /// this interface's DispId 0 member, and it adds custom field labels that are read by a short
  /// index.
  /// </summary>
  [ComImport]
  [Guid("DB659A90-4C2E-11D2-9DF9-00104BD190D5")]
  [TypeIdentifier]
  public interface IItems : IList 
  {
    /// <summary>
    /// The index travels as a VARIANT and the element comes back as an object. The caller must cast
    /// the result to the element interface it expects before using it.
    /// </summary>
    [DispId(0)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.Struct)]
    new object Item([In, MarshalAs(UnmanagedType.Struct)] object index);

    /// <summary>
    /// IndexerName renames the indexer's property to CustomFieldLabel, which is the name other
    /// languages and reflection see. C# callers still write items[index] with a short index, and
    /// CustomFieldCount reports how many labels there are.
    /// </summary>
    [IndexerName("CustomFieldLabel")]
    [DispId(51)]
    string this[[In] short index] { [DispId(51), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }

    [DispId(52)]
    short CustomFieldCount { [DispId(52), MethodImpl(MethodImplOptions.InternalCall)] get; }
  }

  /// <summary>
  /// Represents a single item as a list element. RecordNumber and FullName are read-only, while
  /// Type and SalesPrice can also be written.
  /// </summary>
  [TypeIdentifier]
  [Guid("B936B753-061F-11D2-9DEC-0008C7A08EBA")]
  [ComImport]
  public interface IItem : IListElement
  {
    [DispId(1)]
    int RecordNumber { [DispId(1), MethodImpl(MethodImplOptions.InternalCall)] get; }

    [DispId(3)]
    string FullName { [DispId(3), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }

    [DispId(50)]
    QBItemType Type { [DispId(50), MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(50), MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }

    /// <summary>
    /// SalesPrice is split the same way as the tax amounts: it returns IAmount on read and accepts
    /// a VARIANT-marshalled object on write, both under DispId 53.
    /// </summary>
    [SpecialName]
    [return: MarshalAs(UnmanagedType.Interface)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(53)]
    IAmount get_SalesPrice();

    [DispId(53)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    [SpecialName]
    void set_SalesPrice([In, MarshalAs(UnmanagedType.Struct)] object pVal);
  }

  /// <summary>
  /// Serves as the base list interface, with Item at DispId 0 as its default member. Deriving from
  /// IEnumerable lets foreach ask the COM object for an enumerator through the runtime's interop
  /// support.
  /// </summary>
  [ComImport]
  [TypeIdentifier]
  [Guid("2F65BDD2-015C-11D2-9DEB-0008C7A08EBA")]
  [DefaultMember("Item")]
  public interface IList : System.Collections.IEnumerable
  {
    [DispId(0)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.Struct)]
    object Item([In, MarshalAs(UnmanagedType.Struct)] object index);
  }

  /// <summary>
  /// Handles the company-file closing event; it takes no arguments and returns nothing. The two
  /// TypeIdentifier strings give the scope and name that type equivalence uses to match this
  /// delegate to other declarations of the same identity.
  /// </summary>
  [TypeIdentifier("cc8cfcf6-c518-4275-9d5e-262cb3f37a33", "FenriVex.ICompanyFileEvents_CompanyFileClosingEventHandler")]
  public delegate void ICompanyFileEvents_CompanyFileClosingEventHandler();
}
