/*
 * Shows a fixed message dialog whose single OK button closes it with DialogResult OK and also
 * answers Enter; text and layout come from resources.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FenriVexFileManager.Properties;
using FenriVexFileManager.UIComponents;

namespace FenriVexFileManager.Forms
{
#region Class : RestoreBackupCancelledForm

public class RestoreBackupCancelledForm : Form
{
    private IContainer components;
    private Label HeadingLabel;
    private Panel LowerPanel;
    private ImageButton ButtonOk;
    private Panel panel1;

    public RestoreBackupCancelledForm()
    {
        InitializeComponent();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Wires no event handlers; the button's DialogResult does the closing.
    /// </summary>
    private void InitializeComponent()
    {
        ComponentResourceManager resources = new ComponentResourceManager(typeof(RestoreBackupCancelledForm));
        HeadingLabel = new Label();
        LowerPanel = new Panel();
        ButtonOk = new ImageButton();
        panel1 = new Panel();
        LowerPanel.SuspendLayout();
        SuspendLayout();
        // 
        // HeadingLabel
        // 
        resources.ApplyResources(HeadingLabel, "HeadingLabel");
        HeadingLabel.ForeColor = Color.FromArgb(54, 94, 191);
        HeadingLabel.Name = "HeadingLabel";
        // 
        // LowerPanel
        // 
        resources.ApplyResources(LowerPanel, "LowerPanel");
        LowerPanel.BackColor = Color.White;
        LowerPanel.Controls.Add(ButtonOk);
        LowerPanel.Name = "LowerPanel";
        // 
        // ButtonOk
        // 
        resources.ApplyResources(ButtonOk, "ButtonOk");
        ButtonOk.BackColor = Color.White;
        ButtonOk.BackgroundImage = Resources.ButtonBlue80MedNormal;
        ButtonOk.ClickedImage = Resources.ButtonGray80MedClicked;
        ButtonOk.DialogResult = DialogResult.OK;
        ButtonOk.DisabledImage = Resources.ButtonBlue80MedDisabled;
        ButtonOk.FlatAppearance.BorderColor = Color.White;
        ButtonOk.FlatAppearance.BorderSize = 0;
        ButtonOk.FlatAppearance.MouseDownBackColor = Color.White;
        ButtonOk.FlatAppearance.MouseOverBackColor = Color.White;
        ButtonOk.ForeColor = Color.FromArgb(51, 51, 51);
        ButtonOk.HoverImage = Resources.ButtonBlue80MedHover;
        ButtonOk.Name = "ButtonOk";
        ButtonOk.NormalImage = Resources.ButtonBlue80MedNormal;
        ButtonOk.UseVisualStyleBackColor = false;
        // 
        // panel1
        // 
        resources.ApplyResources(panel1, "panel1");
        panel1.BackColor = Color.White;
        panel1.ForeColor = Color.FromArgb(51, 51, 51);
        panel1.Name = "panel1";
        // 
        // RestoreBackupCancelledForm
        // 
        AcceptButton = ButtonOk;
        resources.ApplyResources(this, "$this");
        AutoScaleMode = AutoScaleMode.Font;
        BackColor = Color.White;
        Controls.Add(panel1);
        Controls.Add(LowerPanel);
        Controls.Add(HeadingLabel);
        ForeColor = Color.FromArgb(51, 51, 51);
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "RestoreBackupCancelledForm";
        SizeGripStyle = SizeGripStyle.Hide;
        LowerPanel.ResumeLayout(false);
        ResumeLayout(false);
        PerformLayout();
    }
}

#endregion

}
