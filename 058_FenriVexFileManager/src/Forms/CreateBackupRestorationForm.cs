/*
 * Collects a user name and a password with confirmation, and accepts them only after the login
 * controller checks them, or at once when the vault-login box is checked. Text-change handlers
 * clear stale error marks and keep OK enabled only while all three boxes hold text. Pressing OK
 * runs IsValid, which clears both error providers and evaluates both fields so every problem shows
 * together; only a pass sets DialogResult to OK. The controller is created in the Load handler, so
 * validation depends on Load having run first.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using QfmController.ControllerInterface;
using FenriVexFileManager.Properties;
using FenriVexFileManager.UIComponents;

namespace FenriVexFileManager.Forms
{
#region Class : CreateBackupRestorationForm

public class CreateBackupRestorationForm : Form
{
    /// <summary>
    /// Assigned in the Load handler; the Evaluate methods call it, so it is null until Load runs.
    /// </summary>
    private ILoginController _controller;

    private bool _hasLogin;

    /// <summary>
    /// Holds the confirm box text only while the vault box is checked, so it can be put back when
    /// the box is unchecked.
    /// </summary>
    private string _userConfirm;

    private string _userName;
    
    private string _userPassword;

    private bool _useVaultLogin;

    private IContainer components;
    private Label HeadingLabel;
    private Label SubheadingLabel;
    private Panel LowerPanel;
    private ImageButton ButtonOk;
    private ImageButton ButtonCancel;
    private Panel panel1;
    private Label label4;
    private Label label1;
    private RichTextBox RestorationNoteBox;
    private TextBox ConfirmTextBox;
    private Label ConfirmLabel;
    private TextBox PasswordTextBox;
    private Label PasswordLabel;
    private TextBox UserNameTextBox;
    private Label UserLabel;
    private CheckBox UseVaultLoginCheckBox;
    private LinkLabel ComplexPasswordLinkLabel;
    private ImageButton ButtonPrevious;
    private ErrorProvider UserErrorProvider;
    private ErrorProvider PasswordErrorProvider;

    public bool HasLogin
    {
        get { return _hasLogin; }
        set { _hasLogin = value; }
    }

    public string UserName
    {
        // Null is stored as empty, so readers can test with IsNullOrEmpty and never meet a null.
        set { _userName = value ?? string.Empty; }
        get { return _userName; }
    }

    public string UserPassword
    {
        set { _userPassword = value ?? string.Empty; }
        get { return _userPassword; }
    }

    public bool UseVaultLogin
    {
        set { _useVaultLogin = value; }
        get { return _useVaultLogin; }
    }

    public CreateBackupRestorationForm()
    {
        InitializeComponent();

        _hasLogin = true;
        _userName = string.Empty;
        _userPassword = string.Empty;
        _userConfirm = string.Empty;
    }

    private void CreateBackupRestorationForm_Load(object sender, EventArgs e)
    {
        _controller = new QfmController.LoginController();
    }

    /// <summary>
    /// Runs on every activation, not once, so each time the note is reloaded and the vault box is
    /// unchecked and hidden; unchecking fires CheckedChanged only if the box was checked.
    /// </summary>
    private void CreateBackupRestorationForm_Activated(object sender, EventArgs e)
    {
        if (DesignMode) return;

        RestorationNoteBox.Rtf = MessageResource.BackupRestoreLoginMessage;

        UseVaultLoginCheckBox.Checked = false;
        UseVaultLoginCheckBox.Hide();

        EnableInputMethod();
        EnableOKButton();
    }

    /// <summary>
    /// Disables and greys the three boxes while the vault box is checked, so the masking asterisks
    /// cannot be edited.
    /// </summary>
    private void EnableInputMethod()
    {
        UserNameTextBox.Enabled = PasswordTextBox.Enabled = ConfirmTextBox.Enabled = !UseVaultLoginCheckBox.Checked;

        Color color = UseVaultLoginCheckBox.Checked ? Color.WhiteSmoke : Color.White;

        UserNameTextBox.BackColor = PasswordTextBox.BackColor = ConfirmTextBox.BackColor = color;
    }

    private void EnableOKButton()
    {
        // && binds tighter than ||, so this reads checked-or-all-three-filled; e.g. name "a",
        // password "b" and an empty confirm leave OK disabled. Spaces count as text here, because
        // trimming happens later.
        ButtonOk.Enabled = 
            UseVaultLoginCheckBox.Checked ||
            !string.IsNullOrEmpty(UserNameTextBox.Text) &&
            !string.IsNullOrEmpty(PasswordTextBox.Text) &&
            !string.IsNullOrEmpty(ConfirmTextBox.Text);
    }

    /// <summary>
    /// Checks the trimmed pair for validity, then complexity, setting at most one error; success is
    /// judged by _userPassword ending non-empty, so an accepted but empty trimmed password still
    /// fails.
    /// </summary>
    private bool EvaluatePassword()
    {
        var password = PasswordTextBox.Text != null ? PasswordTextBox.Text.Trim() : string.Empty;
        var confirm = ConfirmTextBox.Text != null ? ConfirmTextBox.Text.Trim() : string.Empty;

        if (!_controller.IsValidPassword(password, confirm))
        {
            PasswordErrorProvider.SetError(PasswordTextBox, MessageResource.LoginPassword);
            _userPassword = string.Empty;
        }
        else if (!_controller.IsComplexPassword(password))
        {
            PasswordErrorProvider.SetError(PasswordTextBox, MessageResource.LoginComplexPassword);
            _userPassword = string.Empty;
        }
        else
        {
            _userPassword = password;
        }

        return !string.IsNullOrEmpty(_userPassword);
    }

    private bool EvaluateUserName()
    {
        var user = UserNameTextBox.Text != null ? UserNameTextBox.Text.Trim() : string.Empty;

        if (!_controller.IsValidUserName(user))
        {
            UserErrorProvider.SetError(UserNameTextBox, MessageResource.LoginName);
            _userName = string.Empty;
        }
        else
        {
            _userName = user;
        }

        return !string.IsNullOrEmpty(_userName);
    }

    /// <summary>
    /// Both evaluations always run, so a bad name does not hide a password error; the result is
    /// read from the fields, not the return values.
    /// </summary>
    private bool IsValid()
    {
        PasswordErrorProvider.Clear();
        UserErrorProvider.Clear();

        var isValid = false;

        if (UseVaultLoginCheckBox.Checked)
        {
            isValid = true;
        }
        else
        {
            EvaluateUserName();
            EvaluatePassword();

            isValid = !string.IsNullOrEmpty(_userName) && !string.IsNullOrEmpty(_userPassword);
        }

        return isValid;
    }

    /// <summary>
    /// ButtonOk has no DialogResult of its own, so the dialog stays open when validation fails.
    /// </summary>
    private void ButtonOk_Click(object sender, EventArgs e)
    {
        if (IsValid())
        {
            DialogResult = DialogResult.OK;
        }
    }

    private void ComplexPasswordLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        QfmMessages.DisplayInfoMessage(MessageResource.ComplexPassword, MessageResource.ComplexPasswordCaption);
    }

    private void ConfirmTextBox_TextChanged(object sender, EventArgs e)
    {
        PasswordErrorProvider.Clear();

        EnableOKButton();
    }

    private void UserNameTextBox_TextChanged(object sender, EventArgs e)
    {
        UserErrorProvider.Clear();

        EnableOKButton();
    }

    private void PasswordTextBox_TextChanged(object sender, EventArgs e)
    {
        PasswordErrorProvider.Clear();

        EnableOKButton();
    }    

    /// <summary>
    /// Checking stashes the raw typed text and shows asterisks; unchecking writes it back. Each
    /// Text assignment also fires the TextChanged handlers.
    /// </summary>
    private void UseVaultLogin_CheckedChanged(object sender, EventArgs e)
    {
        PasswordErrorProvider.Clear();
        UserErrorProvider.Clear();

        if (UseVaultLoginCheckBox.Checked)
        {
            _userName = UserNameTextBox.Text;
            _userPassword = PasswordTextBox.Text;
            _userConfirm = ConfirmTextBox.Text;

            UserNameTextBox.Text = PasswordTextBox.Text = ConfirmTextBox.Text = "**********";
        }
        else
        {
            UserNameTextBox.Text = _userName;
            PasswordTextBox.Text = _userPassword;
            ConfirmTextBox.Text = _userConfirm;
        }

        EnableInputMethod();
        EnableOKButton();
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
    /// Enter triggers ButtonOk through AcceptButton; Escape triggers ButtonCancel, which closes
    /// with Cancel; ButtonPrevious closes with Retry.
    /// </summary>
    private void InitializeComponent()
    {
        components = new Container();
        ComponentResourceManager resources = new ComponentResourceManager(typeof(CreateBackupRestorationForm));
        HeadingLabel = new Label();
        SubheadingLabel = new Label();
        LowerPanel = new Panel();
        ButtonPrevious = new ImageButton();
        ButtonCancel = new ImageButton();
        ButtonOk = new ImageButton();
        panel1 = new Panel();
        label4 = new Label();
        label1 = new Label();
        RestorationNoteBox = new RichTextBox();
        ConfirmTextBox = new TextBox();
        ConfirmLabel = new Label();
        PasswordTextBox = new TextBox();
        PasswordLabel = new Label();
        UserNameTextBox = new TextBox();
        UserLabel = new Label();
        UseVaultLoginCheckBox = new CheckBox();
        ComplexPasswordLinkLabel = new LinkLabel();
        UserErrorProvider = new ErrorProvider(components);
        PasswordErrorProvider = new ErrorProvider(components);
        LowerPanel.SuspendLayout();
        ((ISupportInitialize)UserErrorProvider).BeginInit();
        ((ISupportInitialize)PasswordErrorProvider).BeginInit();
        SuspendLayout();
        // 
        // HeadingLabel
        // 
        resources.ApplyResources(HeadingLabel, "HeadingLabel");
        HeadingLabel.ForeColor = Color.FromArgb(54, 94, 191);
        HeadingLabel.Name = "HeadingLabel";
        // 
        // SubheadingLabel
        // 
        resources.ApplyResources(SubheadingLabel, "SubheadingLabel");
        SubheadingLabel.ForeColor = Color.FromArgb(51, 51, 51);
        SubheadingLabel.Name = "SubheadingLabel";
        // 
        // LowerPanel
        // 
        resources.ApplyResources(LowerPanel, "LowerPanel");
        LowerPanel.BackColor = Color.WhiteSmoke;
        LowerPanel.Controls.Add(ButtonPrevious);
        LowerPanel.Controls.Add(ButtonCancel);
        LowerPanel.Controls.Add(ButtonOk);
        LowerPanel.Name = "LowerPanel";
        // 
        // ButtonPrevious
        // 
        resources.ApplyResources(ButtonPrevious, "ButtonPrevious");
        ButtonPrevious.BackColor = Color.WhiteSmoke;
        ButtonPrevious.BackgroundImage = Resources.ButtonGray80MedNormal;
        ButtonPrevious.ClickedImage = Resources.ButtonGray80MedClicked;
        ButtonPrevious.DialogResult = DialogResult.Retry;
        ButtonPrevious.DisabledImage = Resources.ButtonGray80MedDisabled;
        ButtonPrevious.FlatAppearance.BorderColor = Color.WhiteSmoke;
        ButtonPrevious.FlatAppearance.BorderSize = 0;
        ButtonPrevious.FlatAppearance.MouseDownBackColor = Color.WhiteSmoke;
        ButtonPrevious.FlatAppearance.MouseOverBackColor = Color.WhiteSmoke;
        ButtonPrevious.ForeColor = Color.FromArgb(51, 51, 51);
        ButtonPrevious.HoverImage = Resources.ButtonGray80MedHover;
        ButtonPrevious.Name = "ButtonPrevious";
        ButtonPrevious.NormalImage = Resources.ButtonGray80MedNormal;
        ButtonPrevious.UseVisualStyleBackColor = false;
        // 
        // ButtonCancel
        // 
        resources.ApplyResources(ButtonCancel, "ButtonCancel");
        ButtonCancel.BackColor = Color.WhiteSmoke;
        ButtonCancel.BackgroundImage = Resources.ButtonGray80MedNormal;
        ButtonCancel.ClickedImage = Resources.ButtonGray80MedClicked;
        ButtonCancel.DialogResult = DialogResult.Cancel;
        ButtonCancel.DisabledImage = Resources.ButtonGray80MedDisabled;
        ButtonCancel.FlatAppearance.BorderColor = Color.WhiteSmoke;
        ButtonCancel.FlatAppearance.BorderSize = 0;
        ButtonCancel.FlatAppearance.MouseDownBackColor = Color.WhiteSmoke;
        ButtonCancel.FlatAppearance.MouseOverBackColor = Color.WhiteSmoke;
        ButtonCancel.ForeColor = Color.FromArgb(51, 51, 51);
        ButtonCancel.HoverImage = Resources.ButtonGray80MedHover;
        ButtonCancel.Name = "ButtonCancel";
        ButtonCancel.NormalImage = Resources.ButtonGray80MedNormal;
        ButtonCancel.UseVisualStyleBackColor = false;
        // 
        // ButtonOk
        // 
        resources.ApplyResources(ButtonOk, "ButtonOk");
        ButtonOk.BackColor = Color.WhiteSmoke;
        ButtonOk.BackgroundImage = Resources.ButtonBlue80MedNormal;
        ButtonOk.ClickedImage = Resources.ButtonGray80MedClicked;
        ButtonOk.DisabledImage = Resources.ButtonBlue80MedDisabled;
        ButtonOk.FlatAppearance.BorderColor = Color.WhiteSmoke;
        ButtonOk.FlatAppearance.BorderSize = 0;
        ButtonOk.FlatAppearance.MouseDownBackColor = Color.WhiteSmoke;
        ButtonOk.FlatAppearance.MouseOverBackColor = Color.WhiteSmoke;
        ButtonOk.ForeColor = Color.FromArgb(51, 51, 51);
        ButtonOk.HoverImage = Resources.ButtonBlue80MedHover;
        ButtonOk.Name = "ButtonOk";
        ButtonOk.NormalImage = Resources.ButtonBlue80MedNormal;
        ButtonOk.UseVisualStyleBackColor = false;
        ButtonOk.Click += new EventHandler(ButtonOk_Click);
        // 
        // panel1
        // 
        resources.ApplyResources(panel1, "panel1");
        panel1.BackColor = Color.FromArgb(229, 229, 229);
        panel1.ForeColor = Color.FromArgb(51, 51, 51);
        panel1.Name = "panel1";
        // 
        // label4
        // 
        resources.ApplyResources(label4, "label4");
        label4.Name = "label4";
        // 
        // label1
        // 
        resources.ApplyResources(label1, "label1");
        label1.Name = "label1";
        // 
        // RestorationNoteBox
        // 
        RestorationNoteBox.BackColor = Color.White;
        RestorationNoteBox.BorderStyle = BorderStyle.None;
        resources.ApplyResources(RestorationNoteBox, "RestorationNoteBox");
        RestorationNoteBox.Name = "RestorationNoteBox";
        RestorationNoteBox.TabStop = false;
        // 
        // ConfirmTextBox
        // 
        ConfirmTextBox.BackColor = Color.White;
        ConfirmTextBox.ForeColor = Color.FromArgb(51, 51, 51);
        resources.ApplyResources(ConfirmTextBox, "ConfirmTextBox");
        ConfirmTextBox.Name = "ConfirmTextBox";
        ConfirmTextBox.UseSystemPasswordChar = true;
        ConfirmTextBox.TextChanged += new EventHandler(ConfirmTextBox_TextChanged);
        // 
        // ConfirmLabel
        // 
        resources.ApplyResources(ConfirmLabel, "ConfirmLabel");
        ConfirmLabel.ForeColor = Color.FromArgb(51, 51, 51);
        ConfirmLabel.Name = "ConfirmLabel";
        // 
        // PasswordTextBox
        // 
        PasswordTextBox.BackColor = Color.White;
        PasswordTextBox.ForeColor = Color.FromArgb(51, 51, 51);
        resources.ApplyResources(PasswordTextBox, "PasswordTextBox");
        PasswordTextBox.Name = "PasswordTextBox";
        PasswordTextBox.UseSystemPasswordChar = true;
        PasswordTextBox.TextChanged += new EventHandler(PasswordTextBox_TextChanged);
        // 
        // PasswordLabel
        // 
        resources.ApplyResources(PasswordLabel, "PasswordLabel");
        PasswordLabel.ForeColor = Color.FromArgb(51, 51, 51);
        PasswordLabel.Name = "PasswordLabel";
        // 
        // UserNameTextBox
        // 
        UserNameTextBox.BackColor = Color.White;
        UserNameTextBox.ForeColor = Color.FromArgb(51, 51, 51);
        resources.ApplyResources(UserNameTextBox, "UserNameTextBox");
        UserNameTextBox.Name = "UserNameTextBox";
        UserNameTextBox.TextChanged += new EventHandler(UserNameTextBox_TextChanged);
        // 
        // UserLabel
        // 
        resources.ApplyResources(UserLabel, "UserLabel");
        UserLabel.ForeColor = Color.FromArgb(51, 51, 51);
        UserLabel.Name = "UserLabel";
        // 
        // UseVaultLoginCheckBox
        // 
        resources.ApplyResources(UseVaultLoginCheckBox, "UseVaultLoginCheckBox");
        UseVaultLoginCheckBox.Name = "UseVaultLoginCheckBox";
        UseVaultLoginCheckBox.UseVisualStyleBackColor = true;
        UseVaultLoginCheckBox.CheckedChanged += new EventHandler(UseVaultLogin_CheckedChanged);
        // 
        // ComplexPasswordLinkLabel
        // 
        resources.ApplyResources(ComplexPasswordLinkLabel, "ComplexPasswordLinkLabel");
        ComplexPasswordLinkLabel.Name = "ComplexPasswordLinkLabel";
        ComplexPasswordLinkLabel.TabStop = true;
        ComplexPasswordLinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(ComplexPasswordLinkLabel_LinkClicked);
        // 
        // UserErrorProvider
        // 
        UserErrorProvider.ContainerControl = this;
        // 
        // PasswordErrorProvider
        // 
        PasswordErrorProvider.ContainerControl = this;
        // 
        // CreateBackupRestorationForm
        // 
        AcceptButton = ButtonOk;
        resources.ApplyResources(this, "$this");
        AutoScaleMode = AutoScaleMode.Font;
        BackColor = Color.White;
        CancelButton = ButtonCancel;
        Controls.Add(ComplexPasswordLinkLabel);
        Controls.Add(UseVaultLoginCheckBox);
        Controls.Add(ConfirmTextBox);
        Controls.Add(ConfirmLabel);
        Controls.Add(PasswordTextBox);
        Controls.Add(PasswordLabel);
        Controls.Add(UserNameTextBox);
        Controls.Add(UserLabel);
        Controls.Add(RestorationNoteBox);
        Controls.Add(label1);
        Controls.Add(label4);
        Controls.Add(panel1);
        Controls.Add(LowerPanel);
        Controls.Add(SubheadingLabel);
        Controls.Add(HeadingLabel);
        ForeColor = Color.FromArgb(51, 51, 51);
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "CreateBackupRestorationForm";
        SizeGripStyle = SizeGripStyle.Hide;
        Load += new EventHandler(CreateBackupRestorationForm_Load);
        Activated += new EventHandler(CreateBackupRestorationForm_Activated);
        LowerPanel.ResumeLayout(false);
        ((ISupportInitialize)UserErrorProvider).EndInit();
        ((ISupportInitialize)PasswordErrorProvider).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }
}

#endregion

}
