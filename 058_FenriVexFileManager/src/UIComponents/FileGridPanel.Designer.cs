namespace FenriVexFileManager.UIComponents
{
    partial class FileGridPanel
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileGridPanel));
            System.Windows.Forms.DataGridViewCellStyle alternatingRowsStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle columnHeadersStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle defaultCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle rowHeadersStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle rowsStyle = new System.Windows.Forms.DataGridViewCellStyle();
            this.ColumnSelectMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.FileNameMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.LocationMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.FileTypeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.CreatedMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ModifiedMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.AccessedMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.VersionMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.FileSizeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.RoundedGridPanel = new FenriVexFileManager.UIComponents.RoundedPanel();
            this.ColumnSelectButton = new System.Windows.Forms.Button();
            this.FileGridView = new FenriVexFileManager.UIComponents.TransparentGridView(this.components);
            this.FileGridViewFileImage = new System.Windows.Forms.DataGridViewImageColumn();
            this.FileGridViewName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FileGridViewFilePath = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FileGridViewFileType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FileGridViewCreated = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FileGridViewLastModified = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FileGridViewLastAccessed = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FileGridViewVersion = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FileGridViewFileSizeMB = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ButtonPanelExpand = new System.Windows.Forms.Button();
            this.ColumnSelectMenuStrip.SuspendLayout();
            this.RoundedGridPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.FileGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // ColumnSelectMenuStrip
            // 
            this.ColumnSelectMenuStrip.BackColor = System.Drawing.Color.White;
            this.ColumnSelectMenuStrip.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.ColumnSelectMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.FileNameMenuItem,
            this.LocationMenuItem,
            this.FileTypeMenuItem,
            this.CreatedMenuItem,
            this.ModifiedMenuItem,
            this.AccessedMenuItem,
            this.VersionMenuItem,
            this.FileSizeMenuItem});
            this.ColumnSelectMenuStrip.Name = "ColumnSelectMenuStrip";
            this.ColumnSelectMenuStrip.Size = new System.Drawing.Size(132, 180);
            // 
            // FileNameMenuItem
            // 
            this.FileNameMenuItem.Checked = true;
            this.FileNameMenuItem.CheckOnClick = true;
            this.FileNameMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.FileNameMenuItem.Enabled = false;
            this.FileNameMenuItem.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.FileNameMenuItem.Name = "FileNameMenuItem";
            this.FileNameMenuItem.Size = new System.Drawing.Size(131, 22);
            this.FileNameMenuItem.Text = "File Name";
            // 
            // LocationMenuItem
            // 
            this.LocationMenuItem.Checked = true;
            this.LocationMenuItem.CheckOnClick = true;
            this.LocationMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.LocationMenuItem.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.LocationMenuItem.Name = "LocationMenuItem";
            this.LocationMenuItem.Size = new System.Drawing.Size(131, 22);
            this.LocationMenuItem.Text = "Location";
            this.LocationMenuItem.CheckedChanged += new System.EventHandler(this.LocationMenuItem_CheckedChanged);
            // 
            // FileTypeMenuItem
            // 
            this.FileTypeMenuItem.Checked = true;
            this.FileTypeMenuItem.CheckOnClick = true;
            this.FileTypeMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.FileTypeMenuItem.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.FileTypeMenuItem.Name = "FileTypeMenuItem";
            this.FileTypeMenuItem.Size = new System.Drawing.Size(131, 22);
            this.FileTypeMenuItem.Text = "File Type";
            this.FileTypeMenuItem.CheckedChanged += new System.EventHandler(this.FileTypeMenuItem_CheckedChanged);
            // 
            // CreatedMenuItem
            // 
            this.CreatedMenuItem.CheckOnClick = true;
            this.CreatedMenuItem.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.CreatedMenuItem.Name = "CreatedMenuItem";
            this.CreatedMenuItem.Size = new System.Drawing.Size(131, 22);
            this.CreatedMenuItem.Text = "Created";
            this.CreatedMenuItem.CheckedChanged += new System.EventHandler(this.CreatedMenuItem_CheckedChanged);
            // 
            // ModifiedMenuItem
            // 
            this.ModifiedMenuItem.Checked = true;
            this.ModifiedMenuItem.CheckOnClick = true;
            this.ModifiedMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ModifiedMenuItem.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.ModifiedMenuItem.Name = "ModifiedMenuItem";
            this.ModifiedMenuItem.Size = new System.Drawing.Size(131, 22);
            this.ModifiedMenuItem.Text = "Modified";
            this.ModifiedMenuItem.Click += new System.EventHandler(this.ModifiedMenuItem_Click);
            // 
            // AccessedMenuItem
            // 
            this.AccessedMenuItem.CheckOnClick = true;
            this.AccessedMenuItem.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.AccessedMenuItem.Name = "AccessedMenuItem";
            this.AccessedMenuItem.Size = new System.Drawing.Size(131, 22);
            this.AccessedMenuItem.Text = "Accessed";
            this.AccessedMenuItem.Click += new System.EventHandler(this.AccessedMenuItem_Click);
            // 
            // VersionMenuItem
            // 
            this.VersionMenuItem.Checked = true;
            this.VersionMenuItem.CheckOnClick = true;
            this.VersionMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.VersionMenuItem.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.VersionMenuItem.Name = "VersionMenuItem";
            this.VersionMenuItem.Size = new System.Drawing.Size(131, 22);
            this.VersionMenuItem.Text = "Version";
            this.VersionMenuItem.Click += new System.EventHandler(this.VersionMenuItem_Click);
            // 
            // FileSizeMenuItem
            // 
            this.FileSizeMenuItem.CheckOnClick = true;
            this.FileSizeMenuItem.Name = "FileSizeMenuItem";
            this.FileSizeMenuItem.Size = new System.Drawing.Size(131, 22);
            this.FileSizeMenuItem.Text = "Size";
            this.FileSizeMenuItem.Click += new System.EventHandler(this.FileSizeMenuItem_Click);
            // 
            // RoundedGridPanel
            // 
            this.RoundedGridPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.RoundedGridPanel.BackColor = System.Drawing.Color.Transparent;
            this.RoundedGridPanel.BackgroundColor1 = System.Drawing.Color.White;
            this.RoundedGridPanel.BackgroundColor2 = System.Drawing.Color.WhiteSmoke;
            this.RoundedGridPanel.BorderColor = System.Drawing.Color.FromArgb(132, 132, 132);
            this.RoundedGridPanel.BorderWidth = 0;
            this.RoundedGridPanel.Controls.Add(this.ColumnSelectButton);
            this.RoundedGridPanel.Controls.Add(this.FileGridView);
            this.RoundedGridPanel.Controls.Add(this.ButtonPanelExpand);
            this.RoundedGridPanel.CornerMode = FenriVexFileManager.UIComponents.CornerModes.All;
            this.RoundedGridPanel.Curvature = 10;
            this.RoundedGridPanel.GradientMode = FenriVexFileManager.UIComponents.GradientMode.Vertical;
            this.RoundedGridPanel.Location = new System.Drawing.Point(0, 0);
            this.RoundedGridPanel.Margin = new System.Windows.Forms.Padding(3, 0, 0, 9);
            this.RoundedGridPanel.Name = "RoundedGridPanel";
            this.RoundedGridPanel.RoundedBorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.RoundedGridPanel.Size = new System.Drawing.Size(696, 155);
            this.RoundedGridPanel.TabIndex = 1;
            // 
            // ColumnSelectButton
            // 
            this.ColumnSelectButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ColumnSelectButton.ContextMenuStrip = this.ColumnSelectMenuStrip;
            this.ColumnSelectButton.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(244, 244, 244);
            this.ColumnSelectButton.FlatAppearance.BorderSize = 0;
            this.ColumnSelectButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.ColumnSelectButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.ColumnSelectButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ColumnSelectButton.ForeColor = System.Drawing.Color.Black;
            this.ColumnSelectButton.Image = ((System.Drawing.Image)(resources.GetObject("ColumnSelectButton.Image")));
            this.ColumnSelectButton.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ColumnSelectButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.ColumnSelectButton.Location = new System.Drawing.Point(570, 3);
            this.ColumnSelectButton.Name = "ColumnSelectButton";
            this.ColumnSelectButton.Size = new System.Drawing.Size(118, 23);
            this.ColumnSelectButton.TabIndex = 3;
            this.ColumnSelectButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ColumnSelectButton.UseVisualStyleBackColor = true;
            this.ColumnSelectButton.Click += new System.EventHandler(this.ColumnSelectButton_Click);
            // 
            // FileGridView
            // 
            this.FileGridView.AllowUserToOrderColumns = true;
            this.FileGridView.AllowUserToResizeRows = false;
            alternatingRowsStyle.BackColor = System.Drawing.Color.Transparent;
            alternatingRowsStyle.ForeColor = System.Drawing.Color.Black;
            alternatingRowsStyle.SelectionBackColor = System.Drawing.Color.FromArgb(118, 178, 227);
            alternatingRowsStyle.SelectionForeColor = System.Drawing.Color.Black;
            this.FileGridView.AlternatingRowsDefaultCellStyle = alternatingRowsStyle;
            this.FileGridView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.FileGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.FileGridView.BackgroundColor = System.Drawing.Color.FromArgb(244, 244, 244);
            this.FileGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.FileGridView.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            columnHeadersStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            columnHeadersStyle.BackColor = System.Drawing.Color.FromArgb(233, 233, 233);
            columnHeadersStyle.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            columnHeadersStyle.ForeColor = System.Drawing.Color.Black;
            columnHeadersStyle.SelectionBackColor = System.Drawing.Color.FromArgb(118, 178, 227);
            columnHeadersStyle.SelectionForeColor = System.Drawing.Color.Black;
            columnHeadersStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.FileGridView.ColumnHeadersDefaultCellStyle = columnHeadersStyle;
            this.FileGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.FileGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.FileGridViewFileImage,
            this.FileGridViewName,
            this.FileGridViewFilePath,
            this.FileGridViewFileType,
            this.FileGridViewCreated,
            this.FileGridViewLastModified,
            this.FileGridViewLastAccessed,
            this.FileGridViewVersion,
            this.FileGridViewFileSizeMB});
            defaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            defaultCellStyle.BackColor = System.Drawing.Color.Transparent;
            defaultCellStyle.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            defaultCellStyle.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            defaultCellStyle.SelectionBackColor = System.Drawing.Color.FromArgb(118, 178, 227);
            defaultCellStyle.SelectionForeColor = System.Drawing.Color.Black;
            defaultCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.FileGridView.DefaultCellStyle = defaultCellStyle;
            this.FileGridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.FileGridView.EnableHeadersVisualStyles = false;
            this.FileGridView.GridColor = System.Drawing.Color.LightGray;
            this.FileGridView.Location = new System.Drawing.Point(14, 28);
            this.FileGridView.Name = "FileGridView";
            rowHeadersStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            rowHeadersStyle.BackColor = System.Drawing.Color.Transparent;
            rowHeadersStyle.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            rowHeadersStyle.ForeColor = System.Drawing.Color.Black;
            rowHeadersStyle.SelectionBackColor = System.Drawing.Color.FromArgb(118, 178, 227);
            rowHeadersStyle.SelectionForeColor = System.Drawing.Color.Black;
            rowHeadersStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.FileGridView.RowHeadersDefaultCellStyle = rowHeadersStyle;
            this.FileGridView.RowHeadersVisible = false;
            rowsStyle.BackColor = System.Drawing.Color.Transparent;
            rowsStyle.ForeColor = System.Drawing.Color.Black;
            rowsStyle.SelectionBackColor = System.Drawing.Color.FromArgb(118, 178, 227);
            rowsStyle.SelectionForeColor = System.Drawing.Color.Black;
            this.FileGridView.RowsDefaultCellStyle = rowsStyle;
            this.FileGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.FileGridView.Size = new System.Drawing.Size(666, 45);
            this.FileGridView.TabIndex = 4;
            this.FileGridView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FileGridView_MouseDown);
            this.FileGridView.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.FileGridView_CellDoubleClick);
            this.FileGridView.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FileGridView_MouseMove);
            this.FileGridView.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.FileGridView_RowsAdded);
            this.FileGridView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.FileGridView_MouseUp);
            this.FileGridView.CellMouseEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.FileGridView_CellMouseEnter);
            this.FileGridView.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.FileGridView_DataBindingComplete);
            this.FileGridView.RowsRemoved += new System.Windows.Forms.DataGridViewRowsRemovedEventHandler(this.FileGridView_RowsRemoved);
            this.FileGridView.SelectionChanged += new System.EventHandler(this.FileGridView_SelectionChanged);
            // 
            // FileGridViewFileImage
            // 
            this.FileGridViewFileImage.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.FileGridViewFileImage.HeaderText = "File";
            this.FileGridViewFileImage.MinimumWidth = 30;
            this.FileGridViewFileImage.Name = "FileGridViewFileImage";
            this.FileGridViewFileImage.ReadOnly = true;
            this.FileGridViewFileImage.Width = 30;
            // 
            // FileGridViewName
            // 
            this.FileGridViewName.DataPropertyName = "Name";
            this.FileGridViewName.HeaderText = "Name";
            this.FileGridViewName.MinimumWidth = 80;
            this.FileGridViewName.Name = "FileGridViewName";
            this.FileGridViewName.ReadOnly = true;
            // 
            // FileGridViewFilePath
            // 
            this.FileGridViewFilePath.DataPropertyName = "FilePath";
            this.FileGridViewFilePath.HeaderText = "Location";
            this.FileGridViewFilePath.MinimumWidth = 80;
            this.FileGridViewFilePath.Name = "FileGridViewFilePath";
            this.FileGridViewFilePath.ReadOnly = true;
            // 
            // FileGridViewFileType
            // 
            this.FileGridViewFileType.DataPropertyName = "FileType";
            this.FileGridViewFileType.HeaderText = "File Type";
            this.FileGridViewFileType.MinimumWidth = 80;
            this.FileGridViewFileType.Name = "FileGridViewFileType";
            this.FileGridViewFileType.ReadOnly = true;
            // 
            // FileGridViewCreated
            // 
            this.FileGridViewCreated.DataPropertyName = "Created";
            this.FileGridViewCreated.HeaderText = "Created";
            this.FileGridViewCreated.MinimumWidth = 70;
            this.FileGridViewCreated.Name = "FileGridViewCreated";
            this.FileGridViewCreated.ReadOnly = true;
            // 
            // FileGridViewLastModified
            // 
            this.FileGridViewLastModified.DataPropertyName = "LastModified";
            this.FileGridViewLastModified.HeaderText = "Last Modified";
            this.FileGridViewLastModified.MinimumWidth = 70;
            this.FileGridViewLastModified.Name = "FileGridViewLastModified";
            this.FileGridViewLastModified.ReadOnly = true;
            // 
            // FileGridViewLastAccessed
            // 
            this.FileGridViewLastAccessed.DataPropertyName = "LastAccessed";
            this.FileGridViewLastAccessed.HeaderText = "Last Accessed";
            this.FileGridViewLastAccessed.MinimumWidth = 70;
            this.FileGridViewLastAccessed.Name = "FileGridViewLastAccessed";
            this.FileGridViewLastAccessed.ReadOnly = true;
            // 
            // FileGridViewVersion
            // 
            this.FileGridViewVersion.DataPropertyName = "Version";
            this.FileGridViewVersion.HeaderText = "Version";
            this.FileGridViewVersion.MinimumWidth = 80;
            this.FileGridViewVersion.Name = "FileGridViewVersion";
            this.FileGridViewVersion.ReadOnly = true;
            // 
            // FileGridViewFileSizeMB
            // 
            this.FileGridViewFileSizeMB.DataPropertyName = "FileSizeMB";
            this.FileGridViewFileSizeMB.FillWeight = 80F;
            this.FileGridViewFileSizeMB.HeaderText = "Size (MB)";
            this.FileGridViewFileSizeMB.MinimumWidth = 20;
            this.FileGridViewFileSizeMB.Name = "FileGridViewFileSizeMB";
            // 
            // ButtonPanelExpand
            // 
            this.ButtonPanelExpand.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(244, 244, 244);
            this.ButtonPanelExpand.FlatAppearance.BorderSize = 0;
            this.ButtonPanelExpand.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.ButtonPanelExpand.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.ButtonPanelExpand.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ButtonPanelExpand.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.ButtonPanelExpand.ForeColor = System.Drawing.Color.Black;
            this.ButtonPanelExpand.Image = global::FenriVexFileManager.Properties.Resources.Collapse;
            this.ButtonPanelExpand.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ButtonPanelExpand.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.ButtonPanelExpand.Location = new System.Drawing.Point(10, 3);
            this.ButtonPanelExpand.Name = "ButtonPanelExpand";
            this.ButtonPanelExpand.Size = new System.Drawing.Size(216, 23);
            this.ButtonPanelExpand.TabIndex = 2;
            this.ButtonPanelExpand.Text = "Name";
            this.ButtonPanelExpand.UseVisualStyleBackColor = false;
            this.ButtonPanelExpand.Click += new System.EventHandler(this.ButtonPanelExpand_Click);
            // 
            // FileGridPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(225, 225, 225);
            this.Controls.Add(this.RoundedGridPanel);
            this.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.Name = "FileGridPanel";
            this.Size = new System.Drawing.Size(696, 155);
            this.Load += new System.EventHandler(this.FileGridPanel_Load);
            this.ColumnSelectMenuStrip.ResumeLayout(false);
            this.RoundedGridPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.FileGridView)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private FenriVexFileManager.UIComponents.RoundedPanel RoundedGridPanel;
        private System.Windows.Forms.Button ColumnSelectButton;
        private FenriVexFileManager.UIComponents.TransparentGridView FileGridView;
        private System.Windows.Forms.Button ButtonPanelExpand;
        private System.Windows.Forms.ContextMenuStrip ColumnSelectMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem FileNameMenuItem;
        private System.Windows.Forms.ToolStripMenuItem LocationMenuItem;
        private System.Windows.Forms.ToolStripMenuItem FileTypeMenuItem;
        private System.Windows.Forms.ToolStripMenuItem CreatedMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ModifiedMenuItem;
        private System.Windows.Forms.ToolStripMenuItem AccessedMenuItem;
        private System.Windows.Forms.ToolStripMenuItem VersionMenuItem;
        private System.Windows.Forms.ToolStripMenuItem FileSizeMenuItem;
        private System.Windows.Forms.DataGridViewImageColumn FileGridViewFileImage;
        private System.Windows.Forms.DataGridViewTextBoxColumn FileGridViewName;
        private System.Windows.Forms.DataGridViewTextBoxColumn FileGridViewFilePath;
        private System.Windows.Forms.DataGridViewTextBoxColumn FileGridViewFileType;
        private System.Windows.Forms.DataGridViewTextBoxColumn FileGridViewCreated;
        private System.Windows.Forms.DataGridViewTextBoxColumn FileGridViewLastModified;
        private System.Windows.Forms.DataGridViewTextBoxColumn FileGridViewLastAccessed;
        private System.Windows.Forms.DataGridViewTextBoxColumn FileGridViewVersion;
        private System.Windows.Forms.DataGridViewTextBoxColumn FileGridViewFileSizeMB;
    }
}
