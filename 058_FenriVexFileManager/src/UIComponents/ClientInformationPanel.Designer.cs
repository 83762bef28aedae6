namespace FenriVexFileManager.UIComponents
{
    public partial class ClientInformationPanel
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private RoundedPanel NotesPanel;
        private System.Windows.Forms.Label label1;
        private RoundedPanel CompanyInfoPanel;
        internal System.Windows.Forms.TextBox NotesTextBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox CompanyFileComboBox;
        private TransparentGridView ClientInfoGridView;
        private System.Windows.Forms.DataGridViewTextBoxColumn InfoField;
        private System.Windows.Forms.DataGridViewTextBoxColumn InfoDetail;
        private System.Windows.Forms.Label PopulateMessage;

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
        /// Required method for Designer support
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ClientInformationPanel));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            this.CompanyInfoPanel = new RoundedPanel();
            this.PopulateMessage = new System.Windows.Forms.Label();
            this.ClientInfoGridView = new TransparentGridView(this.components);
            this.InfoField = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.InfoDetail = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CompanyFileComboBox = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.NotesPanel = new RoundedPanel();
            this.NotesTextBox = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.CompanyInfoPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ClientInfoGridView)).BeginInit();
            this.NotesPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // CompanyInfoPanel
            // 
            this.CompanyInfoPanel.AccessibleDescription = null;
            this.CompanyInfoPanel.AccessibleName = null;
            resources.ApplyResources(this.CompanyInfoPanel, "CompanyInfoPanel");
            this.CompanyInfoPanel.BackColor = System.Drawing.Color.Transparent;
            this.CompanyInfoPanel.BackgroundColor1 = System.Drawing.Color.White;
            this.CompanyInfoPanel.BackgroundColor2 = System.Drawing.Color.WhiteSmoke;
            this.CompanyInfoPanel.BackgroundImage = null;
            this.CompanyInfoPanel.BorderColor = System.Drawing.Color.FromArgb(132, 132, 132);
            this.CompanyInfoPanel.BorderWidth = 0;
            this.CompanyInfoPanel.Controls.Add(this.PopulateMessage);
            this.CompanyInfoPanel.Controls.Add(this.ClientInfoGridView);
            this.CompanyInfoPanel.Controls.Add(this.CompanyFileComboBox);
            this.CompanyInfoPanel.Controls.Add(this.label2);
            this.CompanyInfoPanel.CornerMode = CornerModes.All;
            this.CompanyInfoPanel.Curvature = 10;
            this.CompanyInfoPanel.Font = null;
            this.CompanyInfoPanel.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.CompanyInfoPanel.GradientMode = GradientMode.Vertical;
            this.CompanyInfoPanel.Name = "CompanyInfoPanel";
            this.CompanyInfoPanel.RoundedBorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            // 
            // PopulateMessage
            // 
            this.PopulateMessage.AccessibleDescription = null;
            this.PopulateMessage.AccessibleName = null;
            resources.ApplyResources(this.PopulateMessage, "PopulateMessage");
            this.PopulateMessage.ForeColor = System.Drawing.Color.Black;
            this.PopulateMessage.Name = "PopulateMessage";
            // 
            // ClientInfoGridView
            // 
            this.ClientInfoGridView.AccessibleDescription = null;
            this.ClientInfoGridView.AccessibleName = null;
            this.ClientInfoGridView.AllowUserToAddRows = false;
            this.ClientInfoGridView.AllowUserToDeleteRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.Transparent;
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.Transparent;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.Black;
            this.ClientInfoGridView.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            resources.ApplyResources(this.ClientInfoGridView, "ClientInfoGridView");
            this.ClientInfoGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.ClientInfoGridView.BackgroundColor = System.Drawing.Color.White;
            this.ClientInfoGridView.BackgroundImage = null;
            this.ClientInfoGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.ClientInfoGridView.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(233, 233, 233);
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(118, 178, 227);
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.Transparent;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.ClientInfoGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.ClientInfoGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.ClientInfoGridView.ColumnHeadersVisible = false;
            this.ClientInfoGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[]
            {
                this.InfoField,
                this.InfoDetail
            });
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.Transparent;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.Transparent;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.ClientInfoGridView.DefaultCellStyle = dataGridViewCellStyle3;
            this.ClientInfoGridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.ClientInfoGridView.EnableHeadersVisualStyles = false;
            this.ClientInfoGridView.Font = null;
            this.ClientInfoGridView.GridColor = System.Drawing.Color.FromArgb(203, 199, 199);
            this.ClientInfoGridView.Name = "ClientInfoGridView";
            this.ClientInfoGridView.ReadOnly = true;
            this.ClientInfoGridView.RowHeadersVisible = false;
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.Transparent;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            dataGridViewCellStyle4.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.Color.Transparent;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.Color.Black;
            this.ClientInfoGridView.RowsDefaultCellStyle = dataGridViewCellStyle4;
            this.ClientInfoGridView.RowTemplate.Height = 28;
            // 
            // InfoField
            // 
            this.InfoField.DataPropertyName = "FirstValue";
            this.InfoField.FillWeight = 49.49239F;
            resources.ApplyResources(this.InfoField, "InfoField");
            this.InfoField.Name = "InfoField";
            this.InfoField.ReadOnly = true;
            // 
            // InfoDetail
            // 
            this.InfoDetail.DataPropertyName = "SecondValue";
            this.InfoDetail.FillWeight = 80.50761F;
            resources.ApplyResources(this.InfoDetail, "InfoDetail");
            this.InfoDetail.Name = "InfoDetail";
            this.InfoDetail.ReadOnly = true;
            // 
            // CompanyFileComboBox
            // 
            this.CompanyFileComboBox.AccessibleDescription = null;
            this.CompanyFileComboBox.AccessibleName = null;
            resources.ApplyResources(this.CompanyFileComboBox, "CompanyFileComboBox");
            this.CompanyFileComboBox.BackColor = System.Drawing.Color.White;
            this.CompanyFileComboBox.BackgroundImage = null;
            this.CompanyFileComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CompanyFileComboBox.ForeColor = System.Drawing.Color.FromArgb(54, 94, 191);
            this.CompanyFileComboBox.FormattingEnabled = true;
            this.CompanyFileComboBox.Name = "CompanyFileComboBox";
            this.CompanyFileComboBox.SelectedIndexChanged += new System.EventHandler(this.CompanyFileComboBox_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AccessibleDescription = null;
            this.label2.AccessibleName = null;
            resources.ApplyResources(this.label2, "label2");
            this.label2.ForeColor = System.Drawing.Color.Black;
            this.label2.Name = "label2";
            // 
            // NotesPanel
            // 
            this.NotesPanel.AccessibleDescription = null;
            this.NotesPanel.AccessibleName = null;
            resources.ApplyResources(this.NotesPanel, "NotesPanel");
            this.NotesPanel.BackColor = System.Drawing.Color.Transparent;
            this.NotesPanel.BackgroundColor1 = System.Drawing.Color.White;
            this.NotesPanel.BackgroundColor2 = System.Drawing.Color.WhiteSmoke;
            this.NotesPanel.BackgroundImage = null;
            this.NotesPanel.BorderColor = System.Drawing.Color.FromArgb(132, 132, 132);
            this.NotesPanel.BorderWidth = 0;
            this.NotesPanel.Controls.Add(this.NotesTextBox);
            this.NotesPanel.Controls.Add(this.label1);
            this.NotesPanel.CornerMode = CornerModes.All;
            this.NotesPanel.Curvature = 10;
            this.NotesPanel.Font = null;
            this.NotesPanel.GradientMode = GradientMode.Vertical;
            this.NotesPanel.Name = "NotesPanel";
            this.NotesPanel.RoundedBorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            // 
            // NotesTextBox
            // 
            this.NotesTextBox.AccessibleDescription = null;
            this.NotesTextBox.AccessibleName = null;
            resources.ApplyResources(this.NotesTextBox, "NotesTextBox");
            this.NotesTextBox.BackColor = System.Drawing.Color.White;
            this.NotesTextBox.BackgroundImage = null;
            this.NotesTextBox.Font = null;
            this.NotesTextBox.ForeColor = System.Drawing.Color.Black;
            this.NotesTextBox.Name = "NotesTextBox";
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.Name = "label1";
            // 
            // ClientInformationPanel
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(225, 225, 225);
            this.BackgroundImage = null;
            this.Controls.Add(this.CompanyInfoPanel);
            this.Controls.Add(this.NotesPanel);
            this.Name = "ClientInformationPanel";
            this.Load += new System.EventHandler(this.ClientInformationPanel_Load);
            this.CompanyInfoPanel.ResumeLayout(false);
            this.CompanyInfoPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ClientInfoGridView)).EndInit();
            this.NotesPanel.ResumeLayout(false);
            this.NotesPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
