/*
 * Implements the Word 2003 actions of IWordActions: it creates a blank template and opens it in
 * Word, mail-merges a single document into a temporary preview copy, launches Word on an existing
 * file, shows toolbar help, and lets the user pick templates to open. CreateNewDocumentTemplate
 * and OpenWordDocument both reach Word through LaunchNewWordAppWithDoc, which starts a separate
 * Word instance on each call. File and argument errors are rethrown as QuatalorException with the
 * original as the inner exception. The only shared value is the constant preview folder name.
 */
using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.Word;
using System.IO;
using Fsd.Common;
using Quatalor = Fsd;
using QuatalorException = Fsd.Common.FsdException;
using EvvoNex.Properties;
using Fsd.UI;
using System.Windows.Forms;

namespace EvvoNex.Office2003
{
    /// <summary>
    /// Holds no instance state, so every call stands alone.
    /// </summary>
    public class WordActions2003 : IWordActions
    {
        #region Constructor
        public WordActions2003()
        {
        }
        #endregion

        /// <summary>
        /// Subfolder of the user's temp path that receives every merged preview, so the same source
        /// file name always maps to the same preview path.
        /// </summary>
        private const string _tempPreviewFolder = "ISW_PREVIEW_2003";

        #region IWordActions Members
        public void CreateNewDocumentTemplate()
        {
            try
            {
                // GetTempFileName creates an empty file with a unique name, and the move renames
                // it to the template extension. File.Move throws IOException if a file with the
                // new name already exists, which the catch blocks below wrap.
                string tempFileName = System.IO.Path.GetTempFileName();
                string tempWordXDocumentTemplateFileName = Path.ChangeExtension(tempFileName, FileTypeHelper.WordTemplate2003Extension);
                // The template is launched with addFile true, so Word makes a new document based
                // on it and the lock check is skipped.
                File.Move(tempFileName, tempWordXDocumentTemplateFileName);

                //Launch Word with the new template
                LaunchNewWordAppWithDoc(tempWordXDocumentTemplateFileName, false, true);
            }
            catch (IOException ex)
            {
                // The four catches share one message. Other exception types, including the
                // QuatalorException that LaunchNewWordAppWithDoc raises itself, pass through
                // unchanged.
                throw new QuatalorException("Error while creating new template file", ex);
            }
            catch (ArgumentException ex)
            {
                throw new QuatalorException("Error while creating new template file", ex);
            }
            catch (UnauthorizedAccessException ex)
            {
                throw new QuatalorException("Error while creating new template file", ex);
            }
            catch (NotSupportedException ex)
            {
                throw new QuatalorException("Error while creating new template file", ex);
            }
        }

        /// <summary>
        /// Same as the two-argument overload with no info file.
        /// </summary>
        public string CreatePreviewDocument(string previewFileName)
        {
            return CreatePreviewDocument(previewFileName, string.Empty);
        }

        /// <summary>
        /// Merges just this one file into the preview folder and returns that folder combined with
        /// the source file's name. For example, C:\docs\letter.dot gives
        /// &lt;temp&gt;\ISW_PREVIEW_2003\letter.dot. The returned path is built, not checked for
        /// existence.
        /// </summary>
        public string CreatePreviewDocument(string previewFileName, string infoFileName)
        {
            // This initial value is never returned, because every path that skips the assignment
            // below ends in a throw.
            string previewFilePath = "";

            try
            {
                // Create Mailmerge object which contains helper functions to launch Word and mailmerge a doc
                MailMerge2003 mm = new MailMerge2003(Basis.None, new DateRange(), System.IO.Path.GetTempPath());

                //create the list of files to Mailmerge
                List<string> mergeListDocuments = new List<string>();
                mergeListDocuments.Add(previewFileName);

                //Create the temp folder to store the mailmerged preview doc 
                string tempMergedPreviewDir = Path.Combine(System.IO.Path.GetTempPath(), WordActions2003._tempPreviewFolder);
                // CreateDirectory does nothing when the folder already exists, so repeated
                // previews reuse it.
                Directory.CreateDirectory(tempMergedPreviewDir);

                //Call the Preview doc method
                mm.CreateMergedDocs2003(mergeListDocuments, tempMergedPreviewDir, infoFileName);

                //Get the Preview FileName From Tmp folder
                previewFilePath = Path.Combine(tempMergedPreviewDir, Path.GetFileName(previewFileName));
            }
            catch (ArgumentException ex)
            {
                throw new QuatalorException("Error while creating preview document", ex);
            }
            catch (IOException ex)
            {
                throw new QuatalorException("Error while creating preview document", ex);
            }
            catch (UnauthorizedAccessException ex)
            {
                throw new QuatalorException("Error while creating preview document", ex);
            }
            catch (NotSupportedException ex)
            {
                throw new QuatalorException("Error while creating preview document", ex);
            }

            return previewFilePath;
        }

        /// <summary>
        /// fileName is the file to open, addFile chooses a new document based on the file over
        /// opening the file itself, and disableAllControls disables every command bar. If the file
        /// does not exist, the method returns silently without starting Word.
        /// </summary>
        public void LaunchNewWordAppWithDoc(string fileName, bool disableAllControls, bool addFile)
        {            
            // Empty names are rejected as well as null. Both throw ArgumentNullException before
            // the try block, so this is the only case not wrapped in QuatalorException.
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentNullException("fileName");
            }

            try
            {
                if (File.Exists(fileName))
                {
                    if (!addFile)
                    {
                        // The lock check runs only when the file itself will be edited. Locked or
                        // inaccessible files produce a warning and a normal return, not an
                        // exception.
                        FileAccessStatus openStatus = FileCreator.IsFileAccessible(fileName);

                        if (openStatus == FileAccessStatus.OpenExclusiveByAnotherUser)
                        {
                            OpsManager.WarningMessage(string.Format(ErrorMsgResource.WordDocumentAlreadyOpen, Path.GetFileName(fileName)));
                            return;
                        }
                        else
                            if (openStatus == FileAccessStatus.NoAccess)
                            {
                                OpsManager.WarningMessage(string.Format(ErrorMsgResource.WordDocumentAccessDenied, Path.GetFileName(fileName)));
                                return;
                            }
                    }

                    // Word interop takes its arguments as ref object, so the path is boxed here.
                    object oFileToOpen = fileName;

                    // Optional parameters; specify that there are none.
                    object oMissing = System.Type.Missing;

                    // Create an instance of Word, and return the Application object.
                    Microsoft.Office.Interop.Word._Application wordApp = new Microsoft.Office.Interop.Word.ApplicationClass();

                    Microsoft.Office.Interop.Word.Document wordDoc = null;
                    // Documents.Add treats the file as a template and leaves it untouched, while
                    // Open edits the file directly.
                    if (addFile)
                    {
                        // Create a new document based on the file passed in 
                        wordDoc = wordApp.Documents.Add(ref oFileToOpen,
                            ref oMissing, ref oMissing, ref oMissing);
                    }
                    else
                    {
                        // Call the open method to pass the path to the file to be opened            
                        wordDoc = wordApp.Documents.Open(ref oFileToOpen,
                            ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing,
                            ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing,
                            ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing);
                    }


                    // The two flag branches are exclusive: either every command bar is disabled,
                    // or only the bars whose names contain the product name are made visible.
                    if (disableAllControls)
                    {
                        foreach (Microsoft.Office.Core.CommandBar commandBar in wordApp.CommandBars)
                        {
                            commandBar.Enabled = false;
                        }
                    }

                    //make sure the product's own toolbars are visible
                    if (!disableAllControls)
                    {
                        foreach (Microsoft.Office.Core.CommandBar commandBar in wordApp.CommandBars)
                        {
                            if (commandBar.Name.Contains(ProductInfo.ProductNameWithoutIntuit))
                            {
                                commandBar.Visible = true;
                            }
                        }
                    }


                    // Marking Normal as saved stops Word from asking to save the global template
                    // when this instance closes.
                    wordApp.NormalTemplate.Saved = true;
                    // Make this instance of Word visible.
                    wordApp.Visible = true;
                    // Activate brings the new Word window to the foreground before the document is
                    // selected.
                    wordApp.Activate();

                    // Select the opened document.
                    wordDoc.Select();
                }
            }

            catch (Exception ex)
            {
                // Any failure, including COM errors from Word, is wrapped with the file name in
                // the message.
                throw new QuatalorException(string.Format("Error while launching Word with file {0}", fileName), ex);
            }
        }

        public void LaunchWordHelp(string helpFolderPath)
        {
            // Opens a fixed help topic key from the given help folder.
            FsdHelp.TopicHelp("Word2003ToolbarHelpButton", helpFolderPath);
        }

        public void OpenWordDocument()
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();

            //Filter(this.openFileDialog1.Filter) for open file dialog
            openFileDialog.Filter = "Word Templates (*.dot,*.dotx )|*.dot;*.dotx";

            //Multiselect(this.openFileDialog1.Multiselect) for open file dialog
            openFileDialog.Multiselect = true;

            // Shows the dialog modally; Cancel or closing it opens nothing.
            DialogResult result = openFileDialog.ShowDialog();

            //result(DialogResult.OK) from the open file dialog
            if (result == DialogResult.OK)
            {
                // Each chosen file goes through the lock check and opens in its own Word instance.
                // A locked file only warns, but an exception from one file stops the remaining
                // ones.
                foreach (string filePath in openFileDialog.FileNames)
                {
                    LaunchNewWordAppWithDoc(filePath, false, false);
                }
            }
        }
        #endregion IWordActions Members

    }
}
