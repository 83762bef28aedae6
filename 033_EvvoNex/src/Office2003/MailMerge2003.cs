using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Fsd.Common;
using QuatalorLogger = Fsd.Common.FsdLogger;
using Fsd.Common.QBAccess;
using QuatalorException = Fsd.Common.FsdException;
using Fsd.UI;
using EvvoNex.Properties;
using Microsoft.VisualStudio.Tools.Applications.Runtime;
using Word = Microsoft.Office.Interop.Word;
using Fsd.UI.Properties;


namespace EvvoNex.Office2003
 {
  /// <summary>
  /// Runs a hidden Word instance for one batch of templates. A single merge data file is built once
  /// and shared by every template in the batch.
  /// </summary>
  public class MailMerge2003
   {

    #region Constructor
    /// <summary>
    /// A null or empty folder throws before any field is set. statementDateRange and statementBasis
    /// are stored as given.
    /// </summary>
    public MailMerge2003(Basis statementBasis, DateRange statementDateRange, string statementFolderLocation)
     {
      if (!String.IsNullOrEmpty(statementFolderLocation))
       {
        _statementDateRange = statementDateRange;
        _statementBasis = statementBasis;
        _statementFolderLocation = statementFolderLocation;

        _mergeDataFileName = string.Empty;
       }
      else
       {
        throw new ArgumentNullException("statementFolderLocation");
       }
     }
    #endregion

    #region Methods

    /// <summary>
    /// Create Merged Documents in the specified directory from a list of template doucments
    /// </summary>
    /// <param name="fileList">List of templates to do a merge on</param>
    /// <param name="destinationFolder">Folder to save merged documents</param>
    public void CreateMergedDocs2003(List<string> fileList, string destinationFolder)
     {
      this.CreateMergedDocs2003(fileList, destinationFolder, string.Empty);
     }

    /// <summary>
    /// Create Merged Documents in the specified directory from a list of template doucments
    /// </summary>
    /// <param name="fileList">List of templates to do a merge on</param>
    /// <param name="destinationFolder">Folder to save merged documents</param>
	/// <param name="clientInfoFile">Path to client info</param>
    public void CreateMergedDocs2003(List<string> fileList, string destinationFolder, string clientInfoFile)
     {
      // A null or empty list or an empty destination does nothing, and no Word instance is
      // started.
      if (fileList != null && fileList.Count > 0 && !String.IsNullOrEmpty(destinationFolder))
       {
        try
         {
          _wordApp = new Word.Application();

          // Marking Normal as saved keeps Word from asking to save it on Quit, which would block a
          // hidden instance.
          _wordApp.NormalTemplate.Saved = true;

          _wordApp.Visible = false;

          _destinationFolder = destinationFolder;
          // "merge" a document from all the files in the fileList
          foreach (string file in fileList)
           {
            // check if it is actually a doc file
            if (FileTypeHelper.IsFileWordTemplate(file))
             {
              // Template names are resolved against the statement folder. A rooted path in the
              // list is used as it stands by Path.Combine.
              string fileName = System.IO.Path.Combine(_statementFolderLocation, file);
              if (File.Exists(fileName))
               {
                // Entries that are not Word templates, or that do not exist, are skipped without a
                // warning.
                this.ConvertTemplateToDocument(fileName, clientInfoFile);
               }
             }
           }

          // delete the temporary data file - we no longer need it
          if (!String.IsNullOrEmpty(_mergeDataFileName))
           {
            // The data file is built on the first template and reused for the rest, so it is
            // removed only after the loop.
            DocumentActions.RemoveDocument(Path.GetFileName(_mergeDataFileName), _statementFolderLocation);
           }

         }
        catch (ArgumentException e)
         {
          // Only ArgumentException is wrapped. Other exceptions propagate, and the finally block
          // still shuts Word down.
          throw new QuatalorException("Error while creating merged documents", e);
         }
        finally
         {
          if (_wordApp != null)
           {
            _wordApp.NormalTemplate.Saved = true;
            _wordApp.Quit(ref _missing, ref _missing, ref _missing);

            // Two rounds of collection and finalization release the COM wrappers, so that the Word
            // process can exit after Quit.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
            GC.WaitForPendingFinalizers();
           }
         }
       }
     }

    /// <summary>
    /// Converts a template to a document by performing a mail merge
    /// </summary>
    /// <param name="templateFileName">The template to use</param>
    private void ConvertTemplateToDocument(object templateFileName)
    {
       // An empty client info path makes the data file use a blank ClientInfo.
       this.ConvertTemplateToDocument(templateFileName, string.Empty);
    }

    /// <summary>
    /// Converts a template to a document by performing a mail merge
    /// </summary>
    /// <param name="templateFileName">The template to use</param>
    /// <param name="clientInfoFile">Path to the client information</param>
    private void ConvertTemplateToDocument(object templateFileName, string clientInfoFile)
    {
       Word._Document newDoc = null;
       Word._Document currentDoc = null;

       try
        {
         // The name is taken before the call because Documents.Add takes the template by ref as an
         // object.
         string tmpName = (string)templateFileName;

         // Opening the templates
         newDoc = _wordApp.Documents.Add(ref templateFileName, ref _missing, ref _missing, ref _missing);
         // The data source must be attached before Destination is set and Execute runs.
         this.CreateMergeDataFile(newDoc, clientInfoFile);
         // With a new-document destination, Execute creates a separate merged document that
         // becomes ActiveDocument. That is why the save below targets ActiveDocument and not
         // newDoc.
         newDoc.MailMerge.Destination = Word.WdMailMergeDestination.wdSendToNewDocument;

         // run mail merge
         newDoc.MailMerge.Execute(ref _false);

         // save and close the document
         object docName = System.IO.Path.Combine(_destinationFolder, System.IO.Path.GetFileName(tmpName));
         // The merged result keeps the template's file name, placed in the destination folder.
         _wordApp.ActiveDocument.SaveAs(ref docName, ref _missing, ref _missing, ref _missing, ref _missing, ref _missing,
          ref _missing, ref _missing, ref _missing, ref _missing, ref _missing, ref _missing, ref _missing, ref _missing,
          ref _missing, ref _missing);

         // close opened templates
         newDoc.Close(ref _false, ref _missing, ref _missing);
         // Once newDoc is closed, ActiveDocument is the merged result again. It is closed without
         // saving because it was already saved above.
         currentDoc = _wordApp.ActiveDocument;
         currentDoc.Close(ref _false, ref _missing, ref _missing);
        }
       catch (ArgumentException e)
        {
         // Errors are reported per template and not rethrown, so the batch goes on with the next
         // template.
         OpsManager.WarningMessage(String.Format(CultureInfo.CurrentCulture, "Argument error while converting template {0}", templateFileName));
         QuatalorLogger.LogException(e);
        }
       catch (QuatalorException e)
        {
         // check if it is a fenrivex exception
         if (e.Message.Contains("FenriVex") && e.Message.Contains("connection"))
          {
           OpsManager.WarningMessage(ErrorMsgResource.MailMergeFenriVexConnectionInvalid);
          }
         else
          {
           OpsManager.WarningMessage(String.Format(CultureInfo.CurrentCulture, "QuatalorException error while converting template {0}", templateFileName));
           QuatalorLogger.LogException(e);
          }
        }
    }

    /// <summary>
    /// Create a mail merge data file that is attached to document
    /// </summary>
    /// <param name="wordDocument">Document associated with the datafile</param>
    /// <remarks>
    /// Ideally, the mail merge fields should be read from a list that is kept independent from the way
    /// these fields are stored, this should be done by 
    /// the schemaHelper class, but given the limited number of items we are using for mail merge, the 
    /// duplication of effort is huge.
    /// </remarks>
    private void CreateMergeDataFile(Word._Document wordDocument)
    {
       // Delegates with an empty path, so a blank ClientInfo is used if the data file has not been
       // built yet.
       this.CreateMergeDataFile(wordDocument, string.Empty);
    }

    /// <summary>
    /// Create a mail merge data file that is attached to document
    /// </summary>
    /// <param name="wordDocument">Document associated with the datafile</param>
    /// <param name="clientInfoFile">Path to client information</param>
    /// <remarks>
    /// Ideally, the mail merge fields should be read from a list that is kept independent from the way
    /// these fields are stored, this should be done by 
    /// the schemaHelper class, but given the limited number of items we are using for mail merge, the 
    /// duplication of effort is huge.
    /// </remarks>
    private void CreateMergeDataFile(Word._Document wordDocument, string clientInfoFile)
    {
     Word._Document newDataFile = null;

        try
        {
         // The data file is built only while no name is stored. Later calls reuse it, so
         // clientInfoFile is read only for the first template of a batch.
         if (String.IsNullOrEmpty(_mergeDataFileName))
          {
           ClientInfo clientInfo = null;
           try
            {
             // A missing path, a missing file, or a read failure all fall back to an empty
             // ClientInfo, so the merge still runs with blank client values.
             if (!String.IsNullOrEmpty(clientInfoFile) && File.Exists(clientInfoFile))
              {
               clientInfo = ClientInfo.Read(clientInfoFile);
              }
             else
              {
               clientInfo = new ClientInfo();
              }
            }
           catch (Exception e)
            {
             QuatalorLogger.LogException(e);
             clientInfo = new ClientInfo();
            }

           _mergeDataFileName = Path.Combine(_statementFolderLocation, MailMergeFields.MergeDataFileName);
           // A leftover file from an earlier run is removed before saving under the same name.
           if (File.Exists(_mergeDataFileName))
            {
             DocumentActions.RemoveDocument(Path.GetFileName(_mergeDataFileName),
              _statementFolderLocation);
            }

           object docName = _mergeDataFileName;

           // assemble and save the data for the mail merge into this document
           newDataFile = _wordApp.Documents.Add(ref _missing, ref _missing, ref _missing, ref _missing);

           object TableStart = 0, TableEnd = 0;
           Word.Range TableLocation = newDataFile.Range(ref TableStart, ref TableEnd);

           // Row 1 = column headings, Row 2 = Values and Totals row
           newDataFile.Tables.Add(TableLocation, 2, 39, ref _missing, ref _missing);

           int NumMonths = DateFunctions.MonthsInPeriod(_statementDateRange);
           string numMonthsString;
           // Exactly one month uses the singular format, and every other count, 0 included, uses
           // the plural.
           if (NumMonths == 1)
            {
             numMonthsString = string.Format(CultureInfo.CurrentCulture, MailMergeFields.MonthsInPeriodSingle, NumMonths);
            }
           else
            {
             numMonthsString = string.Format(CultureInfo.CurrentCulture, MailMergeFields.MonthsInPeriodPlural, NumMonths);
            }

           int columnIndex = 1;
           //using the clientInformation and accountanInformation class, create the mail merge fields

           // ClientInfo
           newDataFile.Tables[1].Cell(1, columnIndex).Range.InsertAfter(MailMergeFields.ClientCompanyName);
           // The index moves on only after the value row, so each header and its value share a
           // column.
           newDataFile.Tables[1].Cell(2, columnIndex++).Range.InsertAfter(clientInfo.CompanyName);

           newDataFile.Tables[1].Cell(1, columnIndex).Range.InsertAfter(MailMergeFields.ClientAddress1);
           newDataFile.Tables[1].Cell(2, columnIndex++).Range.InsertAfter(clientInfo.Address.Address1);

           newDataFile.Tables[1].Cell(1, columnIndex).Range.InsertAfter(MailMergeFields.ClientAddress2);
           newDataFile.Tables[1].Cell(2, columnIndex++).Range.InsertAfter(clientInfo.Address.Address2);

           newDataFile.Tables[1].Cell(1, columnIndex).Range.InsertAfter(MailMergeFields.ClientCity);
           newDataFile.Tables[1].Cell(2, columnIndex++).Range.InsertAfter(clientInfo.Address.City);

           newDataFile.Tables[1].Cell(1, columnIndex).Range.InsertAfter(MailMergeFields.ClientState);
           newDataFile.Tables[1].Cell(2, columnIndex++).Range.InsertAfter(clientInfo.Address.State);

           newDataFile.Tables[1].Cell(1, columnIndex).Range.InsertAfter(MailMergeFields.ClientZip);
           newDataFile.Tables[1].Cell(2, columnIndex++).Range.InsertAfter(clientInfo.Address.PostalCode);

           newDataFile.Tables[1].Cell(1, columnIndex).Range.InsertAfter(MailMergeFields.ClientCountry);
           newDataFile.Tables[1].Cell(2, columnIndex++).Range.InsertAfter(clientInfo.Address.Country);

           newDataFile.Tables[1].Cell(1, columnIndex).Range.InsertAfter(MailMergeFields.ClientLegalCompanyName);
           newDataFile.Tables[1].Cell(2, columnIndex++).Range.InsertAfter(clientInfo.LegalCompanyName);

           newDataFile.Tables[1].Cell(1, columnIndex).Range.InsertAfter(MailMergeFields.ClientLegalAddress1);
           newDataFile.Tables[1].Cell(2, columnIndex++).Range.InsertAfter(clientInfo.LegalAddress.Address1);

           newDataFile.Tables[1].Cell(1, columnIndex).Range.InsertAfter(MailMergeFields.ClientLegalAddress2);
           newDataFile.Tables[1].Cell(2, columnIndex++).Range.InsertAfter(clientInfo.LegalAddress.Address2);

           newDataFile.Tables[1].Cell(1, columnIndex).Range.InsertAfter(MailMergeFields.ClientLegalCity);
           newDataFile.Tables[1].Cell(2, columnIndex++).Range.InsertAfter(clientInfo.LegalAddress.City);

           newDataFile.Tables[1].Cell(1, columnIndex).Range.InsertAfter(MailMergeFields.ClientLegalState);
           newDataFile.Tables[1].Cell(2, columnIndex++).Range.InsertAfter(clientInfo.LegalAddress.State);

           newDataFile.Tables[1].Cell(1, columnIndex).Range.InsertAfter(MailMergeFields.ClientLegalZip);
           newDataFile.Tables[1].Cell(2, columnIndex++).Range.InsertAfter(clientInfo.LegalAddress.PostalCode);

           newDataFile.Tables[1].Cell(1, columnIndex).Range.InsertAfter(MailMergeFields.ClientLegalCountry);
           newDataFile.Tables[1].Cell(2, columnIndex++).Range.InsertAfter(clientInfo.LegalAddress.Country);

           newDataFile.Tables[1].Cell(1, columnIndex).Range.InsertAfter(MailMergeFields.ClientPhone);
           newDataFile.Tables[1].Cell(2, columnIndex++).Range.InsertAfter(clientInfo.Phone);

           newDataFile.Tables[1].Cell(1, columnIndex).Range.InsertAfter(MailMergeFields.ClientFax);
           newDataFile.Tables[1].Cell(2, columnIndex++).Range.InsertAfter(clientInfo.Fax);

           newDataFile.Tables[1].Cell(1, columnIndex).Range.InsertAfter(MailMergeFields.ClientEmail);
           newDataFile.Tables[1].Cell(2, columnIndex++).Range.InsertAfter(clientInfo.Email);

           newDataFile.Tables[1].Cell(1, columnIndex).Range.InsertAfter(MailMergeFields.ClientWebsite);
           newDataFile.Tables[1].Cell(2, columnIndex++).Range.InsertAfter(clientInfo.Website);

           newDataFile.Tables[1].Cell(1, columnIndex).Range.InsertAfter(MailMergeFields.ClientFederalEIN);
           newDataFile.Tables[1].Cell(2, columnIndex++).Range.InsertAfter(clientInfo.FederalEin);

           newDataFile.Tables[1].Cell(1, columnIndex).Range.InsertAfter(MailMergeFields.ClientSSN);
           newDataFile.Tables[1].Cell(2, columnIndex++).Range.InsertAfter(clientInfo.SSN);

           newDataFile.Tables[1].Cell(1, columnIndex).Range.InsertAfter(MailMergeFields.ClientCompanyType);
           newDataFile.Tables[1].Cell(2, columnIndex++).Range.InsertAfter(clientInfo.CompanyType);

           newDataFile.Tables[1].Cell(1, columnIndex).Range.InsertAfter(MailMergeFields.AccountantFirmName);
           newDataFile.Tables[1].Cell(2, columnIndex++).Range.InsertAfter(AccountantInfo.FirmName);

           newDataFile.Tables[1].Cell(1, columnIndex).Range.InsertAfter(MailMergeFields.AccountantAddress1);
           newDataFile.Tables[1].Cell(2, columnIndex++).Range.InsertAfter(AccountantInfo.Address1);

           newDataFile.Tables[1].Cell(1, columnIndex).Range.InsertAfter(MailMergeFields.AccountantAddress2);
           newDataFile.Tables[1].Cell(2, columnIndex++).Range.InsertAfter(AccountantInfo.Address2);

           newDataFile.Tables[1].Cell(1, columnIndex).Range.InsertAfter(MailMergeFields.AccountantCity);
           newDataFile.Tables[1].Cell(2, columnIndex++).Range.InsertAfter(AccountantInfo.City);

           newDataFile.Tables[1].Cell(1, columnIndex).Range.InsertAfter(MailMergeFields.AccountantState);
           newDataFile.Tables[1].Cell(2, columnIndex++).Range.InsertAfter(AccountantInfo.State);

           newDataFile.Tables[1].Cell(1, columnIndex).Range.InsertAfter(MailMergeFields.AccountantZip);
           newDataFile.Tables[1].Cell(2, columnIndex++).Range.InsertAfter(AccountantInfo.PostalCode);

           newDataFile.Tables[1].Cell(1, columnIndex).Range.InsertAfter(MailMergeFields.AccountantPhone);
           newDataFile.Tables[1].Cell(2, columnIndex++).Range.InsertAfter(AccountantInfo.Phone);

           newDataFile.Tables[1].Cell(1, columnIndex).Range.InsertAfter(MailMergeFields.AccountantFax);
           newDataFile.Tables[1].Cell(2, columnIndex++).Range.InsertAfter(AccountantInfo.Fax);

           newDataFile.Tables[1].Cell(1, columnIndex).Range.InsertAfter(MailMergeFields.AccountantEmail);
           newDataFile.Tables[1].Cell(2, columnIndex++).Range.InsertAfter(AccountantInfo.Email);

           newDataFile.Tables[1].Cell(1, columnIndex).Range.InsertAfter(MailMergeFields.AccountantWebsite);
           newDataFile.Tables[1].Cell(2, columnIndex++).Range.InsertAfter(AccountantInfo.Website);

           newDataFile.Tables[1].Cell(1, columnIndex).Range.InsertAfter(MailMergeFields.AccountantFederalEIN);
           newDataFile.Tables[1].Cell(2, columnIndex++).Range.InsertAfter(AccountantInfo.FederalEin);

           newDataFile.Tables[1].Cell(1, columnIndex).Range.InsertAfter(MailMergeFields.AccountantName);
           newDataFile.Tables[1].Cell(2, columnIndex++).Range.InsertAfter(AccountantInfo.Name);

           newDataFile.Tables[1].Cell(1, columnIndex).Range.InsertAfter(MailMergeFields.AccountantInitials);
           newDataFile.Tables[1].Cell(2, columnIndex++).Range.InsertAfter(AccountantInfo.Initials);

           newDataFile.Tables[1].Cell(1, columnIndex).Range.InsertAfter(MailMergeFields.StatementDate);
           // The date is written as the full month name, a two-digit day and the year, with month
           // names taken from the current culture.
           newDataFile.Tables[1].Cell(2, columnIndex++).Range.InsertAfter(_statementDateRange.ToDate.ToString("MMMM dd, yyyy"));

           newDataFile.Tables[1].Cell(1, columnIndex).Range.InsertAfter(MailMergeFields.ReportDate);
           newDataFile.Tables[1].Cell(2, columnIndex++).Range.InsertAfter(_statementDateRange.ToDate.ToString("MMMM dd, yyyy"));

           newDataFile.Tables[1].Cell(1, columnIndex).Range.InsertAfter(MailMergeFields.MonthsInPeriod);
           newDataFile.Tables[1].Cell(2, columnIndex++).Range.InsertAfter(numMonthsString);

           newDataFile.Tables[1].Cell(1, columnIndex).Range.InsertAfter(MailMergeFields.CurrentDate);
           // The current date is taken when the data file is built, so every template in the batch
           // gets the same value.
           newDataFile.Tables[1].Cell(2, columnIndex++).Range.InsertAfter(DateTime.Today.ToString("MMMM dd, yyyy"));

           newDataFile.Tables[1].Cell(1, columnIndex).Range.InsertAfter(MailMergeFields.ReportBasis);
           // Any basis other than Accrual is labelled Cash here, unlike the sheet, which writes
           // None.
           newDataFile.Tables[1].Cell(2, columnIndex++).Range.InsertAfter(_statementBasis == Basis.Accrual ? MailMergeFields.Accrual : MailMergeFields.Cash);

           newDataFile.SaveAs(ref docName, ref _missing, ref _missing, ref _missing, ref _missing, ref _missing, ref _missing,
            ref _missing, ref _missing, ref _missing, ref _missing, ref _missing, ref _missing, ref _missing, ref _missing, ref _missing);

           // The data file is closed before it is attached, so that Word can open it as a data
           // source.
           newDataFile.Close(ref _false, ref _missing, ref _missing);
          }


         // Attach the data file to the Word Document
         wordDocument.MailMerge.OpenDataSource(_mergeDataFileName, ref _missing, ref _missing, ref _missing, ref _missing, ref _missing,
          ref _missing, ref _missing, ref _missing, ref _missing, ref _missing, ref _missing, ref _missing, ref _missing, ref _missing, ref _missing);
        }
       catch (ArgumentException e)
        {
            // Clearing the name makes the next template rebuild the data file, not attach a bad
            // one.
            _mergeDataFileName = string.Empty;
            throw new QuatalorException("Argument Exception while creating merged data document", e);
        }
    }

 #endregion

    #region Data Members
    /// <summary>
    /// Missing.Value stands in for omitted optional COM arguments. Both fields are objects because
    /// the interop calls take them by ref.
    /// </summary>
    object _missing = System.Reflection.Missing.Value;
    object _false = false;

    // File that holds all of the merge data
    private string _mergeDataFileName;

    // Reference to the Microsoft Word Application
    private Word._Application _wordApp;

    // Statement data
    private Basis _statementBasis;
    private DateRange _statementDateRange;

    // Statement file location
    private string _statementFolderLocation;

    private string _destinationFolder;
    #endregion

  }
}
