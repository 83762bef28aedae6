using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using QfmController.FileOperations;
using QfmExternalCommunication;
using QfmExternalCommunication.Properties;
using FenriVexFileManager.Events;
using QfmModel;
using FenriVexFileManager.Properties;

namespace FenriVexFileManager.UIComponents
{
    public partial class CompanyGridPanel : UserControl
    {
        #region Class Data Members

        /// <summary>
        /// The width of the file panel flow layout reference when its vertical scroll bar is not visible.
        /// </summary>
        private const int _flowPanelReferenceSize = 12;

        /// <summary>
        /// The width of the file panel flow layout reference when its vertical scroll bar is visible.
        /// </summary>
        private const int _flowPanelScrollSize = 30;

        /// <summary>
        /// The height, in pixels, of a collapsed FileGridPanel header.
        /// </summary>
        private const int _panelHeaderSize = 30;

        /// <summary>
        /// Contains the list of all columns for the Accountant's Copy file panel.
        /// </summary>
        Dictionary<string, bool> _accountantColumnVisibleList;

        /// <summary>
        /// Contains the list of all columns for the Backup file panel.
        /// </summary>
        Dictionary<string, bool> _backupColumnVisibleList;

        /// <summary>
        /// Contains the list of all columns for the Company file panel.
        /// </summary>
        Dictionary<string, bool> _companyColumnVisibleList;

        /// <summary>
        /// The width of the file panel flow layout controller.
        /// </summary>
        private int _flowPanelControllerSize;

        #endregion

        #region Events
        /// <summary>
        /// The FileAddCredentialsClicked event.
        /// </summary>
        public event EventHandler<FileSelectionArgs> FileAddCredentialsClicked;

        /// <summary>
        /// The FileDoubleClicked event.
        /// </summary>
        public event EventHandler<FileSelectionArgs> FileDoubleClicked;

        /// <summary>
        /// The FileOpenFolderClicked event.
        /// </summary>
        public event EventHandler<FileSelectionArgs> FileOpenFolderClicked;

        /// <summary>
        /// The FileRemoveClicked event.
        /// </summary>
        public event EventHandler<FileSelectionArgs> FileRemoveClicked;

        /// <summary>
        /// The FileSelectionChanged event.
        /// </summary>
        public event EventHandler<FileSelectionArgs> FileSelectionChanged;

        /// <summary>
        /// The FileUpgradeClicked event.
        /// </summary>
        public event EventHandler<FileSelectionArgs> FileUpgradeClicked;

        /// <summary>
        /// The SettingsChanged event which will fire off anytime a setting has been changed that needs to be saved.
        /// </summary>
        public event EventHandler<EventArgs> SettingsChanged;
        #endregion

        #region Class Properties

        /// <summary>
        /// Returns the list of Accountant's Copy files currently displayed in the grid.
        /// </summary>
        public ClientFileCollection AccountantFiles
        {
            get { return AccountantCopyPanel.DataSource; }
        }

        /// <summary>
        /// Returns the list of Backup and Portable files currently displayed in the grid.
        /// </summary>
        public ClientFileCollection BackupFiles
        {
            get { return BackupFilePanel.DataSource; }
        }

        /// <summary>
        /// Returns the list of Company files currently displayed in the grid.
        /// </summary>
        public ClientFileCollection CompanyFiles
        {
            get { return CompanyFilePanel.DataSource; }
        }

        /// <summary>
        /// Returns the list of selected files in the currently selected grid.
        /// </summary>
        public ClientFileCollection SelectedFiles
        {
            // Which grid this reads from follows the last Select*Files call (see
            // GetSelectedFiles).
            get { return GetSelectedFiles(); }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Default constructor for the class.
        /// </summary>
        public CompanyGridPanel()
        {
            InitializeComponent();

            // The dictionaries stay empty until InitializePanels runs. A visibility change raised
            // before then matches no key and is ignored.
            _accountantColumnVisibleList = new Dictionary<string, bool>();
            _backupColumnVisibleList = new Dictionary<string, bool>();
            _companyColumnVisibleList = new Dictionary<string, bool>();
        }

        /// <summary>
        /// Starts at the designer's PanelHeight of 175 and is replaced on the first
        /// AdjustPanelSizes call.
        /// </summary>
        private int _panelSize = 175;

        
        #endregion

        #region Event Handlers

        private void CompanyGridPanel_Load(object sender, EventArgs e)
        {
            // Ensure that if this control is being loaded in the designer mode that we do not perform any configuration 
            // settings that will cause an error.
            if (this.DesignMode)
            {
                return;
            }

            // Panels are configured on Load, not in the constructor, because Settings are read
            // only outside the designer.
            InitializePanels();
        }
        #endregion

        /// <summary>
        /// This method displays the files found in each category into their respective panels.
        /// </summary>
        /// <param name="companyFiles"></param>
        /// <param name="accountantFiles"></param>
        /// <param name="backupFiles"></param>
        public void DisplayClientFiles(ClientFileCollection companyFiles, ClientFileCollection accountantFiles, ClientFileCollection backupFiles)
        {
            // Binding new files changes neither the selected panel nor the menu state.
            AccountantCopyPanel.BindClientFiles(accountantFiles);
            BackupFilePanel.BindClientFiles(backupFiles);
            CompanyFilePanel.BindClientFiles(companyFiles);
        }

        /// <summary>
        /// Selects the given Accountant's Copy files in the grid.
        /// </summary>
        /// <param name="files"></param>
        /// <param name="notify"></param>
        public void SelectAccountantFiles(ClientFileCollection files, bool notify)
        {
            // Exactly one panel is marked selected at a time.
            CompanyFilePanel.SetSelected(false);
            AccountantCopyPanel.SetSelected(true);
            BackupFilePanel.SetSelected(false);

            // Menus are switched before the host is notified, so a handler that reads
            // SelectedFiles already gets this grid.
            EnableAccountantMenus(files);
            // Passing notify = false lets the host change the selection without the change being
            // raised back to it.
            if (notify) OnFileSelectionChanged(files);
        }

        /// <summary>
        /// Selects the given Backup and Portable files in the grid.
        /// </summary>
        /// <param name="files"></param>
        /// <param name="notify"></param>
        public void SelectBackupFiles(ClientFileCollection files, bool notify)
        {
            CompanyFilePanel.SetSelected(false);
            AccountantCopyPanel.SetSelected(false);
            BackupFilePanel.SetSelected(true);

            EnableBackupMenus(files);
            if (notify) OnFileSelectionChanged(files);
        }

        /// <summary>
        /// Selects the given Company Files in the grid.
        /// </summary>
        /// <param name="files"></param>
        /// <param name="notify"></param>
        public void SelectCompanyFiles(ClientFileCollection files, bool notify)
        {
            CompanyFilePanel.SetSelected(true);
            AccountantCopyPanel.SetSelected(false);
            BackupFilePanel.SetSelected(false);

            EnableCompanyMenus(files);
            if (notify) OnFileSelectionChanged(files);
        }

        /// <summary>
        /// Updates the visibility of the file type panels based on the user's configuration settings.
        /// </summary>
        public void UpdateFilePanelVisibility()
        {
            // Hiding a panel returns its space through AdjustPanelSizes below. Calling these
            // setters without it would leave the old layout in place.
            AccountantCopyPanel.Visible = Settings.Default.ShowAccountant;
            BackupFilePanel.Visible = Settings.Default.ShowBackup;
            CompanyFilePanel.Visible = Settings.Default.ShowCompany;

            AdjustPanelSizes();
        }


        #region Private Methods

        /// <summary>
        /// Counts only visible panels: expanded ones in fullSizePanels, collapsed ones in
        /// collapsedPanels.
        /// </summary>
        private void AdjustPanelCount(FileGridPanel panel, ref int fullSizePanels, ref int collapsedPanels,
                                      ref int panelMarginSum)
        {
            if (panel.Visible)
            {
                if (panel.IsExpanded)
                {
                    ++fullSizePanels;
                }
                else
                {
                    ++collapsedPanels;
                }

                // Every visible panel's bottom margin is counted, whether it is expanded or
                // collapsed. Hidden panels add nothing to any total.
                panelMarginSum += panel.Margin.Bottom;
            }
        }

        /// <summary>
        /// Adjusts the sizes of each file type panel as needed when the grid is resized or other panels are shown/hidden.
        /// </summary>
        private void AdjustPanelSizes()
        {
            // The right-hand reserve is 30 px while the vertical scroll bar shows and 12 px
            // otherwise. The value comes from _flowPanelControllerSize.
            panel3.Width = FilePanelsFlowLayout.Width - _flowPanelControllerSize;
            // 14 px of the flow height is always held back before the panels share what is left.
            int remainingHeight = FilePanelsFlowLayout.Height - 14;
            int fullSizePanels = 0;
            int collapsedPanels = 0;
            int panelMarginSum = 0;

            AdjustPanelCount(CompanyFilePanel, ref fullSizePanels, ref collapsedPanels, ref panelMarginSum);
            AdjustPanelCount(AccountantCopyPanel, ref fullSizePanels, ref collapsedPanels, ref panelMarginSum);
            AdjustPanelCount(BackupFilePanel, ref fullSizePanels, ref collapsedPanels, ref panelMarginSum);

            // Each collapsed panel takes only its fixed header height, and the rest goes to the
            // expanded panels.
            remainingHeight -= collapsedPanels * _panelHeaderSize;
            remainingHeight -= panelMarginSum;

            // Integer division drops any remainder. Example: flow height 614 gives 600 after the
            // 14 px reserve. With Company and Backup expanded, Accountant collapsed, and a bottom
            // margin of 3 on each visible panel, this is 600 - 30 - 9 = 561, and 561 / 2 = 280.
            // When no panel is expanded, the whole remainder is kept and there is no division by
            // zero.
            _panelSize = (fullSizePanels != 0) ? remainingHeight / fullSizePanels : remainingHeight;

            // Every panel gets the computed size, including collapsed and hidden ones, so it is
            // already known when a panel is expanded or shown later.
            CompanyFilePanel.AdjustPanelHeight(_panelSize);
            AccountantCopyPanel.AdjustPanelHeight(_panelSize);
            BackupFilePanel.AdjustPanelHeight(_panelSize);

            // A collapsed panel is drawn at header height no matter what AdjustPanelHeight was
            // given.
            CompanyFilePanel.Height = CompanyFilePanel.IsExpanded ? _panelSize : _panelHeaderSize;
            AccountantCopyPanel.Height = AccountantCopyPanel.IsExpanded ? _panelSize : _panelHeaderSize;
            BackupFilePanel.Height = BackupFilePanel.IsExpanded ? _panelSize : _panelHeaderSize;
        }

        /// <summary>
        /// Disables all file menus.
        /// </summary>
        private void DisableFileMenus()
        {
            // One chained assignment sets every item to false.
            OpenInFenriVexToolStripMenuItem.Enabled =
            RestoreToQBWToolStripMenuItem.Enabled =
            ConvertToQbaToolStripMenuItem.Enabled =
            UpgradeToQB2012ToolStripMenuItem.Enabled =
            AddCredentialsToPasswordVaultToolStripMenuItem.Enabled =
            OpenSourceFolderToolStripMenuItem.Enabled =
            RemoveFilesFromListToolStripMenuItem.Enabled = false;
        }

        /// <summary>
        /// Enables menus for the file grid that contains the Accountant's Copy files.
        /// </summary>
        /// <param name="files"></param>
        private void EnableAccountantMenus(ClientFileCollection files)
        {
            // Only the active grid keeps the context menu. GetSelectedFiles relies on this to find
            // the active grid, so all three assignments must stay together.
            AccountantCopyPanel.GridContextMenu = FileContextMenu;
            BackupFilePanel.GridContextMenu = null;
            CompanyFilePanel.GridContextMenu = null;

            if (files != null && files.Count > 0)
            {
                RestoreToQBWToolStripMenuItem.Enabled =
                    UpgradeToQB2012ToolStripMenuItem.Enabled = false;

                RemoveFilesFromListToolStripMenuItem.Enabled = true;

                // Whether credentials can be added depends on AreSameFileExtension with the
                // accountant's copy extension. The same result controls Open for a single file.
                bool isQba = files.AreSameFileExtension(ExternalFileInfo.AccountantCopyExtension);

                AddCredentialsToPasswordVaultToolStripMenuItem.Enabled = isQba;

                if (files.Count == 1)
                {
                    OpenSourceFolderToolStripMenuItem.Enabled = true;
                    OpenInFenriVexToolStripMenuItem.Enabled = isQba;
                    // Convert is offered only for a single, non-null file whose extension passes
                    // IsAccountantsTransferFileExtension.
                    ConvertToQbaToolStripMenuItem.Enabled = files[0] != null &&
                                                            ExternalFileInfo.IsAccountantsTransferFileExtension(
                                                                files[0].Extension);
                }
                else
                {
                    // With more than one file selected, only Remove and, where isQba allows, Add
                    // Credentials stay available.
                    OpenSourceFolderToolStripMenuItem.Enabled = 
                    OpenInFenriVexToolStripMenuItem.Enabled =
                    ConvertToQbaToolStripMenuItem.Enabled = false;
                }
            }
            else
            {
                // For a null or empty selection every item is disabled, but the menu stays
                // attached to this grid.
                DisableFileMenus();
            }
        }

        /// <summary>
        /// Enables menus for the file grid that contains the Backup and Portable files.
        /// </summary>
        /// <param name="files"></param>
        private void EnableBackupMenus(ClientFileCollection files)
        {
            AccountantCopyPanel.GridContextMenu = null;
            BackupFilePanel.GridContextMenu = FileContextMenu;
            CompanyFilePanel.GridContextMenu = null;

            if (files != null && files.Count > 0)
            {
                OpenInFenriVexToolStripMenuItem.Enabled =
                ConvertToQbaToolStripMenuItem.Enabled =
                UpgradeToQB2012ToolStripMenuItem.Enabled =
                AddCredentialsToPasswordVaultToolStripMenuItem.Enabled = false;

                RemoveFilesFromListToolStripMenuItem.Enabled = true;

                // Opening the folder and restoring work on exactly one file. Removing allows any
                // number of files.
                OpenSourceFolderToolStripMenuItem.Enabled =
                RestoreToQBWToolStripMenuItem.Enabled = (files.Count == 1);
            }
            else
            {
                DisableFileMenus();
            }
        }

        /// <summary>
        /// Enables menus for the file grid that contains the Company files.
        /// </summary>
        /// <param name="files"></param>
        private void EnableCompanyMenus(ClientFileCollection files)
        {
            // No method in this file sets this item's Visible to false.
            UpgradeToQB2012ToolStripMenuItem.Visible = true;

            AccountantCopyPanel.GridContextMenu = null;
            BackupFilePanel.GridContextMenu = null;
            CompanyFilePanel.GridContextMenu = FileContextMenu;

            if (files != null && files.Count > 0)
            {
                RestoreToQBWToolStripMenuItem.Enabled =
                ConvertToQbaToolStripMenuItem.Enabled = false;

                AddCredentialsToPasswordVaultToolStripMenuItem.Enabled = 
                RemoveFilesFromListToolStripMenuItem.Enabled =true;
                // Upgrade is decided from the first selected file alone. Unlike the Accountant
                // branch, files[0] is not checked for null here.
                UpgradeToQB2012ToolStripMenuItem.Enabled = !QBFileInfo.IsVersion2022(files[0].MajorRelease);

                // Open and Open Folder need exactly one selected file.
                OpenInFenriVexToolStripMenuItem.Enabled =
                OpenSourceFolderToolStripMenuItem.Enabled = (files.Count == 1);
            }
            else
            {
                DisableFileMenus();
            }
        }

        /// <summary>
        /// Initializes the Accountant's Copy file panel with its appropriate data.
        /// </summary>
        /// <param name="imageController"></param>
        private void InitializeAccountantPanel(QBFileImageController imageController)
        {
            // This guard repeats the Load check, so the method stays safe to call on its own.
            if (this.DesignMode)
            {
                return;
            }

            // Load the image controller into the accountant's copy panel.
            AccountantCopyPanel.ImageController = imageController;
            AccountantCopyPanel.Visible = Settings.Default.ShowAccountant;

            // Replaces the dictionary created in the constructor, so later toggles work on this
            // instance.
            _accountantColumnVisibleList = new Dictionary<string, bool>()
                                               {
                                                   {Resources.ColumnLocation, Settings.Default.AccountantPathColumn},
                                                   {Resources.ColumnFileType, Settings.Default.AccountantTypeColumn},
                                                   {Resources.ColumnModified, Settings.Default.AccountantModifiedColumn},
                                                   {Resources.ColumnCreated, Settings.Default.AccountantCreatedColumn},
                                                   {Resources.ColumnAccessed, Settings.Default.AccountantAccessColumn},
                                                   {Resources.ColumnVersion, Settings.Default.AccountantVersionColumn},
                                                   {Resources.ColumnFileSize, Settings.Default.AccountantSizeColumn},

                                               };

            // The same dictionary is handed to the panel and later updated in the
            // ColumnVisibilityChanged handler.
            AccountantCopyPanel.ColumnVisibleList = _accountantColumnVisibleList;

            AccountantCopyPanel.SortColumnName = Settings.Default.AccountantSortColumn;
            // Only a stored value equal to "Ascending" (any case) sorts ascending. Anything else,
            // including null or an empty setting, sorts descending.
            AccountantCopyPanel.IsSortedAscending = String.Equals(Settings.Default.AccountantSortDirection,
                                                                  ListSortDirection.Ascending.ToString(),
                                                                  StringComparison.InvariantCultureIgnoreCase);

            // Runs after the column list and sort settings above are assigned, so the panel starts
            // from the loaded preferences.
            AccountantCopyPanel.InitializeVisibleColumns();
            AccountantCopyPanel.SetSelected(false);
            // Handlers are attached with +=, so every call to this method adds another
            // subscription for each event.
            AccountantCopyPanel.ColumnVisibilityChanged += AccountantCopyPanel_ColumnVisibilityChanged;
            AccountantCopyPanel.FileDoubleClicked += AccountantCopyPanel_FileDoubleClicked;
            AccountantCopyPanel.FileSelectionChanged += AccountantCopyPanel_FileSelectionChanged;
            AccountantCopyPanel.PanelToggled += AccountantCopyPanel_PanelToggled;
        }

        /// <summary>
        /// Initializes the Backup and Portable file panel with its appropriate data.
        /// </summary>
        /// <param name="imageController"></param>
        private void InitializeBackupPanel(QBFileImageController imageController)
        {
            if (this.DesignMode)
            {
                return;
            }

            // Load the image controller into the backup file panel.
            BackupFilePanel.ImageController = imageController;
            BackupFilePanel.Visible = Settings.Default.ShowBackup;

            _backupColumnVisibleList = new Dictionary<string, bool>()
                                               {
                                                   {Resources.ColumnLocation, Settings.Default.BackupPathColumn},
                                                   {Resources.ColumnFileType, Settings.Default.BackupTypeColumn},
                                                   {Resources.ColumnModified, Settings.Default.BackupModifiedColumn},
                                                   {Resources.ColumnCreated, Settings.Default.BackupCreatedColumn},
                                                   {Resources.ColumnAccessed, Settings.Default.BackupAccessedColumn},
                                                   {Resources.ColumnVersion, Settings.Default.BackupVersionColumn},
                                                   {Resources.ColumnFileSize, Settings.Default.BackupSizeColumn},
                                               };

            BackupFilePanel.ColumnVisibleList = _backupColumnVisibleList;

            BackupFilePanel.SortColumnName = Settings.Default.BackupSortColumn;
            BackupFilePanel.IsSortedAscending = String.Equals(Settings.Default.BackupSortDirection,
                                                              ListSortDirection.Ascending.ToString(),
                                                              StringComparison.InvariantCultureIgnoreCase);

            BackupFilePanel.InitializeVisibleColumns();
            BackupFilePanel.SetSelected(false);
            BackupFilePanel.ColumnVisibilityChanged += BackupFilePanel_ColumnVisibilityChanged;
            BackupFilePanel.FileDoubleClicked += BackupFilePanel_FileDoubleClicked;
            BackupFilePanel.FileSelectionChanged += BackupFilePanel_FileSelectionChanged;
            BackupFilePanel.PanelToggled += BackupFilePanel_PanelToggled;

        }
        private void InitializeCompanyPanel(QBFileImageController imageController)
        {
            if (this.DesignMode)
            {
                return;
            }

            // Load the image controller into the company file panel.
            CompanyFilePanel.ImageController = imageController;
            CompanyFilePanel.Visible = Settings.Default.ShowCompany;

            _companyColumnVisibleList = new Dictionary<string, bool>()
                                               {
                                                   {Resources.ColumnLocation, Settings.Default.CompanyPathColumn},
                                                   {Resources.ColumnFileType, Settings.Default.CompanyTypeColumn},
                                                   {Resources.ColumnModified, Settings.Default.CompanyModifiedColumn},
                                                   {Resources.ColumnCreated, Settings.Default.CompanyCreatedColumn},
                                                   {Resources.ColumnAccessed, Settings.Default.CompanyAccessedColumn},
                                                   {Resources.ColumnVersion, Settings.Default.CompanyVersionColumn},
                                                   {Resources.ColumnFileSize, Settings.Default.CompanySizeColumn},

                                               };

            CompanyFilePanel.ColumnVisibleList = _companyColumnVisibleList;

            CompanyFilePanel.SortColumnName = Settings.Default.CompanySortColumn;
            CompanyFilePanel.IsSortedAscending = String.Equals(Settings.Default.CompanySortDirection, ListSortDirection.Ascending.ToString(), StringComparison.InvariantCultureIgnoreCase);

            CompanyFilePanel.InitializeVisibleColumns();
            // The Company panel starts out selected and the other two do not. This matches
            // GetSelectedFiles, which defaults to the Company grid.
            CompanyFilePanel.SetSelected(true);
            CompanyFilePanel.ColumnVisibilityChanged += CompanyFilePanel_ColumnVisibilityChanged;
            CompanyFilePanel.FileDoubleClicked += CompanyFilePanel_FileDoubleClicked;
            CompanyFilePanel.FileSelectionChanged += CompanyFilePanel_FileSelectionChanged;
            CompanyFilePanel.PanelToggled += CompanyFilePanel_PanelToggled;

        }

        /// <summary>
        /// Initializes and repopulates the panels in the main UI.
        /// </summary>
        private void InitializePanels()
        {
            // One controller is shared by all three panels. Icons are looked up by file extension.
            var imageController = new QBFileImageController
                                     {
                                         ImageDictionary = new Dictionary<string, Bitmap>
                                                               {
                                                                    {QBResource.QbaExt, Resources.FileQBA},
                                                                    {QBResource.QbbExt, Resources.FileQBB},
                                                                    {QBResource.QbmExt, Resources.FileQBM},
                                                                    {QBResource.QbwExt, Resources.FileQBW},
                                                                    {QBResource.QbxExt, Resources.FileQBX},
                                                                    {QBResource.QbyExt, Resources.FileQBY},
                                                               }
                                     };

            // This must be set before AdjustPanelSizes below, because that method subtracts it
            // from the flow width. Until it is set the field is 0.
            _flowPanelControllerSize = FilePanelsFlowLayout.VerticalScroll.Visible ? _flowPanelScrollSize : _flowPanelReferenceSize;

            InitializeCompanyPanel(imageController);
            InitializeAccountantPanel(imageController);
            InitializeBackupPanel(imageController);

            AdjustPanelSizes();
        }

        #endregion

        #region Event Invocators

        /// <summary>
        /// Invokes the OnFileAddCredentialsClicked event
        /// </summary>
        /// <param name="files"></param>
        private void OnFileAddCredentialsClicked(ClientFileCollection files)
        {
            if (FileAddCredentialsClicked != null)
            {
                FileAddCredentialsClicked(this, new FileSelectionArgs(files));
            }
        }

        /// <summary>
        /// Invokes the OnFileDoubleClicked event.
        /// </summary>
        /// <param name="files"></param>
        private void OnFileDoubleClicked(ClientFileCollection files)
        {
            if (FileDoubleClicked != null)
            {
                FileDoubleClicked(this, new FileSelectionArgs(files));
            }
        }

        /// <summary>
        /// Invokes the OnFileOpenFolderClicked event.
        /// </summary>
        /// <param name="files"></param>
        private void OnFileOpenFolderClicked(ClientFileCollection files)
        {
            if (FileOpenFolderClicked != null)
            {
                FileOpenFolderClicked(this, new FileSelectionArgs(files));
            }
        }
        /// <summary>
        /// Invokes the OnFileRemoveClicked event.
        /// </summary>
        /// <param name="files"></param>
        private void OnFileRemoveClicked(ClientFileCollection files)
        {
            if (FileRemoveClicked != null)
            {
                FileRemoveClicked(this, new FileSelectionArgs(files));
            }
        }

        /// <summary>
        /// Invokes the OnFileSelectionChanged event when a new file entry has been selected in one of the file grid panels.
        /// </summary>
        /// <param name="files"></param>
        private void OnFileSelectionChanged(ClientFileCollection files)
        {
            if (FileSelectionChanged != null)
            {
                FileSelectionChanged(this, new FileSelectionArgs(files));
            }
        }

        /// <summary>
        /// Invokes the OnFileUpgradeClicked event.
        /// </summary>
        /// <param name="files"></param>
        private void OnFileUpgradeClicked(ClientFileCollection files)
        {
            if (FileUpgradeClicked != null)
            {
                FileUpgradeClicked(this, new FileSelectionArgs(files));
            }
        }

        /// <summary>
        /// Invokes the OnSettingsChanged event.
        /// </summary>
        private void OnSettingsChanged()
        {
            if (SettingsChanged != null)
            {
                SettingsChanged(this, new EventArgs());
            }
        }


        #endregion

        #region Event Handlers

        #region Accountant's Copy Events

        /// <summary>
        /// Event handler for when a column's visibility status has been changed in the Accountant's Copy panel.
        /// Update the column's status in the settings.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AccountantCopyPanel_ColumnVisibilityChanged(object sender, ColumnVisibilityChangedArgs e)
        {
            if (_accountantColumnVisibleList.ContainsKey(e.ColumnName))
            {
                // The visibility flag is flipped, not read from the event arguments, so the stored
                // value stays correct only if this event fires once per real change. Column names
                // not in the dictionary are ignored and raise no SettingsChanged.
                _accountantColumnVisibleList[e.ColumnName] = !_accountantColumnVisibleList[e.ColumnName];

                // All seven settings are rewritten from the dictionary. If any of these resource
                // keys is missing, the indexer throws KeyNotFoundException.
                Settings.Default.AccountantPathColumn = _accountantColumnVisibleList[Resources.ColumnLocation];
                Settings.Default.AccountantTypeColumn = _accountantColumnVisibleList[Resources.ColumnFileType];
                Settings.Default.AccountantModifiedColumn = _accountantColumnVisibleList[Resources.ColumnModified];
                Settings.Default.AccountantCreatedColumn = _accountantColumnVisibleList[Resources.ColumnCreated];
                Settings.Default.AccountantAccessColumn = _accountantColumnVisibleList[Resources.ColumnAccessed];
                Settings.Default.AccountantVersionColumn = _accountantColumnVisibleList[Resources.ColumnVersion];
                Settings.Default.AccountantSizeColumn = _accountantColumnVisibleList[Resources.ColumnFileSize];

                // Settings.Default is only updated here, never saved. Persisting the change is
                // left to the SettingsChanged subscribers.
                OnSettingsChanged();
            }
        }

        /// <summary>
        /// Event handler for when a file has been double-clicked in the Accountant's Copy panel.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AccountantCopyPanel_FileDoubleClicked(object sender, FileDoubleClickArgs e)
        {
            // A double-click always sends a one-file collection, whatever else is selected in the
            // grid.
            var files = new ClientFileCollection {e.SelectedFile};
            OnFileDoubleClicked(files);
        }

        /// <summary>
        /// Event handler for when a file has been selected in the Accountant's Copy panel.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AccountantCopyPanel_FileSelectionChanged(object sender, FileSelectionArgs e)
        {
            SelectAccountantFiles(e.SelectedFiles, true);
        }

        private void AccountantCopyPanel_PanelToggled(object sender, PanelToggledArgs e)
        {
            // Collapsing or expanding a panel frees or takes space, so the heights are shared out
            // again.
            AdjustPanelSizes();
        }
        #endregion

        #region Backup and Portable Events

        /// <summary>
        /// Event handler for when a column's visibility status has been changed in the Backup and Portable panel.
        /// Update the column's status in the settings.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BackupFilePanel_ColumnVisibilityChanged(object sender, ColumnVisibilityChangedArgs e)
        {
            if (_backupColumnVisibleList.ContainsKey(e.ColumnName))
            {
                _backupColumnVisibleList[e.ColumnName] = !_backupColumnVisibleList[e.ColumnName];

                Settings.Default.BackupPathColumn = _backupColumnVisibleList[Resources.ColumnLocation];
                Settings.Default.BackupTypeColumn = _backupColumnVisibleList[Resources.ColumnFileType];
                Settings.Default.BackupModifiedColumn = _backupColumnVisibleList[Resources.ColumnModified];
                Settings.Default.BackupCreatedColumn = _backupColumnVisibleList[Resources.ColumnCreated];
                Settings.Default.BackupAccessedColumn = _backupColumnVisibleList[Resources.ColumnAccessed];
                Settings.Default.BackupVersionColumn = _backupColumnVisibleList[Resources.ColumnVersion];
                Settings.Default.BackupSizeColumn = _backupColumnVisibleList[Resources.ColumnFileSize];

                OnSettingsChanged();
            }
        }

        /// <summary>
        /// Event handler for when a file has been double-clicked in the Backup and Portable panel.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BackupFilePanel_FileDoubleClicked(object sender, FileDoubleClickArgs e)
        {
            var files = new ClientFileCollection { e.SelectedFile };
            OnFileDoubleClicked(files);
        }

        /// <summary>
        /// Event handler for when a file has been selected in the Backup and Portable panel.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BackupFilePanel_FileSelectionChanged(object sender, FileSelectionArgs e)
        {
            SelectBackupFiles(e.SelectedFiles, true);
        }

        private void BackupFilePanel_PanelToggled(object sender, PanelToggledArgs e)
        {
            AdjustPanelSizes();
        }

        #endregion

        #region Company File Events

        /// <summary>
        /// Event handler for when a column's visibility status has been changed in the Company File panel.
        /// Update the column's status in the settings.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CompanyFilePanel_ColumnVisibilityChanged(object sender, ColumnVisibilityChangedArgs e)
        {
            if (_companyColumnVisibleList.ContainsKey(e.ColumnName))
            {
                _companyColumnVisibleList[e.ColumnName] = !_companyColumnVisibleList[e.ColumnName];

                Settings.Default.CompanyPathColumn = _companyColumnVisibleList[Resources.ColumnLocation];
                Settings.Default.CompanyTypeColumn = _companyColumnVisibleList[Resources.ColumnFileType];
                Settings.Default.CompanyModifiedColumn = _companyColumnVisibleList[Resources.ColumnModified];
                Settings.Default.CompanyCreatedColumn = _companyColumnVisibleList[Resources.ColumnCreated];
                Settings.Default.CompanyAccessedColumn = _companyColumnVisibleList[Resources.ColumnAccessed];
                Settings.Default.CompanyVersionColumn = _companyColumnVisibleList[Resources.ColumnVersion];
                Settings.Default.CompanySizeColumn = _companyColumnVisibleList[Resources.ColumnFileSize];

                OnSettingsChanged();
            }
        }

        /// <summary>
        /// Event handler for when a file has been double-clicked in the Company File panel.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CompanyFilePanel_FileDoubleClicked(object sender, FileDoubleClickArgs e)
        {
            var files = new ClientFileCollection { e.SelectedFile };
            OnFileDoubleClicked(files);
        }

        /// <summary>
        /// Event handler for when a file has been selected in the Company File panel.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CompanyFilePanel_FileSelectionChanged(object sender, FileSelectionArgs e)
        {
            SelectCompanyFiles(e.SelectedFiles, true);
        }

        private void CompanyFilePanel_PanelToggled(object sender, PanelToggledArgs e)
        {
            AdjustPanelSizes();
        }
        #endregion

        /// <summary>
        /// Returns the list of files currently selected in the designated selected grid.
        /// </summary>
        private ClientFileCollection GetSelectedFiles()
        {
            // The active grid is identified by which panel currently holds the context menu, not
            // by SetSelected. The Enable*Menus methods give FileContextMenu to exactly one panel,
            // so checking in Company, Accountant, Backup order finds it. The designer gives the
            // menu to all three, so before any selection is made the Company panel wins. If no
            // panel holds it, the Backup panel is used.
            FileGridPanel qbfGrid = CompanyFilePanel.GridContextMenu != null
                                        ? CompanyFilePanel
                                        : (AccountantCopyPanel.GridContextMenu != null
                                               ? AccountantCopyPanel
                                               : BackupFilePanel);

            return qbfGrid.SelectedFiles;
        }

        private void AddCredentialsToPasswordVaultToolStripMenuItem_Click(object sender, EventArgs e)
        {
             OnFileAddCredentialsClicked(GetSelectedFiles());
        }

        private void ConvertToQbaToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Convert, Open and Restore all raise FileDoubleClicked. The host tells the actions
            // apart only by the files passed.
            OnFileDoubleClicked(GetSelectedFiles());
        }
        

        private void OpenInFenriVexToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OnFileDoubleClicked (GetSelectedFiles());
        }

        private void OpenSourceFolderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OnFileOpenFolderClicked(GetSelectedFiles());
        }

        private void RemoveFilesFromListToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OnFileRemoveClicked(GetSelectedFiles());
        }

        private void RestoreToQBWToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OnFileDoubleClicked(GetSelectedFiles());
        }

        private void UpgradeToQB2012ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Sends the active grid's whole selection, which may hold more than one file.
            OnFileUpgradeClicked(GetSelectedFiles());
        }
        #endregion

        private void CompanyGridPanel_SizeChanged(object sender, EventArgs e)
        {
            // Heights are recomputed whenever the whole control changes size.
            AdjustPanelSizes();
        }

        private void FilePanelsFlowLayout_Resize(object sender, EventArgs e)
        {
            // This only records the new reserve width and does not re-lay out. The width takes
            // effect on the next AdjustPanelSizes call, for example from SizeChanged or a panel
            // toggle.
            _flowPanelControllerSize = FilePanelsFlowLayout.VerticalScroll.Visible ? _flowPanelScrollSize : _flowPanelReferenceSize;
        }
    }
}
