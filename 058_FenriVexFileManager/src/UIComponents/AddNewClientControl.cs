/*
 * Lets the user build a list of files for a client, either by picking them in a multi-select file
 * dialog or by dropping them from Windows Explorer onto the grid. The grid is bound to a
 * StringItemBindingList, and each row shows that item's SingleItem property. New files reach the
 * list through a ClientDialogController that is created in the Load handler, so browsing or
 * dropping only works after Load has run. Adding or removing grid rows raises FileListChanged, and
 * the remove link is enabled only while rows are selected.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using QfmController.ControllerInterface;
using QfmController;
using System.IO;
using FenriVexFileManager.Properties;

namespace FenriVexFileManager.UIComponents
{
    public partial class AddNewClientControl : UserControl
    {
        #region Private Data

        /// <summary>
        /// Starts as null; only the Client setter turns a null value into an empty string.
        /// </summary>
        private string _client;
        /// <summary>
        /// The Load handler binds this list as the grid's DataSource. Assigning Files afterwards
        /// changes this field only and leaves the grid's DataSource as it was.
        /// </summary>
        private StringItemBindingList _files;
        /// <summary>
        /// Created in the Load handler, not in the constructor; it stays null in design mode.
        /// </summary>
        private IDialogController _controller;

        #endregion

        #region Public Properties

        #region Client
        /// <summary>
        /// Gets/Sets the client for this control.
        /// </summary>
        public string Client
        {
            get { return _client; }
            set { _client = value != null ? value : string.Empty; }
        }
        #endregion

        #region Files
        /// <summary>
        /// Gets/Sets the list of files for this control.
        /// </summary>
        public StringItemBindingList Files
        {
            get { return _files; }
            set { _files = value != null ? value : new StringItemBindingList(); }
        }
        #endregion

        #endregion Public Properties

        #region Events

        #region Public Events
        #region FileListChanged
        /// <summary>
        /// Event to signal when the list of files has changed.
        /// </summary>
        public event EventHandler FileListChanged;
        #endregion FileListChanged
        #endregion Public Events

        #region Private Events
        #region OnFileListChanged
        /// <summary>
        /// Function to fire the FileListChanged event.
        /// </summary>
        private void OnFileListChanged()
        {
            // The delegate is null when nothing has subscribed, so invoking it without this check
            // would throw.
            if (null != FileListChanged)
            {
                FileListChanged(this, new EventArgs());
            }
        }
        #endregion OnFileListChanged
        #endregion Private Events

        #endregion Events

        #region Public Methods
        /// <summary>
        /// Function to initialize the control.
        /// </summary>
        public AddNewClientControl()
        {
            InitializeComponent();
            
            // Gives Files a value from the start, so the Load handler has a list to bind.
            _files = new StringItemBindingList();
        }
        #endregion Public Methods

        #region Private Methods
        
        #region AddNewClientControl_Load
        /// <summary>
        /// This is the load event for the control.
        /// </summary>
        private void AddNewClientControl_Load(object sender, EventArgs e)
        {
            // Returns early so the designer never creates the controller or binds data.
            if (this.DesignMode)
            {
                return;
            }

            _controller = new ClientDialogController();
            // The column shows each item's SingleItem property. Turning off AutoGenerateColumns
            // before setting DataSource stops the binding from adding extra columns next to the
            // designer's column.
            SourceFile.DataPropertyName = "SingleItem";

            ClientSourceGridView.AutoGenerateColumns = false;
            ClientSourceGridView.DataSource = _files;

            // Sets the starting state of the remove link; after this, SelectionChanged keeps it up
            // to date.
            RemoveLinkLabel.Enabled = _files != null && _files.Count > 0;
        }
        #endregion AddNewClientControl_Load

        #region BrowseForFiles
        /// <summary>
        /// Function to launch the File Browser dialog and add any files to the grid.
        /// </summary>
        private void BrowseForFiles()
        {
            if (DialogResult.OK == FileBrowserDialog.ShowDialog())
            {
                // Multiselect is on in the designer, so FileNames holds every file the user
                // picked.
                string[] files = FileBrowserDialog.FileNames;

                if (null != files && files.Length > 0)
                {
                    // The controller adds the paths to the bound list; the grid shows them through
                    // the binding, and its RowsAdded handler raises FileListChanged.
                    _controller.AddSources(files, _files);
                }
            }
        }
        #endregion BrowseForFiles

        #region RemoveRows
        /// <summary>
        /// Function to remove the currently selected rows in the datagridview.
        /// </summary>
        private void RemoveRows()
        {
            foreach (DataGridViewRow cur in ClientSourceGridView.SelectedRows)
            {
                // The placeholder new-entry row cannot be removed, so it is skipped.
                if (!cur.IsNewRow)
                {
                    ClientSourceGridView.Rows.Remove(cur);
                }
            }
        }
        #endregion RemoveRows

        #endregion Private Methods

        #region Event Handlers
        
        #region ButtonBrowse_Click
        private void ButtonBrowse_Click(object sender, EventArgs e)
        {
            BrowseForFiles();
        }
        #endregion ButtonBrowse_Click

        #region ButtonRemove_Click
        private void ButtonRemove_Click(object sender, EventArgs e)
        {
            RemoveRows();
        }
        #endregion ButtonRemove_Click

        #region ClientSourceGridView_DragDrop
        private void ClientSourceGridView_DragDrop(object sender, DragEventArgs e)
        {
            // A file drop arrives as an array of full paths; DragEnter only accepts drops that
            // carry this format.
            string[] filenames = (string[])e.Data.GetData(DataFormats.FileDrop, false);

            bool displayWarning = false;

            // Paths that are not existing files, such as folders, are skipped and cause one
            // warning after the loop. Valid files are still added, so dropping two files and a
            // folder adds two rows and shows a single warning.
            foreach (string file in filenames)
            {
                // Verify that the string is not empty and represents
                // an existing file name.
                if (File.Exists(file))
                {
                    _controller.AddSource(file, _files);
                }
                else
                {
                    displayWarning = true;
                }
            }

            if (displayWarning)
            {
                QfmMessages.DisplayWarningMessage(MessageResource.FilesOnly, MessageResource.FilesOnlyCaption);
            }

            // Raised even when nothing was added; each added row also raises the event through
            // RowsAdded.
            OnFileListChanged();
        }
        #endregion ClientSourceGridView_DragDrop

        #region ClientSourceGridView_DragEnter
        private void ClientSourceGridView_DragEnter(object sender, DragEventArgs e)
        {
            // Only file drops get the Copy effect; any other data gets None, so DragDrop is not
            // raised for it.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
            	 e.Effect = DragDropEffects.None;
            }
        }
        #endregion ClientSourceGridView_DragEnter

        #region ClientSourceGridView_RowsAdded
        private void ClientSourceGridView_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            OnFileListChanged();
        }
        #endregion ClientSourceGridView_RowsAdded

        #region ClientSourceGridView_RowsRemoved
        private void ClientSourceGridView_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {
            OnFileListChanged();
        }
        #endregion ClientSourceGridView_RowsRemoved

        #region ClientSourceGridView_SelectionChanged
        private void ClientSourceGridView_SelectionChanged(object sender, EventArgs e)
        {
            // Keeps the remove link enabled only while at least one row is selected.
            RemoveLinkLabel.Enabled = ClientSourceGridView.SelectedRows != null
                                       && ClientSourceGridView.SelectedRows.Count > 0;
        }
        #endregion ClientSourceGridView_SelectionChanged

        #region DragDropLinkLabel_LinkClicked
        private void DragLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Clicking the drag/drop hint asks the controller to open the source application.
            _controller.OpenSourceApplication();
        }
        #endregion DragDropLinkLabel_LinkClicked

        #endregion Event Handlers
    }
}
