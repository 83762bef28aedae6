/*
 * Dialog that collects a new client's name and folder list, then hands both back through the
 * Client and Files properties after ShowDialog returns. OK is enabled only while the trimmed name
 * is non-empty. Pressing OK with an empty file list asks the user to confirm before the dialog
 * closes with DialogResult.OK.
 */
namespace FenriVexFileManager.Forms
{
  #region Using Directives
  using System;
  using FenriVexFileManager.Properties;
  using System.Collections.ObjectModel;
  using System.ComponentModel;
  using System.Drawing;
  using System.Windows.Forms;
  using QfmController.ControllerInterface;
  #endregion


  /// <summary>
  /// Dialog for collecting basic information on a new client
  /// </summary>
  public class AddNewClientForm : Form
  {
    #region Private Members

    private const string hyphen = "-";

    #endregion

    #region Class Properties

    public string Client
    {
      get { return ClientNameTextBox.Text; }
      set { ClientNameTextBox.Text = value; }
    }

    /// <summary>
    /// Each get builds a new collection from the control's binding list, and each set replaces that
    /// list, so changes to a returned collection do not reach the control.
    /// </summary>
    public Collection<string> Files
    {
      get
      {
        return this.ClientControl.Files.ToStringCollection();
      }
      set
      {
        this.ClientControl.Files = StringItemBindingList.FromStringCollection(value);
      }
    }
    #endregion

    #region Constructors

    /// <summary>
    /// Constructs an instance of the add new client form.
    /// </summary>
    public AddNewClientForm()
    {
      InitializeComponent();
    }
    #endregion

    #region Void Methods

    private void AddNewClientForm_Load( object sender, EventArgs e )
    {
      // In the designer the handler is not attached.
      if (DesignMode)
      {
        return;
      }
      // A change to the file list re-checks whether OK may be enabled, using the same name rule as
      // the text box handler.
      this.ClientControl.FileListChanged += new EventHandler( ClientControl_FileListChanged );
    }

    /// <summary>
    /// Called to validate that all necessary information has been entered, and if so, complete.  
    /// </summary>
    private void ButtonOK_Click( object sender, EventArgs e )
    {
      // For example, with no files the user sees a Yes/No warning with No as the default;
      // answering No returns without setting DialogResult, so the dialog stays open.
      if( ( Files == null) || ( Files.Count == 0 ) )
      {
        DialogResult result = QfmMessages.DisplayWarningMessage( MessageResource.ClientFoldersMissing, MessageResource.ClientFoldersMissingCaption, MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2 );
        if( result == DialogResult.No )
        {
          return;
        }
      }
      // ButtonOK has no DialogResult of its own, so this assignment is what closes the modal
      // dialog with OK.
      this.DialogResult = DialogResult.OK;
    }

    private void ClientControl_FileListChanged( object sender, EventArgs e )
    {
      // A name of only spaces, such as "   ", trims to empty and keeps OK disabled.
      this.ButtonOK.Enabled = !String.IsNullOrEmpty( this.ClientNameTextBox.Text.Trim());
    }

    private void ClientNameTextBox_TextChanged( object sender, EventArgs e )
    {
      string clientName = !string.IsNullOrEmpty(this.ClientNameTextBox.Text) ? this.ClientNameTextBox.Text.Trim() : string.Empty;
      this.ButtonOK.Enabled = !String.IsNullOrEmpty(clientName);
    }

    /// <summary>
    /// Overrides the <see cref="Form.Dispose(bool)"/> method.
    /// </summary>
    /// <param name="disposing">If set to <c>true</c> disposing.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      ComponentResourceManager componentResourceManager = new ComponentResourceManager( typeof( AddNewClientForm ) );
      this.HeadingLabel = new Label();
      this.SubheadingLabel = new Label();
      this.CentralPanel = new Panel();
      this.ClientControl = new UIComponents.AddNewClientControl();
      this.LowerPanel = new Panel();
      this.ButtonOK = new UIComponents.ImageButton();
      this.ButtonCancel = new UIComponents.ImageButton();
      this.panel2 = new Panel();
      this.label1 = new Label();
      this.ClientNameTextBox = new TextBox();
      this.CentralPanel.SuspendLayout();
      this.LowerPanel.SuspendLayout();
      this.SuspendLayout();
      //
      // HeadingLabel
      //
      componentResourceManager.ApplyResources( this.HeadingLabel, "HeadingLabel" );
      this.HeadingLabel.ForeColor = System.Drawing.Color.FromArgb( 54, 94, 191 );
      this.HeadingLabel.Name = "HeadingLabel";
      //
      // SubheadingLabel
      //
      componentResourceManager.ApplyResources( this.SubheadingLabel, "SubheadingLabel" );
      this.SubheadingLabel.ForeColor = System.Drawing.Color.FromArgb( 51, 51, 51 );
      this.SubheadingLabel.Name = "SubheadingLabel";
      //
      // CentralPanel
      //
      componentResourceManager.ApplyResources( this.CentralPanel, "CentralPanel" );
      this.CentralPanel.Controls.Add( this.ClientControl );
      this.CentralPanel.Name = "CentralPanel";
      //
      // ClientControl
      //
      this.ClientControl.BackColor = System.Drawing.Color.White;
      this.ClientControl.Client = "";
      componentResourceManager.ApplyResources( this.ClientControl, "ClientControl" );
      this.ClientControl.Name = "ClientControl";
      //
      // LowerPanel
      //
      componentResourceManager.ApplyResources( this.LowerPanel, "LowerPanel" );
      this.LowerPanel.BackColor = Color.WhiteSmoke;
      this.LowerPanel.Controls.Add( this.ButtonOK );
      this.LowerPanel.Controls.Add( this.ButtonCancel );
      this.LowerPanel.Name = "LowerPanel";
      //
      // ButtonOK
      //
      componentResourceManager.ApplyResources( this.ButtonOK, "ButtonOK" );
      this.ButtonOK.BackColor = Color.Transparent;
      this.ButtonOK.BackgroundImage = global::FenriVexFileManager.Properties.Resources.ButtonBlue80MedNormal;
      this.ButtonOK.ClickedImage = global::FenriVexFileManager.Properties.Resources.ButtonBlue80MedClicked;
      this.ButtonOK.DisabledImage = global::FenriVexFileManager.Properties.Resources.ButtonBlue80MedDisabled;
      this.ButtonOK.FlatAppearance.BorderColor = Color.WhiteSmoke;
      this.ButtonOK.ForeColor = System.Drawing.Color.FromArgb( 51, 51, 51 );
      this.ButtonOK.HoverImage = global::FenriVexFileManager.Properties.Resources.ButtonBlue80MedHover;
      this.ButtonOK.Name = "ButtonOK";
      this.ButtonOK.NormalImage = global::FenriVexFileManager.Properties.Resources.ButtonBlue80MedNormal;
      this.ButtonOK.UseVisualStyleBackColor = false;
      this.ButtonOK.Click += new EventHandler( this.ButtonOK_Click );
      //
      // ButtonCancel
      //
      componentResourceManager.ApplyResources( this.ButtonCancel, "ButtonCancel" );
      this.ButtonCancel.BackColor = Color.Transparent;
      this.ButtonCancel.ClickedImage = ( (Image)( componentResourceManager.GetObject( "ButtonCancel.ClickedImage" ) ) );
      this.ButtonCancel.DialogResult = DialogResult.Cancel;
      this.ButtonCancel.DisabledImage = ( (Image)( componentResourceManager.GetObject( "ButtonCancel.DisabledImage" ) ) );
      this.ButtonCancel.FlatAppearance.BorderColor = Color.WhiteSmoke;
      this.ButtonCancel.ForeColor = System.Drawing.Color.FromArgb( 51, 51, 51 );
      this.ButtonCancel.HoverImage = ( (Image)( componentResourceManager.GetObject( "ButtonCancel.HoverImage" ) ) );
      this.ButtonCancel.Name = "ButtonCancel";
      this.ButtonCancel.NormalImage = ( (Image)( componentResourceManager.GetObject( "ButtonCancel.NormalImage" ) ) );
      this.ButtonCancel.UseVisualStyleBackColor = true;
      //
      // panel2
      //
      componentResourceManager.ApplyResources( this.panel2, "panel2" );
      this.panel2.BackColor = System.Drawing.Color.FromArgb( 229, 229, 229 );
      this.panel2.ForeColor = System.Drawing.Color.FromArgb( 51, 51, 51 );
      this.panel2.Name = "panel2";
      //
      // label1
      //
      componentResourceManager.ApplyResources( this.label1, "label1" );
      this.label1.Name = "label1";
      //
      // ClientNameTextBox
      //
      componentResourceManager.ApplyResources( this.ClientNameTextBox, "ClientNameTextBox" );
      this.ClientNameTextBox.Name = "ClientNameTextBox";
      this.ClientNameTextBox.TextChanged += new EventHandler( this.ClientNameTextBox_TextChanged );
      //
      // AddNewClientForm
      //
      this.AcceptButton = this.ButtonOK;
      componentResourceManager.ApplyResources( this, "$this" );
      this.AutoScaleMode = AutoScaleMode.Font;
      this.BackColor = Color.White;
      this.CancelButton = this.ButtonCancel;
      this.Controls.Add( this.ClientNameTextBox );
      this.Controls.Add( this.label1 );
      this.Controls.Add( this.panel2 );
      this.Controls.Add( this.LowerPanel );
      this.Controls.Add( this.CentralPanel );
      this.Controls.Add( this.SubheadingLabel );
      this.Controls.Add( this.HeadingLabel );
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "AddNewClientForm";
      this.SizeGripStyle = SizeGripStyle.Hide;
      this.Load += new EventHandler( this.AddNewClientForm_Load );
      this.CentralPanel.ResumeLayout( false );
      this.LowerPanel.ResumeLayout( false );
      this.ResumeLayout( false );
      this.PerformLayout();
    }
    #endregion

    #region Data Members

    private IContainer components;
    private Label HeadingLabel;
    private Label SubheadingLabel;
    private Panel CentralPanel;
    private Panel LowerPanel;
    private UIComponents.ImageButton ButtonCancel;
    private UIComponents.ImageButton ButtonOK;
    private Panel panel2;
    private Label label1;
    private TextBox ClientNameTextBox;
    private UIComponents.AddNewClientControl ClientControl;

    #endregion
  }

}
