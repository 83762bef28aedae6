/*
 * A Windows Forms control that builds a list of client name and source folder pairs, either from
 * one folder picked by browsing or from folders dropped on the grid. Both paths feed
 * DisplayFolders, which passes each existing directory to DisplaySubfolders. That asks the dialog
 * controller whether the folder holds clients, then adds them all or adds the folder itself. Every
 * addition goes into _clients, the list the grid is bound to in the Load handler, and _controller
 * is also created there, so the add paths rely on Load having run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using QfmController;
using QfmCommon.Utilities;

using FenriVexFileManager.Forms;
using FenriVexFileManager.Properties;
using ControllerInterface = QfmController.ControllerInterface;

namespace FenriVexFileManager.UIComponents {

    public class AddClientControl : UserControl {
        #region properties / fields

        private ControllerInterface.StringPairBindingList _clients;
        private ControllerInterface.IDialogController _controller;

        private IContainer components;
        private DataGridView ClientSourceGridView;
        private FolderBrowserDialog BrowserDialog;
        private ImageButton ButtonBrowse;
        private LinkLabel DragLinkLabel;
        private Label label1;
        private DataGridViewTextBoxColumn ClientName;
        private DataGridViewTextBoxColumn SourceFolder;
        private LinkLabel RemoveLinkLabel;

        /// <summary>
        /// The grid binds to whichever list is held when Load runs.
        /// </summary>
        public ControllerInterface.StringPairBindingList Clients {
            get {
                return _clients;
            }
            // A null assignment becomes a new empty list, so _clients is never null.
            set {
                _clients = (value != null) ? value :
                    new ControllerInterface.StringPairBindingList();
            }
        }

        #endregion properties / fields

        #region constructor

        public AddClientControl() {
            InitializeComponent();
            _clients = new ControllerInterface.StringPairBindingList();
        }

        #endregion constructor

        #region methods

        private void AddClientControl_Load( object sender, EventArgs e ) {
            // In the designer, controller creation and data binding are skipped.
            if ( this.DesignMode ) {
                return;
            }
            _controller = new ClientDialogController();

            // These map the two designer columns to each pair's FirstValue and SecondValue. With
            // AutoGenerateColumns off, no other columns appear.
            ClientName.DataPropertyName = "FirstValue";
            SourceFolder.DataPropertyName = "SecondValue";
            ClientSourceGridView.AutoGenerateColumns = false;
            ClientSourceGridView.DataSource = _clients;
            ClientSourceGridView.Sort(
                ClientSourceGridView.Columns[0],
                ListSortDirection.Ascending
            );

            // Reflects only the row count at load time; SelectionChanged keeps it current
            // afterwards.
            RemoveLinkLabel.Enabled = _clients != null && _clients.Count > 0;
        }

        private void BrowseForFolder() {
            this.BrowserDialog.Description = MessageResource.BrowseFolderText;

            DialogResult result = this.BrowserDialog.ShowDialog();
            if ( DialogResult.OK == result ) {
                String selectedPath = this.BrowserDialog.SelectedPath;
                DisplayFolders( new string[] { selectedPath } );
            }
        }

        /// <summary>
        /// Directories are added one by one. Any other item, such as a dropped file, only sets the
        /// flag, and one warning follows the loop. Dropping two folders and a file adds both
        /// folders and warns once.
        /// </summary>
        private void DisplayFolders( String[] itemList ) {
            Boolean foundFiles = false;
            foreach ( String folder in itemList ) {
                if ( Directory.Exists( folder ) ) {
                    DisplaySubfolders( folder );
                }
                else {
                    foundFiles = true;
                }
            }
            if ( foundFiles ) {
                QfmMessages.DisplayWarningMessage(
                    MessageResource.FoldersOnly, MessageResource.FoldersOnlyCaption
                );
            }
        }

        private void DisplayFolder( String folder ) {
            // The last path segment becomes the client name, so "C:\Data\Acme" is listed as
            // "Acme".
            String folderName = Path.GetFileName( folder );
            _controller.AddClientAndSource( folderName, folder, _clients );
        }

        private void DisplaySubfolders( String folder ) {
            // A folder the controller reports as holding clients contributes those clients instead
            // of itself.
            if ( _controller.HasClients( folder ) ) {
                _controller.AddClientsFromSource( folder, _clients );
            }
            else {
                DisplayFolder( folder );
            }
        }

        /// <summary>
        /// The folder is added only if the user confirms with OK in WarnNoFoldersForm. Exceptions
        /// from the form are logged, not rethrown.
        /// </summary>
        private void DisplayWarning( String folder ) {
            try {
                using ( var form = new WarnNoFoldersForm() ) {
                    form.FolderName = Path.GetFileName( folder );
                    DialogResult result = form.ShowDialog();
                    if ( result == DialogResult.OK ) {
                        DisplayFolder( folder );
                    }
                }
            }
            catch ( Exception e ) {
                QfmLogger.LogException( e );
            }
        }

        private void RemoveRows() {
            if ( this.ClientSourceGridView.SelectedRows != null ) {
                foreach ( DataGridViewRow row in this.ClientSourceGridView.SelectedRows ) {
                    // The placeholder new row cannot be removed, so it is passed over.
                    if ( !row.IsNewRow ) {
                        this.ClientSourceGridView.Rows.Remove( row );
                    }
                }
            }
        }

        #endregion methods

        #region event handlers

        private void ButtonBrowse_Click( object sender, EventArgs e ) {
            BrowseForFolder();
        }

        private void ButtonRemove_Click( object sender, EventArgs e ) {
            RemoveRows();
        }

        private void ClientSourceGridView_DragDrop( object sender, DragEventArgs e ) {
            // FileDrop data is an array of full paths. DragEnter accepts only drags that carry
            // this format.
            String[] itemList = (String[]) e.Data.GetData( DataFormats.FileDrop, false );
            DisplayFolders( itemList );
        }

        private void ClientSourceGridView_DragEnter( object sender, DragEventArgs e ) {
            if ( e.Data.GetDataPresent( DataFormats.FileDrop ) ) {
                e.Effect = DragDropEffects.Copy;
            }
            else {
                e.Effect = DragDropEffects.None;
            }
        }

        private void ClientSourceGridView_RowsAdded( Object sender, DataGridViewRowsAddedEventArgs e ) {
        }

        private void ClientSourceGridView_RowsRemoved(Object sender, DataGridViewRowsRemovedEventArgs e) {
        }

        private void ClientSourceGridView_SelectionChanged(Object sender, EventArgs e) {
            // Removal is offered only while at least one row is selected.
            RemoveLinkLabel.Enabled = ClientSourceGridView.SelectedRows != null &&
                ClientSourceGridView.SelectedRows.Count > 0;
        }

        private void DragLinkLabel_LinkClicked( object sender, LinkLabelLinkClickedEventArgs e ) {
            _controller.OpenSourceApplication();
        }

        #endregion event handlers

        #region component designer

        /// <summary>
        /// Releases the components container built by the designer before the base class cleans up.
        /// </summary>
        protected override void Dispose( bool disposing ) {
            if ( disposing && components != null ) {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Builds the layout: a read-only grid with full-row selection and no user add or delete.
        /// AllowDrop is on so the drag events fire. It also wires every handler, including Load.
        /// </summary>
        private void InitializeComponent() {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle5 = new DataGridViewCellStyle();
            this.ClientSourceGridView = new DataGridView();
            this.BrowserDialog = new FolderBrowserDialog();
            this.DragLinkLabel = new LinkLabel();
            this.label1 = new Label();
            this.ClientName = new DataGridViewTextBoxColumn();
            this.SourceFolder = new DataGridViewTextBoxColumn();
            this.RemoveLinkLabel = new LinkLabel();
            this.ButtonBrowse = new ImageButton();
            ((ISupportInitialize)(this.ClientSourceGridView)).BeginInit();
            this.SuspendLayout();
            //
            // ClientSourceGridView
            //
            this.ClientSourceGridView.AllowDrop = true;
            this.ClientSourceGridView.AllowUserToAddRows = false;
            this.ClientSourceGridView.AllowUserToDeleteRows = false;
            dataGridViewCellStyle1.BackColor = Color.WhiteSmoke;
            dataGridViewCellStyle1.Font = new Font( "Tahoma", 11F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)) );
            dataGridViewCellStyle1.ForeColor = Color.FromArgb( 51, 51, 51 );
            dataGridViewCellStyle1.SelectionBackColor = Color.FromArgb( 118, 178, 255 );
            dataGridViewCellStyle1.SelectionForeColor = Color.Black;
            this.ClientSourceGridView.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.ClientSourceGridView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.ClientSourceGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.ClientSourceGridView.BackgroundColor = Color.White;
            this.ClientSourceGridView.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = Color.FromArgb( 233, 233, 233 );
            dataGridViewCellStyle2.Font = new Font( "Tahoma", 11F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)) );
            dataGridViewCellStyle2.ForeColor = Color.FromArgb( 51, 51, 51 );
            dataGridViewCellStyle2.SelectionBackColor = Color.FromArgb( 188, 178, 255 );
            dataGridViewCellStyle2.SelectionForeColor = Color.Black;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.True;
            this.ClientSourceGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.ClientSourceGridView.ColumnHeadersHeight = 30;
            this.ClientSourceGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.ClientSourceGridView.Columns.AddRange( new DataGridViewColumn[] {
                this.ClientName,
                this.SourceFolder
            } );
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = Color.White;
            dataGridViewCellStyle3.Font = new Font( "Tahoma", 11F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)) );
            dataGridViewCellStyle3.ForeColor = Color.FromArgb( 51, 51, 51 );
            dataGridViewCellStyle3.SelectionBackColor = Color.FromArgb( 118, 178, 255 );
            dataGridViewCellStyle3.SelectionForeColor = Color.Black;
            dataGridViewCellStyle3.WrapMode = DataGridViewTriState.False;
            this.ClientSourceGridView.DefaultCellStyle = dataGridViewCellStyle3;
            this.ClientSourceGridView.GridColor = Color.LightGray;
            this.ClientSourceGridView.Location = new Point( 0, 44 );
            this.ClientSourceGridView.Name = "ClientSourceGridView";
            this.ClientSourceGridView.ReadOnly = true;
            dataGridViewCellStyle4.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = Color.WhiteSmoke;
            dataGridViewCellStyle4.Font = new Font( "Tahoma", 11F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)) );
            dataGridViewCellStyle4.ForeColor = Color.FromArgb( 51, 51, 51 );
            dataGridViewCellStyle4.SelectionBackColor = Color.FromArgb( 118, 178, 255 );
            dataGridViewCellStyle4.SelectionForeColor = Color.Black;
            dataGridViewCellStyle4.WrapMode = DataGridViewTriState.True;
            this.ClientSourceGridView.RowHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.ClientSourceGridView.RowHeadersVisible = false;
            dataGridViewCellStyle5.BackColor = Color.White;
            dataGridViewCellStyle5.Font = new Font( "Tahoma", 11F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)) );
            dataGridViewCellStyle5.ForeColor = Color.FromArgb( 51, 51, 51 );
            dataGridViewCellStyle5.SelectionBackColor = Color.FromArgb( 118, 178, 255 );
            dataGridViewCellStyle5.SelectionForeColor = Color.Black;
            this.ClientSourceGridView.RowsDefaultCellStyle = dataGridViewCellStyle5;
            this.ClientSourceGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.ClientSourceGridView.Size = new Size( 593, 171 );
            this.ClientSourceGridView.TabIndex = 4;
            this.ClientSourceGridView.RowsAdded += new DataGridViewRowsAddedEventHandler( this.ClientSourceGridView_RowsAdded );
            this.ClientSourceGridView.DragEnter += new DragEventHandler( this.ClientSourceGridView_DragEnter );
            this.ClientSourceGridView.RowsRemoved += new DataGridViewRowsRemovedEventHandler( this.ClientSourceGridView_RowsRemoved );
            this.ClientSourceGridView.SelectionChanged += new EventHandler( this.ClientSourceGridView_SelectionChanged );
            this.ClientSourceGridView.DragDrop += new DragEventHandler( this.ClientSourceGridView_DragDrop );
            //
            // DragLinkLabel
            //
            this.DragLinkLabel.AutoSize = true;
            this.DragLinkLabel.LinkColor = Color.FromArgb( 54, 94, 191 );
            this.DragLinkLabel.Location = new Point( 117, 12 );
            this.DragLinkLabel.Name = "DragLinkLabel";
            this.DragLinkLabel.Size = new Size( 209, 13 );
            this.DragLinkLabel.TabIndex = 3;
            this.DragLinkLabel.TabStop = true;
            this.DragLinkLabel.Text = "Drag/Drop Folders from Windows Explorer";
            this.DragLinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler( this.DragLinkLabel_LinkClicked );
            //
            // label1
            //
            this.label1.AutoSize = true;
            this.label1.Font = new Font( "Tahoma", 11F, FontStyle.Bold, GraphicsUnit.Pixel, ((byte)(0)) );
            this.label1.Location = new Point( 88, 12 );
            this.label1.Name = "label1";
            this.label1.Size = new Size( 23, 13 );
            this.label1.TabIndex = 2;
            this.label1.Text = "OR";
            //
            // ClientName
            //
            this.ClientName.FillWeight = 20F;
            this.ClientName.HeaderText = "Client Name";
            this.ClientName.MinimumWidth = 80;
            this.ClientName.Name = "ClientName";
            this.ClientName.ReadOnly = true;
            //
            // SourceFolder
            //
            this.SourceFolder.HeaderText = "Client Folder";
            this.SourceFolder.MinimumWidth = 450;
            this.SourceFolder.Name = "SourceFolder";
            this.SourceFolder.ReadOnly = true;
            //
            // RemoveLinkLabel
            //
            this.RemoveLinkLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.RemoveLinkLabel.AutoSize = true;
            this.RemoveLinkLabel.ForeColor = Color.FromArgb( 54, 94, 191 );
            this.RemoveLinkLabel.LinkColor = Color.FromArgb( 54, 94, 191 );
            this.RemoveLinkLabel.Location = new Point( 1, 225 );
            this.RemoveLinkLabel.Name = "RemoveLinkLabel";
            this.RemoveLinkLabel.Size = new Size( 90, 13 );
            this.RemoveLinkLabel.TabIndex = 5;
            this.RemoveLinkLabel.TabStop = true;
            this.RemoveLinkLabel.Text = "Remove from List";
            this.RemoveLinkLabel.Click += new EventHandler( this.ButtonRemove_Click );
            //
            // ButtonBrowse
            //
            this.ButtonBrowse.BackColor = Color.White;
            this.ButtonBrowse.BackgroundImage = Resources.ButtonGray80MedNormal;
            this.ButtonBrowse.BackgroundImageLayout = ImageLayout.Center;
            this.ButtonBrowse.ClickedImage = Resources.ButtonGray80MedClicked;
            this.ButtonBrowse.DisabledImage = Resources.ButtonGray80MedDisabled;
            this.ButtonBrowse.FlatAppearance.BorderColor = Color.White;
            this.ButtonBrowse.FlatAppearance.BorderSize = 0;
            this.ButtonBrowse.FlatAppearance.MouseDownBackColor = Color.White;
            this.ButtonBrowse.FlatAppearance.MouseOverBackColor = Color.White;
            this.ButtonBrowse.FlatStyle = FlatStyle.Flat;
            this.ButtonBrowse.Font = new Font( "Tahoma", 11F, FontStyle.Regular, GraphicsUnit.Pixel );
            this.ButtonBrowse.ForeColor = Color.FromArgb( 51, 51, 51 );
            this.ButtonBrowse.HoverImage = Resources.ButtonGray80MedHover;
            this.ButtonBrowse.Location = new Point( -1, 2 );
            this.ButtonBrowse.Name = "ButtonBrowse";
            this.ButtonBrowse.NormalImage = Resources.ButtonGray80MedNormal;
            this.ButtonBrowse.Size = new Size( 83, 32 );
            this.ButtonBrowse.TabIndex = 1;
            this.ButtonBrowse.Text = "&Browse...";
            this.ButtonBrowse.UseVisualStyleBackColor = false;
            this.ButtonBrowse.Click += new EventHandler( this.ButtonBrowse_Click );
            //
            // AddClientControl
            //
            this.AutoScaleDimensions = new SizeF( 6F, 13F );
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.Controls.Add( this.RemoveLinkLabel );
            this.Controls.Add( this.DragLinkLabel );
            this.Controls.Add( this.label1 );
            this.Controls.Add( this.ClientSourceGridView );
            this.Controls.Add( this.ButtonBrowse );
            this.Font = new Font( "Tahoma", 11F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)) );
            this.Name = "AddClientControl";
            this.Size = new Size( 593, 252 );
            this.Load += new EventHandler( this.AddClientControl_Load );
            ((ISupportInitialize)(this.ClientSourceGridView)).EndInit();
            this.ResumeLayout( false );
            this.PerformLayout();
        }

        #endregion component designer
    }
}
