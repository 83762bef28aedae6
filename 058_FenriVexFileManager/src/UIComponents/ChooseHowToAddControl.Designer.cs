namespace FenriVexFileManager.UIComponents
{
    public partial class ChooseHowToAddControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Panel ChoosePanel;
        private System.Windows.Forms.RadioButton UseFilesRadio;
        private System.Windows.Forms.RadioButton UseFoldersRadio;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.PictureBox pictureBox2;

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
            this.ChoosePanel = new System.Windows.Forms.Panel();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.UseFilesRadio = new System.Windows.Forms.RadioButton();
            this.UseFoldersRadio = new System.Windows.Forms.RadioButton();
            this.ChoosePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // ChoosePanel
            // 
            this.ChoosePanel.Controls.Add(this.pictureBox2);
            this.ChoosePanel.Controls.Add(this.panel1);
            this.ChoosePanel.Controls.Add(this.pictureBox1);
            this.ChoosePanel.Controls.Add(this.label2);
            this.ChoosePanel.Controls.Add(this.label1);
            this.ChoosePanel.Controls.Add(this.UseFilesRadio);
            this.ChoosePanel.Controls.Add(this.UseFoldersRadio);
            this.ChoosePanel.Location = new System.Drawing.Point(0, 0);
            this.ChoosePanel.Margin = new System.Windows.Forms.Padding(2);
            this.ChoosePanel.Name = "ChoosePanel";
            this.ChoosePanel.Size = new System.Drawing.Size(678, 274);
            this.ChoosePanel.TabIndex = 7;
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = global::FenriVexFileManager.Properties.Resources.FileNames;
            this.pictureBox2.Location = new System.Drawing.Point(28, 102);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(277, 149);
            this.pictureBox2.TabIndex = 6;
            this.pictureBox2.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Gainsboro;
            this.panel1.ForeColor = System.Drawing.Color.Gainsboro;
            this.panel1.Location = new System.Drawing.Point(344, 15);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(2, 230);
            this.panel1.TabIndex = 5;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::FenriVexFileManager.Properties.Resources.FolderNames;
            this.pictureBox1.Location = new System.Drawing.Point(388, 102);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(277, 149);
            this.pictureBox1.TabIndex = 4;
            this.pictureBox1.TabStop = false;
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(27, 46);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(256, 39);
            this.label2.TabIndex = 3;
            this.label2.Text = "* We will search specified drives or folders for your client files and create clients using QB file names.";
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(388, 46);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(267, 39);
            this.label1.TabIndex = 2;
            this.label1.Text = "* We will search specified drives or folders and create clients based on folder names.";
            // 
            // UseFilesRadio
            // 
            this.UseFilesRadio.Checked = true;
            this.UseFilesRadio.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.UseFilesRadio.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.UseFilesRadio.Location = new System.Drawing.Point(12, 3);
            this.UseFilesRadio.Name = "UseFilesRadio";
            this.UseFilesRadio.Size = new System.Drawing.Size(294, 56);
            this.UseFilesRadio.TabIndex = 1;
            this.UseFilesRadio.TabStop = true;
            this.UseFilesRadio.Text = "From FenriVex &file names";
            this.UseFilesRadio.UseVisualStyleBackColor = true;
            // 
            // UseFoldersRadio
            // 
            this.UseFoldersRadio.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.UseFoldersRadio.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.UseFoldersRadio.Location = new System.Drawing.Point(372, 3);
            this.UseFoldersRadio.Name = "UseFoldersRadio";
            this.UseFoldersRadio.Size = new System.Drawing.Size(315, 56);
            this.UseFoldersRadio.TabIndex = 0;
            this.UseFoldersRadio.Text = "From &client folder names";
            this.UseFoldersRadio.UseVisualStyleBackColor = true;
            // 
            // ChooseHowToAddControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.ChoosePanel);
            this.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.Name = "ChooseHowToAddControl";
            this.Size = new System.Drawing.Size(678, 270);
            this.ChoosePanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
