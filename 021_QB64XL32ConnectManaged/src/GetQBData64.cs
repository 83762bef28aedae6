/*
 * Declares a COM-creatable class with fixed class, interface and events identifiers, and a nested
 * dispatch interface with two methods. Both methods return a string and take their parameters by
 * reference: one takes an Excel application, a target worksheet and a date range, and the other
 * takes a date range plus a data file name, a delimiter and query option strings.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Excel = Microsoft.Office.Interop.Excel;

namespace QB64XL32ConnectManaged;

[Guid("9E4AA43A-4A9C-4408-B477-30E8166C2755")]
[ClassInterface(ClassInterfaceType.None)]
[Microsoft.VisualBasic.ComClass(ClassId, InterfaceId, EventsId)]
public partial class GetQBData64 : GetQBData64._GetQBData64
{
    /// <summary>
    /// The ComClass attribute reads these three constants, so ClassId must stay equal to the
    /// class's Guid attribute.
    /// </summary>
    public const string ClassId = "9E4AA43A-4A9C-4408-B477-30E8166C2755";
    /// <summary>
    /// Must stay equal to the Guid on _GetQBData64.
    /// </summary>
    public const string InterfaceId = "e46e7fe8-b927-487e-a2d2-047dd6c958aa";
    public const string EventsId = "2707ab53-d429-4e5b-94be-32578128e4cd";

    /// <summary>
    /// A creatable COM class must have a Public Sub New() 
    /// with no parameters, otherwise, the class will not be 
    /// registered in the COM registry and cannot be created 
    /// via CreateObject.
    /// </summary>
    public GetQBData64()
    {
    }

    /// <summary>
    /// Keep this value equal to InterfaceId.
    /// </summary>
    [Guid("e46e7fe8-b927-487e-a2d2-047dd6c958aa")]
    [ComVisible(true)]
    public interface _GetQBData64
    {
        /// <summary>
        /// Late-bound callers reach each method through its DispId.
        /// </summary>
        [DispId(1)]
        string getQBData(ref Excel.Application xlApp, ref Excel.Worksheet targetSheet, ref DateTime startDate, ref DateTime endDate);

        [DispId(2)]
        string getQBDataTextFile(ref DateTime startDate, ref DateTime endDate, ref string dataFileName, ref string delimiter,
            ref string qbQueryType, ref string qbQuerySubtotalType, ref string fieldList, ref string sumFieldList,
            ref string qbTransactionSubset, ref string qbPostingStatus, ref string qbTransactionDetailLevel, ref string qbNameFilter,
            ref string qbNameTypeFilter, ref string qbNameTypeFilterLevel, ref string qbSummarySort, ref string qbDOWStart,
            ref string qbAccountFilter, ref string qbSourceAccountFilter, ref string qbModDateFrom, ref string qbModDateTo);
    }
}
