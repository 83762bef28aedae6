/*
 * Shows a collapsible panel holding a grid of ClientFile rows, with a header button that expands
 * or collapses it and a menu that picks which columns are visible. Visible columns are kept in
 * _columnBindings as data property names; InitializeVisibleColumns builds that list from
 * ColumnVisibleList, and BindGridView turns it into column visibility. Menu toggles go through
 * UpdateColumnVisibility to DisplayColumn or HideColumn, which rewrite the list, raise
 * ColumnVisibilityChanged and rebind. Mouse handlers keep the selection in step with right-clicks
 * and start drag-and-drop of the selected files. ColumnVisibleList, DataSource and
 * PanelDisplayName must be set before Load, which reads them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Security.Permissions;
using System.Windows.Forms;
using FenriVexFileManager.Events;
using FenriVexFileManager.Properties;
using QfmController.ControllerInterface;
using QfmModel;

namespace FenriVexFileManager.UIComponents
{
    public partial class FileGridPanel : UserControl
    {
        public event EventHandler<ColumnVisibilityChangedArgs> ColumnVisibilityChanged;
        public event EventHandler<FileDoubleClickArgs> FileDoubleClicked;
        public event EventHandler<FileSelectionArgs> FileSelectionChanged;
        public event EventHandler<PanelToggledArgs> PanelToggled;
     
        /// <summary>
        /// Height of the rounded panel when collapsed, leaving only the header buttons showing.
        /// </summary>
        private const int _panelHeaderSize = 30;
        /// <summary>
        /// Data property names of the visible text columns, in the order they were added; "Name" is
        /// placed first by InitializeVisibleColumns.
        /// </summary>
        private string[] _columnBindings;

        private Color _backgroundHighlight = Color.Transparent;
        private Color _foregroundHighlight = Color.Black;
        private Dictionary<string, bool> _columnVisibleList;
        /// <summary>
        /// Row under the pointer, set on cell hover and used by right-click selection; it is -1
        /// over the column headers.
        /// </summary>
        private int _currentRow;
        private ClientFileCollection _dataSource;
        private Rectangle _dragBox = Rectangle.Empty;
        /// <summary>
        /// Row hit at the last mouse-down, -1 when the click is outside any row; a drag box is only
        /// armed when it is a real row.
        /// </summary>
        private int _currentRowIndex = -1;
        private IFileImageController _imageController;
        private bool _isExpanded;
        private bool _isSelected;
        private bool _isSortedAscending;
        private string _panelDisplayName;
        private int _panelID;
        /// <summary>
        /// Height the rounded panel takes while expanded.
        /// </summary>
        private int _panelHeight = 150;
        private Color _selectedBackgroundHighlight = Color.FromArgb(118, 178, 227);
        private Color _selectedForegroundHighlight = Color.Black;
        /// <summary>
        /// Compared against grid column names, not data property names, so it must look like
        /// "FileGridViewName"; an empty value matches no column and skips sorting.
        /// </summary>
        private string _sortColumnName; 
        
        /// <summary>
        /// Maps binding names to the resource column names used as keys of ColumnVisibleList;
        /// "Name" has no entry because that column cannot be hidden.
        /// </summary>
        Dictionary<string, string> _columnFieldMap = new Dictionary<string, string>()
        {
            {"FilePath", Resources.ColumnLocation},
            { "FileType", Resources.ColumnFileType},
            { "LastModified", Resources.ColumnModified},
            { "Created", Resources.ColumnCreated},
            { "LastAccessed", Resources.ColumnAccessed},
            { "Version", Resources.ColumnVersion},
            { "FileSizeMB", Resources.ColumnFileSize}
        };

        public FileGridPanel()
        {
            InitializeComponent();

            _dataSource = new ClientFileCollection();
            _columnBindings = new string[] {};
            _columnVisibleList = new Dictionary<string, bool>();
            _panelDisplayName = string.Empty;
            _sortColumnName = string.Empty;
            _imageController = null;
            // Starts as selected because the designer already gives the grid the selected
            // highlight colours, so a first SetSelected(false) really changes them.
            _isSelected = true;
        }
     
        /// <summary>
        /// Keys are the resource column names; a null assignment becomes an empty dictionary, which
        /// leaves every optional column hidden.
        /// </summary>
        public Dictionary<string, bool> ColumnVisibleList
        {
            get
            {
                return this._columnVisibleList;
            }
            set
            {
                this._columnVisibleList = value == null ? new Dictionary<string, bool>() : value;
            }
        }

        public ContextMenuStrip GridContextMenu
        {
            get
            {
                return this.FileGridView.ContextMenuStrip;
            }
            set
            {
                this.FileGridView.ContextMenuStrip = value;
            }
        }

        /// <summary>
        /// The setter only stores the collection; the grid is not rebound until
        /// InitializeVisibleColumns or BindClientFiles runs.
        /// </summary>
        public ClientFileCollection DataSource
        {
            get
            {
                return this._dataSource;
            }
            set
            {
                this._dataSource = (value == null) ? new ClientFileCollection() : value;
            }
        }

        public IFileImageController ImageController
        {
            get
            {
                return this._imageController;
            }
            set
            {
                this._imageController = value;
            }
        }

        public bool IsExpanded
        {
            get
            {
                return _isExpanded;
            }
            set
            {
                _isExpanded = value;
            }
        }

        public bool IsSortedAscending
        {
            get
            {
                return _isSortedAscending;
            }
            set
            {
                _isSortedAscending = value;
            }
        }

        public string PanelDisplayName
        {
            get
            {
                return this._panelDisplayName;
            }
            set
            {
                // A null name falls back to the default panel name from MessageResource.
                this._panelDisplayName = value == null ? MessageResource.DefaultGridPanelDisplayName : value;
            }
        }

        public int PanelID
        {
            get
            {
                return this._panelID;
            }
            set
            {
                this._panelID = value;
            }
        }

        public int PanelHeight
        {
            get
            {
                return this._panelHeight;
            }
            set
            {
                // Negative heights are clamped to 0, so -5 stores 0.
                this._panelHeight = value > -1 ? value : 0;
            }
        }

        /// <summary>
        /// Built afresh on each read from the grid's selected rows, so it is never null and is
        /// empty when nothing is selected.
        /// </summary>
        public ClientFileCollection SelectedFiles 
        {
            get
            {
                return ListSelectedFiles();
            }
        }
        
        public string SortColumnName
        {
            get
            {
                return this._sortColumnName;
            }
            set
            {
                this._sortColumnName = value == null ? string.Empty : value;
            }
        }

        #region Methods
        // Public Methods (4) 

        public void AdjustPanelHeight(int panelHeight)
        {
            // Unlike PanelHeight, this stores the value unclamped and applies the layout at once.
            this._panelHeight = panelHeight;
            AdjustPanelAndGridHeight();
        }

        public void BindClientFiles(ClientFileCollection clientFiles)
        {
            // Turning off generated columns keeps the grid to the designer-defined columns bound
            // by DataPropertyName.
            this.FileGridView.AutoGenerateColumns = false;
            this.FileGridView.DataSource = clientFiles;
            this._dataSource = clientFiles;
        }

        public void InitializeVisibleColumns()
        {
            // Skipped in the designer, where no data or resources are meant to drive the grid.
            if (this.DesignMode)
            {
               return;
            }
            
            if (_columnVisibleList != null)
            {
                // Setting Checked on Location, FileType and Created raises their CheckedChanged
                // handlers, so those lines already run DisplayColumn or HideColumn and may raise
                // ColumnVisibilityChanged before the list below replaces _columnBindings.
                LocationMenuItem.Checked = _columnVisibleList.ContainsKey(Resources.ColumnLocation) ? _columnVisibleList[Resources.ColumnLocation] : false;
                FileTypeMenuItem.Checked = _columnVisibleList.ContainsKey(Resources.ColumnFileType) ? _columnVisibleList[Resources.ColumnFileType] : false;
                ModifiedMenuItem.Checked = _columnVisibleList.ContainsKey(Resources.ColumnModified) ? _columnVisibleList[Resources.ColumnModified] : false;
                CreatedMenuItem.Checked = _columnVisibleList.ContainsKey(Resources.ColumnCreated) ? _columnVisibleList[Resources.ColumnCreated] : false;
                AccessedMenuItem.Checked = _columnVisibleList.ContainsKey(Resources.ColumnAccessed) ? _columnVisibleList[Resources.ColumnAccessed] : false;
                VersionMenuItem.Checked = _columnVisibleList.ContainsKey(Resources.ColumnVersion) ? _columnVisibleList[Resources.ColumnVersion] : false;
                FileSizeMenuItem.Checked = _columnVisibleList.ContainsKey(Resources.ColumnFileSize) ? _columnVisibleList[Resources.ColumnFileSize] : false;

                // The order here fixes the binding order; for example Location and Version checked
                // gives {"Name", "FilePath", "Version"}.
                List<string> columns = new List<string>();
                columns.Add("Name");
                if (LocationMenuItem.Checked) { columns.Add("FilePath"); }
                if (FileTypeMenuItem.Checked) { columns.Add("FileType"); }
                if (ModifiedMenuItem.Checked) { columns.Add("LastModified"); }
                if (CreatedMenuItem.Checked) { columns.Add("Created"); }
                if (AccessedMenuItem.Checked) { columns.Add("LastAccessed"); }
                if (VersionMenuItem.Checked) { columns.Add("Version"); }
                if (FileSizeMenuItem.Checked) { columns.Add("FileSizeMB"); }

                this._columnBindings = columns.ToArray();

                BindGridView(_dataSource);
            }
        }

        public void SetSelected(bool isSelectedGrid)
        {
            if (this._isSelected != isSelectedGrid)
            {
                // Only the selection colours change: blue with black text when this panel is the
                // active one, transparent with black text otherwise, so selected rows in an
                // inactive panel look unselected.
                Color backColor = isSelectedGrid
                    ? this._selectedBackgroundHighlight
                    : this._backgroundHighlight;
                Color foreColor = isSelectedGrid
                    ? this._selectedForegroundHighlight
                    : this._foregroundHighlight;

                this.FileGridView.AlternatingRowsDefaultCellStyle.SelectionBackColor =
                    this.FileGridView.DefaultCellStyle.SelectionBackColor =
                    this.FileGridView.RowsDefaultCellStyle.SelectionBackColor = backColor;

                this.FileGridView.AlternatingRowsDefaultCellStyle.SelectionForeColor =
                    this.FileGridView.DefaultCellStyle.SelectionForeColor =
                    this.FileGridView.RowsDefaultCellStyle.SelectionForeColor = foreColor;

                // Updating the flag last keeps the equality check above from repeating work on
                // identical calls.
                this._isSelected = isSelectedGrid;
            }
        }

        // Private Methods (9) 

        private void AdjustPanelAndGridHeight()
        {
            if (this._isExpanded)
            {
                // Expanded panels take the stored height; collapsed ones shrink to the header
                // strip.
                this.RoundedGridPanel.Height = this._panelHeight;
            }
            else
            {
                this.RoundedGridPanel.Height = FileGridPanel._panelHeaderSize;
            }

            this.FileGridView.AdjustHeight();
            // The grid is hidden while collapsed so it cannot take clicks or focus inside the
            // header.
            this.FileGridView.Visible = _isExpanded;
        }

        private void BindGridView(ClientFileCollection clientFiles)
        {
            //Turn the visiblity off until we are done modifying
            this.FileGridView.Visible = false;

            // Also replaces _dataSource, so the panel and grid always refer to the same collection
            // after a rebind.
            BindClientFiles(clientFiles);

            //by default all columns should not be visible ...
            foreach (DataGridViewColumn column in FileGridView.Columns)
            {
                // The image column is the only one kept visible regardless of the bindings.
                column.Visible = (column is DataGridViewImageColumn);
            }

            for (int i = 0; i < this._columnBindings.Length; i++)
            {
                // Column names are the grid name plus the binding, so "FilePath" resolves to
                // "FileGridViewFilePath"; bindings without a matching column are ignored.
                var columnName = FileGridView.Name + this._columnBindings[i];
                if (FileGridView.Columns.Contains(columnName))
                {
                    FileGridView.Columns[columnName].Visible = true;
                }
            }

            if (FileGridView.Columns.Contains(this._sortColumnName))
            {
                // The direction comes from IsSortedAscending at bind time, so it must be set
                // before the rebind it should affect.
                System.ComponentModel.ListSortDirection direction = IsSortedAscending
                    ? ListSortDirection.Ascending
                    : ListSortDirection.Descending;
                 FileGridView.Sort(FileGridView.Columns[this._sortColumnName], direction);
            }

            // Visibility is restored from the expanded state, so a collapsed panel stays hidden
            // after a rebind.
            FileGridView.Visible = _isExpanded;
        }

        private void DisplayColumn(string columnName)
        {
            if (this.DesignMode || this._columnBindings == null)
            {
                return;
            }

            // The new array is one longer; for {"Name", "FilePath"} and "Version" it becomes
            // {"Name", "FilePath", "Version"}.
            string[] bindings = new string[this._columnBindings.Length + 1];
            for (int i = 0; i < this._columnBindings.Length; i++)
            {
                string colName = this._columnBindings[i];
                if (!String.Equals(colName, columnName,
                    StringComparison.CurrentCultureIgnoreCase))
                {
                        bindings[i] = colName;
                    continue;
                }
                // The column is already shown (compared ignoring case), so nothing changes and no
                // event is raised.
                return;
            }
            bindings[this._columnBindings.Length] = columnName;
            this._columnBindings = bindings;

            OnColumnVisibilityChanged(columnName, true);

            // Rebinding is only needed once the grid has data; otherwise the new bindings wait for
            // the next bind.
            if (FileGridView.DataSource != null)
            {
                ClientFileCollection clientFiles = FileGridView.DataSource as ClientFileCollection;
                BindGridView(clientFiles);
            }

        }

        private void HideColumn(string columnName)
        {
            if (this.DesignMode || this._columnBindings == null || this._columnBindings.Length < 1)
            {
                return;
            }

            // The result is one shorter; hiding "FilePath" from {"Name", "FilePath", "Version"}
            // gives {"Name", "Version"}.
            string[] bindings = new string[this._columnBindings.Length - 1];
            int index = 0;
            for (int i = 0; i < this._columnBindings.Length; i++)
            {
                string colName = this._columnBindings[i];
                if (!String.Equals(colName, columnName, StringComparison.CurrentCultureIgnoreCase))
                {
                    if (index < bindings.Length)
                    {
                        bindings[index] = colName;
                        index++;
                    }
                    else
                    {
                        // Every kept name has filled the shorter array, meaning the column was not
                        // in the list; for {"Name", "FilePath"} and "Created" the second name has
                        // nowhere to go, so the method leaves without change or event.
                        return;
                    }
                }
            }

            // The event is raised only after the whole list has been copied, so it fires only for
            // a column that was actually removed.
            OnColumnVisibilityChanged(columnName, false);
            this._columnBindings = bindings;

            if (FileGridView.DataSource != null)
            {
                ClientFileCollection clientFiles = FileGridView.DataSource as ClientFileCollection;
                BindGridView(clientFiles);
            }
        }

        private ClientFileCollection ListSelectedFiles()
        {
            ClientFileCollection selectedFiles = new ClientFileCollection();

            if (FileGridView.SelectedRows != null)
            {
                foreach (DataGridViewRow row in FileGridView.SelectedRows)
                {
                    ClientFile file = row.DataBoundItem as ClientFile;
                    // A file shows once even if several selected rows are bound to it, and rows
                    // not bound to a ClientFile are skipped.
                    if ((file != null) && (!selectedFiles.Contains(file)))
                    {
                        selectedFiles.Add(file);
                    }
                }
            }
            return selectedFiles;
        }

        private void SelectContextFile()
        {
            //Use DoEvents to give time to other events to happen 
            //in case the user right-clicked on a row before this updated
            Application.DoEvents();
            // Uses the row last hovered, not the click position, which is why pending events are
            // pumped first.
            int rowIndex = this._currentRow;
            if ((rowIndex >= 0) && (rowIndex < FileGridView.Rows.Count))
            {
                DataGridViewRow gridrow = FileGridView.Rows[rowIndex];
                if (!gridrow.Selected)
                {
                    // Selecting the row changes the grid selection, so the SelectionChanged
                    // handler reports it; the else branch reports explicitly because
                    // right-clicking an already selected row changes nothing.
                    this.FileGridView.ClearSelection();
                    FileGridView.Rows[rowIndex].Selected = true;
                }
                else
                {
                    OnFileSelectionChanged(ListSelectedFiles());
                }
            }
        }
        private void TogglePanel()
        {
            // Only the flag and the button image change here; the panel is resized when
            // AdjustPanelHeight or a row change next calls AdjustPanelAndGridHeight.
            _isExpanded = !_isExpanded;
            ButtonPanelExpand.Image = _isExpanded ? Resources.Collapse :Resources.Expand;

            OnPanelToggled();
        }

        /// <summary>
        /// Routes a menu toggle to show or hide a binding name such as "LastAccessed"; both paths
        /// ignore requests that change nothing.
        /// </summary>
        private void UpdateColumnVisibility(string columnName, bool isVisible)
        {
            if (isVisible)
            {
                DisplayColumn(columnName);
            }
            else
            {
                HideColumn(columnName);
            }

        }

        private void UpdateFileImages()
        {
            if (this._imageController != null)
            {
                // Icons are set per row after binding because the image column has no data
                // property.
                for (int i = 0; i < this.FileGridView.Rows.Count; i++)
                {
                    ClientFile file = this.FileGridView.Rows[i].DataBoundItem as ClientFile;
                    if (file != null)
                    {
                        // Assumes the image column sits at index 0, as the designer adds it first.
                        DataGridViewImageCell imageCell = this.FileGridView[0, i] as DataGridViewImageCell;
                        imageCell.Value = this._imageController.IconForFileType(file);
                    }
                }
            }
        }
        // Events (4) 

        private void OnColumnVisibilityChanged(string columnName, bool isVisible)
        {
            if (this.ColumnVisibilityChanged != null)
            {
                // The binding name is translated to its resource name, matching the
                // ColumnVisibleList keys; an unmapped name is sent as an empty string.
                var columnField = _columnFieldMap.ContainsKey(columnName) ? _columnFieldMap[columnName] : string.Empty;
                this.ColumnVisibilityChanged(this, new ColumnVisibilityChangedArgs(columnField, isVisible, this._panelID));
            }
        }

        private void OnFileDoubleClicked(ClientFile selectedFile)
        {
            if (this.FileDoubleClicked != null)
            {
                this.FileDoubleClicked(this, new FileDoubleClickArgs(selectedFile));
            }
        }

        private void OnFileSelectionChanged(ClientFileCollection selectedFiles)
        {
            if (this.FileSelectionChanged != null)
            {
                this.FileSelectionChanged(this, new FileSelectionArgs(selectedFiles));
            }
        }

        private void OnPanelToggled()
        {
            if (this.PanelToggled != null)
            {
                this.PanelToggled(this, new PanelToggledArgs(_isExpanded));
            }
        }
        #endregion Methods

        #region Event Handlers

        private void FileGridPanel_Load(object sender, EventArgs e)
        {
            if (DesignMode)
            {
                return;
            }
            // Ampersands are escaped so a name like "A&B" shows literally instead of becoming a
            // button mnemonic.
            this.ButtonPanelExpand.Text = QfmMessages.EscapeAmpersand(this._panelDisplayName);

            // Binding happens before the height adjustment, so the layout sees the bound row
            // count.
            InitializeVisibleColumns();
            AdjustPanelAndGridHeight();

            FileGridView.Visible = _isExpanded;
        }

        private void ButtonPanelExpand_Click(object sender, EventArgs e)
        {
            this.TogglePanel();
        }

        private void ColumnSelectButton_Click(object sender, EventArgs e)
        {
            // Opens the menu directly under the button, left-aligned with it.
            this.ColumnSelectMenuStrip.Show(ColumnSelectButton, 0, this.ColumnSelectButton.Height);
        }

        private void FileGridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // A row index of -1 means the header was double-clicked, which is ignored.
            if (e.RowIndex >= 0)
            {
                // Only a single selected row is opened; double-clicking inside a multi-row
                // selection shows a warning instead.
                if (this.FileGridView.SelectedRows.Count == 1)
                {
                    ClientFile file = this.FileGridView.SelectedRows[0].DataBoundItem as ClientFile;
                    this.OnFileDoubleClicked(file);
                }
                else
                {
                    QfmMessages.DisplayWarningMessage(ErrorMessages.MessageMultipleFilesSelectedToOpen, ErrorMessages.CaptionFileOpenError);
                }
            }
        }

        private void FileGridView_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            this._currentRow = e.RowIndex;
        }

        private void FileGridView_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            UpdateFileImages();
        }

        private void FileGridView_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                SelectContextFile();
            }
            else if (!this._isSelected)
            {
                OnFileSelectionChanged(ListSelectedFiles());
            }

            this._currentRowIndex = FileGridView.HitTest(e.X, e.Y).RowIndex;
            if (FileGridView.SelectedRows != null && FileGridView.SelectedRows.Count > 0)
            {
                if (this._currentRowIndex != -1)
                {
                    // The box is centred on the click; with a 4 by 4 drag size, a click at (100,
                    // 50) gives a box from (98, 48) of size 4 by 4.
                    Size dragSize = SystemInformation.DragSize;
                    this._dragBox = new Rectangle(new Point(e.X - (dragSize.Width / 2), e.Y - (dragSize.Height / 2)), dragSize);
                }
            }
            else
                this._dragBox = Rectangle.Empty;
        }

        private void FileGridView_MouseMove(object sender, MouseEventArgs e)
        {
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                // The drag starts only once the pointer leaves the box, so small movements during
                // a click do not start one.
                if (this._dragBox != Rectangle.Empty && !this._dragBox.Contains(e.X, e.Y))
                {
                    ClientFileCollection selectedFiles = ListSelectedFiles();
                    if (selectedFiles.Count > 0)
                    {
                        // The selected files are the drag data, offered as a copy.
                        this.DoDragDrop(selectedFiles, DragDropEffects.Copy | DragDropEffects.Scroll);
                    }
                }
            }
        }

        private void FileGridView_MouseUp(object sender, MouseEventArgs e)
        {
            // Clearing the box on release stops later moves from starting a drag without a fresh
            // mouse-down.
            this._dragBox = Rectangle.Empty;
        }

        private void FileGridView_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            // Row count changes can alter the grid's needed height, so the layout is redone.
            AdjustPanelAndGridHeight();
        }

        private void FileGridView_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {
            AdjustPanelAndGridHeight();
        }

        private void FileGridView_SelectionChanged(object sender, EventArgs e)
        {
            OnFileSelectionChanged(ListSelectedFiles());
        }

        /// <summary>
        /// With CheckOnClick the item's check state is already toggled when Click fires, so Checked
        /// is the new visibility.
        /// </summary>
        private void AccessedMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            this.UpdateColumnVisibility("LastAccessed", item.Checked);
        }

        /// <summary>
        /// Uses CheckedChanged, so it also runs when InitializeVisibleColumns sets Checked in code.
        /// </summary>
        private void CreatedMenuItem_CheckedChanged(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            this.UpdateColumnVisibility("Created", item.Checked);
        }

        /// <summary>
        /// Uses Click, so setting Checked in code does not reach UpdateColumnVisibility for the
        /// size column.
        /// </summary>
        private void FileSizeMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            this.UpdateColumnVisibility("FileSizeMB", item.Checked);
        }

        private void FileTypeMenuItem_CheckedChanged(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            this.UpdateColumnVisibility("FileType", item.Checked);
        }

        private void LocationMenuItem_CheckedChanged(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            this.UpdateColumnVisibility("FilePath", item.Checked);
        }

        /// <summary>
        /// Uses Click, so only user clicks change the binding list here; InitializeVisibleColumns
        /// covers the initial state.
        /// </summary>
        private void ModifiedMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            this.UpdateColumnVisibility("LastModified", item.Checked);
        }

        private void VersionMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            this.UpdateColumnVisibility("Version", item.Checked);
        }
        #endregion Event Handlers
    }
}
