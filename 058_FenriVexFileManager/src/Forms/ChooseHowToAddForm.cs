/*
 * Dialog that lets the user pick how a file is added. It hosts a ChooseHowToAddControl and
 * forwards HowToChoice to it in both directions. OK returns DialogResult.OK and Skip returns
 * Cancel through their designer settings, with no validation in between.
 */
namespace FenriVexFileManager.Forms
{
    using QfmController;
    using FenriVexFileManager.UIComponents;
    using System.ComponentModel;
    using System.Windows.Forms;

    /// <summary>
    /// This class represents the dialog box for choosing how to import
    /// the file into FenriVex File Manager.
    /// </summary>
    public class ChooseHowToAddForm : Form
    {
      /// <summary>
      /// Initializes a new instance of the ChooseHowToAddForm class.
      /// </summary>
      public ChooseHowToAddForm()
        {
            InitializeComponent();
        }

      /// <summary>
      /// Gets or sets the choice for how to add the file.
      /// </summary>
      public int HowToChoice
      {
         get
         {
            // Forwards straight to the control; the designer starts it at 1, so a caller that
            // never sets it reads 1 unless the user changes the choice.
            return HowToAddControl.HowToChoice;
         }
         set
         {
            HowToAddControl.HowToChoice = value;
         }
      }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
      protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components;
        private Label HeadingLabel;
        private PictureBox BannerBox;
        private ImageButton ButtonOk;
        private Panel LowerPanel;
        private ChooseHowToAddControl HowToAddControl;
        private Panel panel1;
        private Label label2;
        private Label label1;
        private ImageButton ButtonSkip;
        private ToolTip ChooseHowToolTip;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
      private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChooseHowToAddForm));
            this.HeadingLabel = new System.Windows.Forms.Label();
            this.BannerBox = new System.Windows.Forms.PictureBox();
            this.LowerPanel = new System.Windows.Forms.Panel();
            this.ButtonSkip = new FenriVexFileManager.UIComponents.ImageButton();
            this.ButtonOk = new FenriVexFileManager.UIComponents.ImageButton();
            this.HowToAddControl = new FenriVexFileManager.UIComponents.ChooseHowToAddControl();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.ChooseHowToolTip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.BannerBox)).BeginInit();
            this.LowerPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // HeadingLabel
            // 
            resources.ApplyResources(this.HeadingLabel, "HeadingLabel");
            this.HeadingLabel.ForeColor = System.Drawing.Color.FromArgb(54, 94, 191);
            this.HeadingLabel.Name = "HeadingLabel";
            // 
            // BannerBox
            // 
            resources.ApplyResources(this.BannerBox, "BannerBox");
            this.BannerBox.Image = global::FenriVexFileManager.Properties.Resources.WizardBanner;
            this.BannerBox.Name = "BannerBox";
            this.BannerBox.TabStop = false;
            // 
            // LowerPanel
            // 
            resources.ApplyResources(this.LowerPanel, "LowerPanel");
            this.LowerPanel.BackColor = System.Drawing.Color.WhiteSmoke;
            this.LowerPanel.Controls.Add(this.ButtonSkip);
            this.LowerPanel.Controls.Add(this.ButtonOk);
            this.LowerPanel.Name = "LowerPanel";
            // 
            // ButtonSkip
            // 
            this.ButtonSkip.BackgroundImage = global::FenriVexFileManager.Properties.Resources.ButtonGrayLongMedNormal;
            resources.ApplyResources(this.ButtonSkip, "ButtonSkip");
            this.ButtonSkip.ClickedImage = global::FenriVexFileManager.Properties.Resources.ButtonGrayLongMedClicked;
            this.ButtonSkip.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ButtonSkip.DisabledImage = global::FenriVexFileManager.Properties.Resources.ButtonGrayLongMedDisabled;
            this.ButtonSkip.FlatAppearance.BorderColor = System.Drawing.Color.WhiteSmoke;
            this.ButtonSkip.FlatAppearance.BorderSize = 0;
            this.ButtonSkip.FlatAppearance.MouseDownBackColor = System.Drawing.Color.WhiteSmoke;
            this.ButtonSkip.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
            this.ButtonSkip.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.ButtonSkip.HoverImage = global::FenriVexFileManager.Properties.Resources.ButtonGrayLongMedHover;
            this.ButtonSkip.Name = "ButtonSkip";
            this.ButtonSkip.NormalImage = global::FenriVexFileManager.Properties.Resources.ButtonGrayLongMedNormal;
            this.ChooseHowToolTip.SetToolTip(this.ButtonSkip, resources.GetString("ButtonSkip.ToolTip"));
            this.ButtonSkip.UseVisualStyleBackColor = true;
            // 
            // ButtonOk
            // 
            resources.ApplyResources(this.ButtonOk, "ButtonOk");
            this.ButtonOk.BackColor = System.Drawing.Color.Transparent;
            this.ButtonOk.BackgroundImage = global::FenriVexFileManager.Properties.Resources.ButtonBlue80MedNormal;
            this.ButtonOk.ClickedImage = global::FenriVexFileManager.Properties.Resources.ButtonBlue80MedClicked;
            this.ButtonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ButtonOk.DisabledImage = global::FenriVexFileManager.Properties.Resources.ButtonBlue80MedDisabled;
            this.ButtonOk.FlatAppearance.BorderColor = System.Drawing.Color.WhiteSmoke;
            this.ButtonOk.FlatAppearance.BorderSize = 0;
            this.ButtonOk.FlatAppearance.MouseDownBackColor = System.Drawing.Color.WhiteSmoke;
            this.ButtonOk.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
            this.ButtonOk.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.ButtonOk.HoverImage = global::FenriVexFileManager.Properties.Resources.ButtonBlue80MedHover;
            this.ButtonOk.Name = "ButtonOk";
            this.ButtonOk.NormalImage = global::FenriVexFileManager.Properties.Resources.ButtonBlue80MedNormal;
            this.ButtonOk.UseVisualStyleBackColor = true;
            // 
            // HowToAddControl
            // 
            resources.ApplyResources(this.HowToAddControl, "HowToAddControl");
            this.HowToAddControl.BackColor = System.Drawing.Color.White;
            this.HowToAddControl.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.HowToAddControl.HowToChoice = 1;
            this.HowToAddControl.Name = "HowToAddControl";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = System.Drawing.Color.FromArgb(229, 229, 229);
            this.panel1.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.panel1.Name = "panel1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // ChooseHowToAddForm
            // 
            this.AcceptButton = this.ButtonOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.HowToAddControl);
            this.Controls.Add(this.BannerBox);
            this.Controls.Add(this.LowerPanel);
            this.Controls.Add(this.HeadingLabel);
            this.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ChooseHowToAddForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            ((System.ComponentModel.ISupportInitialize)(this.BannerBox)).EndInit();
            this.LowerPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
