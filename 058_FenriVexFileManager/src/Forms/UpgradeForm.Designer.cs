namespace FenriVexFileManager.Forms
{
    partial class UpgradeForm
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label HeadingLabel;
        private System.Windows.Forms.Label SubheadingLabel;
        private System.Windows.Forms.Panel CentralPanel;
        private System.Windows.Forms.Panel LowerPanel;
        private FenriVexFileManager.UIComponents.ImageButton ButtonCancel;
        private System.Windows.Forms.DataGridView UpgradeGridView;
        private FenriVexFileManager.UIComponents.ImageButton UpgradeButton;
        private System.Windows.Forms.ProgressBar UpgradeProgress;
        private FenriVexFileManager.UIComponents.ImageButton ButtonSummaryLog;
        private System.ComponentModel.BackgroundWorker UpgradeBackgroundWorker;
        private System.Windows.Forms.Label UpgradedLabel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.DataGridViewCheckBoxColumn Column1;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column2;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column3;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column4;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column5;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column6;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column7;
        private System.Windows.Forms.Label CancelLabel;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label label2;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpgradeForm));
            System.Windows.Forms.DataGridViewCellStyle alternatingRowsStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle columnHeadersStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle defaultCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle rowHeadersStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle rowsStyle = new System.Windows.Forms.DataGridViewCellStyle();
            this.HeadingLabel = new System.Windows.Forms.Label();
            this.SubheadingLabel = new System.Windows.Forms.Label();
            this.CentralPanel = new System.Windows.Forms.Panel();
            this.UpgradeGridView = new System.Windows.Forms.DataGridView();
            this.Column1 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column7 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.LowerPanel = new System.Windows.Forms.Panel();
            this.ButtonSummaryLog = new FenriVexFileManager.UIComponents.ImageButton();
            this.ButtonCancel = new FenriVexFileManager.UIComponents.ImageButton();
            this.UpgradeButton = new FenriVexFileManager.UIComponents.ImageButton();
            this.UpgradeProgress = new System.Windows.Forms.ProgressBar();
            this.UpgradeBackgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.UpgradedLabel = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.CancelLabel = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.CentralPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.UpgradeGridView)).BeginInit();
            this.LowerPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // HeadingLabel
            // 
            resources.ApplyResources(this.HeadingLabel, "HeadingLabel");
            this.HeadingLabel.ForeColor = System.Drawing.Color.FromArgb(54, 94, 191);
            this.HeadingLabel.Name = "HeadingLabel";
            // 
            // SubheadingLabel
            // 
            resources.ApplyResources(this.SubheadingLabel, "SubheadingLabel");
            this.SubheadingLabel.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.SubheadingLabel.Name = "SubheadingLabel";
            // 
            // CentralPanel
            // 
            resources.ApplyResources(this.CentralPanel, "CentralPanel");
            this.CentralPanel.Controls.Add(this.UpgradeGridView);
            this.CentralPanel.Name = "CentralPanel";
            // 
            // UpgradeGridView
            // 
            this.UpgradeGridView.AllowUserToAddRows = false;
            this.UpgradeGridView.AllowUserToDeleteRows = false;
            this.UpgradeGridView.AllowUserToOrderColumns = true;
            alternatingRowsStyle.BackColor = System.Drawing.Color.WhiteSmoke;
            alternatingRowsStyle.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            alternatingRowsStyle.SelectionBackColor = System.Drawing.Color.FromArgb(118, 178, 255);
            alternatingRowsStyle.SelectionForeColor = System.Drawing.Color.Black;
            this.UpgradeGridView.AlternatingRowsDefaultCellStyle = alternatingRowsStyle;
            this.UpgradeGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.UpgradeGridView.BackgroundColor = System.Drawing.Color.White;
            this.UpgradeGridView.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            columnHeadersStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            columnHeadersStyle.BackColor = System.Drawing.Color.FromArgb(233, 233, 233);
            columnHeadersStyle.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            columnHeadersStyle.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            columnHeadersStyle.SelectionBackColor = System.Drawing.Color.FromArgb(118, 178, 255);
            columnHeadersStyle.SelectionForeColor = System.Drawing.Color.Black;
            columnHeadersStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.UpgradeGridView.ColumnHeadersDefaultCellStyle = columnHeadersStyle;
            resources.ApplyResources(this.UpgradeGridView, "UpgradeGridView");
            this.UpgradeGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.UpgradeGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1,
            this.Column2,
            this.Column3,
            this.Column4,
            this.Column5,
            this.Column6,
            this.Column7});
            defaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            defaultCellStyle.BackColor = System.Drawing.Color.White;
            defaultCellStyle.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            defaultCellStyle.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            defaultCellStyle.SelectionBackColor = System.Drawing.Color.FromArgb(118, 178, 255);
            defaultCellStyle.SelectionForeColor = System.Drawing.Color.Black;
            defaultCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.UpgradeGridView.DefaultCellStyle = defaultCellStyle;
            this.UpgradeGridView.GridColor = System.Drawing.Color.LightGray;
            this.UpgradeGridView.Name = "UpgradeGridView";
            rowHeadersStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            rowHeadersStyle.BackColor = System.Drawing.Color.FromArgb(233, 233, 233);
            rowHeadersStyle.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            rowHeadersStyle.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            rowHeadersStyle.SelectionBackColor = System.Drawing.Color.FromArgb(118, 178, 255);
            rowHeadersStyle.SelectionForeColor = System.Drawing.Color.Black;
            rowHeadersStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.UpgradeGridView.RowHeadersDefaultCellStyle = rowHeadersStyle;
            this.UpgradeGridView.RowHeadersVisible = false;
            rowsStyle.BackColor = System.Drawing.Color.White;
            rowsStyle.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            rowsStyle.SelectionBackColor = System.Drawing.Color.FromArgb(118, 178, 255);
            rowsStyle.SelectionForeColor = System.Drawing.Color.Black;
            this.UpgradeGridView.RowsDefaultCellStyle = rowsStyle;
            this.UpgradeGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // 
            // Column1
            // 
            this.Column1.DataPropertyName = "IsChecked";
            this.Column1.FalseValue = "False";
            resources.ApplyResources(this.Column1, "Column1");
            this.Column1.Name = "Column1";
            this.Column1.TrueValue = "True";
            // 
            // Column2
            // 
            this.Column2.DataPropertyName = "ClientName";
            resources.ApplyResources(this.Column2, "Column2");
            this.Column2.Name = "Column2";
            this.Column2.ReadOnly = true;
            // 
            // Column3
            // 
            this.Column3.DataPropertyName = "FileName";
            resources.ApplyResources(this.Column3, "Column3");
            this.Column3.Name = "Column3";
            this.Column3.ReadOnly = true;
            // 
            // Column4
            // 
            this.Column4.DataPropertyName = "Location";
            resources.ApplyResources(this.Column4, "Column4");
            this.Column4.Name = "Column4";
            this.Column4.ReadOnly = true;
            // 
            // Column5
            // 
            this.Column5.DataPropertyName = "Version";
            resources.ApplyResources(this.Column5, "Column5");
            this.Column5.Name = "Column5";
            this.Column5.ReadOnly = true;
            // 
            // Column6
            // 
            this.Column6.DataPropertyName = "InVault";
            resources.ApplyResources(this.Column6, "Column6");
            this.Column6.Name = "Column6";
            this.Column6.ReadOnly = true;
            // 
            // Column7
            // 
            this.Column7.DataPropertyName = "Status";
            resources.ApplyResources(this.Column7, "Column7");
            this.Column7.Name = "Column7";
            this.Column7.ReadOnly = true;
            // 
            // LowerPanel
            // 
            resources.ApplyResources(this.LowerPanel, "LowerPanel");
            this.LowerPanel.BackColor = System.Drawing.Color.WhiteSmoke;
            this.LowerPanel.Controls.Add(this.ButtonSummaryLog);
            this.LowerPanel.Controls.Add(this.ButtonCancel);
            this.LowerPanel.Controls.Add(this.UpgradeButton);
            this.LowerPanel.Name = "LowerPanel";
            // 
            // ButtonSummaryLog
            // 
            resources.ApplyResources(this.ButtonSummaryLog, "ButtonSummaryLog");
            this.ButtonSummaryLog.BackColor = System.Drawing.Color.Transparent;
            this.ButtonSummaryLog.BackgroundImage = global::FenriVexFileManager.Properties.Resources.ButtonGrayLongMedNormal;
            this.ButtonSummaryLog.ClickedImage = global::FenriVexFileManager.Properties.Resources.ButtonGrayLongMedClicked;
            this.ButtonSummaryLog.DisabledImage = global::FenriVexFileManager.Properties.Resources.ButtonGrayLongMedDisabled;
            this.ButtonSummaryLog.FlatAppearance.BorderColor = System.Drawing.Color.WhiteSmoke;
            this.ButtonSummaryLog.FlatAppearance.MouseDownBackColor = System.Drawing.Color.WhiteSmoke;
            this.ButtonSummaryLog.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
            this.ButtonSummaryLog.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.ButtonSummaryLog.HoverImage = global::FenriVexFileManager.Properties.Resources.ButtonGrayLongMedHover;
            this.ButtonSummaryLog.Name = "ButtonSummaryLog";
            this.ButtonSummaryLog.NormalImage = global::FenriVexFileManager.Properties.Resources.ButtonGrayLongMedNormal;
            this.ButtonSummaryLog.UseVisualStyleBackColor = true;
            this.ButtonSummaryLog.Click += new System.EventHandler(this.ButtonSummaryLog_Click);
            // 
            // ButtonCancel
            // 
            resources.ApplyResources(this.ButtonCancel, "ButtonCancel");
            this.ButtonCancel.BackColor = System.Drawing.Color.Transparent;
            this.ButtonCancel.BackgroundImage = global::FenriVexFileManager.Properties.Resources.ButtonGray80MedNormal;
            this.ButtonCancel.ClickedImage = global::FenriVexFileManager.Properties.Resources.ButtonGray80MedClicked;
            this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ButtonCancel.DisabledImage = global::FenriVexFileManager.Properties.Resources.ButtonGray80MedDisabled;
            this.ButtonCancel.FlatAppearance.BorderColor = System.Drawing.Color.WhiteSmoke;
            this.ButtonCancel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.WhiteSmoke;
            this.ButtonCancel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
            this.ButtonCancel.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.ButtonCancel.HoverImage = global::FenriVexFileManager.Properties.Resources.ButtonGray80MedHover;
            this.ButtonCancel.Name = "ButtonCancel";
            this.ButtonCancel.NormalImage = global::FenriVexFileManager.Properties.Resources.ButtonGray80MedNormal;
            this.ButtonCancel.UseVisualStyleBackColor = true;
            this.ButtonCancel.Click += new System.EventHandler(this.ButtonCancel_Click);
            // 
            // UpgradeButton
            // 
            resources.ApplyResources(this.UpgradeButton, "UpgradeButton");
            this.UpgradeButton.BackColor = System.Drawing.Color.Transparent;
            this.UpgradeButton.BackgroundImage = global::FenriVexFileManager.Properties.Resources.ButtonBlue120MedNormal;
            this.UpgradeButton.ClickedImage = global::FenriVexFileManager.Properties.Resources.ButtonBlue120MedClicked;
            this.UpgradeButton.DisabledImage = global::FenriVexFileManager.Properties.Resources.ButtonBlue120MedDisabled;
            this.UpgradeButton.FlatAppearance.BorderColor = System.Drawing.Color.WhiteSmoke;
            this.UpgradeButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.WhiteSmoke;
            this.UpgradeButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
            this.UpgradeButton.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.UpgradeButton.HoverImage = global::FenriVexFileManager.Properties.Resources.ButtonBlue120MedHover;
            this.UpgradeButton.Name = "UpgradeButton";
            this.UpgradeButton.NormalImage = global::FenriVexFileManager.Properties.Resources.ButtonBlue120MedNormal;
            this.UpgradeButton.UseVisualStyleBackColor = true;
            this.UpgradeButton.Click += new System.EventHandler(this.UpgradeButton_Click);
            // 
            // UpgradeProgress
            // 
            resources.ApplyResources(this.UpgradeProgress, "UpgradeProgress");
            this.UpgradeProgress.ForeColor = System.Drawing.Color.FromArgb(0, 102, 255);
            this.UpgradeProgress.Name = "UpgradeProgress";
            this.UpgradeProgress.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            // 
            // UpgradeBackgroundWorker
            // 
            this.UpgradeBackgroundWorker.WorkerReportsProgress = true;
            this.UpgradeBackgroundWorker.WorkerSupportsCancellation = true;
            this.UpgradeBackgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.UpgradeBackgroundWorker_DoWork);
            this.UpgradeBackgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.UpgradeBackgroundWorker_RunWorkerCompleted);
            this.UpgradeBackgroundWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.UpgradeBackgroundWorker_ProgressChanged);
            // 
            // UpgradedLabel
            // 
            resources.ApplyResources(this.UpgradedLabel, "UpgradedLabel");
            this.UpgradedLabel.Name = "UpgradedLabel";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // CancelLabel
            // 
            resources.ApplyResources(this.CancelLabel, "CancelLabel");
            this.CancelLabel.Name = "CancelLabel";
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.BackColor = System.Drawing.Color.FromArgb(229, 229, 229);
            this.panel2.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.panel2.Name = "panel2";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // UpgradeForm
            // 
            this.AcceptButton = this.UpgradeButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.ButtonCancel;
            this.Controls.Add(this.label2);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.CancelLabel);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.UpgradedLabel);
            this.Controls.Add(this.UpgradeProgress);
            this.Controls.Add(this.LowerPanel);
            this.Controls.Add(this.CentralPanel);
            this.Controls.Add(this.SubheadingLabel);
            this.Controls.Add(this.HeadingLabel);
            this.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UpgradeForm";
            this.ShowIcon = false;
            this.Load += new System.EventHandler(this.UpgradeForm_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.UpgradeForm_FormClosing);
            this.CentralPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.UpgradeGridView)).EndInit();
            this.LowerPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
