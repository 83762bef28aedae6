/*
 * Opens saved statement workbooks in Excel, choosing a path by the customization version that
 * GetReportVersion reads from the file. The dialog overload picks a file, may show a warning for
 * version 2, and hands off to the path overload. That overload opens version 3 files directly,
 * migrates version 2 files by moving their cached StatementBook under the FsdVsto manifest, offers
 * conversion for version 1, and opens converted files through a new empty workbook.
 * GetReportVersion and ExtractStatementXml both rename the source file to the Vsto extension for
 * the read and restore it in finally, and every launch path sets or removes IswEnvironmentVariable
 * just before starting Excel.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Fsd.Common;
using Fsd.Common.QBAccess;
using EvvoNex.Properties;
using Microsoft.VisualStudio.Tools.Applications;
using StatementModel;
using Fsd.UI;
using FsdVstoAdapter;

namespace EvvoNex.Office2003
{
    /// <summary>
    /// Stateless helpers; the two constants below key the same host item and cached data item in
    /// both the version 2 migration and ExtractStatementXml, so they must match the names the
    /// workbook customization caches its data under.
    /// </summary>
    public static class ExcelOpenActions2003
    {
        // Specifies the name of the customization to work with.
        private const string CustomizationName = "EvvoNex.ThisWorkbook";
        // Specifies the name of the cached data to work with.
        private const string CachedDataName = "StatementBook";
    
        #region Open an existing EvvoNex

        /// <summary>
        /// Returns true only for an accessible, non-converted file whose customization version is
        /// 2, the case the open flow migrates and warns about first. An empty name, an inaccessible
        /// file or a converted file gives false without reading the version.
        /// </summary>
        public static bool NeedsOldFileWarning(string currentFileName, string fileName)
        {
            var needsWarning = false;

            if (!string.IsNullOrEmpty(fileName))
            {
                try
                {
                    // Checked before GetReportVersion because that call renames the file and would
                    // fail on a locked one.
                    var accessStatus = FileCreator.IsFileAccessible(fileName);
                    if ((accessStatus == FileAccessStatus.Ok) && !FileCreator.IsConvertedFile(fileName))
                    {
                        // GetReportVersion renames the file and puts it back, so the file on disk
                        // keeps its name once this returns.
                        var version = GetReportVersion(fileName, FilePath.ManifestFsdVsto);
                        needsWarning = (version == 2);
                    }
                }
                catch (ArgumentException ax)
                {
                    // An ArgumentException from the checks or the version read is wrapped so
                    // callers deal only with FsdException.
                    throw new FsdException(ErrorMsgResource.FileOpenFailed, ax);
                }
            }

            return needsWarning;
        }

        /// <summary>
        /// Returns Retry when the user cancels the dialog, so a caller can treat cancel apart from
        /// the other outcomes. It returns None when the user picks the file already open or
        /// declines the old-file warning, and otherwise whatever the path overload returns.
        /// </summary>
        public static DialogResult OpenExistingStatementFile(string currentFileName)
        {
            var result = DialogResult.None;

            try
            {
                using (var openFileDlg = new OpenFileDialog())
                {
                    // Setup the props for modal Open File dialog
                    openFileDlg.Multiselect = false;
                    // Only one file is taken, because everything after this works on a single
                    // FileName.
                    openFileDlg.Filter = FileTypeHelper.ISWReportFilter;
                    // Ensure the latest company name is used.
                    // Configuration contains this value, but it may not be up to date.
                    openFileDlg.InitialDirectory = FilePath.GetDefaultClientStatementFolder(QBDataAccess.GetClientCompanyInfo().CompanyName);

                    // ShowDialog blocks until the user closes the dialog, so FileName is final
                    // when read below.
                    var dialogResult = openFileDlg.ShowDialog();
                    var fileName = openFileDlg.FileName;
                    // The comparison ignores case, so reopening the current workbook under a
                    // differently cased path is still skipped and leaves result as None.
                    if ((dialogResult == DialogResult.OK) &&
                        !string.IsNullOrEmpty(fileName) &&
                        !string.Equals(currentFileName, fileName, StringComparison.CurrentCultureIgnoreCase))
                    {
                        var promptForAction = true;
                        // The warning form is shown only for version 2 files, and only an OK from
                        // it lets the open go ahead.
                        if (NeedsOldFileWarning(currentFileName, fileName))
                        {
                            using (var warnForm = new WarnBeforeOpenForm())
                            {
                                var warnResult = warnForm.ShowDialog();
                                promptForAction = (warnResult == DialogResult.OK);
                            }
                        }

                        if (promptForAction)
                        {
                            result = OpenExistingStatementFile(currentFileName, fileName);
                        }
                    }
                    else if (dialogResult == DialogResult.Cancel)
                    {
                        // Retry marks a user cancel as opposed to None, which covers a refused or
                        // no-op choice.
                        result = DialogResult.Retry;
                    }
                }
            }
            catch (ArgumentException ax)
            {
                throw new FsdException(ErrorMsgResource.FileOpenFailed, ax);
            }

            return result;
        }

        /// <summary>
        /// Opens one file by path and returns None on every branch except the version 1 conversion,
        /// whose result is passed back. Inaccessible files get a locked-file message instead of an
        /// exception, and an empty name does nothing.
        /// </summary>
        public static DialogResult OpenExistingStatementFile(string currentFileName, string fileName)
        {
            var result = DialogResult.None;

            try
            {
                if (!string.IsNullOrEmpty(fileName))
                {
                    // Any status other than Ok is reported to the user as a locked file.
                    var accessStatus = FileCreator.IsFileAccessible(fileName);
                    if (accessStatus == FileAccessStatus.Ok)
                    {
                        // Read once here because every branch that launches Excel passes the
                        // company name along.
                        var companyName = QBDataAccess.GetClientCompanyInfo().CompanyName;

                        // A converted file is not opened itself; instead a new empty workbook is
                        // opened with the file's path passed through the environment variable.
                        if (!FileCreator.IsConvertedFile(fileName))
                        {
                            // Check the version that the file can be opened in.
                            var version = GetReportVersion(fileName, FilePath.ManifestFsdVsto);
                            // If version is 3 or higher we can open the file. For pre-3 versions an error dialog will be displayed.
                            if (version == 3)
                            {
                                // Open in host application...
                                AppManifestWrapper.UpdateManifest(fileName, FilePath.ManifestFsdVsto);

                                // Ensure no environment variable is set so that a new Book is opened...
                                Environment.SetEnvironmentVariable(FileCreator.IswEnvironmentVariable, string.Empty);

                                // Passing string.Empty to SetEnvironmentVariable removes the
                                // variable, so the launched workbook finds no file name to load
                                // from.
                                FileCreator.LaunchAppWithFile(FileCreator.ExternalApps.AppExcel, fileName, companyName);
                            }
                            else if (version == 2)
                            {
                                // Stays empty until the rename below, so the finally block only
                                // tries to restore a file that was actually moved.
                                var resultName = string.Empty;
                                // Set only after the save succeeds, so a failed migration is
                                // logged and Excel is not launched.
                                var needToOpenFile = false;

                                try
                                {
                                    // Open in host application...
                                    // 1. Get the statement data.
                                    // 2. Replace manifest.
                                    // 3. Save to the data.
                                    // 4. Open file in app. This is standard code as it starts the process for all versions.
                                    var book = CustomizationAdapter.ExtractStatementBook(fileName);
                                    if (book != null)
                                    {
                                        // src is built but not read afterwards; dst is the
                                        // manifest the migrated file is bound to.
                                        var src = new Uri(FilePath.ManifestFSDAssembly);
                                        var dst = new Uri(FilePath.ManifestFsdVsto);

                                        // For example, with fileName C:\S\A.qsm and a Vsto
                                        // extension of .ext, resultName is C:\S\A.ext, the name
                                        // the customization APIs below work on.
                                        resultName = Path.ChangeExtension(fileName, FileTypeHelper.GetFileTypeExtension(FileTypeHelper.FileType.Vsto));
                                        // Rename temp file to base data type.
                                        File.Move(fileName, resultName);
                                        // The FsdVsto customization is attached before the
                                        // document is opened, so its cached data host item can be
                                        // looked up by CustomizationName.
                                        ServerDocument.AddCustomization(resultName, dst);

                                        // The StatementBook read out earlier is written back into
                                        // the cache of the newly customized document, so the
                                        // statement data moves across to the new manifest.
                                        var doc = new ServerDocument(resultName);

                                        var hostItem = doc.CachedData.HostItems[CustomizationName];
                                        var dataItem = hostItem.CachedData[CachedDataName];
                                        dataItem.SerializeDataInstance(book);

                                        // Save and Close must both happen before the file is moved
                                        // back to fileName in the finally block.
                                        doc.DeploymentManifestUrl = dst;
                                        doc.Save();
                                        doc.Close();

                                        // Set flag so that the file is opened...
                                        needToOpenFile = true;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Any failure in the migration is only logged, and
                                    // needToOpenFile stays false so nothing is launched.
                                    FsdLogger.LogException(ex);
                                }
                                finally
                                {
                                    // Moves the file back to its original name whether the
                                    // migration worked or not, but never over an existing file at
                                    // fileName.
                                    if (!string.IsNullOrEmpty(resultName) && File.Exists(resultName) && !File.Exists(fileName))
                                    {
                                        File.Move(resultName, fileName);
                                    }
                                }

                                // Ensure no environment variable is set so that a new Book is opened...
                                if (needToOpenFile)
                                {
                                    Environment.SetEnvironmentVariable(FileCreator.IswEnvironmentVariable, string.Empty);

                                    FileCreator.LaunchAppWithFile(FileCreator.ExternalApps.AppExcel, fileName, companyName);
                                }
                            }
                            else if (version == 1)
                            {
                                // A version 1 file is converted only if the user answers OK;
                                // Cancel leaves result as None.
                                var tryConvert = OpsManager.Show(ErrorMsgResource.Convert2009Warning, ErrorMsgResource.Convert2009Caption, MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, 0);
                                if (tryConvert == DialogResult.OK)
                                {
                                    // Try to convert 2009 statement...
                                    result = Convert2009Statement(fileName, true);
                                }
                            }
                            else
                            {
                                // No usable version info, so the file cannot be opened.
                                OpsManager.WarningMessage(ErrorMsgResource.Import2010Invalid, ErrorMsgResource.QswStdWarningCaption);
                            }
                        }
                        else
                        {
                            // Create empty statement file...
                            var newFileName = FileCreator.CreateEmptyFsdWorkbook(companyName, string.Empty);
                            // Name the file as the ISW file it is created from...
                            Environment.SetEnvironmentVariable(FileCreator.IswEnvironmentVariable, fileName);

                            FileCreator.LaunchAppWithFile(FileCreator.ExternalApps.AppExcel, newFileName, companyName);
                        }
                    }
                    else
                    {
                        // The return value of this message is ignored; result stays None.
                        OpsManager.Show(ErrorMsgResource.FileOpenLocked, ErrorMsgResource.FileOpenLockedCaption,
                            MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, 0);
                    }
                }
            }
            catch (ArgumentException ax)
            {
                throw new FsdException(ErrorMsgResource.FileOpenFailed, ax);
            }

            return result;
        }

        /// <summary>
        /// Returns the customization version, or 0 when the file has no readable customization. The
        /// file is renamed to the Vsto extension for the read and moved back in finally. Null or
        /// empty arguments throw ArgumentNullException, and missing files throw FsdException before
        /// any rename is done.
        /// </summary>
        public static int GetReportVersion(string fileName, string assemblyWithPath)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentNullException("fileName");
            }
            if (string.IsNullOrEmpty(assemblyWithPath))
            {
                throw new ArgumentNullException("assemblyWithPath");
            }

            if (!File.Exists(fileName))
            {
                throw new FsdException(string.Format(CultureInfo.CurrentCulture, ErrorMsgResource.FileNotFound, fileName));
            }
            if (!File.Exists(assemblyWithPath))
            {
                throw new FsdException(string.Format(CultureInfo.CurrentCulture, ErrorMsgResource.AssemblyNotFound, assemblyWithPath));
            }

            // 0 is returned when GetCustomizationVersion throws, which the open flow treats as
            // having no usable version.
            var version = 0;

            ServerDocument doc = null;
            string resultName = null;
            string renameName = null;
            try
            {
                var typeName = FileTypeHelper.GetFileTypeExtension(FileTypeHelper.FileType.Vsto);
                // Ensure a tmp file can be used...
                resultName = Path.ChangeExtension(fileName, typeName);
                // If another file already holds the temporary name, it is moved to a backup name
                // first. For example, if A.ext already exists next to A.qsm, it goes to the name
                // FindBackupName picks and is moved back to A.ext in finally. The check is skipped
                // when the file already has that extension.
                if (File.Exists(resultName) && !string.Equals(resultName, fileName, StringComparison.CurrentCultureIgnoreCase))
                {
                    renameName = AppManifestWrapper.FindBackupName(resultName);
                    File.Move(resultName, renameName);
                }
                // From here until finally, the statement file exists only under resultName.
                File.Move(fileName, resultName);

                // Try to read customizations...
                try
                {
                    // A file without a customization makes this throw, which is swallowed so
                    // version stays 0.
                    version = ServerDocument.GetCustomizationVersion(resultName);
                }
                catch (Exception)
                {
                    // Ignore these exceptions; the file may not be customized at all...
                }
            }
            catch (IOException iox)
            {
                // IO, argument, access and unsupported path errors during the rename are all
                // wrapped in FsdException carrying the inner message.
                throw new FsdException(string.Format(CultureInfo.CurrentCulture, ErrorMsgResource.StatementOpenFailedException, iox.Message), iox);
            }
            catch (ArgumentException ax)
            {
                throw new FsdException(string.Format(CultureInfo.CurrentCulture, ErrorMsgResource.StatementOpenFailedException, ax.Message), ax);
            }
            catch (UnauthorizedAccessException uax)
            {
                throw new FsdException(string.Format(CultureInfo.CurrentCulture, ErrorMsgResource.StatementOpenFailedException, uax.Message), uax);
            }
            catch (NotSupportedException nsx)
            {
                throw new FsdException(string.Format(CultureInfo.CurrentCulture, ErrorMsgResource.StatementOpenFailedException, nsx.Message), nsx);
            }
            catch (Exception ex)
            {
                var msg = ex.Message;
            }
            finally
            {
                if (doc != null)
                {
                    doc.Close();
                }

                // The restore runs even after a failure, but only when a temporary name was worked
                // out, and it undoes the renames in reverse order: the statement file first, then
                // the backup.
                if (!string.IsNullOrEmpty(resultName))
                {
                    try
                    {
                        // Ensure the file is moved back again...
                        if (File.Exists(resultName) && !File.Exists(fileName))
                        {
                            File.Move(resultName, fileName);
                        }
                        if (!string.IsNullOrEmpty(renameName) && File.Exists(renameName))
                        {
                            // Rename file back to original name...
                            File.Move(renameName, resultName);
                        }
                    }
                    catch (IOException iox)
                    {
                        // Restore failures are only logged, so an exception from the try block is
                        // not hidden by one from here.
                        FsdLogger.LogException(iox);
                    }
                    catch (ArgumentException ax)
                    {
                        FsdLogger.LogException(ax);
                    }
                    catch (UnauthorizedAccessException uax)
                    {
                        FsdLogger.LogException(uax);
                    }
                    catch (NotSupportedException nsx)
                    {
                        FsdLogger.LogException(nsx);
                    }
                }
            }

            return version;
        }

        /// <summary>
        /// Converts a version 1 statement by creating an empty workbook in a subfolder named after
        /// the old file and writing the first statement as XML next to it. It returns OK once Excel
        /// is launched and Retry when the target already exists or nothing was extracted.
        /// </summary>
        private static DialogResult Convert2009Statement(string fileName, bool promptIfExistingFile)
        {
            var result = DialogResult.Retry;

            try
            {
                var companyName = QBDataAccess.GetClientCompanyInfo().CompanyName;
                // The empty workbook is made first, because its folder is the base for the
                // conversion subfolder.
                var newFileName = FileCreator.CreateEmptyFsdWorkbook(companyName, string.Empty);

                // For example, with newFileName D:\Out\Book1.ext and fileName C:\Old\Jan.qsm,
                // folder is D:\Out\Jan and newPathfileName becomes D:\Out\Jan\Book1.ext.
                var folder = Path.Combine(Path.GetDirectoryName(newFileName), Path.GetFileNameWithoutExtension(fileName));
                if (!Directory.Exists(folder))
                {
                    Directory.CreateDirectory(folder);
                }

                var newPathfileName = Path.Combine(folder, Path.GetFileName(newFileName));
                // folder now holds D:\Out\Jan\Jan.qsm, which is checked to see whether this
                // statement was converted before.
                folder = Path.Combine(folder, Path.GetFileName(fileName));
                if (File.Exists(folder))
                {
                    if (promptIfExistingFile)
                    {
                        OpsManager.WarningMessage(ErrorMsgResource.StatementFolderAlreadyExistsMessage, ErrorMsgResource.StatementFolderAlreadyExistsCaption);
                    }
                    // Returns Retry and leaves the new empty workbook where CreateEmptyFsdWorkbook
                    // put it.
                    return result;
                }
                
                File.Move(newFileName, newPathfileName);
                newFileName = newPathfileName;
                // The extracted statement goes to D:\Out\Jan\Jan.xml in the example, beside the
                // moved workbook.
                folder = Path.ChangeExtension(folder, ".xml");

                // ExtractStatementXml reads with the older FSD assembly manifest, unlike
                // GetReportVersion which checks against FsdVsto.
                if (ExtractStatementXml(fileName, FilePath.ManifestFSDAssembly, folder))
                {
                    // The XML path is passed to the new workbook through the environment variable,
                    // and unlike the other launches no company name is given.
                    Environment.SetEnvironmentVariable(FileCreator.IswEnvironmentVariable, folder);

                    FileCreator.LaunchAppWithFile(FileCreator.ExternalApps.AppExcel, newFileName);

                    result = DialogResult.OK;
                }
            }
            catch (IOException iox)
            {
                // Each file system error is wrapped in the same FileOpenFailed FsdException.
                throw new FsdException(ErrorMsgResource.FileOpenFailed, iox);
            }
            catch (ArgumentException ax)
            {
                throw new FsdException(ErrorMsgResource.FileOpenFailed, ax);
            }
            catch (UnauthorizedAccessException uax)
            {
                throw new FsdException(ErrorMsgResource.FileOpenFailed, uax);
            }
            catch (NotSupportedException nsx)
            {
                throw new FsdException(ErrorMsgResource.FileOpenFailed, nsx);
            }

            return result;
        }

        /// <summary>
        /// Writes the first Statement from the file's cached StatementBook to statementName. It
        /// returns true only when the file is customized, its cache is enabled and the book holds
        /// at least one statement; otherwise it returns false and writes nothing. Renames work as
        /// in GetReportVersion and are undone in finally.
        /// </summary>
        public static bool ExtractStatementXml(string qsmFile, string assemblyWithPath, string statementName)
        {
            if (string.IsNullOrEmpty(qsmFile))
            {
                throw new ArgumentNullException("qsmFile");
            }
            if (string.IsNullOrEmpty(assemblyWithPath))
            {
                throw new ArgumentNullException("assemblyWithPath");
            }
            if (string.IsNullOrEmpty(statementName))
            {
                throw new ArgumentNullException("statementName");
            }

            ServerDocument doc = null;
            string resultName = null;
            string renameName = null;
            var extractedStatement = false;
            try
            {
                var typeName = FileTypeHelper.GetFileTypeExtension(FileTypeHelper.FileType.Vsto);
                // Ensure a tmp file can be used...
                resultName = Path.ChangeExtension(qsmFile, typeName);
                // Same temporary-name handling as GetReportVersion: a clashing file is backed up
                // and put back afterwards.
                if (File.Exists(resultName) && !string.Equals(resultName, qsmFile, StringComparison.CurrentCultureIgnoreCase))
                {
                    renameName = AppManifestWrapper.FindBackupName(resultName);
                    File.Move(resultName, renameName);
                }
                File.Move(qsmFile, resultName);

                // Ready to try to extract data
                if (ServerDocument.IsCustomized(resultName))
                {
                    // The document is opened only for customized files, and the finally block
                    // closes it before the renames are undone.
                    doc = new ServerDocument(resultName);
                    if (ServerDocument.IsCacheEnabled(resultName))
                    {
                        var hostItem = doc.CachedData.HostItems[CustomizationName];
                        var dataItem = hostItem.CachedData[CachedDataName];
                        // Read the statement book from the cached data xml.
                        var book = StatementBook.ReadXml(dataItem.Xml);
                        // There can only be one Statement inside the book...
                        if (book != null && book.Statements != null && book.Statements.Count > 0)
                        {
                            // Only Statements[0] is written; any further statements in the book
                            // are ignored.
                            StatementModel.Statement.Write(statementName, book.Statements[0]);
                            extractedStatement = true;
                        }
                    }
                }
            }
            catch (IOException iox)
            {
                // Unlike GetReportVersion, the message holds the temporary file name rather than
                // the exception text.
                throw new FsdException(string.Format(CultureInfo.CurrentCulture, ErrorMsgResource.StatementOpenFailedException, resultName), iox);
            }
            catch (ArgumentException ax)
            {
                throw new FsdException(string.Format(CultureInfo.CurrentCulture, ErrorMsgResource.StatementOpenFailedException, resultName), ax);
            }
            catch (UnauthorizedAccessException uax)
            {
                throw new FsdException(string.Format(CultureInfo.CurrentCulture, ErrorMsgResource.StatementOpenFailedException, resultName), uax);
            }
            catch (NotSupportedException nsx)
            {
                throw new FsdException(string.Format(CultureInfo.CurrentCulture, ErrorMsgResource.StatementOpenFailedException, resultName), nsx);
            }
            finally
            {
                if (doc != null)
                {
                    // Closing first releases the document so the file can be moved back to its
                    // original name.
                    doc.Close();
                }

                if (!string.IsNullOrEmpty(resultName))
                {
                    try
                    {
                        // Ensure the file is moved back again...
                        if (File.Exists(resultName) && !File.Exists(qsmFile))
                        {
                            File.Move(resultName, qsmFile);
                        }
                        if (!string.IsNullOrEmpty(renameName) && File.Exists(renameName))
                        {
                            // Rename file back to original name...
                            File.Move(renameName, resultName);
                        }
                    }
                    catch (IOException iox)
                    {
                        // Restore failures are only logged, so they never replace the result or an
                        // exception from the try block.
                        FsdLogger.LogException(iox);
                    }
                    catch (ArgumentException ax)
                    {
                        FsdLogger.LogException(ax);
                    }
                    catch (UnauthorizedAccessException uax)
                    {
                        FsdLogger.LogException(uax);
                    }
                    catch (NotSupportedException nsx)
                    {
                        FsdLogger.LogException(nsx);
                    }
                }
            }

            return extractedStatement;
        }
        #endregion
    }
}
