namespace EvvoNex.StyleUI
{
    partial class EditStylesForm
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.Label label1;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EvvoNex.StyleUI.EditStylesForm));
            this._okButton = new System.Windows.Forms.Button();
            this._cancelButton = new System.Windows.Forms.Button();
            this._headerDataGridView = new System.Windows.Forms.DataGridView();
            this._rightAlignRadioButton = new System.Windows.Forms.RadioButton();
            this._leftAlignRadioButton = new System.Windows.Forms.RadioButton();
            this._centerAlignRadioButton = new System.Windows.Forms.RadioButton();
            this._italicCheckBox = new System.Windows.Forms.CheckBox();
            this._boldCheckBox = new System.Windows.Forms.CheckBox();
            this._indentUpDown = new System.Windows.Forms.NumericUpDown();
            this._indentLabel = new System.Windows.Forms.Label();
            this._sizeUpDown = new System.Windows.Forms.NumericUpDown();
            this._sizeLabel = new System.Windows.Forms.Label();
            this._fontComboBox = new System.Windows.Forms.ComboBox();
            this._fontLabel = new System.Windows.Forms.Label();
            this._saveButton = new System.Windows.Forms.Button();
            this._saveAsButton = new System.Windows.Forms.Button();
            this._bodyDataGridView = new System.Windows.Forms.DataGridView();
            this._footerDataGridView = new System.Windows.Forms.DataGridView();
            this._filesComboBox = new System.Windows.Forms.ComboBox();
            this._appearanceLabel2 = new System.Windows.Forms.Label();
            this._applyButton = new System.Windows.Forms.Button();
            this._sampleStatementLabel = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this._browseButton = new System.Windows.Forms.Button();
            this._toolTip = new System.Windows.Forms.ToolTip(this.components);
            this._helpLink = new System.Windows.Forms.LinkLabel();
            this.label3 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this._selectedElementLabel = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this._headerDataGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._indentUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._sizeUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._bodyDataGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._footerDataGridView)).BeginInit();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            label1.Name = "label1";
            // 
            // _okButton
            // 
            resources.ApplyResources(this._okButton, "_okButton");
            this._okButton.FlatAppearance.BorderSize = 0;
            this._okButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this._okButton.Image = global::EvvoNex.Properties.StylesResources.BlankButton;
            this._okButton.Name = "_okButton";
            this._okButton.UseVisualStyleBackColor = true;
            this._okButton.Click += new System.EventHandler(this.OkButtonClick);
            // 
            // _cancelButton
            // 
            resources.ApplyResources(this._cancelButton, "_cancelButton");
            this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancelButton.FlatAppearance.BorderSize = 0;
            this._cancelButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this._cancelButton.Image = global::EvvoNex.Properties.StylesResources.BlankButton;
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.UseVisualStyleBackColor = true;
            // 
            // _headerDataGridView
            // 
            this._headerDataGridView.AllowUserToAddRows = false;
            this._headerDataGridView.AllowUserToDeleteRows = false;
            this._headerDataGridView.AllowUserToResizeColumns = false;
            this._headerDataGridView.AllowUserToResizeRows = false;
            resources.ApplyResources(this._headerDataGridView, "_headerDataGridView");
            this._headerDataGridView.BackgroundColor = System.Drawing.Color.White;
            this._headerDataGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._headerDataGridView.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this._headerDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._headerDataGridView.ColumnHeadersVisible = false;
            this._headerDataGridView.EnableHeadersVisualStyles = false;
            this._headerDataGridView.MultiSelect = false;
            this._headerDataGridView.Name = "_headerDataGridView";
            this._headerDataGridView.ReadOnly = true;
            this._headerDataGridView.RowHeadersVisible = false;
            this._headerDataGridView.Enter += new System.EventHandler(this.DataGridViewEnter);
            this._headerDataGridView.SelectionChanged += new System.EventHandler(this.DataGridViewSelectionChanged);
            // 
            // _rightAlignRadioButton
            // 
            resources.ApplyResources(this._rightAlignRadioButton, "_rightAlignRadioButton");
            this._rightAlignRadioButton.BackColor = System.Drawing.Color.WhiteSmoke;
            this._rightAlignRadioButton.Image = global::EvvoNex.Properties.StylesResources.RightJust;
            this._rightAlignRadioButton.Name = "_rightAlignRadioButton";
            this._rightAlignRadioButton.TabStop = true;
            this._rightAlignRadioButton.UseVisualStyleBackColor = false;
            this._rightAlignRadioButton.CheckedChanged += new System.EventHandler(this.RightAlignCheckedChanged);
            // 
            // _leftAlignRadioButton
            // 
            resources.ApplyResources(this._leftAlignRadioButton, "_leftAlignRadioButton");
            this._leftAlignRadioButton.BackColor = System.Drawing.Color.WhiteSmoke;
            this._leftAlignRadioButton.Image = global::EvvoNex.Properties.StylesResources.LeftJust;
            this._leftAlignRadioButton.Name = "_leftAlignRadioButton";
            this._leftAlignRadioButton.TabStop = true;
            this._leftAlignRadioButton.UseVisualStyleBackColor = false;
            this._leftAlignRadioButton.CheckedChanged += new System.EventHandler(this.LeftAlignCheckedChanged);
            // 
            // _centerAlignRadioButton
            // 
            resources.ApplyResources(this._centerAlignRadioButton, "_centerAlignRadioButton");
            this._centerAlignRadioButton.BackColor = System.Drawing.Color.WhiteSmoke;
            this._centerAlignRadioButton.Image = global::EvvoNex.Properties.StylesResources.CenterJust;
            this._centerAlignRadioButton.Name = "_centerAlignRadioButton";
            this._centerAlignRadioButton.TabStop = true;
            this._centerAlignRadioButton.UseVisualStyleBackColor = false;
            this._centerAlignRadioButton.CheckedChanged += new System.EventHandler(this.CenterAlignCheckedChanged);
            // 
            // _italicCheckBox
            // 
            resources.ApplyResources(this._italicCheckBox, "_italicCheckBox");
            this._italicCheckBox.BackColor = System.Drawing.Color.WhiteSmoke;
            this._italicCheckBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this._italicCheckBox.Image = global::EvvoNex.Properties.StylesResources.Italic;
            this._italicCheckBox.Name = "_italicCheckBox";
            this._italicCheckBox.UseVisualStyleBackColor = false;
            this._italicCheckBox.CheckedChanged += new System.EventHandler(this.ItalicCheckedChanged);
            // 
            // _boldCheckBox
            // 
            resources.ApplyResources(this._boldCheckBox, "_boldCheckBox");
            this._boldCheckBox.BackColor = System.Drawing.Color.WhiteSmoke;
            this._boldCheckBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this._boldCheckBox.Image = global::EvvoNex.Properties.StylesResources.Bold;
            this._boldCheckBox.Name = "_boldCheckBox";
            this._boldCheckBox.UseVisualStyleBackColor = false;
            this._boldCheckBox.CheckedChanged += new System.EventHandler(this.BoldCheckedChanged);
            // 
            // _indentUpDown
            // 
            this._indentUpDown.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            resources.ApplyResources(this._indentUpDown, "_indentUpDown");
            this._indentUpDown.Maximum = new decimal(new int[] {
            15,
            0,
            0,
            0});
            this._indentUpDown.Name = "_indentUpDown";
            this._indentUpDown.ValueChanged += new System.EventHandler(this.IndentValueChanged);
            // 
            // _indentLabel
            // 
            resources.ApplyResources(this._indentLabel, "_indentLabel");
            this._indentLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this._indentLabel.Name = "_indentLabel";
            // 
            // _sizeUpDown
            // 
            this._sizeUpDown.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            resources.ApplyResources(this._sizeUpDown, "_sizeUpDown");
            this._sizeUpDown.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
            this._sizeUpDown.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this._sizeUpDown.Name = "_sizeUpDown";
            this._sizeUpDown.Value = new decimal(new int[] {
            8,
            0,
            0,
            0});
            this._sizeUpDown.ValueChanged += new System.EventHandler(this.SizeUpDownValueChanged);
            // 
            // _sizeLabel
            // 
            resources.ApplyResources(this._sizeLabel, "_sizeLabel");
            this._sizeLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this._sizeLabel.Name = "_sizeLabel";
            // 
            // _fontComboBox
            // 
            resources.ApplyResources(this._fontComboBox, "_fontComboBox");
            this._fontComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._fontComboBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this._fontComboBox.FormattingEnabled = true;
            this._fontComboBox.Name = "_fontComboBox";
            this._fontComboBox.SelectedIndexChanged += new System.EventHandler(this.FontComboBoxSelectedIndexChanged);
            // 
            // _fontLabel
            // 
            resources.ApplyResources(this._fontLabel, "_fontLabel");
            this._fontLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this._fontLabel.Name = "_fontLabel";
            // 
            // _saveButton
            // 
            this._saveButton.BackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(this._saveButton, "_saveButton");
            this._saveButton.FlatAppearance.BorderSize = 0;
            this._saveButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this._saveButton.Name = "_saveButton";
            this._saveButton.UseVisualStyleBackColor = false;
            this._saveButton.Click += new System.EventHandler(this.SaveButtonClick);
            // 
            // _saveAsButton
            // 
            this._saveAsButton.BackColor = System.Drawing.Color.WhiteSmoke;
            this._saveAsButton.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(this._saveAsButton, "_saveAsButton");
            this._saveAsButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this._saveAsButton.Image = global::EvvoNex.Properties.StylesResources.BlankButton;
            this._saveAsButton.Name = "_saveAsButton";
            this._saveAsButton.UseVisualStyleBackColor = false;
            this._saveAsButton.Click += new System.EventHandler(this.SaveAsButtonClick);
            // 
            // _bodyDataGridView
            // 
            this._bodyDataGridView.AllowUserToAddRows = false;
            this._bodyDataGridView.AllowUserToDeleteRows = false;
            this._bodyDataGridView.AllowUserToResizeColumns = false;
            this._bodyDataGridView.AllowUserToResizeRows = false;
            resources.ApplyResources(this._bodyDataGridView, "_bodyDataGridView");
            this._bodyDataGridView.BackgroundColor = System.Drawing.Color.White;
            this._bodyDataGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._bodyDataGridView.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this._bodyDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._bodyDataGridView.ColumnHeadersVisible = false;
            this._bodyDataGridView.EnableHeadersVisualStyles = false;
            this._bodyDataGridView.MultiSelect = false;
            this._bodyDataGridView.Name = "_bodyDataGridView";
            this._bodyDataGridView.ReadOnly = true;
            this._bodyDataGridView.RowHeadersVisible = false;
            this._bodyDataGridView.Enter += new System.EventHandler(this.DataGridViewEnter);
            this._bodyDataGridView.SelectionChanged += new System.EventHandler(this.DataGridViewSelectionChanged);
            // 
            // _footerDataGridView
            // 
            this._footerDataGridView.AllowUserToAddRows = false;
            this._footerDataGridView.AllowUserToDeleteRows = false;
            this._footerDataGridView.AllowUserToResizeColumns = false;
            this._footerDataGridView.AllowUserToResizeRows = false;
            resources.ApplyResources(this._footerDataGridView, "_footerDataGridView");
            this._footerDataGridView.BackgroundColor = System.Drawing.Color.White;
            this._footerDataGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._footerDataGridView.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this._footerDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._footerDataGridView.ColumnHeadersVisible = false;
            this._footerDataGridView.EnableHeadersVisualStyles = false;
            this._footerDataGridView.MultiSelect = false;
            this._footerDataGridView.Name = "_footerDataGridView";
            this._footerDataGridView.ReadOnly = true;
            this._footerDataGridView.RowHeadersVisible = false;
            this._footerDataGridView.Enter += new System.EventHandler(this.DataGridViewEnter);
            this._footerDataGridView.SelectionChanged += new System.EventHandler(this.DataGridViewSelectionChanged);
            // 
            // _filesComboBox
            // 
            resources.ApplyResources(this._filesComboBox, "_filesComboBox");
            this._filesComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._filesComboBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this._filesComboBox.FormattingEnabled = true;
            this._filesComboBox.Name = "_filesComboBox";
            this._filesComboBox.SelectedIndexChanged += new System.EventHandler(this.FilesComboBoxSelectionChange);
            // 
            // _appearanceLabel2
            // 
            resources.ApplyResources(this._appearanceLabel2, "_appearanceLabel2");
            this._appearanceLabel2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this._appearanceLabel2.Name = "_appearanceLabel2";
            // 
            // _applyButton
            // 
            resources.ApplyResources(this._applyButton, "_applyButton");
            this._applyButton.FlatAppearance.BorderSize = 0;
            this._applyButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this._applyButton.Image = global::EvvoNex.Properties.StylesResources.BlankButton;
            this._applyButton.Name = "_applyButton";
            this._applyButton.UseVisualStyleBackColor = true;
            this._applyButton.Click += new System.EventHandler(this.ApplyButtonClick);
            // 
            // _sampleStatementLabel
            // 
            resources.ApplyResources(this._sampleStatementLabel, "_sampleStatementLabel");
            this._sampleStatementLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this._sampleStatementLabel.Name = "_sampleStatementLabel";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this._headerDataGridView);
            this.panel1.Controls.Add(this._bodyDataGridView);
            this.panel1.Controls.Add(this._footerDataGridView);
            this.panel1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.panel1.Name = "panel1";
            // 
            // _browseButton
            // 
            this._browseButton.BackColor = System.Drawing.Color.WhiteSmoke;
            this._browseButton.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(this._browseButton, "_browseButton");
            this._browseButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this._browseButton.Image = global::EvvoNex.Properties.StylesResources.BlankButton;
            this._browseButton.Name = "_browseButton";
            this._browseButton.UseVisualStyleBackColor = false;
            this._browseButton.Click += new System.EventHandler(this.BrowseButtonClick);
            // 
            // _toolTip
            // 
            this._toolTip.AutoPopDelay = 10000;
            this._toolTip.InitialDelay = 500;
            this._toolTip.ReshowDelay = 100;
            // 
            // _helpLink
            // 
            resources.ApplyResources(this._helpLink, "_helpLink");
            this._helpLink.Name = "_helpLink";
            this._helpLink.TabStop = true;
            this._helpLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.HelpLinkClicked);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(102)))), ((int)(((byte)(255)))));
            this.label3.Name = "label3";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.label5.Name = "label5";
            // 
            // _selectedElementLabel
            // 
            resources.ApplyResources(this._selectedElementLabel, "_selectedElementLabel");
            this._selectedElementLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(102)))), ((int)(((byte)(255)))));
            this._selectedElementLabel.Name = "_selectedElementLabel";
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.BackColor = System.Drawing.Color.WhiteSmoke;
            this.panel2.Controls.Add(this._okButton);
            this.panel2.Controls.Add(this._cancelButton);
            this.panel2.Controls.Add(this._applyButton);
            this.panel2.Name = "panel2";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.label2.Name = "label2";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.label4.Name = "label4";
            // 
            // EditStylesForm
            // 
            this.AcceptButton = this._okButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this._cancelButton;
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this._rightAlignRadioButton);
            this.Controls.Add(this._selectedElementLabel);
            this.Controls.Add(this._centerAlignRadioButton);
            this.Controls.Add(this._leftAlignRadioButton);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label3);
            this.Controls.Add(this._indentLabel);
            this.Controls.Add(this._indentUpDown);
            this.Controls.Add(this._italicCheckBox);
            this.Controls.Add(this._boldCheckBox);
            this.Controls.Add(this._sizeUpDown);
            this.Controls.Add(this._sizeLabel);
            this.Controls.Add(this._fontComboBox);
            this.Controls.Add(this._fontLabel);
            this.Controls.Add(this._browseButton);
            this.Controls.Add(this._filesComboBox);
            this.Controls.Add(label1);
            this.Controls.Add(this._saveButton);
            this.Controls.Add(this._saveAsButton);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this._appearanceLabel2);
            this.Controls.Add(this._helpLink);
            this.Controls.Add(this._sampleStatementLabel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EditStylesForm";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.EditStylesFormLoad);
            ((System.ComponentModel.ISupportInitialize)(this._headerDataGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._indentUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._sizeUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._bodyDataGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._footerDataGridView)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button _okButton;
        private System.Windows.Forms.Button _cancelButton;
        private System.Windows.Forms.DataGridView _headerDataGridView;
        private System.Windows.Forms.NumericUpDown _sizeUpDown;
        private System.Windows.Forms.Label _sizeLabel;
        private System.Windows.Forms.ComboBox _fontComboBox;
        private System.Windows.Forms.Label _fontLabel;
        private System.Windows.Forms.Label _indentLabel;
        private System.Windows.Forms.NumericUpDown _indentUpDown;
        private System.Windows.Forms.Button _saveButton;
        private System.Windows.Forms.Button _saveAsButton;
        private System.Windows.Forms.DataGridView _bodyDataGridView;
        private System.Windows.Forms.DataGridView _footerDataGridView;
        private System.Windows.Forms.Label _appearanceLabel2;
        private System.Windows.Forms.Button _applyButton;
        private System.Windows.Forms.CheckBox _boldCheckBox;
        private System.Windows.Forms.CheckBox _italicCheckBox;
        private System.Windows.Forms.RadioButton _rightAlignRadioButton;
        private System.Windows.Forms.RadioButton _leftAlignRadioButton;
        private System.Windows.Forms.RadioButton _centerAlignRadioButton;
        private System.Windows.Forms.ComboBox _filesComboBox;
        private System.Windows.Forms.Label _sampleStatementLabel;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button _browseButton;
        private System.Windows.Forms.ToolTip _toolTip;
        private System.Windows.Forms.LinkLabel _helpLink;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label _selectedElementLabel;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label4;
    }
}
