namespace FenriVexFileManager.Forms
{
   using System;
   using System.ComponentModel;
   using System.Windows.Forms;

   /// <summary>
   /// This class represents a form that displays a web page or HTML content.
   /// </summary>
   public class BrowserForm : Form
   {
      /// <summary>
      /// Initializes a new instance of the BrowserForm class.
      /// </summary>
      /// <param name="url">a string for the web page url</param>
      public BrowserForm(string url) : this()
      {
        // Uri rejects a null or non-absolute string with an exception, so callers must pass a full
        // address. The chained constructor has already created the browser control.
        _webBrowser.Url = new Uri(url);        
      }

      /// <summary>
      /// Initializes a new instance of the BrowserForm class.
      /// </summary>
      public BrowserForm()
      {
         InitializeComponent();
       }

      /// <summary>
      /// Set content to the Browser
      /// </summary>
      /// <param name="html">content to display</param>
      public void SetContent(string html)
      {
         // This replaces any page loaded from a URL. The text is rendered as HTML, not shown as
         // plain text.
         _webBrowser.DocumentText = html;
      }

      /// <summary>
      /// Sets up the form after it is loaded.
      /// </summary>
      /// <param name="sender">The object sending the event.</param>
      /// <param name="e">The event arguments.</param>
      private void BrowserForm_Load(object sender, EventArgs e)
      {
           // The title always comes from the shared product name resource, whatever text the
           // designer resources set.
           Text = QfmCommon.Properties.Resources.ProductName;
      }

      /// <summary>
      /// This handler is wired to ButtonQfmVideo, which is also the AcceptButton, so pressing Enter
      /// closes the window too.
      /// </summary>
      private void CloseButton_Click(object sender, EventArgs e)
      {
         Close();
      }

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         if (disposing && components != null)
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      #region Windows Form Designer generated code

      private IContainer components;
    private WebBrowser _webBrowser;
    private UIComponents.ImageButton ButtonQfmVideo;
    private Panel panel1;

      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BrowserForm));
            this._webBrowser = new System.Windows.Forms.WebBrowser();
            this.ButtonQfmVideo = new FenriVexFileManager.UIComponents.ImageButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // _webBrowser
            // 
            resources.ApplyResources(this._webBrowser, "_webBrowser");
            this._webBrowser.Name = "_webBrowser";
            // 
            // ButtonQfmVideo
            // 
            resources.ApplyResources(this.ButtonQfmVideo, "ButtonQfmVideo");
            this.ButtonQfmVideo.BackColor = System.Drawing.Color.Transparent;
            this.ButtonQfmVideo.BackgroundImage = global::FenriVexFileManager.Properties.Resources.ButtonGray80MedNormal;
            this.ButtonQfmVideo.ClickedImage = global::FenriVexFileManager.Properties.Resources.ButtonGray80MedClicked;
            this.ButtonQfmVideo.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ButtonQfmVideo.DisabledImage = global::FenriVexFileManager.Properties.Resources.ButtonGray80MedDisabled;
            this.ButtonQfmVideo.FlatAppearance.BorderColor = System.Drawing.Color.WhiteSmoke;
            this.ButtonQfmVideo.FlatAppearance.MouseDownBackColor = System.Drawing.Color.WhiteSmoke;
            this.ButtonQfmVideo.FlatAppearance.MouseOverBackColor = System.Drawing.Color.WhiteSmoke;
            this.ButtonQfmVideo.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.ButtonQfmVideo.HoverImage = global::FenriVexFileManager.Properties.Resources.ButtonGray80MedHover;
            this.ButtonQfmVideo.Name = "ButtonQfmVideo";
            this.ButtonQfmVideo.NormalImage = global::FenriVexFileManager.Properties.Resources.ButtonGray80MedNormal;
            this.ButtonQfmVideo.UseVisualStyleBackColor = true;
            this.ButtonQfmVideo.Click += new System.EventHandler(this.CloseButton_Click);
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = System.Drawing.Color.FromArgb(229, 229, 229);
            this.panel1.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.panel1.Name = "panel1";
            // 
            // BrowserForm
            // 
            this.AcceptButton = this.ButtonQfmVideo;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.ButtonQfmVideo);
            this.Controls.Add(this._webBrowser);
            this.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.Name = "BrowserForm";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.BrowserForm_Load);
            this.ResumeLayout(false);

      }
      #endregion
   }
}
