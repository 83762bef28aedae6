/*
 * Lets the user pick drives through an embedded AddDriveControl, whose list the Drives property
 * passes through. OK closes with DialogResult.OK if an entry is flagged or the user confirms the
 * warning. Cancel and Help close with their preset Cancel and Retry results.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FenriVexFileManager.Properties;
using FenriVexFileManager.UIComponents;
using QfmController.ControllerInterface;

namespace FenriVexFileManager.Forms
{
  public class AddDrivesForm : Form
  {
    private IContainer components;
    private Label HeadingLabel;
    private Label SubheadingLabel;
    private Panel CentralPanel;
    private Panel LowerPanel;
    private ImageButton ButtonOk;
    private ImageButton ButtonCancel;
    private Label label1;
    private AddDriveControl DrivesControl;
    private ImageButton ButtonHelp;

    public AddDrivesForm()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Reads and writes DrivesControl's own list, so the form keeps no copy.
    /// </summary>
    public StringTrioBindingList Drives
    {
      get { return DrivesControl.Drives; }
      set { DrivesControl.Drives = value; }
    }

    /// <summary>
    /// Warn the user if no drive has been selected; close with OK unless the user declines.
    /// </summary>
    private void ButtonOk_Click(object sender, System.EventArgs e)
    {
      // Stops at the first entry whose FourthValue is true; an empty list counts as nothing
      // selected.
      bool driveSpecified = false;
      foreach (StringTrio pair in Drives)
      {
        if (pair.FourthValue)
        {
          driveSpecified = true;
          break;
        }
      }
      if (!driveSpecified)
      {
        // Button2 (No) is the default, so pressing Enter keeps the dialog open.
        DialogResult ret = QfmMessages.DisplayWarningMessage(MessageResource.ClientDrivesMissing,
          MessageResource.ClientDrivesMissingCaption,
          MessageBoxButtons.YesNo,
          MessageBoxDefaultButton.Button2);
        if (ret == DialogResult.No)
        {
          return;
        }
      }
      // Setting DialogResult closes the shown dialog; the early return leaves it open.
      DialogResult = DialogResult.OK;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose( disposing );
    }

    private void InitializeComponent()
    {
      ComponentResourceManager resources = new ComponentResourceManager(typeof(AddDrivesForm));
      HeadingLabel = new Label();
      SubheadingLabel = new Label();
      CentralPanel = new Panel();
      DrivesControl = new AddDriveControl();
      LowerPanel = new Panel();
      ButtonCancel = new ImageButton();
      ButtonOk = new ImageButton();
      label1 = new Label();
      ButtonHelp = new ImageButton();
      CentralPanel.SuspendLayout();
      LowerPanel.SuspendLayout();
      SuspendLayout();
      //
      // HeadingLabel
      //
      resources.ApplyResources(HeadingLabel, "HeadingLabel");
      HeadingLabel.ForeColor = Color.FromArgb(0, 102, 255);
      HeadingLabel.Name = "HeadingLabel";
      //
      // SubheadingLabel
      //
      resources.ApplyResources(SubheadingLabel, "SubheadingLabel");
      SubheadingLabel.ForeColor = Color.FromArgb(51, 51, 51);
      SubheadingLabel.Name = "SubheadingLabel";
      //
      // CentralPanel
      //
      resources.ApplyResources(CentralPanel, "CentralPanel");
      CentralPanel.Controls.Add(DrivesControl);
      CentralPanel.Name = "CentralPanel";
      //
      // DrivesControl
      //
      DrivesControl.BackColor = Color.White;
      resources.ApplyResources(DrivesControl, "DrivesControl");
      DrivesControl.ForeColor = Color.FromArgb(51, 51, 51);
      DrivesControl.Name = "DrivesControl";
      //
      // LowerPanel
      //
      resources.ApplyResources(LowerPanel, "LowerPanel");
      LowerPanel.BackColor = Color.WhiteSmoke;
      LowerPanel.Controls.Add(ButtonHelp);
      LowerPanel.Controls.Add(ButtonCancel);
      LowerPanel.Controls.Add(ButtonOk);
      LowerPanel.Name = "LowerPanel";
      //
      // ButtonCancel
      //
      resources.ApplyResources(ButtonCancel, "ButtonCancel");
      ButtonCancel.BackColor = Color.Transparent;
      ButtonCancel.BackgroundImage = Resources.ButtonGray80MedNormal;
      ButtonCancel.ClickedImage = Resources.ButtonGray80MedClicked;
      ButtonCancel.DialogResult = DialogResult.Cancel;
      ButtonCancel.DisabledImage = Resources.ButtonGray80MedDisabled;
      ButtonCancel.FlatAppearance.BorderColor = Color.WhiteSmoke;
      ButtonCancel.FlatAppearance.MouseDownBackColor = Color.WhiteSmoke;
      ButtonCancel.FlatAppearance.MouseOverBackColor = Color.WhiteSmoke;
      ButtonCancel.ForeColor = Color.FromArgb(51, 51, 51);
      ButtonCancel.HoverImage = Resources.ButtonGray80MedHover;
      ButtonCancel.Name = "ButtonCancel";
      ButtonCancel.NormalImage = Resources.ButtonGray80MedNormal;
      ButtonCancel.UseVisualStyleBackColor = true;
      //
      // ButtonOk
      //
      resources.ApplyResources(ButtonOk, "ButtonOk");
      ButtonOk.BackColor = Color.Transparent;
      ButtonOk.BackgroundImage = Resources.ButtonBlue80MedNormal;
      ButtonOk.ClickedImage = Resources.ButtonBlue80MedClicked;
      ButtonOk.DisabledImage = Resources.ButtonBlue80MedDisabled;
      ButtonOk.FlatAppearance.BorderColor = Color.WhiteSmoke;
      ButtonOk.FlatAppearance.MouseDownBackColor = Color.WhiteSmoke;
      ButtonOk.FlatAppearance.MouseOverBackColor = Color.WhiteSmoke;
      ButtonOk.ForeColor = Color.FromArgb(51, 51, 51);
      ButtonOk.HoverImage = Resources.ButtonBlue80MedHover;
      ButtonOk.Name = "ButtonOk";
      ButtonOk.NormalImage = Resources.ButtonBlue80MedNormal;
      ButtonOk.UseVisualStyleBackColor = true;
      ButtonOk.Click += new EventHandler(ButtonOk_Click);
      //
      // label1
      //
      resources.ApplyResources(label1, "label1");
      label1.Name = "label1";
      //
      // ButtonHelp
      //
      resources.ApplyResources(ButtonHelp, "ButtonHelp");
      ButtonHelp.BackColor = Color.Transparent;
      ButtonHelp.BackgroundImage = Resources.ButtonGray80MedNormal;
      ButtonHelp.ClickedImage = Resources.ButtonGray80MedClicked;
      ButtonHelp.DialogResult = DialogResult.Retry;
      ButtonHelp.DisabledImage = Resources.ButtonGray80MedDisabled;
      ButtonHelp.FlatAppearance.BorderColor = Color.WhiteSmoke;
      ButtonHelp.FlatAppearance.MouseDownBackColor = Color.WhiteSmoke;
      ButtonHelp.FlatAppearance.MouseOverBackColor = Color.WhiteSmoke;
      ButtonHelp.ForeColor = Color.FromArgb(51, 51, 51);
      ButtonHelp.HoverImage = Resources.ButtonGray80MedHover;
      ButtonHelp.Name = "ButtonHelp";
      ButtonHelp.NormalImage = Resources.ButtonGray80MedNormal;
      ButtonHelp.UseVisualStyleBackColor = true;
      //
      // AddDrivesForm
      //
      AcceptButton = ButtonOk;
      resources.ApplyResources(this, "$this");
      AutoScaleMode = AutoScaleMode.Font;
      BackColor = Color.White;
      CancelButton = ButtonCancel;
      Controls.Add(label1);
      Controls.Add(LowerPanel);
      Controls.Add(CentralPanel);
      Controls.Add(SubheadingLabel);
      Controls.Add(HeadingLabel);
      MaximizeBox = false;
      MinimizeBox = false;
      Name = "AddDrivesForm";
      SizeGripStyle = SizeGripStyle.Hide;
      CentralPanel.ResumeLayout(false);
      LowerPanel.ResumeLayout(false);
      ResumeLayout(false);
      PerformLayout();
    }
  }
}
