/*
 * Shows a fixed completion dialog whose OK button closes it with DialogResult OK and also answers
 * Enter. FileNameLabel gets its text only from resources here; nothing in this class sets it at
 * run time.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FenriVexFileManager.Properties;
using FenriVexFileManager.UIComponents;

namespace FenriVexFileManager.Forms
{
#region Class : RestoreBackupCompleteForm

public class RestoreBackupCompleteForm : Form
{
    private IContainer components;
    private Label HeadingLabel;
    private Panel LowerPanel;
    private ImageButton ButtonOk;
    private Panel panel1;
    private Label label4;
    private Label FileNameLabel;
    private Label label3;
    private Label label5;

    public RestoreBackupCompleteForm()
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
    /// Each label takes its text, position and size from the form's resources through
    /// ApplyResources.
    /// </summary>
    private void InitializeComponent()
    {
        ComponentResourceManager resources = new ComponentResourceManager(typeof(RestoreBackupCompleteForm));
        HeadingLabel = new Label();
        LowerPanel = new Panel();
        ButtonOk = new ImageButton();
        panel1 = new Panel();
        label4 = new Label();
        FileNameLabel = new Label();
        label3 = new Label();
        label5 = new Label();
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
        // label4
        // 
        resources.ApplyResources(label4, "label4");
        label4.Name = "label4";
        // 
        // FileNameLabel
        // 
        resources.ApplyResources(FileNameLabel, "FileNameLabel");
        FileNameLabel.Name = "FileNameLabel";
        // 
        // label3
        // 
        resources.ApplyResources(label3, "label3");
        label3.Name = "label3";
        // 
        // label5
        // 
        resources.ApplyResources(label5, "label5");
        label5.Name = "label5";
        // 
        // RestoreBackupCompleteForm
        // 
        AcceptButton = ButtonOk;
        resources.ApplyResources(this, "$this");
        AutoScaleMode = AutoScaleMode.Font;
        BackColor = Color.White;
        Controls.Add(label5);
        Controls.Add(label3);
        Controls.Add(FileNameLabel);
        Controls.Add(label4);
        Controls.Add(panel1);
        Controls.Add(LowerPanel);
        Controls.Add(HeadingLabel);
        ForeColor = Color.FromArgb(51, 51, 51);
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "RestoreBackupCompleteForm";
        SizeGripStyle = SizeGripStyle.Hide;
        LowerPanel.ResumeLayout(false);
        ResumeLayout(false);
        PerformLayout();
    }
}

#endregion

}
