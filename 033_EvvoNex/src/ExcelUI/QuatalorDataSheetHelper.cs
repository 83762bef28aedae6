using System;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;
using CommonUI = Fsd.UI.CommonUI;
using Quatalor = Fsd;
using EvvoNex.Properties;

namespace EvvoNex.ExcelUI
 {
  /// <summary>
  /// Class to help with reading and writing basic data on the "data sheet" in a StatementForm
  /// </summary>
  static class QuatalorDataSheetHelper
   {
    /// <summary>
    /// Every method that reads or writes the sheet dereferences this field, so DataSheet must be
    /// set before any of them is called.
    /// </summary>
    private static Sheet2 _dataSheet;
    private const string EqualSign = "=";
    private const string Ampersand = "&";
    private const string QuotedCommaSpace = "\", \"";
    private const string Space = " ";
    private const string Underscore = "_";

   #region FileDateCell and TimestampCell
    /// <summary>
    /// Row for the Excel cell which will have formatted date property
    /// </summary>
    private const int FormattedDateRow = 5;

    /// <summary>
    /// Column for the Excel cell which will have formatted date property
    /// </summary>
    private const int FormattedDateColumn = 4;

    /// <summary>
    /// Row for the Excel cell which will have basis property
    /// </summary>
    private const int BasisRow = 2;

    /// <summary>
    /// Column for the Excel cell which will have basis property
    /// </summary>
    private const int BasisColumn = 3;

    /// <summary>
    /// Get or set the data sheet for a StatementForm
    /// </summary>
    internal static Sheet2 DataSheet
     {
      [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Property will be used in the future")]
      get { return _dataSheet; }
      set { _dataSheet = value; }
     }
   #endregion

    #region CellName...
    /// <summary>
    /// Create a formula to access a field in the datasheet of the form
    /// </summary>
    /// <param name="field">The fieldname in the datasheet</param>
    /// <returns>An Excel formula to access the field in the datasheet</returns>
    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "field already validated in ConvertCellNames")]
    internal static string CellName(string field)
     {
      // An empty field name also raises ArgumentNullException, not only a null one.
      if (string.IsNullOrEmpty(field))
       {
        throw new ArgumentNullException("field");
       }
      // With no prefix the field is only converted, e.g. "Statement Date" becomes
      // "=Statement_Date".
      return ConvertCellNames(string.Empty, new string[] { field });
     }

    /// <summary>
    /// Create formulae to access accountant infomation fields in the datasheet of the form
    /// </summary>
    /// <param name="fields">The fieldnames of the accountant information</param>
    /// <returns>An Excel formula to access the fields in the datasheet</returns>
    internal static string AccountantInfoCellNames(string[] fields)
     {
      // Only a null array is rejected here; an empty array yields an empty string from
      // ConvertCellNames.
      if (fields == null)
       {
        throw new ArgumentNullException("fields");
       }
      return ConvertCellNames(EvvoNex.Properties.DataSheetResource.AccountantPrefix, fields);
     }

    /// <summary>
    /// Create formulae to access client infomation fields in the datasheet of the form
    /// </summary>
    /// <param name="fields">The fieldnames of the client information</param>
    /// <returns>An Excel formula to access the fields in the datasheet</returns>
    internal static string ClientInfoCellNames(string[] fields)
     {
      if (fields == null)
       {
        throw new ArgumentNullException("fields");
       }
      return ConvertCellNames(DataSheetResource.ClientPrefix, fields);
     }


    /// <summary>
    /// Joins the defined names with a comma and a space, e.g. prefix "Client" and fields {"City",
    /// "State"} give =Client_City&amp;", "&amp;Client_State. An empty array returns an empty
    /// string, not a formula.
    /// </summary>
    private static string ConvertCellNames(string prefix, string[] fields)
     {
      if (fields.Length >= 1)
       {
        //the formula starts off with the "=""
        StringBuilder builder = new StringBuilder();
        builder.Append(EqualSign);
        builder.Append(ConvertString(prefix, fields[0]));
        // The first field is written before the loop, so the separator goes only between fields
        // and never leads or trails.
        for (int fieldsIndex = 1; fieldsIndex < fields.Length; fieldsIndex++)
         {
          builder.Append(Ampersand);
          builder.Append(QuotedCommaSpace);
          builder.Append(Ampersand);
          builder.Append(ConvertString(prefix, fields[fieldsIndex]));
         }
        return builder.ToString();
       }
      else
       {
        return string.Empty;
       }
     }

    private static string ConvertString(string prefix, string body)
     {
      string modifiedString;
      // A null or empty prefix leaves the body unprefixed, so no leading underscore is added.
      if (string.IsNullOrEmpty(prefix))
       {
        modifiedString = body;
       }
      else
       {
        modifiedString = prefix + Space + body;
       }
      // Every space becomes an underscore, in the prefix as well as the body, so "Client" and
      // "Postal Code" give Client_Postal_Code.
      modifiedString = modifiedString.Replace(Space, Underscore);
      return modifiedString;
     }
    #endregion


    /// <summary>
    /// The regional alias cells are named before any value is written through the members with the
    /// same names. Keep that order when adding aliases.
    /// </summary>
    internal static void UpdateAccountantInfo()
     {
      // The aliases sit in column 1, rows 15 to 20, one cell each, since one cell cannot reliably
      // carry two field names.
      NameCell("Accountant_Business_Number", 15, 1);
      NameCell("Accountant_Employers_PAYE_Reference", 18, 1);
      NameCell("Accountant_Province", 16, 1);
      NameCell("Accountant_County", 19, 1);
      NameCell("Accountant_Postal_Code", 17, 1);
      NameCell("Accountant_Postcode", 20, 1);
 
      _dataSheet.Accountant_Address1.Value2 = Quatalor.Common.AccountantInfo.Address1;
      _dataSheet.Accountant_Address2.Value2 = Quatalor.Common.AccountantInfo.Address2;
      _dataSheet.Accountant_City.Value2 = Quatalor.Common.AccountantInfo.City;
      _dataSheet.Accountant_Email.Value2 = Quatalor.Common.AccountantInfo.Email;
      _dataSheet.Accountant_Fax.Value2 = Quatalor.Common.AccountantInfo.Fax;
      _dataSheet.Accountant_Federal_EIN.Value2 = Quatalor.Common.AccountantInfo.FederalEin;
      // The same EIN value goes to the Business Number and PAYE reference aliases, so a sheet
      // shows whichever one its layout refers to.
      _dataSheet.Accountant_Business_Number.Value2 = Quatalor.Common.AccountantInfo.FederalEin;
      _dataSheet.Accountant_Employers_PAYE_Reference.Value2 = Quatalor.Common.AccountantInfo.FederalEin;
      _dataSheet.Accountant_Firm_Name.Value2 = Quatalor.Common.AccountantInfo.FirmName;
      _dataSheet.Accountant_Initials.Value2 = Quatalor.Common.AccountantInfo.Initials;
      _dataSheet.Accountant_Name.Value2 = Quatalor.Common.AccountantInfo.Name;
      _dataSheet.Accountant_Phone.Value2 = Quatalor.Common.AccountantInfo.Phone;
      _dataSheet.Accountant_State.Value2 = Quatalor.Common.AccountantInfo.State;
      // State also fills the Province and County aliases.
      _dataSheet.Accountant_Province.Value2 = Quatalor.Common.AccountantInfo.State;
      _dataSheet.Accountant_County.Value2 = Quatalor.Common.AccountantInfo.State;
      _dataSheet.Accountant_Website.Value2 = Quatalor.Common.AccountantInfo.Website;
      _dataSheet.Accountant_Zip.Value2 = Quatalor.Common.AccountantInfo.PostalCode;
      // The postal code likewise fills the Zip, Postal Code and Postcode aliases.
      _dataSheet.Accountant_Postal_Code.Value2 = Quatalor.Common.AccountantInfo.PostalCode;
      _dataSheet.Accountant_Postcode.Value2 = Quatalor.Common.AccountantInfo.PostalCode;
     }

    internal static bool HasCompanyNameChanged(Quatalor.Common.QBAccess.ClientInfo clientInfo)
     {
      // Value2 as string gives null for an empty or non-text cell. The comparison is ordinal, so a
      // null cell against an empty name, or a change in case only, counts as a change.
      return !string.Equals(clientInfo.CompanyName, (_dataSheet.Client_Company_Name.Value2 as string));
     }
    // Use for setting clientinfo fields in the data sheet
    //
    // NOTE: Cannot reliably name the same cell as a different field (for different customizations of this spreadsheet)
    //

    private static void NameCell(string name, int excelRow, int excelColumn)
     {
      // A blank name or a row or column below 1 is skipped silently. Excel row and column indexes
      // are 1-based.
      if (!string.IsNullOrEmpty(name) && excelRow > 0 && excelColumn > 0)
       {
        Excel.Range topLeft = _dataSheet.Cells[excelRow, excelColumn] as Excel.Range;
        // Using the same cell for both corners gives a one-cell range, so the name covers exactly
        // that cell.
        Excel.Range range = _dataSheet.get_Range(topLeft, topLeft) as Excel.Range;
        range.Name = name;
       }
     }

    internal static void UpdateClientInfo(Quatalor.Common.QBAccess.ClientInfo clientInfo)
     {
      if(clientInfo == null)
         {
          throw new ArgumentNullException("clientInfo");
         }

      // The client aliases use column 2, rows 27 to 38. Each group is named just before the values
      // that use those names are written.
      NameCell("Client_Province", 29, 2);
      NameCell("Client_County", 35, 2);
      NameCell("Client_Postal_Code", 30, 2);
      NameCell("Client_Postcode", 36, 2);

      // clientInfo.Address and clientInfo.LegalAddress are dereferenced without a check, so both
      // must be non-null.
      _dataSheet.Client_Address1.Value2 = clientInfo.Address.Address1;
      _dataSheet.Client_Address2.Value2 = clientInfo.Address.Address2;
      _dataSheet.Client_Address3.Value2 = clientInfo.Address.Address3;
      _dataSheet.Client_Address4.Value2 = clientInfo.Address.Address4;
      _dataSheet.Client_City.Value2 = clientInfo.Address.City;
      _dataSheet.Client_State.Value2 = clientInfo.Address.State;
      _dataSheet.Client_Province.Value2 = clientInfo.Address.State;
      _dataSheet.Client_County.Value2 = clientInfo.Address.State;
      _dataSheet.Client_Country.Value2 = clientInfo.Address.Country;
      _dataSheet.Client_Zip.Value2 = clientInfo.Address.PostalCode;
      _dataSheet.Client_Postal_Code.Value2 = clientInfo.Address.PostalCode;
      _dataSheet.Client_Postcode.Value2 = clientInfo.Address.PostalCode;

      NameCell("Client_Business_Number", 31, 2);
      NameCell("Client_Employers_PAYE_Reference", 37, 2);
      NameCell("Client_SIN", 32, 2);
      NameCell("Client_NI_No", 38, 2);

      _dataSheet.Client_Company_Name.Value2 = clientInfo.CompanyName;
      _dataSheet.Client_Company_Type.Value2 = clientInfo.CompanyType;
      _dataSheet.Client_Email.Value2 = clientInfo.Email;
      _dataSheet.Client_Fax.Value2 = clientInfo.Fax;
      _dataSheet.Client_Federal_EIN.Value2 = clientInfo.FederalEin;
      _dataSheet.Client_Business_Number.Value2 = clientInfo.FederalEin;
      _dataSheet.Client_Employers_PAYE_Reference.Value2 = clientInfo.FederalEin;
      _dataSheet.Client_Phone.Value2 = clientInfo.Phone;
      _dataSheet.Client_Website.Value2 = clientInfo.Website;
      // The SSN value also fills the SIN and NI number aliases.
      _dataSheet.Client_SSN.Value2 = clientInfo.SSN;
      _dataSheet.Client_SIN.Value2 = clientInfo.SSN;
      _dataSheet.Client_NI_No.Value2 = clientInfo.SSN;

      NameCell("Client_Legal_Province", 27, 2);
      NameCell("Client_Legal_County", 33, 2);
      NameCell("Client_Legal_Postal_Code", 28, 2);
      NameCell("Client_Legal_Postcode", 34, 2);

      _dataSheet.Client_Legal_Address1.Value2 = clientInfo.LegalAddress.Address1;
      _dataSheet.Client_Legal_Address2.Value2 = clientInfo.LegalAddress.Address2;
      _dataSheet.Client_Legal_Address3.Value2 = clientInfo.LegalAddress.Address3;
      _dataSheet.Client_Legal_Address4.Value2 = clientInfo.LegalAddress.Address4;
      _dataSheet.Client_Legal_City.Value2 = clientInfo.LegalAddress.City;
      _dataSheet.Client_Legal_Country.Value2 = clientInfo.LegalAddress.Country;
      _dataSheet.Client_Legal_State.Value2 = clientInfo.LegalAddress.State;
      _dataSheet.Client_Legal_Province.Value2 = clientInfo.LegalAddress.State;
      _dataSheet.Client_Legal_County.Value2 = clientInfo.LegalAddress.State;
      _dataSheet.Client_Legal_Zip.Value2 = clientInfo.LegalAddress.PostalCode;
      _dataSheet.Client_Legal_Postal_Code.Value2 = clientInfo.LegalAddress.PostalCode;
      _dataSheet.Client_Legal_Postcode.Value2 = clientInfo.LegalAddress.PostalCode;
      _dataSheet.Client_Legal_Company_Name.Value2 = clientInfo.LegalCompanyName;
     }


    /// <summary>
    /// Update the basis field in the datasheet
    /// </summary>
    /// <param name="basis">The accounting basis</param>
    /// <param name="fieldOffset">vertical offset from the basis cell</param>
    internal static void UpdateBasis(Quatalor.Common.Basis basis, int fieldOffset)
     {
      // ignore negative values of fieldOffset
      if (fieldOffset < 0)
       return;

      // The target cell is the basis cell moved down by fieldOffset, e.g. an offset of 0 writes
      // row 2, column 3, and an offset of 3 writes row 5.
      Excel.Range basisDateCell = (Excel.Range)(_dataSheet.Cells[BasisRow + fieldOffset, BasisColumn]);
      // Any Basis value other than Accrual or Cash writes the None text.
      if (basis == Quatalor.Common.Basis.Accrual)
       {
        basisDateCell.Value2 = EvvoNex.Properties.Resources.Accrual;
       }
      else if (basis == Quatalor.Common.Basis.Cash)
       {
        basisDateCell.Value2 = EvvoNex.Properties.Resources.Cash;
       }
      else
       {
        basisDateCell.Value2 = EvvoNex.Properties.Resources.None;
       }
     }

    /// <summary>
    /// Update the dates in the datasheet
    /// </summary>
    /// <param name="dateRange">The period to use for the statement</param>
    internal static void UpdateDates(Quatalor.Common.DateRange dateRange)
     {
        // Statement_Date and Statement_To_Date both take the end of the range. ToShortDateString
        // follows the current culture, so the stored text differs between locales.
        _dataSheet.Statement_Date.Value2 = dateRange.ToDate.ToShortDateString();
        _dataSheet.Statement_To_Date.Value2 = dateRange.ToDate.ToShortDateString();
        _dataSheet.Statement_From_Date.Value2 = dateRange.FromDate.ToShortDateString();
     }

    /// <summary>
    /// Update the formatted file timestamp in the datasheet
    /// </summary>
    /// <param name="formattedDate">The formatted date to use as the timestamp</param>
    /// <param name="fieldOffset">vertical offset from the timestamp cell</param>
    internal static void UpdateFormattedDate(string formattedDate, int fieldOffset)
     {
      // ignore negative values of fieldOffset
      if (fieldOffset < 0)
       return;

      // An offset of 0 writes row 5, column 4, and each unit moves one row down. The string is
      // stored as given, with no date parsing.
      Excel.Range formattedDateCell = (Excel.Range)(_dataSheet.Cells[FormattedDateRow + fieldOffset, FormattedDateColumn]);
      formattedDateCell.Value2 = formattedDate;
     }
   }
 }
