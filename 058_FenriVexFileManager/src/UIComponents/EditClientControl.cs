/*
 * A Windows Forms user control that collects a list of folders in a one-column grid bound to the
 * Folders list. Folders come either from a folder browser dialog or from folders dropped onto the
 * grid from the shell. Both paths hand the path to a dialog controller, created on Load, which
 * adds it to the shared list. Row additions, removals and drops all lead to OnFolderListChanged,
 * which may fill in an empty Client name and then raises FolderListChanged. Set Folders before the
 * control loads, since Load binds the grid to whatever list is held at that moment.
 */
using System;
using System.Windows.Forms;
using System.Linq;
using System.IO;
using QfmController;
using QfmController.ControllerInterface;
using FenriVexFileManager.Properties;

namespace FenriVexFileManager.UIComponents
{
	public class EditClientControl : UserControl
	{
		#region Properties

		private String _client;
		public String Client
		{ 
			get
			{
				return _client;
			}
			set
			{
				// Null becomes the empty string, which OnFolderListChanged reads as "no name yet".
				_client = value != null ? value : string.Empty;
			}
		}

		private StringItemBindingList _folders;
		public StringItemBindingList Folders
		{ 
			get
			{
				return _folders;
			}
			set
			{
				// Null is replaced with a fresh empty list, so _folders is never null.
				_folders = value != null ? value : new StringItemBindingList();
			}
		}
		#endregion

		#region Constructor

		public EditClientControl()
		{
			InitializeComponent();
			_folders = new StringItemBindingList();
		}

		#endregion

		#region Events

		public event EventHandler FolderListChanged;

		#endregion

		#region Private methods

		private IDialogController _controller = null;

		private void EditClientControl_Load(object sender, EventArgs e)
		{
			// In the designer no controller is created and the grid stays unbound. The browse,
			// drop and link handlers depend on Load having run.
			if (DesignMode) return;
			_controller = new ClientDialogController();

			SourceFolder.DataPropertyName = @"SingleItem";
			ClientSourceGridView.AutoGenerateColumns = false;
			ClientSourceGridView.DataSource = _folders;
			// At load, removal is offered only if the list already holds folders.
			RemoveLinkLabel.Enabled = _folders != null && _folders.Count > 0;
		}

		/// <summary>
		/// Invokes browse method of the controller and
		/// opens the folder list in a folder selection dialog box.
		/// </summary>
		private void BrowseForFolder()
		{
			BrowserDialog.Description = MessageResource.BrowseFolderText;
			var result = BrowserDialog.ShowDialog();
			if (DialogResult.OK == result)
			{
				var selectedFolder=BrowserDialog.SelectedPath;
				if (!string.IsNullOrEmpty(selectedFolder))
				{
					// The controller decides how the path enters _folders, and the grid sees the
					// change through its binding.
					_controller.AddSource(selectedFolder, _folders);
				}

			}
		}

		private void OnFolderListChanged()
		{
			// With exactly one folder, say C:\Data\Acme, and no name set, Client becomes "Acme".
			// With two or more folders, or a name already set, Client is left unchanged.
			if(_folders.Count == 1)
			{
				var itemCheck = _folders[0].SingleItem;
				if (string.IsNullOrEmpty(_client) && !string.IsNullOrEmpty(itemCheck))
				{
					_client = Path.GetFileName(_folders[0].SingleItem);
				}
			}

			if (FolderListChanged != null)
			{
				FolderListChanged(this, new EventArgs());
			}
		}

		private void RemoveRows()
		{
			// Each removal raises RowsRemoved, so FolderListChanged fires once per removed row.
			foreach (DataGridViewRow row in ClientSourceGridView.SelectedRows)
			{
				//If the row being selected is the last row. This row will not be considered selected.
				if (!row.IsNewRow)
				{
					ClientSourceGridView.Rows.Remove(row);
				}
			}
		}

		private void ButtonBrowse_Click(object sender, EventArgs e)
		{
			BrowseForFolder();
		}

		private void ButtonRemove_Click(object sender, EventArgs e)
		{
			RemoveRows();
		}

		private void ClientSourceGridView_DragDrop(object sender, DragEventArgs e)
		{
			// A FileDrop payload is an array of paths. DragEnter allows Copy only when that format
			// is present.
			var data = (string[])e.Data.GetData(DataFormats.FileDrop, false);
			bool isWarrantDisplay = false;
			foreach (var folder in data)
			{
				if(Directory.Exists(folder))
				{
					_controller.AddSource(folder, _folders);
				}
				else
				{
					// Paths that are not existing directories, such as files, are skipped. A
					// single warning is shown after the loop, however many paths were skipped.
					isWarrantDisplay = true;
				}
			}
			if (isWarrantDisplay)
			{
				QfmMessages.DisplayWarningMessage(MessageResource.FoldersOnly, MessageResource.FoldersOnlyCaption);
			}

			// This is raised even when no dropped path was added.
			OnFolderListChanged();
		}

		private void ClientSourceGridView_DragEnter(object sender, DragEventArgs e)
		{
			if (e.Data.GetDataPresent(DataFormats.FileDrop))
				e.Effect = DragDropEffects.Copy;
			else
				e.Effect = DragDropEffects.None;
		}

		private void ClientSourceGridView_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
		{
			OnFolderListChanged();
		}

		private void ClientSourceGridView_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
		{
			OnFolderListChanged();
		}

		private void ClientSourceGridView_SelectionChanged(object sender, EventArgs e)
		{
			RemoveLinkLabel.Enabled = ClientSourceGridView.SelectedRows != null && ClientSourceGridView.SelectedRows.Count > 0;
		}

		private void DragLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// The link opens the source application through the controller rather than starting a
			// drag.
			_controller.OpenSourceApplication();

		}


		#endregion

		#region Component Designer generated code

		private System.ComponentModel.IContainer components = null;
		private DataGridView ClientSourceGridView;
		private FolderBrowserDialog BrowserDialog;
		private ImageButton ButtonBrowse;
		private DataGridViewTextBoxColumn SourceFolder;
		private LinkLabel DragLinkLabel;
		private Label label1;
		private LinkLabel RemoveLinkLabel;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Child components are released only on explicit disposal, not during finalization.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			var alternatingRowsStyle = new DataGridViewCellStyle();
			var columnHeadersStyle = new DataGridViewCellStyle();
			var defaultCellStyle = new DataGridViewCellStyle();
			var rowHeadersStyle = new DataGridViewCellStyle();
			var rowsStyle = new DataGridViewCellStyle();
			this.ClientSourceGridView = new DataGridView();
			this.SourceFolder = new DataGridViewTextBoxColumn();
			this.BrowserDialog = new FolderBrowserDialog();
			this.ButtonBrowse = new ImageButton();
			this.DragLinkLabel = new LinkLabel();
			this.label1 = new Label();
			this.RemoveLinkLabel = new LinkLabel();
			((System.ComponentModel.ISupportInitialize)(this.ClientSourceGridView)).BeginInit();
			this.SuspendLayout();
			// 
			// ClientSourceGridView
			// 
			this.ClientSourceGridView.AllowDrop = true;
			this.ClientSourceGridView.AllowUserToAddRows = false;
			this.ClientSourceGridView.AllowUserToDeleteRows = false;
			alternatingRowsStyle.BackColor = System.Drawing.Color.WhiteSmoke;
			alternatingRowsStyle.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
			alternatingRowsStyle.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
			alternatingRowsStyle.SelectionBackColor = System.Drawing.Color.FromArgb(118, 178, 255);
			alternatingRowsStyle.SelectionForeColor = System.Drawing.Color.Black;
			this.ClientSourceGridView.AlternatingRowsDefaultCellStyle = alternatingRowsStyle;
			this.ClientSourceGridView.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
			this.ClientSourceGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
			this.ClientSourceGridView.BackgroundColor = System.Drawing.Color.White;
			this.ClientSourceGridView.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
			columnHeadersStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
			columnHeadersStyle.BackColor = System.Drawing.Color.FromArgb(233, 233, 233);
			columnHeadersStyle.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
			columnHeadersStyle.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
			columnHeadersStyle.SelectionBackColor = System.Drawing.Color.FromArgb(118, 178, 255);
			columnHeadersStyle.SelectionForeColor = System.Drawing.Color.Black;
			columnHeadersStyle.WrapMode = DataGridViewTriState.True;
			this.ClientSourceGridView.ColumnHeadersDefaultCellStyle = columnHeadersStyle;
			this.ClientSourceGridView.ColumnHeadersHeight = 30;
			this.ClientSourceGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			this.ClientSourceGridView.Columns.AddRange(new DataGridViewColumn[] {
			this.SourceFolder});
			defaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
			defaultCellStyle.BackColor = System.Drawing.Color.White;
			defaultCellStyle.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
			defaultCellStyle.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
			defaultCellStyle.SelectionBackColor = System.Drawing.Color.FromArgb(118, 178, 255);
			defaultCellStyle.SelectionForeColor = System.Drawing.Color.Black;
			defaultCellStyle.WrapMode = DataGridViewTriState.False;
			this.ClientSourceGridView.DefaultCellStyle = defaultCellStyle;
			this.ClientSourceGridView.GridColor = System.Drawing.Color.LightGray;
			this.ClientSourceGridView.Location = new System.Drawing.Point(0, 44);
			this.ClientSourceGridView.Name = "ClientSourceGridView";
			this.ClientSourceGridView.ReadOnly = true;
			rowHeadersStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
			rowHeadersStyle.BackColor = System.Drawing.Color.WhiteSmoke;
			rowHeadersStyle.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
			rowHeadersStyle.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
			rowHeadersStyle.SelectionBackColor = System.Drawing.Color.FromArgb(118, 178, 255);
			rowHeadersStyle.SelectionForeColor = System.Drawing.Color.Black;
			rowHeadersStyle.WrapMode = DataGridViewTriState.True;
			this.ClientSourceGridView.RowHeadersDefaultCellStyle = rowHeadersStyle;
			this.ClientSourceGridView.RowHeadersVisible = false;
			rowsStyle.BackColor = System.Drawing.Color.White;
			rowsStyle.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
			rowsStyle.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
			rowsStyle.SelectionBackColor = System.Drawing.Color.FromArgb(118, 178, 255);
			rowsStyle.SelectionForeColor = System.Drawing.Color.Black;
			this.ClientSourceGridView.RowsDefaultCellStyle = rowsStyle;
			this.ClientSourceGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			this.ClientSourceGridView.Size = new System.Drawing.Size(593, 171);
			this.ClientSourceGridView.TabIndex = 4;
			this.ClientSourceGridView.RowsAdded += new DataGridViewRowsAddedEventHandler(this.ClientSourceGridView_RowsAdded);
			this.ClientSourceGridView.DragEnter += new DragEventHandler(this.ClientSourceGridView_DragEnter);
			this.ClientSourceGridView.RowsRemoved += new DataGridViewRowsRemovedEventHandler(this.ClientSourceGridView_RowsRemoved);
			this.ClientSourceGridView.SelectionChanged += new EventHandler(this.ClientSourceGridView_SelectionChanged);
			this.ClientSourceGridView.DragDrop += new DragEventHandler(this.ClientSourceGridView_DragDrop);
			// 
			// SourceFolder
			// 
			this.SourceFolder.HeaderText = "Folders Containing Client Files";
			this.SourceFolder.Name = "SourceFolder";
			this.SourceFolder.ReadOnly = true;
			// 
			// ButtonBrowse
			// 
			this.ButtonBrowse.BackColor = System.Drawing.Color.White;
			this.ButtonBrowse.BackgroundImage = Resources.ButtonGray80MedNormal;
			this.ButtonBrowse.BackgroundImageLayout = ImageLayout.Center;
			this.ButtonBrowse.ClickedImage = Resources.ButtonGray80MedClicked;
			this.ButtonBrowse.DisabledImage = Resources.ButtonGray80MedDisabled;
			this.ButtonBrowse.FlatAppearance.BorderColor = System.Drawing.Color.White;
			this.ButtonBrowse.FlatAppearance.BorderSize = 0;
			this.ButtonBrowse.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
			this.ButtonBrowse.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
			this.ButtonBrowse.FlatStyle = FlatStyle.Flat;
			this.ButtonBrowse.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.ButtonBrowse.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
			this.ButtonBrowse.HoverImage = Resources.ButtonGray80MedHover;
			this.ButtonBrowse.Location = new System.Drawing.Point(-1, 2);
			this.ButtonBrowse.Name = "ButtonBrowse";
			this.ButtonBrowse.NormalImage = Resources.ButtonGray80MedNormal;
			this.ButtonBrowse.Size = new System.Drawing.Size(83, 32);
			this.ButtonBrowse.TabIndex = 1;
			this.ButtonBrowse.Text = "&Browse...";
			this.ButtonBrowse.UseVisualStyleBackColor = false;
			this.ButtonBrowse.Click += new EventHandler(this.ButtonBrowse_Click);
			// 
			// DragLinkLabel
			// 
			this.DragLinkLabel.AutoSize = true;
			this.DragLinkLabel.LinkColor = System.Drawing.Color.FromArgb(54, 94, 191);
			this.DragLinkLabel.Location = new System.Drawing.Point(117, 12);
			this.DragLinkLabel.Name = "DragLinkLabel";
			this.DragLinkLabel.Size = new System.Drawing.Size(209, 13);
			this.DragLinkLabel.TabIndex = 3;
			this.DragLinkLabel.TabStop = true;
			this.DragLinkLabel.Text = "Drag/Drop Folders from Windows Explorer";
			this.DragLinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(this.DragLinkLabel_LinkClicked);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
			this.label1.Location = new System.Drawing.Point(88, 12);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(23, 13);
			this.label1.TabIndex = 2;
			this.label1.Text = "OR";
			// 
			// RemoveLinkLabel
			// 
			this.RemoveLinkLabel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
			this.RemoveLinkLabel.AutoSize = true;
			this.RemoveLinkLabel.ForeColor = System.Drawing.Color.FromArgb(54, 94, 191);
			this.RemoveLinkLabel.LinkColor = System.Drawing.Color.FromArgb(54, 94, 191);
			this.RemoveLinkLabel.Location = new System.Drawing.Point(1, 225);
			this.RemoveLinkLabel.Name = "RemoveLinkLabel";
			this.RemoveLinkLabel.Size = new System.Drawing.Size(90, 13);
			this.RemoveLinkLabel.TabIndex = 5;
			this.RemoveLinkLabel.TabStop = true;
			this.RemoveLinkLabel.Text = "Remove from List";
			this.RemoveLinkLabel.Click += new EventHandler(this.ButtonRemove_Click);
			// 
			// EditClientControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.RemoveLinkLabel);
			this.Controls.Add(this.DragLinkLabel);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.ButtonBrowse);
			this.Controls.Add(this.ClientSourceGridView);
			this.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
			this.Name = "EditClientControl";
			this.Size = new System.Drawing.Size(593, 259);
			this.Load += new EventHandler(this.EditClientControl_Load);
			((System.ComponentModel.ISupportInitialize)(this.ClientSourceGridView)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
