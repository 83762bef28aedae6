/*
 * Builds a tool-window notice near the bottom-right of the primary screen's working area. The
 * notice shows without taking focus and starts a timer that closes it after kShowMilliseconds.
 * ShowInfo stores the handler and the users as state before showing. A click on the label closes
 * the form first and then calls the handler with that state. The timer is disposed when the form
 * closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Intuit.SYBEVAN.DataHelper.QBMessaging;

namespace FenriVexMessaging
{
    /// <summary>
    /// A small notice in the corner of the screen that closes itself after a few seconds. With a ChatLinkHandler its
    /// text is a link (blue, hand cursor): clicking it closes the notice and calls the handler with the given users.
    /// </summary>
    public class QBIMPopup : Form
    {
        public delegate void ChatLinkHandler(object state);

        /// <summary>
        /// 6000 ms: the notice stays about six seconds unless it is clicked.
        /// </summary>
        private const int kShowMilliseconds = 6000;

        private readonly Label m_text;
        private readonly Timer m_closeTimer;
        private ChatLinkHandler m_handler;
        private object m_state;

        public QBIMPopup()
        {
            m_text = new Label();
            m_text.Dock = DockStyle.Fill;
            m_text.Click += OnTextClicked;
            m_closeTimer = new Timer();
            m_closeTimer.Interval = kShowMilliseconds;
            m_closeTimer.Tick += (s, e) => Close();

            Controls.Add(m_text);
            Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            Text = "FenriVex Desktop Messenger";
            ShowInTaskbar = false;
            TopMost = true;
            StartPosition = FormStartPosition.Manual;
            Size = new Size(220, 120);
            Rectangle area = Screen.PrimaryScreen.WorkingArea;
            // Example: a 1920x1040 working area at the origin puts the 220x120 form at (1692,
            // 912), 8 pixels in from the right and bottom edges.
            Location = new Point(area.Right - Width - 8, area.Bottom - Height - 8);
        }

        /// <summary>
        /// Returning true lets Show display the notice without taking focus from the window the
        /// user is working in.
        /// </summary>
        protected override bool ShowWithoutActivation
        {
            get { return true; }
        }

        public void ShowInfo(string text)
        {
            // No handler and no users: centered text in the default colour, and a click only
            // closes the notice.
            ShowInfo(text, null, null, ContentAlignment.MiddleCenter);
        }

        public void ShowInfo(string text, ChatLinkHandler handler, IList<QBMsgAddressee> users, ContentAlignment alignment)
        {
            m_handler = handler;
            m_state = users;
            m_text.Text = text;
            m_text.TextAlign = alignment;
            if (handler != null)
            {
                m_text.ForeColor = Color.Blue;
                m_text.Cursor = Cursors.Hand;
            }
            Show();
            m_closeTimer.Start();
        }

        private void OnTextClicked(object sender, EventArgs e)
        {
            // Close comes first, so the handler runs with the notice already gone.
            ChatLinkHandler handler = m_handler;
            Close();
            if (handler != null)
                handler(m_state);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            m_closeTimer.Dispose();
            base.OnFormClosed(e);
        }
    }
}
