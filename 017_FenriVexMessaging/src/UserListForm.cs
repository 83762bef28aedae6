/*
 * Fills a check list with the conversation manager's connected users, pre-checking those found in
 * selectedUsers. Depending on FormType, only the check box or only the multiline message box is
 * shown. OK stays disabled until UpdateOKButton's rule holds, and the rule is re-checked on every
 * check change and text edit. OK gathers the checked users in list order, passes them with the
 * check box state and the text to the callback, then closes with DialogResult.OK. Cancel never
 * calls the callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Intuit.SYBEVAN.DataHelper.QBMessaging;

namespace FenriVexMessaging
{
    /// <summary>
    /// Picks logged-in users (check list) plus either a check box or a message text; OK hands the choice to the
    /// callback and closes the form.
    /// </summary>
    public class UserListForm : Form
    {
        public enum FormType
        {
            UserListAndCheckbox,
            UserListAndMsgText
        }

        private readonly FormType m_formType;
        private readonly EventHandler<UserListFormResultsArgs> m_callback;

        public UserListForm(FormType formType, string title, ConversationManager conversationMgr, ArrayList selectedUsers,
                            EventHandler<UserListFormResultsArgs> callback)
        {
            m_formType = formType;
            m_callback = callback;
            InitializeComponent();
            Text = title;

            foreach (QBMsgAddressee user in conversationMgr.ConnectedUsersList)
                m_userList.Items.Add(user, selectedUsers.Contains(user));

            m_checkbox.Visible = (formType == FormType.UserListAndCheckbox);
            m_msgText.Visible = (formType == FormType.UserListAndMsgText);
            UpdateOKButton();
        }

        public string OKBtnText
        {
            get { return m_okBtn.Text; }
            set { m_okBtn.Text = value; }
        }

        public string CancelBtnText
        {
            get { return m_cancelBtn.Text; }
            set { m_cancelBtn.Text = value; }
        }

        public string CheckboxText
        {
            get { return m_checkbox.Text; }
            set { m_checkbox.Text = value; }
        }

        /// <summary>
        /// OK needs a user, and a message to send when the form asks for one.
        /// </summary>
        private void UpdateOKButton()
        {
            // Example: in message mode, one checked user with text "  " trims to length 0, so OK
            // stays disabled; in check box mode, one checked user is enough.
            m_okBtn.Enabled = (m_userList.CheckedItems.Count > 0) &&
                              ((m_formType != FormType.UserListAndMsgText) || (m_msgText.Text.Trim().Length > 0));
        }

        private void OKBtn_Click(object sender, EventArgs e)
        {
            var users = new List<QBMsgAddressee>();
            foreach (QBMsgAddressee user in m_userList.CheckedItems)
                users.Add(user);

            // The check box state and the text are both passed whatever the form type, so the
            // callback has to go by the type it asked for.
            m_callback(this, new UserListFormResultsArgs(users, m_checkbox.Checked, m_msgText.Text));
            DialogResult = DialogResult.OK;
            Close();
        }

        private CheckedListBox m_userList;
        private CheckBox m_checkbox;
        private TextBox m_msgText;
        private Button m_okBtn;
        private Button m_cancelBtn;

        private void InitializeComponent()
        {
            m_userList = new CheckedListBox();
            m_checkbox = new CheckBox();
            m_msgText = new TextBox();
            m_okBtn = new Button();
            m_cancelBtn = new Button();
            SuspendLayout();

            m_userList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            m_userList.CheckOnClick = true;
            m_userList.Location = new Point(8, 8);
            m_userList.Name = "m_userList";
            m_userList.Size = new Size(304, 140);
            m_userList.ItemCheck += (s, e) => BeginInvoke(new MethodInvoker(UpdateOKButton)); // CheckedItems changes after ItemCheck

            m_checkbox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            m_checkbox.Location = new Point(8, 156);
            m_checkbox.Name = "m_checkbox";
            m_checkbox.Size = new Size(304, 20);

            m_msgText.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            m_msgText.Location = new Point(8, 156);
            m_msgText.MaxLength = 2048;
            m_msgText.Multiline = true;
            m_msgText.Name = "m_msgText";
            m_msgText.Size = new Size(304, 48);
            m_msgText.TextChanged += (s, e) => UpdateOKButton();

            m_okBtn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            m_okBtn.Location = new Point(112, 212);
            m_okBtn.Name = "m_okBtn";
            m_okBtn.Size = new Size(120, 24);
            m_okBtn.Text = "OK";
            m_okBtn.Click += OKBtn_Click;

            m_cancelBtn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            m_cancelBtn.DialogResult = DialogResult.Cancel;
            m_cancelBtn.Location = new Point(237, 212);
            m_cancelBtn.Name = "m_cancelBtn";
            m_cancelBtn.Size = new Size(75, 24);
            m_cancelBtn.Text = "Cancel";

            AcceptButton = m_okBtn;
            CancelButton = m_cancelBtn;
            BackColor = Color.FromArgb(217, 231, 235);
            ClientSize = new Size(320, 244);
            Controls.AddRange(new Control[] { m_userList, m_checkbox, m_msgText, m_okBtn, m_cancelBtn });
            Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "UserListForm";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
