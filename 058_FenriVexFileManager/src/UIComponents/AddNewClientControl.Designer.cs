using System.Drawing;
using System.Windows.Forms;

namespace FenriVexFileManager.UIComponents
{
    partial class AddNewClientControl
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
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.ClientSourceGridView = new DataGridView();
            this.ButtonBrowse = new ImageButton();
            this.DragLinkLabel = new System.Windows.Forms.LinkLabel();
            this.label1 = new System.Windows.Forms.Label();
            this.RemoveLinkLabel = new System.Windows.Forms.LinkLabel();
            this.FileBrowserDialog = new System.Windows.Forms.OpenFileDialog();
            this.SourceFile = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.ClientSourceGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // ClientSourceGridView
            // 
            this.ClientSourceGridView.AllowDrop = true;
            this.ClientSourceGridView.AllowUserToAddRows = false;
            this.ClientSourceGridView.AllowUserToDeleteRows = false;
            this.ClientSourceGridView.AlternatingRowsDefaultCellStyle = new System.Windows.Forms.DataGridViewCellStyle(new DataGridViewCellStyle()
            {
                BackColor = Color.WhiteSmoke,
                Font = new Font("Tahoma", 11f, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0))),
                ForeColor = Color.FromArgb(51, 51, 51),
                SelectionBackColor = Color.FromArgb(118, 178, 255),
                SelectionForeColor = Color.Black });
            this.ClientSourceGridView.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.ClientSourceGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.ClientSourceGridView.BackgroundColor = System.Drawing.Color.White;
            this.ClientSourceGridView.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.ClientSourceGridView.ColumnHeadersDefaultCellStyle = new System.Windows.Forms.DataGridViewCellStyle(new DataGridViewCellStyle() { 
                Alignment =  DataGridViewContentAlignment.MiddleLeft,
                BackColor = Color.FromArgb(233,233,233), 
                Font = new Font("Tahoma", 11f, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0))), 
                ForeColor = Color.FromArgb(51,51,51),
                SelectionBackColor = Color.FromArgb(118,178,255),
                SelectionForeColor = Color.Black,
                WrapMode = DataGridViewTriState.True});
            this.ClientSourceGridView.ColumnHeadersHeight = 30;
            this.ClientSourceGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.ClientSourceGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {this.SourceFile});
            this.ClientSourceGridView.DefaultCellStyle = new System.Windows.Forms.DataGridViewCellStyle(new DataGridViewCellStyle()
            {
                Alignment = DataGridViewContentAlignment.MiddleLeft,
                BackColor = Color.White,
                Font = new Font("Tahoma", 11f, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0))),
                ForeColor = Color.FromArgb(51, 51, 51),
                SelectionBackColor = Color.FromArgb(118, 178, 255),
                SelectionForeColor = Color.Black,
                WrapMode = DataGridViewTriState.False });
            this.ClientSourceGridView.GridColor = Color.LightGray;
            this.ClientSourceGridView.Location = new System.Drawing.Point(0, 44);
            this.ClientSourceGridView.Name = "ClientSourceGridView";
            this.ClientSourceGridView.ReadOnly = true;
            this.ClientSourceGridView.RowHeadersDefaultCellStyle = new System.Windows.Forms.DataGridViewCellStyle(new DataGridViewCellStyle(){
                Alignment = DataGridViewContentAlignment.MiddleLeft,
                BackColor = Color.WhiteSmoke,
                Font = new Font("Tahoma", 11f, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0))),
                ForeColor = Color.FromArgb(51, 51, 51),
                SelectionBackColor = Color.FromArgb(118, 178, 255),
                SelectionForeColor = Color.Black,
                WrapMode = DataGridViewTriState.True });
            this.ClientSourceGridView.RowHeadersVisible = false;
            this.ClientSourceGridView.RowsDefaultCellStyle = new DataGridViewCellStyle(new DataGridViewCellStyle()
            {
                BackColor = Color.White,
                Font = new Font("Tahoma", 11f, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0))),
                ForeColor = Color.FromArgb(51, 51, 51),
                SelectionBackColor = Color.FromArgb(118, 178, 255),
                SelectionForeColor = Color.Black                
            });
            this.ClientSourceGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.ClientSourceGridView.Size = new System.Drawing.Size(593, 171);
            this.ClientSourceGridView.TabIndex = 4;
            this.ClientSourceGridView.RowsAdded += new DataGridViewRowsAddedEventHandler(this.ClientSourceGridView_RowsAdded);
            this.ClientSourceGridView.DragEnter += new System.Windows.Forms.DragEventHandler(this.ClientSourceGridView_DragEnter);
            this.ClientSourceGridView.RowsRemoved += new DataGridViewRowsRemovedEventHandler(this.ClientSourceGridView_RowsRemoved);
            this.ClientSourceGridView.SelectionChanged += new System.EventHandler(this.ClientSourceGridView_SelectionChanged);
            this.ClientSourceGridView.DragDrop += new System.Windows.Forms.DragEventHandler(this.ClientSourceGridView_DragDrop);
            // 
            // ButtonBrowse
            // 
            this.ButtonBrowse.BackColor = System.Drawing.Color.White;
            this.ButtonBrowse.BackgroundImage = global::FenriVexFileManager.Properties.Resources.ButtonGray80MedNormal;
            this.ButtonBrowse.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.ButtonBrowse.ClickedImage = global::FenriVexFileManager.Properties.Resources.ButtonGray80MedClicked;
            this.ButtonBrowse.DisabledImage = global::FenriVexFileManager.Properties.Resources.ButtonGray80MedDisabled;
            this.ButtonBrowse.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.ButtonBrowse.FlatAppearance.BorderSize = 0;
            this.ButtonBrowse.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.ButtonBrowse.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.ButtonBrowse.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ButtonBrowse.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.ButtonBrowse.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.ButtonBrowse.HoverImage = global::FenriVexFileManager.Properties.Resources.ButtonGray80MedHover;
            this.ButtonBrowse.Location = new System.Drawing.Point(-1, 2);
            this.ButtonBrowse.Name = "ButtonBrowse";
            this.ButtonBrowse.NormalImage = global::FenriVexFileManager.Properties.Resources.ButtonGray80MedNormal;
            this.ButtonBrowse.Size = new System.Drawing.Size(83, 32);
            this.ButtonBrowse.TabIndex = 1;
            this.ButtonBrowse.Text = "&Browse...";
            this.ButtonBrowse.UseVisualStyleBackColor = false;
            this.ButtonBrowse.Click += new System.EventHandler(this.ButtonBrowse_Click);
            // 
            // DragLinkLabel
            // 
            this.DragLinkLabel.AutoSize = true;
            this.DragLinkLabel.LinkColor = System.Drawing.Color.FromArgb(54, 94, 191);
            this.DragLinkLabel.Location = new System.Drawing.Point(117, 12);
            this.DragLinkLabel.Name = "DragLinkLabel";
            this.DragLinkLabel.Size = new System.Drawing.Size(195, 13);
            this.DragLinkLabel.TabIndex = 3;
            this.DragLinkLabel.TabStop = true;
            this.DragLinkLabel.Text = "Drag/Drop Files from Windows Explorer";
            this.DragLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.DragLinkLabel_LinkClicked);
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
            this.RemoveLinkLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.RemoveLinkLabel.AutoSize = true;
            this.RemoveLinkLabel.ForeColor = System.Drawing.Color.FromArgb(54, 94, 191);
            this.RemoveLinkLabel.LinkColor = System.Drawing.Color.FromArgb(54, 94, 191);
            this.RemoveLinkLabel.Location = new System.Drawing.Point(1, 225);
            this.RemoveLinkLabel.Name = "RemoveLinkLabel";
            this.RemoveLinkLabel.Size = new System.Drawing.Size(90, 13);
            this.RemoveLinkLabel.TabIndex = 5;
            this.RemoveLinkLabel.TabStop = true;
            this.RemoveLinkLabel.Text = "Remove from List";
            this.RemoveLinkLabel.Click += new System.EventHandler(this.ButtonRemove_Click);
            // 
            // FileBrowserDialog
            // 
            this.FileBrowserDialog.Filter = "QB Files(*.QBA;*.QBB;*.QBM;*.QBW;*.QBX)|*.QBA;*.QBB;*.QBM;*.QBW;*.QBX|All Files (*" +
                ".*)|*.*";
            this.FileBrowserDialog.Multiselect = true;
            // 
            // SourceFile
            // 
            this.SourceFile.HeaderText = "Client Files";
            this.SourceFile.Name = "SourceFile";
            this.SourceFile.ReadOnly = true;
            // 
            // AddNewClientControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.RemoveLinkLabel);
            this.Controls.Add(this.DragLinkLabel);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.ButtonBrowse);
            this.Controls.Add(this.ClientSourceGridView);
            this.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.Name = "AddNewClientControl";
            this.Size = new System.Drawing.Size(593, 259);
            this.Load += new System.EventHandler(this.AddNewClientControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.ClientSourceGridView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DataGridView ClientSourceGridView;
        private System.Windows.Forms.DataGridViewTextBoxColumn SourceFile;
        private ImageButton ButtonBrowse;
        private System.Windows.Forms.LinkLabel DragLinkLabel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.LinkLabel RemoveLinkLabel;
        private System.Windows.Forms.OpenFileDialog FileBrowserDialog;
    }
}
