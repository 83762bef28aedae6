/*
 * Lists every file of the clients in UpgradeClients in a grid, lets the user change the check
 * marks, and upgrades the checked files one at a time on a BackgroundWorker. Load asks the
 * controller which of InitialFiles are checked, builds a BindingFileInfoList from that answer and
 * binds it to the grid. The Upgrade click runs the process pre-check and the network-drive prompt
 * on the UI thread, then hands the approval to DoWork. DoWork runs a drive check and a lock check
 * for each checked row before calling the controller, and writes the outcome into the row's
 * Status. RunWorkerCompleted resets the controls and offers the summary log when any file failed,
 * while Stop and the close box only request a cancellation that the loop checks before each file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;

using QfmCommon.Exceptions;
using QfmCommon.Utilities;
using QfmController;
using QfmController.ControllerInterface;
using QfmController.FileOperations;
using QfmModel;
using FenriVexFileManager.Properties;

using MessageResource = FenriVexFileManager.Properties.MessageResource;
using ErrorMessages = FenriVexFileManager.Properties.ErrorMessages;

namespace FenriVexFileManager.Forms
{
    public partial class UpgradeForm : Form
    {
        /// <summary>
        /// Rows shown in the grid; DoWork reads it on the worker thread and changes each row's
        /// Status there, and the UI thread repaints the grid on each progress report.
        /// </summary>
        private BindingFileInfoList _bindingList;
        private IUpgradeController _controller;
        private ClientFileCollection _filesToUpgrade;
        private ClientFileCollection _initialFiles;
        private ClientCollection _upgradeClients;
        private ClientCollection _successfullyUpgradedClients;
        /// <summary>
        /// Static, so every UpgradeForm instance shares it; DoWork resets it to zero at the start
        /// of each run, and RunWorkerCompleted reads it to decide whether to offer the log.
        /// </summary>
        private static int _failedUpgradeCount;

        /// <summary>
        /// Must be set before the form loads, because UpgradeForm_Load passes it to the controller.
        /// </summary>
        public ClientFileCollection InitialFiles
        {
            get { return _initialFiles; }
            set { _initialFiles = value; }
        }

        /// <summary>
        /// Must be set before the form loads; the grid gets one row per file of each of these
        /// clients, and rows are matched back to clients and files by name and location.
        /// </summary>
        public ClientCollection UpgradeClients
        {
            get { return _upgradeClients; }
            set { _upgradeClients = value; }
        }

        /// <summary>
        /// Stays null until an upgrade has run; each run replaces it with a new collection that
        /// holds every client with at least one successful file, each client added once.
        /// </summary>
        public ClientCollection SuccessfullyUpgradedClients
        {
            get { return _successfullyUpgradedClients; }
        }

        public UpgradeForm()
        {
            InitializeComponent();
        }

        private void UpgradeForm_Load(object sender, EventArgs e)
        {
            // Returns early so the designer can load the form without creating a controller or
            // reading UpgradeClients.
            if (this.DesignMode)
                return;

            _controller = new UpgradeController();

            _filesToUpgrade = _controller.ListCheckedFiles(_upgradeClients, _initialFiles) as ClientFileCollection;

            BindFilesToGrid();

            ButtonSummaryLog.Enabled = DoesSummaryErrorLogExist();

            // With no rows there is nothing to upgrade, so the button stays disabled.
            UpgradeButton.Enabled = (UpgradeGridView.Rows.Count > 0);
        }

        /// <summary>
        /// Called from the click handler on the UI thread, so the form is unresponsive during the
        /// five-second wait. Returns false, after a warning, when other FenriVex processes are
        /// still running, and the upgrade is then not started.
        /// </summary>
        private static bool AreBatchUpgradePreChecksReady()
        {
            bool areReady = false;

            //if other QB processes are running then stop processing; 
            if (QBUpgradeHelper.AreOtherFenriVexProcessesRunning())
            {
                // QuickStart processes are closed first, and the second check only looks for the
                // processes that remain after that.
                QBUpgradeHelper.CloseQuickStartProcessesIfAny();

                //wait five seconds after closing quickstart processes
                Thread.Sleep(5000);

                //try again to see if non-user Qbwx processes are running
                if (QBUpgradeHelper.AreOtherFenriVexProcessesRunning())
                {
                    //we still failed
                    string message = string.Format(ErrorMessages.MessageOtherFenriVexRunning, QfmCommon.Properties.Resources.ProductName);
                    // The warning is the only feedback; the caller sees false and does not start
                    // the worker.
                    QfmMessages.DisplayWarningMessage(message, ErrorMessages.CaptionUpdateError);
                }
                else
                {
                    //we are OK now
                    areReady = true;
                }
            }
            else
            {
                areReady = true;
            }

            return areReady;
        }

        private void BindFilesToGrid()
        {
            CreateBindingList();

            UpgradeGridView.AutoGenerateColumns = false;
            UpgradeGridView.DataSource = _bindingList;

            //clear all grid selected rows, not just the first to contain data
            UpgradeGridView.ClearSelection();

            int firstSelectedIdx = -1;
            // Every checked row gets selected; the index kept after the loop is that of the last
            // checked row, because each match overwrites it.
            for (int idx = 0; idx < UpgradeGridView.Rows.Count; idx++)
            {
                DataGridViewRow currRow = UpgradeGridView.Rows[idx];
                BindingFileInfo fileInfo = currRow.DataBoundItem as BindingFileInfo;
                if (fileInfo != null)
                {
                    if (fileInfo.IsChecked)
                    {
                        currRow.Selected = true;
                        firstSelectedIdx = idx;
                    }
                }
            }

            //the list of files should all be checked, if UpgradeAll, so first row should always be selected
            //if the list is not empty.
            if ((UpgradeGridView.Rows.Count > 0) && (firstSelectedIdx == -1))
            {
                UpgradeGridView.Rows[0].Selected = true;
                firstSelectedIdx = 0;
            }

            //scroll so the first selected row is at the bottom of the grid (if there is more than one page of rows)
            firstSelectedIdx = firstSelectedIdx - UpgradeGridView.DisplayedRowCount(false) + 1;
            if (firstSelectedIdx > 0)
            {
                UpgradeGridView.FirstDisplayedScrollingRowIndex = firstSelectedIdx;
            }
        }

        private bool CancelFormClose()
        {
            bool handled = false;

            // Returns true whether the user answers Yes or No, so that every close or Cancel
            // attempt is blocked while the worker runs. Yes only requests cancellation; the form
            // stays open until the user closes it after the worker stops.
            if (UpgradeBackgroundWorker.IsBusy)
            {
                DialogResult res = QfmMessages.DisplayWarningMessage(
                    MessageResource.CancelUpgradeMessage,
                    MessageResource.AreYouSureCaption,
                    MessageBoxButtons.YesNo,
                    MessageBoxDefaultButton.Button2);
                if (DialogResult.Yes == res)
                {
                    UpgradeBackgroundWorker.CancelAsync();
                    CancelLabel.Visible = true;
                }
                handled = true;
            }

            return handled;
        }

        private void CreateBindingList()
        {
            // A row is added for every file of every client, not only for files the controller
            // listed; whether the file's path is in _filesToUpgrade is passed to the row as one of
            // its flags.
            _bindingList = new BindingFileInfoList();
            
            foreach (Client client in _upgradeClients)
            {
                foreach (ClientFile file in client.ClientFiles)
                {
                    bool containsFile = _filesToUpgrade.Contains(file.FilePath);
                    BindingFileInfo info = new BindingFileInfo(
                        client.Name,
                        file.Name,
                        true,
                        containsFile,
                        file.FilePath,
                        string.Empty,
                        file.Version);

                    _bindingList.Add(info);
                }
            }
        }

        private ClientFile GetBoundFile(BindingFileInfo info)
        {
            // Returns null when the client name or the file location is not found, for example
            // when the collections no longer match the rows; every caller skips such rows.
            if (_upgradeClients.Contains(info.ClientName))
            {
                Client client = _upgradeClients[info.ClientName];

                if (client.ClientFiles.Contains(info.Location))
                {
                    return client.ClientFiles[info.Location];
                }
            }

            return null;
        }

        /// <summary>
        /// Counts every checked row, including rows whose file GetBoundFile cannot find, so the
        /// result can be larger than the number of files DoWork actually processes.
        /// </summary>
        private int GetCheckedCount()
        {
            int checkedCount = 0;

            foreach (BindingFileInfo info in _bindingList)
            {
                if (info.IsChecked)
                {
                    checkedCount++;
                }
            }

            return checkedCount;
        }

        /// <summary>
        /// Sets IsChecked on every row and invalidates the grid so the check boxes are repainted
        /// with the new values; it does nothing before the list is built.
        /// </summary>
        private void SelectAllFiles(bool enable)
        {
            if (_bindingList != null)
            {
                foreach (BindingFileInfo info in _bindingList)
                {
                    info.IsChecked = enable;
                }

                UpgradeGridView.Invalidate();
            }
        }

        /// <summary>
        /// Check if the batch summary log file exists 
        /// </summary>
        /// <returns></returns>
        private bool DoesSummaryErrorLogExist()
        {
            bool exists = false;

            string logFileName = QfmFileUtilities.BatchUpgradeSummaryLogFile;
            // The result only sets the initial Enabled state of the log button; RunWorkerCompleted
            // enables the button again after any failed upgrade.
            if (File.Exists(logFileName))
            {
                exists = true;
            }
            return exists;
        }

        /// <summary>
        /// Method to call when user clicks on "View Log" button
        /// </summary>
        private void ViewSummaryLog()
        {
            string logFileName = QfmFileUtilities.BatchUpgradeSummaryLogFile;

            // Called both from the log button and from RunWorkerCompleted. Failures to start
            // Notepad are rethrown as QfmException with the original exception inside, and the
            // caller is left to handle them.
            try
            {
                if (File.Exists(logFileName))
                {
                    Process.Start("notepad.exe", logFileName);
                }
                else
                {
                    QfmMessages.DisplayWarningMessage(
                        MessageResource.BatchSummaryLogFileNotFound,
                        MessageResource.BatchSummaryLogFileNotFoundCaption);
                }
            }
            catch (InvalidOperationException ioe)
            {
                throw new QfmException("Error while loading batch summary log file", ioe);
            }
            catch (Win32Exception we)
            {
                throw new QfmException("Error while loading batch summary log file", we);
            }
            catch (FileNotFoundException fnf)
            {
                throw new QfmException("Error while loading batch summary log file", fnf);
            }
        }

        private void UpgradeButton_Click(object sender, EventArgs e)
        {
            // The pre-check may block the UI thread for five seconds, and the upgrade is only
            // started when it returns true.
            if ((_bindingList != null) && AreBatchUpgradePreChecksReady())
            {
                //ask user about network upgrades
                bool upgradeNetwork = DoesUserApproveNetworkUpgrades();
                               
                UpgradeProgress.Visible = true;
                UpgradeProgress.MarqueeAnimationSpeed = 30;
                UpgradeProgress.Style = ProgressBarStyle.Marquee;
                ButtonCancel.Text = MessageResource.Stop;
                // Disabled until RunWorkerCompleted, since RunWorkerAsync throws while the worker
                // is still busy.
                UpgradeButton.Enabled = false;
                UpgradeBackgroundWorker.RunWorkerAsync(upgradeNetwork);
            }
        }

        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            // The button's DialogResult of Cancel is set on the form before this Click handler
            // runs; resetting it to None here keeps the form open while an upgrade is running.
            DialogResult = (CancelFormClose() ? DialogResult.None : DialogResult.Cancel);
        }

        private void ButtonSummaryLog_Click(object sender, EventArgs e)
        {
            ViewSummaryLog();
        }

        private void UpgradeForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Covers the close box and Alt+F4, which bypass ButtonCancel_Click.
            e.Cancel = CancelFormClose();
        }

        private void UpgradeBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread, so it must not touch controls; it reports progress
            // instead and leaves repainting to ProgressChanged.
            BackgroundWorker worker = sender as BackgroundWorker;

            // add couple of empty lines for separation from the previous operations log on home page
            QfmLogger.LogEmptyLines(3);
            QfmLogger.LogMessage(" ***** UPGRADE PROCESS STARTING ***** ");

            // add to log the specific file(s) to upgrade
            int[] indexList = LogFilesSelectedForUpgrade();

            QfmLogger.LogEmptyLines(3);

            if (_bindingList != null)
            {
                int checkedCount = GetCheckedCount();
                // processIndex is reported before and after each file. With two checked files the
                // reported values are 1, 1, 2, 2, each against a total of 2.
                int processIndex = 1;
                _failedUpgradeCount = 0;
                bool headerLogged = false;

                _successfullyUpgradedClients = new ClientCollection();

                // True only when the user answered Yes to the network prompt, and is passed on to
                // the drive check for each file.
                bool upgradeNetwork = (bool)e.Argument;

                // Iterates over only the indexes from LogFilesSelectedForUpgrade, so the IsChecked
                // and null-file checks below only matter when a row changes after that list is
                // built.
                for (int idx = 0; idx < indexList.Length; idx++)
                {
                    int i = indexList[idx];
                    QfmLogger.LogMessage("processing file " + i);
                    BindingFileInfo info = _bindingList[i];

                    // stop updates
                    if (worker.CancellationPending)
                    {
                        // Leaves without setting e.Cancel, and files already done keep their
                        // Status. Cancellation is only seen here, so a file already being
                        // upgraded, including its one-minute pause, finishes first.
                        QfmLogger.LogMessage("upgrading cancelled");
                        return;
                    }

                    if (info.IsChecked)
                    {
                        ClientFile file = GetBoundFile(info);

                        // Log batch upgrade titles before upgrading the first file in the list
                        if (!headerLogged)
                        {
                            BatchUpgradeLogger.LogBatchUpgradeTitleMessage();
                            headerLogged = true;
                        }

                        if (file != null)
                        {
                            try
                            {
                                QfmLogger.LogMessage(string.Format("upgrading file {0} of {1}, {2}",
                                    idx + 1, checkedCount, file.FilePath));

                                // The new Status is painted by the ProgressChanged handler, which
                                // invalidates the grid on the UI thread.
                                info.Status = Resources.UpgradeStatusTextInProgress;

                                worker.ReportProgress(processIndex, checkedCount);

                                //before upgrading, check for unsupported drive

                                string unsupportedDriveErrMessage = QBUpgrader.Instance.DetermineUnsupportedDriveMessage(file.FullPath, info.ClientName, upgradeNetwork);

                                if (string.IsNullOrEmpty(unsupportedDriveErrMessage))
                                {
                                    //before upgrading, check if file is locked.
                                    unsupportedDriveErrMessage = QBUpgradeHelper.CheckIfQbwFileIsLockedForBatchUpdate(file.FullPath,
                                        info.ClientName);

                                    if (string.IsNullOrEmpty(unsupportedDriveErrMessage))
                                    {
                                        //no error in the batch file pre-check.
                                        //This means file is not locked, file is of proper file type, it is readonly (or not readonly but SDK path).
                                        unsupportedDriveErrMessage = _controller.UpgradeFile(file, info.ClientName);

                                        // TimeSpan(days, hours, minutes, seconds) gives a
                                        // one-minute pause on the worker thread after each file
                                        // that reaches the upgrade call.
                                        Thread.Sleep(new TimeSpan(0, 0, 1, 0));
                                    }
                                    else
                                    {
                                        //log pre-check mismatch error
                                        QfmLogger.LogMessage("file locked by someone else: " + unsupportedDriveErrMessage);
                                    }
                                }
                                else
                                {
                                    //log unsupported drive network error for batch upgrade
                                    QfmLogger.LogMessage("non-approved network upgrade: " + unsupportedDriveErrMessage);
                                }

                                if (unsupportedDriveErrMessage.Equals(Resources.UpgradeStatusTextSuccess, StringComparison.CurrentCultureIgnoreCase))
                                {
                                    // Mark status in the grid
                                    info.Status = Resources.UpgradeStatusTextSuccess;

                                    // The client is looked up by name again; GetBoundFile already
                                    // found it, so this lookup succeeds for rows that reached
                                    // here.
                                    Client client = _upgradeClients[info.ClientName];
                                    if (
                                       !_successfullyUpgradedClients.Contains(client.Name))
                                    {
                                        _successfullyUpgradedClients.Add(client);
                                    }
                                    QfmLogger.LogMessage("successful upgrade");
                                }
                                else
                                {
                                    // Unexpected exception will be reported as failure
                                    // Enabling ViewLogButton
                                    info.Status = unsupportedDriveErrMessage;
                                    _failedUpgradeCount++;
                                    QfmLogger.LogMessage("failed upgrade: " + unsupportedDriveErrMessage);
                                }
                            }
                            catch (Exception ex)
                            {
                                // Exceptions are logged and reported as a failure of the file.
                                info.Status = Resources.UpgradeStatusTextFailed;
                                _failedUpgradeCount++;
                                QfmLogger.LogErrorMessage("some error occurred: " + ex.ToString());
                            }

                            // The second report for the same processIndex, sent after the Status
                            // is final, so the grid repaints with the outcome.
                            worker.ReportProgress(processIndex, checkedCount);
                            processIndex++;
                        }
                        else
                        {
                            QfmLogger.LogMessage("null file " + idx);
                        }
                    }
                    else
                    {
                        QfmLogger.LogMessage("skipping unchecked file " + idx);
                    }
                }
            }
        }

        /// <summary>
        /// Returns an array of index numbers (of info objects) that are checked and also verified to be existing in the upgradeClients list
        /// </summary>
        /// <returns></returns>
        private int[] LogFilesSelectedForUpgrade()
        {
            //get total count of selected files .. but this to be a more accurate count that also will verify that each binding file's client.file pair is in the BatchUpgrade _upgradeClients list.
            int selectedAndValidFileCounter = 0;
            // Worked example: with four rows where rows 1 and 3 are checked but row 3's file
            // cannot be found, only row 1 is logged and the result is [1]. Runs on the worker
            // thread at the start of DoWork.
            List<int> indexList = new List<int>();

            for (int i = 0; i < _bindingList.Count; i++)
            {
                BindingFileInfo info = _bindingList[i];

                if (info.IsChecked)
                {
                    ClientFile file = GetBoundFile(info);

                    if (file != null)
                    {
                        selectedAndValidFileCounter++;
                        QfmLogger.LogMessage(String.Format("File {0} in upgrade list : {1}", selectedAndValidFileCounter, file.FullPath));
                        indexList.Add(i);
                    }
                }
            }
            return indexList.ToArray();
        }

        /// <summary>
        /// Ask user about upgrades that involve the network
        /// </summary>
        /// <returns></returns>
        private bool DoesUserApproveNetworkUpgrades()
        {
            bool foundNetworkFile = false;
            bool userApprovesNetworkUpgrades = false;

            // Returns false when no checked file lies on a network drive, when the user answers
            // No, or when any exception occurs, which is only logged.
            try
            {
                //look for first network file that should be upgraded
                foreach (BindingFileInfo info in _bindingList)
                {
                    if (info.IsChecked)
                    {
                        ClientFile file = GetBoundFile(info);
                        if ((file != null) && (QBUpgradeHelper.IsFilePathOnNetworkDrive(file.FullPath)))
                        {
                            foundNetworkFile = true;
                            break;
                        }
                    }
                }

                // The prompt is shown at most once per run, however many network files are
                // checked.
                if (foundNetworkFile)
                {
                    //only warn if we found at least one network file in the batch file list
                    DialogResult dialogResult = QfmMessages.DisplayWarningMessage(MessageResource.NetworkUpgradeWarningMessage,
                    MessageResource.NetworkUpgradeWarningCaption,
                    MessageBoxButtons.YesNo,
                    MessageBoxDefaultButton.Button2);

                    if (dialogResult == DialogResult.Yes)
                    {
                        userApprovesNetworkUpgrades = true;
                        QfmLogger.LogMessage("User approved NETWORK UPGRADE");
                    }
                }
            }
            catch (Exception ex)
            {
                QfmLogger.LogException(ex);
            }
            
            return userApprovesNetworkUpgrades;
        }

        private void UpgradeBackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Both ReportProgress calls in DoWork pass checkedCount, so UserState holds the boxed
            // total. ProgressPercentage carries the file counter rather than a percentage, and
            // both go into the label text.
            if (e.UserState != null)
            {
                UpgradeGridView.Invalidate();

                UpgradedLabel.Text = string.Format(MessageResource.UpgradeProgress, e.ProgressPercentage, (int)e.UserState);
            }
        }

        /// <summary>
        /// Runs on the UI thread after DoWork returns, whether it finished, was cancelled or threw.
        /// It restores the controls so another run can start, and rows keep the Status values from
        /// this run.
        /// </summary>
        private void UpgradeBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            UpgradeGridView.Invalidate();

            UpgradeProgress.MarqueeAnimationSpeed = 0;
            UpgradeProgress.Visible = false;
            CancelLabel.Visible = false;
            UpgradedLabel.Text = string.Empty;
            ButtonCancel.Text = MessageResource.Close;
            UpgradeButton.Enabled = true;

            // After a cancellation this still counts the failures from the files processed before
            // the stop.
            if (_failedUpgradeCount > 0)
            {
                ButtonSummaryLog.Enabled = true;

                string message = string.Format(MessageResource.DisplayUpgradeErrorsLogFileText,
                    QfmCommon.Properties.Resources.ProductName);

                if (DialogResult.Yes == QfmMessages.DisplayWarningMessage(message,
                    MessageResource.DisplayUpgradeErrorsLogFileCaption, 
                    MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2))
                {
                    ViewSummaryLog();
                }
            }
        }
    }
}
