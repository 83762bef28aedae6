namespace FenriVexFileManager.UIComponents
{
    partial class CompanyGridPanel
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CompanyGridPanel));
            this.FilesGridPanel = new System.Windows.Forms.Panel();
            this.FilePanelsFlowLayout = new System.Windows.Forms.FlowLayoutPanel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.CompanyFilePanel = new FenriVexFileManager.UIComponents.FileGridPanel();
            this.FileContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.OpenInFenriVexToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.RestoreToQBWToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ConvertToQbaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.UpgradeToQB2012ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.AddCredentialsToPasswordVaultToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.OpenSourceFolderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.RemoveFilesFromListToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.AccountantCopyPanel = new FenriVexFileManager.UIComponents.FileGridPanel();
            this.BackupFilePanel = new FenriVexFileManager.UIComponents.FileGridPanel();
            this.FilesGridPanel.SuspendLayout();
            this.FilePanelsFlowLayout.SuspendLayout();
            this.FileContextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // FilesGridPanel
            // 
            resources.ApplyResources(this.FilesGridPanel, "FilesGridPanel");
            this.FilesGridPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(225)))), ((int)(((byte)(225)))));
            this.FilesGridPanel.Controls.Add(this.FilePanelsFlowLayout);
            this.FilesGridPanel.Name = "FilesGridPanel";
            // 
            // FilePanelsFlowLayout
            // 
            resources.ApplyResources(this.FilePanelsFlowLayout, "FilePanelsFlowLayout");
            this.FilePanelsFlowLayout.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(225)))), ((int)(((byte)(225)))));
            this.FilePanelsFlowLayout.Controls.Add(this.panel3);
            this.FilePanelsFlowLayout.Controls.Add(this.CompanyFilePanel);
            this.FilePanelsFlowLayout.Controls.Add(this.AccountantCopyPanel);
            this.FilePanelsFlowLayout.Controls.Add(this.BackupFilePanel);
            this.FilePanelsFlowLayout.Name = "FilePanelsFlowLayout";
            this.FilePanelsFlowLayout.Resize += new System.EventHandler(this.FilePanelsFlowLayout_Resize);
            // 
            // panel3
            // 
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // CompanyFilePanel
            // 
            resources.ApplyResources(this.CompanyFilePanel, "CompanyFilePanel");
            this.CompanyFilePanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(225)))), ((int)(((byte)(225)))));
            this.CompanyFilePanel.ColumnVisibleList = ((System.Collections.Generic.Dictionary<string, bool>)(resources.GetObject("CompanyFilePanel.ColumnVisibleList")));
            this.CompanyFilePanel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.CompanyFilePanel.GridContextMenu = this.FileContextMenu;
            this.CompanyFilePanel.ImageController = null;
            this.CompanyFilePanel.IsExpanded = true;
            this.CompanyFilePanel.IsSortedAscending = false;
            this.CompanyFilePanel.Name = "CompanyFilePanel";
            this.CompanyFilePanel.PanelDisplayName = "Company Files                       ";
            this.CompanyFilePanel.PanelHeight = 175;
            this.CompanyFilePanel.PanelID = 1;
            this.CompanyFilePanel.SortColumnName = "";
            // 
            // FileContextMenu
            // 
            resources.ApplyResources(this.FileContextMenu, "FileContextMenu");
            this.FileContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.OpenInFenriVexToolStripMenuItem,
            this.RestoreToQBWToolStripMenuItem,
            this.ConvertToQbaToolStripMenuItem,
            this.UpgradeToQB2012ToolStripMenuItem,
            this.toolStripSeparator1,
            this.AddCredentialsToPasswordVaultToolStripMenuItem,
            this.toolStripSeparator2,
            this.OpenSourceFolderToolStripMenuItem,
            this.toolStripSeparator3,
            this.RemoveFilesFromListToolStripMenuItem});
            this.FileContextMenu.Name = "FileContextMenu";
            // 
            // OpenInFenriVexToolStripMenuItem
            // 
            resources.ApplyResources(this.OpenInFenriVexToolStripMenuItem, "OpenInFenriVexToolStripMenuItem");
            this.OpenInFenriVexToolStripMenuItem.ForeColor = System.Drawing.Color.Black;
            this.OpenInFenriVexToolStripMenuItem.Name = "OpenInFenriVexToolStripMenuItem";
            this.OpenInFenriVexToolStripMenuItem.Click += new System.EventHandler(this.OpenInFenriVexToolStripMenuItem_Click);
            // 
            // RestoreToQBWToolStripMenuItem
            // 
            this.RestoreToQBWToolStripMenuItem.ForeColor = System.Drawing.Color.Black;
            this.RestoreToQBWToolStripMenuItem.Name = "RestoreToQBWToolStripMenuItem";
            resources.ApplyResources(this.RestoreToQBWToolStripMenuItem, "RestoreToQBWToolStripMenuItem");
            this.RestoreToQBWToolStripMenuItem.Click += new System.EventHandler(this.RestoreToQBWToolStripMenuItem_Click);
            // 
            // ConvertToQbaToolStripMenuItem
            // 
            this.ConvertToQbaToolStripMenuItem.ForeColor = System.Drawing.Color.Black;
            this.ConvertToQbaToolStripMenuItem.Name = "ConvertToQbaToolStripMenuItem";
            resources.ApplyResources(this.ConvertToQbaToolStripMenuItem, "ConvertToQbaToolStripMenuItem");
            this.ConvertToQbaToolStripMenuItem.Click += new System.EventHandler(this.ConvertToQbaToolStripMenuItem_Click);
            // 
            // UpgradeToQB2012ToolStripMenuItem
            // 
            this.UpgradeToQB2012ToolStripMenuItem.ForeColor = System.Drawing.Color.Black;
            this.UpgradeToQB2012ToolStripMenuItem.Name = "UpgradeToQB2012ToolStripMenuItem";
            resources.ApplyResources(this.UpgradeToQB2012ToolStripMenuItem, "UpgradeToQB2012ToolStripMenuItem");
            this.UpgradeToQB2012ToolStripMenuItem.Click += new System.EventHandler(this.UpgradeToQB2012ToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // AddCredentialsToPasswordVaultToolStripMenuItem
            // 
            this.AddCredentialsToPasswordVaultToolStripMenuItem.ForeColor = System.Drawing.Color.Black;
            this.AddCredentialsToPasswordVaultToolStripMenuItem.Name = "AddCredentialsToPasswordVaultToolStripMenuItem";
            resources.ApplyResources(this.AddCredentialsToPasswordVaultToolStripMenuItem, "AddCredentialsToPasswordVaultToolStripMenuItem");
            this.AddCredentialsToPasswordVaultToolStripMenuItem.Click += new System.EventHandler(this.AddCredentialsToPasswordVaultToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // OpenSourceFolderToolStripMenuItem
            // 
            this.OpenSourceFolderToolStripMenuItem.Name = "OpenSourceFolderToolStripMenuItem";
            resources.ApplyResources(this.OpenSourceFolderToolStripMenuItem, "OpenSourceFolderToolStripMenuItem");
            this.OpenSourceFolderToolStripMenuItem.Click += new System.EventHandler(this.OpenSourceFolderToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // RemoveFilesFromListToolStripMenuItem
            // 
            this.RemoveFilesFromListToolStripMenuItem.ForeColor = System.Drawing.Color.Black;
            this.RemoveFilesFromListToolStripMenuItem.Name = "RemoveFilesFromListToolStripMenuItem";
            resources.ApplyResources(this.RemoveFilesFromListToolStripMenuItem, "RemoveFilesFromListToolStripMenuItem");
            this.RemoveFilesFromListToolStripMenuItem.Click += new System.EventHandler(this.RemoveFilesFromListToolStripMenuItem_Click);
            // 
            // AccountantCopyPanel
            // 
            resources.ApplyResources(this.AccountantCopyPanel, "AccountantCopyPanel");
            this.AccountantCopyPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(225)))), ((int)(((byte)(225)))));
            this.AccountantCopyPanel.ColumnVisibleList = ((System.Collections.Generic.Dictionary<string, bool>)(resources.GetObject("AccountantCopyPanel.ColumnVisibleList")));
            this.AccountantCopyPanel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.AccountantCopyPanel.GridContextMenu = this.FileContextMenu;
            this.AccountantCopyPanel.ImageController = null;
            this.AccountantCopyPanel.IsExpanded = true;
            this.AccountantCopyPanel.IsSortedAscending = false;
            this.AccountantCopyPanel.Name = "AccountantCopyPanel";
            this.AccountantCopyPanel.PanelDisplayName = "Accountant's Copy Files     ";
            this.AccountantCopyPanel.PanelHeight = 175;
            this.AccountantCopyPanel.PanelID = 2;
            this.AccountantCopyPanel.SortColumnName = "";
            // 
            // BackupFilePanel
            // 
            resources.ApplyResources(this.BackupFilePanel, "BackupFilePanel");
            this.BackupFilePanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(225)))), ((int)(((byte)(225)))));
            this.BackupFilePanel.ColumnVisibleList = ((System.Collections.Generic.Dictionary<string, bool>)(resources.GetObject("BackupFilePanel.ColumnVisibleList")));
            this.BackupFilePanel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.BackupFilePanel.GridContextMenu = this.FileContextMenu;
            this.BackupFilePanel.ImageController = null;
            this.BackupFilePanel.IsExpanded = true;
            this.BackupFilePanel.IsSortedAscending = false;
            this.BackupFilePanel.Name = "BackupFilePanel";
            this.BackupFilePanel.PanelDisplayName = "Backup and Portable Files  ";
            this.BackupFilePanel.PanelHeight = 175;
            this.BackupFilePanel.PanelID = 3;
            this.BackupFilePanel.SortColumnName = "";
            // 
            // CompanyGridPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.FilesGridPanel);
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.Name = "CompanyGridPanel";
            this.Load += new System.EventHandler(this.CompanyGridPanel_Load);
            this.SizeChanged += new System.EventHandler(this.CompanyGridPanel_SizeChanged);
            this.FilesGridPanel.ResumeLayout(false);
            this.FilePanelsFlowLayout.ResumeLayout(false);
            this.FileContextMenu.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel FilesGridPanel;
        private System.Windows.Forms.FlowLayoutPanel FilePanelsFlowLayout;
        private System.Windows.Forms.Panel panel3;
        private FileGridPanel CompanyFilePanel;
        private FileGridPanel AccountantCopyPanel;
        private FileGridPanel BackupFilePanel;
        private System.Windows.Forms.ContextMenuStrip FileContextMenu;
        private System.Windows.Forms.ToolStripMenuItem OpenInFenriVexToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem RestoreToQBWToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ConvertToQbaToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem UpgradeToQB2012ToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem AddCredentialsToPasswordVaultToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem OpenSourceFolderToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem RemoveFilesFromListToolStripMenuItem;
    }
}
