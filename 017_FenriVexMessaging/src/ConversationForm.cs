/*
 * Runs one chat window tied to a conversation id. Init registers the window with
 * parentForm.ConversationMgr under that id, and the form keeps a participant list with a color per
 * participant id. Sent and received messages and action notices are appended to a read-only rich
 * text box, and the window flashes or comes to the front when there is new activity.
 * ShowNotificationPanel separately sizes the three top rows of the table layout (save notice,
 * countdown, estimate) and starts a one-second timer that counts down to a logout deadline. While
 * the notice blocks, user close requests are cancelled. Every constructor calls Init first, and
 * closing unregisters the window through CloseConversation.
 */
using System;
using System.Collections;
using System.Text;
using System.Windows.Forms;
using System.Drawing;

using Intuit.SYBEVAN.DataHelper.QBMessaging;
using System.Collections.Generic;

namespace FenriVexMessaging
{
    public partial class ConversationForm : Form
    {
        #region MODULE SPECIFIC DECLARATIONS

        /// <summary>
        /// Compared with the Seconds component only when less than a minute is left.
        /// </summary>
        private const Int32 kTimer_NotifyTime = 20; // 20 seconds
        /// <summary>
        /// Pixel heights for the absolute-sized table rows: row 0 holds the save notice, row 1 the
        /// countdown, row 2 the estimate. A height of 0 collapses a row.
        /// </summary>
        private const Int32 kPanelHeight_Hidden = 0;
        private const Int32 kPanelHeight_Timer = 44;
        private const Int32 kPanelHeight_EstTime = 38;
        private const Int32 kPanelHeight_LogOffMsg = 40;
        private const Int32 kPanelHeight_CancelLogOffMsg = 60;
        private const Int32 kPanelHeight_NoneAdminLogOffMsg = 55;
        private const Int32 kPanelHeight_DidnotLogOffMessage = 55;
        private const Int32 KPanelHeight_CustomMessageAdmin = 60;

        /// <summary>
        /// UpdateUserList builds the window title from this prefix plus the comma-separated
        /// participant names.
        /// </summary>
        private const String kConversationFormTitle = "Chat with ";
        private const String kConversationEnded = "Chat ended";
        private const String kConversationYou = "Me";
        /// <summary>
        /// Placed between the header and the text of a chat line; because it is empty, the message
        /// text follows the header directly.
        /// </summary>
        private const String kConversationActionSays = "";
        private const String kConversationActionUserLeft = "has left the chat.";
        private const String kConversationActionUserJoined = "has joined the chat.";

        /// <summary>
        /// These texts are chosen by GetTextForAction and shown in bold by HandleActionReceived.
        /// </summary>
        private const String kConversationAction_CloseCompanyFile = "is attempting to close your FenriVex company file.";

        //"[Time] Save all work and log out. [User Name] will switch to single-user mode and can log you out in:"
        private const String kSaveMessageForLogOff = "[{0}] Save all work and log out. {1} will switch to single-user mode and can log you out in:";
        /// <summary>
        /// As with the other notice formats, {0} is the short local time and {1} is the sender
        /// object, which string.Format renders through its ToString.
        /// </summary>
        private const String kSaveMessageForLogOffNoTime = "[{0}] The {1} is trying to switch to single-user mode. Save and close all windows in the company file. Then log out.";
        private const String kSaveMessageForLogOffNonAdmin = "[{0}] {1} wants to switch to single-user mode. Save your work and log out before time is up:";

        //"[User_Name] thinks itll take {time} minute(s) to switch back to multi-user";
        private const String kCustomMessageForLogOff = "{0} thinks it'll take {1} minute(s) to switch back to multi-user mode.";

        //"[12:45 PM] User_Name isnt logging out any more. You can keep working in QB"
        private const String kCancelLogOffMessage = "[{0}] {1} isn't switching to single-user mode any more. You can keep working in FenriVex\n(and being awesome).";

        //"[12:55 PM] User_Name hasnt logged out in FenriVex. You could log out any time so download now."
        private const String kUserDidnotLogOffMessage = "[{0}] Time is up but you haven't logged out yet. {1} could log you out at any time, so save your work now!";

        //"[12:55 PM] User_Name hasnt logged out in FenriVex. QB_admin might ask you to log out for single-user. Please log out for questions."
        private const String kUserDidnotLogOffMessageNonAdmin = "[{0}] {1} still needs to switch to single-user mode, so they may ask you to log out. For questions, ask {2}.";

        /// <summary>
        /// Its length marks how much of rtxtBoxCustomMsg is colored red, so the admin countdown
        /// texts put it first.
        /// </summary>
        private const String kUnsavedWorkMessage = "Any unsaved work will be lost.";

        private const String kConversationAction_AbortCloseCompanyFile = "has Aborted attemp to close your FenriVex company file.";
        private const String kConversationAction_MsgCloseCompanyFile = "has Requested to close your FenriVex company file.";

        private const String kAddUsersToChat = "Add user(s) to chat";

        /// <summary>
        /// Heading of the popup preview, formatted with the sender's name.
        /// </summary>
        private const String kPopupNotificationText = "{0} says:";

        /// <summary>
        /// Owner of the window; it supplies ConversationMgr, ShowConnectionIds and
        /// CloseConversationWindow.
        /// </summary>
        private MainForm parentForm;
        /// <summary>
        /// Holds QBMsgAddressee entries for the other participants. Contains and Remove go through
        /// the addressee's Equals.
        /// </summary>
        private ArrayList userList;
        /// <summary>
        /// Keyed by participant Id. HandleMessageReceived reads it with the indexer, so a sender
        /// must have been added through UpdateUserList before its messages arrive.
        /// </summary>
        private Dictionary<Int32, Color> userListColorMapping;
        /// <summary>
        /// Keeps the flash API from being called again while a flash is already running or already
        /// stopped.
        /// </summary>
        private bool isFlashing;

        /// <summary>
        /// kYouColor marks this user's own lines; kUser2Color is what GetNewColor hands out for
        /// every other participant.
        /// </summary>
        private readonly Color kYouColor = Color.FromArgb(0, 153, 0);
        private readonly Color kUser2Color = Color.FromArgb(51, 102, 153);

        /// <summary>
        /// Key under which ConversationMgr routes incoming messages to OnMessageReceived.
        /// </summary>
        private String conversationId = String.Empty;


        /// <summary>
        /// logoutTime is the deadline. currTimeUsedForLogout is a clock moved ahead one second per
        /// timer tick, so the countdown follows the number of ticks rather than the wall clock.
        /// </summary>
        private DateTime logoutTime;
        private DateTime currTimeUsedForLogout;
        private Int32 _timeGivenToUser;
        /// <summary>
        /// A value of 1 selects the admin texts and layouts; any other value selects the non-admin
        /// ones.
        /// </summary>
        private Int32 _isAdmin;
        private Int32 _adminEstimatedTime;
        /// <summary>
        /// While true, ConversationForm_FormClosing cancels closes started by the user.
        /// </summary>
        private Boolean _notificationVisible;
        /// <summary>
        /// Kept so that the text shown when the timer expires can name the sender.
        /// </summary>
        private QBMsgAddressee _msgSender;
        #endregion MODULE SPECIFIC DECLARATIONS

        #region CLASS CONSTRUCTORS
        /// <summary>
        /// Starts a new conversation with one user. defaultText must be non-null because its Length
        /// is read.
        /// </summary>
        public ConversationForm(MainForm parent, QBMsgAddressee user, string defaultText)
        {
            Init(parent, parent.ConversationMgr.GenerateNewConversationId());
            UpdateUserList(user, true);

            // The user is added before the text is set, so the TextChanged that this assignment
            // raises finds a participant and enables Send.
            if (defaultText.Length > 0)
                MessageTextBox.Text = defaultText;

            this.Show();
        }

        /// <summary>
        /// Starts a new conversation with every user in the list.
        /// </summary>
        public ConversationForm(MainForm parent, IList<QBMsgAddressee> users)
        {
            Init(parent, parent.ConversationMgr.GenerateNewConversationId());

            foreach (QBMsgAddressee user in users)
                UpdateUserList(user, true);

            this.Show();
        }

        /// <summary>
        /// Opens a window for a conversation started elsewhere, reusing the message's ConvId so
        /// later messages in that conversation route here.
        /// </summary>
        public ConversationForm(MainForm parent, QBIMMsg msg)
        {
            Init(parent, msg.ConvId);
            UpdateUserList(msg.Sender, true);

            foreach (QBMsgAddressee addressee in msg.Recipients)
            {
                // This user is skipped, so the title and the recipients of outgoing messages list
                // only the other people.
                if (!addressee.Equals(parentForm.ConversationMgr.ThisUser))
                    UpdateUserList(addressee, true);
            }

            // The window is shown minimized so it does not take focus; HandleMessageReceived then
            // sees the minimized state and starts flashing.
            this.WindowState = FormWindowState.Minimized;
            this.Show();

            DispenseMsg(msg);

            // The popup preview is shown only for ordinary chat text, not for actions.
            if (msg.Action == QBInterAppCmds.ActionsToQB.MsgReceived)
            {
                ShowMsgPopupWindow(msg);
            }
        }

        /// <summary>
        /// Each element is cast to QBMsgAddressee by the foreach, so any other element type throws
        /// InvalidCastException.
        /// </summary>
        public ConversationForm(MainForm parent, ArrayList recipients)
        {
            Init(parent, parent.ConversationMgr.GenerateNewConversationId());

            foreach (QBMsgAddressee user in recipients)
                UpdateUserList(user, true);

            this.Show();
        }
        #endregion CLASS CONSTRUCTORS

        /// <summary>
        /// The old id is unregistered before the new one is registered, so this window receives
        /// messages only under msg.ConvId. The participant list stays as it was.
        /// </summary>
        public void ChangeWindowToNewConversation(QBIMMsg msg)
        {
            parentForm.ConversationMgr.RemoveConversation(this.conversationId);

            this.conversationId = msg.ConvId;
            parentForm.ConversationMgr.AddConversation(msg.ConvId, new QBMsgParamDelegate(OnMessageReceived));

            DispenseMsg(msg);
        }

        /// <summary>
        /// Plain messages go to the chat display; every other action goes to the action notice
        /// path.
        /// </summary>
        private void DispenseMsg(QBIMMsg msg)
        {
            if (msg.Action == QBInterAppCmds.ActionsToQB.MsgReceived)
            {
                HandleMessageReceived(msg);
            }
            else
            {
                HandleActionReceived(msg.Action, msg);
            }
        }

        /// <summary>
        /// Adding a user who is already present, or removing one who is absent, changes nothing and
        /// leaves the title alone. With Ann and Bob present the title reads "Chat with Ann, Bob",
        /// or "Chat with Ann-7, Bob-9" when ShowConnectionIds is set.
        /// </summary>
        private void UpdateUserList(QBMsgAddressee user, bool addUser)
        {
            bool userListChanged = false;

            if (userList.Contains(user))
            {
                if (!addUser)
                {
                    userList.Remove(user);
                    userListColorMapping.Remove(user.Id);
                    userListChanged = true;
                }
            }
            else
            {
                if (addUser)
                {
                    userList.Add(user);
                    // Dictionary.Add throws if a different addressee with the same Id is already
                    // mapped, so Equals and Id have to agree.
                    userListColorMapping.Add(user.Id, GetNewColor());
                    userListChanged = true;
                }
            }

            if (userListChanged)
            {
                if (userList.Count == 0)
                {
                    // With nobody left, Send stays disabled, because MessageTextBox_TextChanged
                    // also checks that the list is not empty.
                    this.Text = kConversationEnded;
                    SendBtn.Enabled = false;
                }
                else
                {
                    StringBuilder buffer = new StringBuilder();
                    buffer.Append(kConversationFormTitle);

                    Boolean loopedOnce = false;
                    foreach (QBMsgAddressee user1 in userList)
                    {
                        if (loopedOnce)
                            buffer.Append(", ");
                        buffer.AppendFormat("{0}", user1.Name);

                        if (parentForm.ShowConnectionIds)
                            buffer.AppendFormat("-{0}", user1.Id);

                        loopedOnce = true;
                    }

                    this.Text = buffer.ToString();
                }
            }

        }

        /// <summary>
        /// InitializeComponent must run first, because HideNotificationPanel at the end touches the
        /// layout rows and the timer.
        /// </summary>
        private void Init(MainForm parent, string convId)
        {
            InitializeComponent();

            parentForm = parent;
            conversationId = convId;

            userList = new ArrayList();
            userListColorMapping = new Dictionary<Int32, Color>();

            parentForm.ConversationMgr.AddConversation(convId, new QBMsgParamDelegate(OnMessageReceived));
            // This subscription is removed in CloseConversation. Without that, the manager would
            // keep calling into a closed form.
            parentForm.ConversationMgr.UserLeft += new UserEventHandler(OnOtherUserLeft);

            // reset the logout notification state
            _timeGivenToUser = 0;
            _adminEstimatedTime = 0;
            _notificationVisible = false;
            // Collapses the three notice rows to zero height and stops the timer, so a new window
            // opens as a plain chat.
            HideNotificationPanel();//hide it for now
        }

        /// <summary>
        /// Plain accessors with no side effects; nothing else in this class reads these two fields.
        /// </summary>
        public Int32 TimeGivenToUser
        {
            get { return _timeGivenToUser; }
            set { _timeGivenToUser = value; }
        }

        public Int32 AdminEstimatedTime
        {
            get { return _adminEstimatedTime; }
            set { _adminEstimatedTime = value; }
        }


        /// <summary>
        /// The timer is stopped first so that no tick runs after teardown. Removing a newly created
        /// delegate works because delegates compare equal when their target and method match.
        /// </summary>
        private void CloseConversation()
        {
            timerLogOutCompany.Stop();
            parentForm.ConversationMgr.UserLeft -= new UserEventHandler(OnOtherUserLeft);
            parentForm.ConversationMgr.RemoveConversation(conversationId);
            parentForm.CloseConversationWindow(this);
        }

        /// <summary>
        /// Every other participant gets the same color.
        /// </summary>
        private Color GetNewColor()
        {
            return kUser2Color;
        }

        /// <summary>
        /// Returns the live list, not a copy, so changes made by a caller alter this window's
        /// participants.
        /// </summary>
        public ArrayList UsersInConversation
        {
            get { return userList; }
        }

        public string TextInMessageBox
        {
            get { return MessageTextBox.Text; }
            set { MessageTextBox.Text = value; }
        }

        #region EVENT HANDLERS


        /// <summary>
        /// Bringing the window to the front ends any flashing started by an unseen message.
        /// </summary>
        private void ConversationForm_Activated(object sender, EventArgs e)
        {
            StopFlashing();
        }

        private void ConversationForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // This cancels the user's close (UserClosing), including Escape from the KeyPress handler,
            // until the notification is hidden, cancelled or times out. An application exit or a
            // Windows shutdown still closes the window.
            if (_notificationVisible && e.CloseReason == CloseReason.UserClosing)
            {
                // ignore close, as user didn't close the application/conversation form
                e.Cancel = true;
                return;
            }

            // Reached for every close that is not blocked, including application exit, so
            // unregistering always happens.
            CloseConversation();
        }

        /// <summary>
        /// The designer sets KeyPreview, so Escape reaches this handler from any control. Going
        /// through Close means the blocking rule in FormClosing still applies.
        /// </summary>
        private void ConversationForm_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (int)Keys.Escape)
            {
                e.Handled = true;
                this.Close();
            }
        }

        /// <summary>
        /// The message is addressed to every current participant. It is posted locally before
        /// sending, so if SendMessage throws, the line is already shown, the input box keeps its
        /// text, and the error is logged.
        /// </summary>
        private void SendBtn_Click(object sender, EventArgs e)
        {
            try
            {
                QBIMMsg msg = new QBIMMsg();

                msg.ConvId = conversationId;
                msg.Sender = parentForm.ConversationMgr.ThisUser;
                msg.Text = MessageTextBox.Text;
                msg.Date = DateTime.Now;

                foreach (QBMsgAddressee user in userList)
                    msg.Recipients.Add(user);

                // We need to do a local display first, then send off the QBMsg
                string senderName = kConversationYou;
                if (parentForm.ShowConnectionIds)
                {
                    senderName += " - " + msg.Sender.Id;
                }
                PostMessageTextToConversationBox(msg.Date.ToShortTimeString(), senderName, kConversationActionSays, msg.Text, kYouColor);

                parentForm.ConversationMgr.SendMessage(msg);

                // Clearing the box raises TextChanged, which disables Send until new text is
                // typed.
                MessageTextBox.Text = "";
            }
            catch (Exception ex)
            {
                Logger.WriteToLog("Error sending message", ex);
            }
        }

        /// <summary>
        /// Callback registered with ConversationMgr. Unlike DispenseMsg, it treats every routed
        /// message as chat text, whatever its Action.
        /// </summary>
        void OnMessageReceived(QBIMMsg msg)
        {
            HandleMessageReceived(msg);
        }

        /// <summary>
        /// The text is posted in the sender's mapped color. Flashing starts only if the window is
        /// minimized or is not the active form.
        /// </summary>
        private void HandleMessageReceived(QBIMMsg msg)
        {
            string senderName = msg.Sender.Name;
            if (parentForm.ShowConnectionIds)
            {
                senderName += " - " + msg.Sender.Id;
            }
            PostMessageTextToConversationBox(msg.Date.ToShortTimeString(), senderName, kConversationActionSays, msg.Text, userListColorMapping[msg.Sender.Id]);
            if (this.WindowState == FormWindowState.Minimized || ConversationForm.ActiveForm != this)
            {
                StartFlashing();
            }
        }

        /// <summary>
        /// Exactly four actions map to text; every other action yields an empty string, which
        /// HandleActionReceived takes as nothing to show.
        /// </summary>
        private string GetTextForAction(QBInterAppCmds.ActionsToQB action)
        {
            string convText = String.Empty;

            switch (action)
            {
                case QBInterAppCmds.ActionsToQB.AdminCloseCompanyFile:
                    {
                        convText = kConversationAction_CloseCompanyFile;
                        break;
                    }
                case QBInterAppCmds.ActionsToQB.CancelCoCloseMsg:
                    {
                        convText = kConversationAction_AbortCloseCompanyFile;
                        break;
                    }
                case QBInterAppCmds.ActionsToQB.AdminMsgForCloseCo_sent:
                case QBInterAppCmds.ActionsToQB.AdminMsgForCloseCompanyFile:
                    {
                        convText = kConversationAction_MsgCloseCompanyFile;
                        break;
                    }
            }

            return convText;
        }

        /// <summary>
        /// The notice is red, or green for a cancel. The message body is dropped for
        /// AdminCloseCompanyFile and CancelCoCloseMsg.
        /// </summary>
        private void HandleActionReceived(QBInterAppCmds.ActionsToQB action, QBIMMsg msg)
        {
            string convText = GetTextForAction(action);
            if (convText.Length > 0)
            {
                Color msgColor = Color.Red;
                if (action == QBInterAppCmds.ActionsToQB.CancelCoCloseMsg)
                {
                    msgColor = Color.Green;
                }

                string msgText = msg.Text;

                if (action == QBInterAppCmds.ActionsToQB.AdminCloseCompanyFile || action == QBInterAppCmds.ActionsToQB.CancelCoCloseMsg)
                {
                    msgText = String.Empty;
                }

                PostEventTextToConversationBox(msg.Date.ToShortTimeString(), msg.Sender.Name, convText, msgText, msgColor);

                if (this.WindowState == FormWindowState.Minimized || ConversationForm.ActiveForm != this)
                {
                    this.WindowState = FormWindowState.Normal;
                    this.Activate();
                }

                // The cases here are the same four actions that produce text, so every notice that
                // passes the length check sets TopMost. Nothing in this class sets it back.
                switch (action)
                {
                    case QBInterAppCmds.ActionsToQB.AdminMsgForCloseCompanyFile:
                    case QBInterAppCmds.ActionsToQB.AdminMsgForCloseCo_sent:
                    case QBInterAppCmds.ActionsToQB.AdminCloseCompanyFile:
                    case QBInterAppCmds.ActionsToQB.CancelCoCloseMsg:
                        this.TopMost = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Moving the caret to the end before setting SelectionFont and SelectionColor makes the
        /// next AppendText use those formats. The result is a bold colored header such as "Me [3:05
        /// PM]   ", then the body in regular black, then a blank line.
        /// </summary>
        private void PostMessageTextToConversationBox(String dateTime, String userName, String action, String msgText, Color userColor)
        {
            ConversationTextBox.SelectionStart = ConversationTextBox.TextLength;

            string bufUserName = string.Format("{0} [{1}]   ", userName, dateTime);
            ConversationTextBox.SelectionFont = new Font(ConversationTextBox.Font, FontStyle.Bold);
            ConversationTextBox.SelectionColor = userColor;
            ConversationTextBox.AppendText(bufUserName);

            StringBuilder buffer = new StringBuilder();
            buffer.Append(action);
            buffer.Append(msgText);
            buffer.AppendLine();
            buffer.AppendLine();

            ConversationTextBox.SelectionStart = ConversationTextBox.TextLength;
            ConversationTextBox.SelectionFont = new Font(ConversationTextBox.Font, FontStyle.Regular);
            ConversationTextBox.SelectionColor = Color.Black;
            ConversationTextBox.AppendText(buffer.ToString());
            ConversationTextBox.ScrollToCaret();
        }

        /// <summary>
        /// Writes one bold colored line such as "[3:05 PM] Ann has left the chat. ", where the
        /// trailing space comes from the empty msgText, followed by a blank line.
        /// </summary>
        private void PostEventTextToConversationBox(String dateTime, String userName, String action, String msgText, Color msgColor)
        {
            StringBuilder buffer = new StringBuilder();
            buffer.AppendFormat("[{0}] {1} {2} {3}", dateTime, userName, action, msgText);
            buffer.AppendLine();
            buffer.AppendLine();

            ConversationTextBox.SelectionStart = ConversationTextBox.TextLength;

            ConversationTextBox.SelectionFont = new Font(ConversationTextBox.Font, FontStyle.Bold);
            ConversationTextBox.SelectionColor = msgColor;
            ConversationTextBox.AppendText(buffer.ToString());
            ConversationTextBox.ScrollToCaret();
        }

        /// <summary>
        /// The manager raises UserLeft to every open window, so only windows that list that user
        /// react. Removing the last participant turns the title into "Chat ended".
        /// </summary>
        private void OnOtherUserLeft(object sender, UserEventArgs e)
        {
            if (userList.Contains(e.User))
            {
                UpdateUserList(e.User, false);
                PostEventTextToConversationBox(DateTime.Now.ToShortTimeString(), e.User.Name, kConversationActionUserLeft, string.Empty, Color.Red);
            }
        }

        /// <summary>
        /// Send is enabled only when there is text to send and someone to receive it.
        /// </summary>
        private void MessageTextBox_TextChanged(object sender, EventArgs e)
        {
            if (MessageTextBox.Text.Length == 0 || userList.Count == 0)
                SendBtn.Enabled = false;
            else
                SendBtn.Enabled = true;
        }

        private void ConversationTextBox_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            // The link text comes from the other participants, so only web and mail links are
            // opened ("www." ones as http), never a file, share or other program.
            Uri link;
            string target = e.LinkText.StartsWith("www.", StringComparison.OrdinalIgnoreCase) ? "http://" + e.LinkText : e.LinkText;
            if (Uri.TryCreate(target, UriKind.Absolute, out link) && (link.Scheme == Uri.UriSchemeHttp || link.Scheme == Uri.UriSchemeHttps || link.Scheme == Uri.UriSchemeMailto))
                System.Diagnostics.Process.Start(link.AbsoluteUri);
        }
        #endregion EVENT HANDLERS

        #region PRIVATE METHODS
        /// <summary>
        /// Flashes the taskbar button until StopFlashing is called.
        /// </summary>
        private void StartFlashing()
        {
            if (!isFlashing)
            {
                FlashWindow.FlashWindowEx(this, FlashWindow.WindowPart.Tray, FlashWindow.FlashDuration.UntilStopped);
                isFlashing = true;
            }
        }

        private void StopFlashing()
        {
            if (isFlashing)
            {
                FlashWindow.FlashWindowEx(this, FlashWindow.WindowPart.Tray, FlashWindow.FlashDuration.StopNow);
                isFlashing = false;
            }
        }

        /// <summary>
        /// A popup appears only when both the notification preference and the messenger visibility
        /// flag allow it.
        /// </summary>
        private void ShowMsgPopupWindow(QBIMMsg msg)
        {

            // Limit output to the first characters.
            if (QBMsgPrefs.GetInstance().CanShowMsgNotifications && QBInfo.GetInstance().QBMessengerVisible)
            {
                const int maxChars = 16;

                string text;
                // A 20-character message is cut to its first 16 characters plus an ellipsis; a
                // message of 16 characters or fewer is shown whole.
                if (msg.Text.Length > maxChars)
                {
                    text = msg.Text.Substring(0, maxChars);
                    text += "…";
                }
                else
                {
                    text = msg.Text;
                }

                StringBuilder buffer = new StringBuilder();
                // The popup reads "Ann says:", then a blank line, then the preview.
                buffer.AppendLine(string.Format(kPopupNotificationText, msg.Sender.Name));
                buffer.AppendLine();
                buffer.AppendLine(text);

                QBIMPopup.ChatLinkHandler handler = new QBIMPopup.ChatLinkHandler(OnPopupChatLinkClicked);
                QBIMPopup popupWindow = new QBIMPopup();
                popupWindow.ShowInfo(buffer.ToString(), handler, null, System.Drawing.ContentAlignment.MiddleLeft);
            }
        }

        /// <summary>
        /// Runs when the popup's chat link is clicked. It restores the window from minimized and
        /// brings it forward.
        /// </summary>
        private void OnPopupChatLinkClicked(Object state)
        {
            // Restore the conversation

            this.Show();
            if (WindowState == FormWindowState.Minimized)
            {
                WindowState = FormWindowState.Normal;
            }
            this.Activate();
            this.BringToFront();
        }


        #endregion PRIVATE METHODS

        #region Admin/NonAdmin Request Messages
        /// <summary>
        /// The four AdminTime/UserTime cases are exhaustive, so exactly one layout applies. Both
        /// zero shows only the top row at 55 pixels. Admin time alone adds the estimate row. User
        /// time alone adds the countdown, with the unsaved-work estimate row for admins. Both
        /// together show all three rows, and the estimate row grows to 60 pixels for admins.
        /// </summary>
        public void ShowNotificationPanel(Int32 AdminTime, Int32 UserTime, Int32 nIsAdminUser, QBIMMsg msg)
        {
            try
            {
                _msgSender = msg.Sender;//create internal copy for user reuse, it can be admin or non-admin
                _isAdmin = nIsAdminUser;

                // A cancel shows only the top row at 60 pixels, stops blocking close and stops the
                // countdown.
                if (msg.Action == QBInterAppCmds.ActionsToQB.CancelCoCloseMsg)
                {
                    _notificationVisible = false;//dont need to block user anymore
                    timerLogOutCompany.Stop();
                    // msg.Sender is formatted through its ToString here, while the expiry text
                    // uses _msgSender.Name.
                    rtxtAdminMessage.Text = string.Format(kCancelLogOffMessage, DateTime.Now.ToShortTimeString(), msg.Sender);
                    ShowTimerMessagePanel(false);
                    ShowEstimateMessagePanel(false);
                    ShowSaveMessagePanel(true, true);
                }
                else
                {
                    // Disable user from closing the chat window
                    if (msg.Action == QBInterAppCmds.ActionsToQB.CanAdminSessionClose)//msg needs to call as to re-send the message to refresh the state
                    {
                        //user has it use for last message, no need to block application
                        _notificationVisible = false;
                    }
                    else
                    {
                        _notificationVisible = true;//block application
                    }

                    if (AdminTime == 0 && UserTime == 0)
                    {
                        ShowSaveMessagePanel(true, false, false, true);
                        ShowTimerMessagePanel(false);
                        ShowEstimateMessagePanel(false);
                        rtxtAdminMessage.Text = string.Format(kSaveMessageForLogOffNoTime, DateTime.Now.ToShortTimeString(), msg.Sender);
                    }
                    else if (UserTime == 0 && AdminTime != 0)
                    {
                        ShowSaveMessagePanel(true, false, false, true);
                        ShowTimerMessagePanel(false);
                        ShowEstimateMessagePanel(true);
                        rtxtAdminMessage.Text = string.Format(kSaveMessageForLogOffNoTime, DateTime.Now.ToShortTimeString(), msg.Sender);
                        rtxtBoxCustomMsg.Text = string.Format(kCustomMessageForLogOff, msg.Sender, AdminTime);
                    }
                    else if (UserTime != 0 && AdminTime == 0)
                    {
                        ShowTimerMessagePanel(true);
                        if (nIsAdminUser == 1)
                        {
                            rtxtAdminMessage.Text = string.Format(kSaveMessageForLogOff, DateTime.Now.ToShortTimeString(), msg.Sender);
                            ShowSaveMessagePanel(true);
                            rtxtBoxCustomMsg.Text = string.Format(kUnsavedWorkMessage);
                            ShowEstimateMessagePanel(true);
                        }
                        else
                        {
                            rtxtAdminMessage.Text = string.Format(kSaveMessageForLogOffNonAdmin, DateTime.Now.ToShortTimeString(), msg.Sender);
                            ShowSaveMessagePanel(true, false, true);
                            ShowEstimateMessagePanel(false);
                        }
                        // The deadline is now plus UserTime minutes. For example, 5 minutes at
                        // 12:00:00 gives 12:05:00, and the first tick shows 04:59.
                        logoutTime = DateTime.Now;
                        logoutTime = logoutTime.AddMinutes(UserTime);
                        currTimeUsedForLogout = DateTime.Now;
                        timerLogOutCompany.Start();
                    }
                    else if (AdminTime != 0 && UserTime != 0)
                    {
                        ShowTimerMessagePanel(true);
                        if (nIsAdminUser == 1)
                        {
                            rtxtAdminMessage.Text = string.Format(kSaveMessageForLogOff, DateTime.Now.ToShortTimeString(), msg.Sender);
                            rtxtBoxCustomMsg.Text = string.Format("{0}\n{1} thinks it'll take {2} minute(s) to switch back to multi-user mode.", kUnsavedWorkMessage, msg.Sender, AdminTime);
                            ShowSaveMessagePanel(true);
                            ShowEstimateMessagePanel(true, true);
                        }
                        else
                        {
                            rtxtAdminMessage.Text = string.Format(kSaveMessageForLogOffNonAdmin, DateTime.Now.ToShortTimeString(), msg.Sender);
                            rtxtBoxCustomMsg.Text = string.Format(kCustomMessageForLogOff, msg.Sender, AdminTime);
                            ShowSaveMessagePanel(true, false, true);
                            ShowEstimateMessagePanel(true);
                        }
                        logoutTime = DateTime.Now;
                        logoutTime = logoutTime.AddMinutes(UserTime);
                        currTimeUsedForLogout = DateTime.Now;
                        timerLogOutCompany.Start();
                    }

                    // Changing the row heights resizes the conversation box, so it is scrolled
                    // back to its last line.
                    ConversationTextBox.SelectionStart = ConversationTextBox.Text.Length;
                    ConversationTextBox.ScrollToCaret();

                    // Highlights that "work must be saved" portion of the message
                    if ((nIsAdminUser == 1) && (msg.Action != QBInterAppCmds.ActionsToQB.CanAdminSessionClose))
                    {
                        // Colors the first kUnsavedWorkMessage.Length characters red and the rest
                        // black, which assumes the box text begins with that message as the admin
                        // countdown branches set it.
                        rtxtBoxCustomMsg.Select(0, kUnsavedWorkMessage.Length);
                        rtxtBoxCustomMsg.SelectionColor = ColorTranslator.FromHtml("#D0021B");

                        rtxtBoxCustomMsg.Select(kUnsavedWorkMessage.Length, rtxtBoxCustomMsg.Text.Length - kUnsavedWorkMessage.Length);
                        rtxtBoxCustomMsg.SelectionColor = Color.Black;
                    }
                }

                // Bring the window to the front
                WindowState = FormWindowState.Normal;
                // Every branch, including a cancel, brings the window back up so the notice is
                // seen.
                this.BringToFront();
                this.Activate();

            }
            catch (Exception Ex)
            {
                // Only the message text is logged. Rows and flags already changed before the
                // failure stay as they are.
                Logger.WriteToLog("ShowNotificationPanel failed : " + Ex.Message);
            }
        }

        /// <summary>
        /// Besides collapsing all three rows, this stops blocking close and stops the countdown.
        /// </summary>
        public void HideNotificationPanel()
        {
            try
            {
                _notificationVisible = false;
                ShowSaveMessagePanel(false);
                ShowTimerMessagePanel(false);
                ShowEstimateMessagePanel(false);
                ConversationTextBox.SelectionStart = ConversationTextBox.Text.Length;
                ConversationTextBox.ScrollToCaret();

                timerLogOutCompany.Stop();

            }
            catch (Exception Ex)
            {
                Logger.WriteToLog("HideNotificationpanel failed : " + Ex.Message);

            }
        }

        /// <summary>
        /// Setting SizeType to Absolute replaces the designer's percentage height so the pixel
        /// heights apply. The flags are applied in order and the last set one wins, even when bShow
        /// is false: (true, false, true) gives 55, and (true, true) gives 60.
        /// </summary>
        public void ShowSaveMessagePanel(Boolean bShow, Boolean bCancelLogOffMsg = false, Boolean bNonAdminSaveMsg = false,
                                        Boolean bUserDidnotLogOffMsg = false)
        {
            tblLayoutPanel.RowStyles[0].SizeType = SizeType.Absolute;

            if (bShow)
            {
                tblLayoutPanel.RowStyles[0].Height = kPanelHeight_LogOffMsg;
            }
            else
            {
                tblLayoutPanel.RowStyles[0].Height = kPanelHeight_Hidden;
            }

            if (bCancelLogOffMsg)
            {
                tblLayoutPanel.RowStyles[0].Height = kPanelHeight_CancelLogOffMsg;
            }

            if (bNonAdminSaveMsg)
            {
                tblLayoutPanel.RowStyles[0].Height = kPanelHeight_NoneAdminLogOffMsg;
            }

            if (bUserDidnotLogOffMsg)
            {
                tblLayoutPanel.RowStyles[0].Height = kPanelHeight_DidnotLogOffMessage;
            }
        }

        /// <summary>
        /// Row 1 is 44 pixels while the countdown shows and 0 otherwise.
        /// </summary>
        public void ShowTimerMessagePanel(Boolean bShow)
        {
            tblLayoutPanel.RowStyles[1].SizeType = SizeType.Absolute;

            if (bShow)
            {
                tblLayoutPanel.RowStyles[1].Height = kPanelHeight_Timer;
            }
            else
            {
                tblLayoutPanel.RowStyles[1].Height = kPanelHeight_Hidden;
            }

        }

        /// <summary>
        /// isAdmin overrides bShow and sets 60 pixels, enough for the two-line admin text.
        /// </summary>
        public void ShowEstimateMessagePanel(Boolean bShow, Boolean isAdmin = false)
        {
            tblLayoutPanel.RowStyles[2].SizeType = SizeType.Absolute;

            if (bShow)
            {
                tblLayoutPanel.RowStyles[2].Height = kPanelHeight_EstTime;
            }
            else
            {
                tblLayoutPanel.RowStyles[2].Height = kPanelHeight_Hidden;
            }

            if (isAdmin)
            {
                tblLayoutPanel.RowStyles[2].Height = KPanelHeight_CustomMessageAdmin;
            }
        }

        /// <summary>
        /// One second is added per tick. With a deadline of 12:05:00 and the clock at 12:01:00
        /// after 60 ticks, ts is 4 minutes and the label shows "04:00".
        /// </summary>
        private void timerLogOutCompany_Tick(object sender, EventArgs e)
        {
            currTimeUsedForLogout = currTimeUsedForLogout.AddSeconds(1);
            TimeSpan ts = logoutTime - currTimeUsedForLogout;
            HandleTimerEvents(ts);
        }

        /// <summary>
        /// At exactly 20 seconds left, the notify branch raises the window but does not update the
        /// label, so "00:21" stays until the next tick.
        /// </summary>
        private void HandleTimerEvents(TimeSpan ts)
        {
            try
            {
                // The whole minutes left (hours included) and the seconds component are tested, so
                // zero is reached only when no time is left.
                if ((int)ts.TotalMinutes == 0 && ts.Seconds == 0)
                {
                    // At expiry the label is set to 00:00, the timer stops, and only the top row
                    // stays, at 55 pixels, with the expiry text.
                    DisplayTime(new TimeSpan(0, 0, 0));
                    timerLogOutCompany.Stop();

                    ShowSaveMessagePanel(true, false, false, true);
                    ShowTimerMessagePanel(false);
                    ShowEstimateMessagePanel(false);

                    if (_isAdmin == 1)
                    {
                        rtxtAdminMessage.Text = string.Format(kUserDidnotLogOffMessage, DateTime.Now.ToShortTimeString(), _msgSender.Name);
                    }
                    else
                    {
                        // The sender's name fills both {1} and {2}.
                        rtxtAdminMessage.Text = string.Format(kUserDidnotLogOffMessageNonAdmin, DateTime.Now.ToShortTimeString(), _msgSender.Name, _msgSender.Name);
                    }

                    // Once the time is up, the user may close the window again.
                    _notificationVisible = false;
                }
                else if ((int)ts.TotalMinutes == 0 && ts.Seconds == Convert.ToInt32(kTimer_NotifyTime))//notify user
                {
                    // if user is running multiple apps then he/she may miss message prompt,
                    //  so prompt the user with the message.
                    if (WindowState == FormWindowState.Minimized)
                    {
                        WindowState = FormWindowState.Normal;
                    }
                    this.Activate();
                    this.BringToFront();
                }
                else//normal operaion
                {
                    DisplayTime(ts);
                }
            }
            catch (Exception Ex)
            {
                Logger.WriteToLog("HandleTimerEvents failed : " + Ex.Message);
            }
        }

        /// <summary>
        /// Whole minutes include hours, so 1 hour 5 minutes 30 seconds shows as "65:30". Spans with
        /// negative components leave the label unchanged.
        /// </summary>
        private void DisplayTime(TimeSpan ts)
        {
            try
            {
                if (ts.Minutes >= 0 && ts.Seconds >= 0)
                {
                    lblTimer.Text = String.Format("{0:00}:{1:00}", (int)ts.TotalMinutes, ts.Seconds);
                }
            }
            catch (Exception Ex)
            {
                Logger.WriteToLog("DisplayTime failed : " + Ex.Message);
            }
        }
        #endregion Admin/NonAdmin Request Messages
    }
}
