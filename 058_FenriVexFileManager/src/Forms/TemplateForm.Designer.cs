namespace FenriVexFileManager.Forms
{
    partial class TemplateForm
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TemplateForm));
            this.HeadingLabel = new System.Windows.Forms.Label();
            this.SubheadingLabel = new System.Windows.Forms.Label();
            this.CentralPanel = new System.Windows.Forms.Panel();
            this.LowerPanel = new System.Windows.Forms.Panel();
            this.ButtonOk = new FenriVexFileManager.UIComponents.ImageButton();
            this.ButtonCancel = new FenriVexFileManager.UIComponents.ImageButton();
            this.ButtonHelp = new FenriVexFileManager.UIComponents.ImageButton();
            this.LowerPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // HeadingLabel
            // 
            resources.ApplyResources(this.HeadingLabel, "HeadingLabel");
            this.HeadingLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(102)))), ((int)(((byte)(255)))));
            this.HeadingLabel.Name = "HeadingLabel";
            // 
            // SubheadingLabel
            // 
            resources.ApplyResources(this.SubheadingLabel, "SubheadingLabel");
            this.SubheadingLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.SubheadingLabel.Name = "SubheadingLabel";
            // 
            // CentralPanel
            // 
            resources.ApplyResources(this.CentralPanel, "CentralPanel");
            this.CentralPanel.Name = "CentralPanel";
            // 
            // LowerPanel
            // 
            resources.ApplyResources(this.LowerPanel, "LowerPanel");
            this.LowerPanel.BackColor = System.Drawing.Color.WhiteSmoke;
            this.LowerPanel.Controls.Add(this.ButtonHelp);
            this.LowerPanel.Controls.Add(this.ButtonCancel);
            this.LowerPanel.Controls.Add(this.ButtonOk);
            this.LowerPanel.Name = "LowerPanel";
            // 
            // ButtonOk
            // 
            resources.ApplyResources(this.ButtonOk, "ButtonOk");
            this.ButtonOk.ClickedImage = ((System.Drawing.Image)(resources.GetObject("ButtonOk.ClickedImage")));
            this.ButtonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ButtonOk.DisabledImage = ((System.Drawing.Image)(resources.GetObject("ButtonOk.DisabledImage")));
            this.ButtonOk.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.ButtonOk.HoverImage = ((System.Drawing.Image)(resources.GetObject("ButtonOk.HoverImage")));
            this.ButtonOk.Name = "ButtonOk";
            this.ButtonOk.NormalImage = ((System.Drawing.Image)(resources.GetObject("ButtonOk.NormalImage")));
            this.ButtonOk.UseVisualStyleBackColor = true;
            // 
            // ButtonCancel
            // 
            resources.ApplyResources(this.ButtonCancel, "ButtonCancel");
            this.ButtonCancel.ClickedImage = ((System.Drawing.Image)(resources.GetObject("ButtonCancel.ClickedImage")));
            this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ButtonCancel.DisabledImage = ((System.Drawing.Image)(resources.GetObject("ButtonCancel.DisabledImage")));
            this.ButtonCancel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.ButtonCancel.HoverImage = ((System.Drawing.Image)(resources.GetObject("ButtonCancel.HoverImage")));
            this.ButtonCancel.Name = "ButtonCancel";
            this.ButtonCancel.NormalImage = ((System.Drawing.Image)(resources.GetObject("ButtonCancel.NormalImage")));
            this.ButtonCancel.UseVisualStyleBackColor = true;
            // 
            // ButtonHelp
            // 
            resources.ApplyResources(this.ButtonHelp, "ButtonHelp");
            this.ButtonHelp.ClickedImage = ((System.Drawing.Image)(resources.GetObject("ButtonHelp.ClickedImage")));
            this.ButtonHelp.DisabledImage = ((System.Drawing.Image)(resources.GetObject("ButtonHelp.DisabledImage")));
            this.ButtonHelp.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.ButtonHelp.HoverImage = ((System.Drawing.Image)(resources.GetObject("ButtonHelp.HoverImage")));
            this.ButtonHelp.Name = "ButtonHelp";
            this.ButtonHelp.NormalImage = ((System.Drawing.Image)(resources.GetObject("ButtonHelp.NormalImage")));
            this.ButtonHelp.UseVisualStyleBackColor = true;
            // 
            // TemplateForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.LowerPanel);
            this.Controls.Add(this.CentralPanel);
            this.Controls.Add(this.SubheadingLabel);
            this.Controls.Add(this.HeadingLabel);
            this.Name = "TemplateForm";
            this.LowerPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label HeadingLabel;
        private System.Windows.Forms.Label SubheadingLabel;
        private System.Windows.Forms.Panel CentralPanel;
        private System.Windows.Forms.Panel LowerPanel;
        private FenriVexFileManager.UIComponents.ImageButton ButtonOk;
        private FenriVexFileManager.UIComponents.ImageButton ButtonCancel;
        private FenriVexFileManager.UIComponents.ImageButton ButtonHelp;
    }
}
