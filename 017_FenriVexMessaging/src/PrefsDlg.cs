/*
 * Loads the current user's three notification preferences from the shared QBMsgPrefs instance into
 * check boxes and writes them back only when OK is pressed; Cancel just sets DialogResult.Cancel
 * and saves nothing. The master box enables or disables the two specific boxes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Intuit.SYBEVAN.DataHelper.QBMessaging;

namespace FenriVexMessaging
{
    /// <summary>
    /// The messenger's settings: this user's notification preferences (QBMsgPrefs, kept in the company file).
    /// </summary>
    public class PrefsDlg : Form
    {
        public PrefsDlg()
        {
            InitializeComponent();
            QBMsgPrefs prefs = QBMsgPrefs.GetInstance();
            m_showNotifications.Checked = prefs.ShowAnyNotifications;
            m_showUserNotifications.Checked = prefs.ShowUserNotifications;
            m_showMsgNotifications.Checked = prefs.ShowMsgNotifications;
            // Setting Checked raises CheckedChanged only on a real change, so a master box loaded
            // as false would leave the sub-boxes enabled; calling the handler directly syncs them
            // in every case.
            ShowNotifications_CheckedChanged(this, EventArgs.Empty);
        }

        // The two kinds of notice only count while notices are on at all.
        private void ShowNotifications_CheckedChanged(object sender, EventArgs e)
        {
            m_showUserNotifications.Enabled = m_showNotifications.Checked;
            m_showMsgNotifications.Enabled = m_showNotifications.Checked;
        }

        private void OKBtn_Click(object sender, EventArgs e)
        {
            QBMsgPrefs prefs = QBMsgPrefs.GetInstance();
            // Sub-box values are saved even while disabled, so they come back unchanged when the
            // master box is turned on again.
            prefs.ShowAnyNotifications = m_showNotifications.Checked;
            prefs.ShowUserNotifications = m_showUserNotifications.Checked;
            prefs.ShowMsgNotifications = m_showMsgNotifications.Checked;
            DialogResult = DialogResult.OK;
            Close();
        }

        private CheckBox m_showNotifications;
        private CheckBox m_showUserNotifications;
        private CheckBox m_showMsgNotifications;
        private Button m_okBtn;
        private Button m_cancelBtn;

        private void InitializeComponent()
        {
            m_showNotifications = new CheckBox();
            m_showUserNotifications = new CheckBox();
            m_showMsgNotifications = new CheckBox();
            m_okBtn = new Button();
            m_cancelBtn = new Button();
            SuspendLayout();

            m_showNotifications.Location = new Point(12, 12);
            m_showNotifications.Name = "m_showNotifications";
            m_showNotifications.Size = new Size(280, 20);
            m_showNotifications.Text = "Show pop-up notifications";
            m_showNotifications.CheckedChanged += ShowNotifications_CheckedChanged;

            m_showUserNotifications.Location = new Point(32, 36);
            m_showUserNotifications.Name = "m_showUserNotifications";
            m_showUserNotifications.Size = new Size(260, 20);
            m_showUserNotifications.Text = "When users log in or out";

            m_showMsgNotifications.Location = new Point(32, 60);
            m_showMsgNotifications.Name = "m_showMsgNotifications";
            m_showMsgNotifications.Size = new Size(260, 20);
            m_showMsgNotifications.Text = "When a message arrives";

            m_okBtn.Location = new Point(136, 92);
            m_okBtn.Name = "m_okBtn";
            m_okBtn.Size = new Size(75, 24);
            m_okBtn.Text = "OK";
            m_okBtn.Click += OKBtn_Click;

            m_cancelBtn.DialogResult = DialogResult.Cancel;
            m_cancelBtn.Location = new Point(217, 92);
            m_cancelBtn.Name = "m_cancelBtn";
            m_cancelBtn.Size = new Size(75, 24);
            m_cancelBtn.Text = "Cancel";

            AcceptButton = m_okBtn;
            CancelButton = m_cancelBtn;
            BackColor = Color.FromArgb(217, 231, 235);
            ClientSize = new Size(304, 126);
            Controls.AddRange(new Control[] { m_showNotifications, m_showUserNotifications, m_showMsgNotifications, m_okBtn, m_cancelBtn });
            Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "PrefsDlg";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "FenriVex Messenger Settings";
            ResumeLayout(false);
        }
    }
}
