/*
 * Runs the main messenger window: a tree of the other connected users, a status drop-down, a
 * toolbar and a system tray icon with its own menu. The constructor builds the UI, creates a
 * ConversationManager, hooks its user and action events and the static QBActionHandler event,
 * fills the user list and sets the status to Online. Join, leave and status events update the tree
 * and rebuild the tray's "Chat with..." submenu. Incoming messages and QB-side actions are routed
 * either to StartConversation or back to QB through AppToQBCommunication. Open ConversationForm
 * windows are tracked in conversationWindowList, so a second one-to-one chat with the same user
 * reuses its window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Intuit.SYBEVAN.DataHelper.QBMessaging;
using FenriVexMessaging.Properties;

namespace FenriVexMessaging
{
    public class MainForm : Form
    {
        #region Private Enums for User List
        
        /// <summary>
        /// Used by CloseAllWindows: RemoveFromSystray also hides the tray icon, while
        /// LeaveInSystray keeps it visible after every window is closed.
        /// </summary>
        private enum AppIconOption : int
        {
            RemoveFromSystray,
            LeaveInSystray
        }

        /// <summary>
        /// Used by ShowOurselves. OnlyUnhide shows and restores the form without forcing focus.
        /// ActivateMainWindow also activates it and brings it to the front when it does not already
        /// hold focus. AtLeastInTaskbar is turned into OnlyUnhide on entry.
        /// </summary>
        private enum ShowType : int
        {
            OnlyUnhide,
            ActivateMainWindow,
            AtLeastInTaskbar
        }

        /// <summary>
        /// Used by HideOurselves. Hide calls Form.Hide and removes the taskbar entry. Minimize only
        /// sets WindowState, so the taskbar entry stays.
        /// </summary>
        private enum HideType : int
        {
            Hide,
            Minimize
        }


        // Icon order is Online, Away, Busy, InAMeeting, and DoNotDisturb
        private enum UserListIconIndex : int
        {
            /// <summary>
            /// These values are cast to int and used as ImageList indexes, so they must keep the
            /// same order as the images added in the constructor: Online is 0 and DoNotDisturb is
            /// 4.
            /// </summary>
            Online,
            Away,
            Busy,
            InAMeeting,
            DoNotDisturb
        }

        /// <summary>
        /// Add and Status both create a node when the user is missing and refresh it when present.
        /// Delete only removes an existing node and is ignored when the user is not in the tree.
        /// </summary>
        private enum UserUpdateType : int
        {
            Add,
            Delete,
            Status
        }
        #endregion

        #region Private Consts for User List
        /// <summary>
        /// The Name constants are the keys that TreeNodeCollection.Find looks up. The Text
        /// constants are what the tree displays for the two grouping nodes.
        /// </summary>
        private const string kOnlineNodeName = "OnlineNode";
        private const string kOfflineNodeName = "OfflineNode";
        private const string kOnlineNodeText = "Online Users";
        private const string kOfflineNodeText = "Offline Users";
        /// <summary>
        /// Filled by OnStatusMenuChange with this user's name and the status text, giving the name
        /// followed by the status in parentheses, for example "(Away)".
        /// </summary>
        private const string kUserStatusTextFormat = "{0} ({1})";
        /// <summary>
        /// Separates the fields of a message's Text. Four fields are expected: company count,
        /// message count, announcement count, and a fourth value that is passed back to QB.
        /// </summary>
        private const string kDelimiter = "~";
        #endregion

        #region Private Members
        // Tray menu item references are kept so state can be change from the status drop dpwn
        private ToolStripMenuItem _doNotDisturbMenuItem = null;
        private ToolStripMenuItem _awayMenuItem = null;
        private ToolStripMenuItem _busyMenuItem = null;
        private ToolStripMenuItem _onlineMenuItem = null;
        private ToolStripMenuItem _inAMeetingMenuItem = null;
        /// <summary>
        /// The separators are kept as fields only because LoadTrayIconMenuItems creates them;
        /// nothing else reads them.
        /// </summary>
        private ToolStripSeparator _statusSeperator = null;
        private ToolStripSeparator _chatWithSeperator = null;
        /// <summary>
        /// Its drop-down is cleared and rebuilt by UpdateTrayMenuChatWithUserList on every roster
        /// change.
        /// </summary>
        private ToolStripMenuItem _chatWithMenuItem = null;
        private ToolStripMenuItem _settingsMenuItem = null;
        /// <summary>
        /// Its Text switches between "Show ..." and "Close ..." in ShowOurselves and HideOurselves,
        /// and trayMenuItemShutDown_Click reads that Text to decide which way to toggle.
        /// </summary>
        private ToolStripMenuItem _showQBIMMenuItem = null;

        /// <summary>
        /// When true, users are grouped under Online/Offline parent nodes, so user nodes sit at
        /// level 1. When false, user nodes are top-level. UserNodeSelected and UpdateUserList both
        /// branch on this flag.
        /// </summary>
        private bool showOfflineUsers = false;
        /// <summary>
        /// Backing field for ShowConnectionIds. GenerateUserDisplayString and OnStatusMenuChange
        /// also read it directly, and ShowConnectionIdInUserList writes it.
        /// </summary>
        private bool m_showConnectionIdInUserList = false;
        /// <summary>
        /// Created once in the constructor. Dispose calls LeaveQBChatRoom on it and unhooks the QB
        /// action handler.
        /// </summary>
        private ConversationManager m_conversationMgr;
        /// <summary>
        /// An untyped list holding ConversationForm instances. AddConversation appends to it and
        /// CloseConversationWindow removes from it. FindConversationWithUser searches it for an
        /// existing one-to-one window.
        /// </summary>
        private ArrayList conversationWindowList;

        #endregion
        #region Private Properties
        /// <summary>
        /// Clears and rebuilds the tray "Chat with..." submenu from ConnectedUsersList each time it
        /// runs, and disables the submenu when nobody is connected. Its signature matches an event
        /// handler so the roster handlers can pass their sender and args through, but both
        /// arguments are ignored.
        /// </summary>
        private void UpdateTrayMenuChatWithUserList(object sender, EventArgs e)
        {
            IList<QBMsgAddressee> showThese = m_conversationMgr.ConnectedUsersList;
            _chatWithMenuItem.DropDownItems.Clear();
            _chatWithMenuItem.Enabled = (showThese.Count > 0);
            foreach (QBMsgAddressee address in showThese)
            {
                var userInfo = m_conversationMgr.GetUserInfoForAddress( address );
                ToolStripMenuItem userEntry = null;
                Bitmap iconImage = null;
                // Picks a 16x16 icon for each user by status. Any status not listed falls back to
                // the Online icon, the same mapping GetImageListIndexForStatus uses for the tree.
                switch ( userInfo.Status.Value )
                {
                    case UserStatus.Status.Online:
                        iconImage = Resources.QBIM_Online_16x16;
                        break;
                    case UserStatus.Status.Away:
                        iconImage = Resources.QBIM_Away_16x16;
                        break;
                    case UserStatus.Status.Busy:
                        iconImage = Resources.QBIM_Busy_16x16;
                        break;
                    case UserStatus.Status.InAMeeting:
                        iconImage = Resources.QBIM_InMeeting_16x16;
                        break;
                    case UserStatus.Status.DoNotDisturb:
                        iconImage = Resources.QBIM_DoNotDisturb_16x16;
                        break;
                    default:
                        iconImage = Resources.QBIM_Online_16x16;
                        break;
                }
                 userEntry = new ToolStripMenuItem(address.Name, iconImage, trayMenuItemSendMessage_Click);
                // trayMenuItemSendMessage_Click reads this Tag back to know whom to chat with.
                userEntry.Tag = address;
                _chatWithMenuItem.DropDownItems.Add(userEntry);
            }
        }

        /// <summary>
        /// ConversationForm instances are constructed with this form, and this property exposes the
        /// single manager the form owns.
        /// </summary>
        public ConversationManager ConversationMgr
        {
            get { return m_conversationMgr; }
        }

        // Setting this causes the messaging pers updated in the user list to show their connection id
        public bool ShowConnectionIds
        {
            get { return m_showConnectionIdInUserList; }
            // The setter is private. ShowConnectionIdInUserList writes the backing field directly
            // and does not go through this property.
            private set { m_showConnectionIdInUserList = value; }
        }
        #endregion

        #region System Startup
        /// <summary>
        /// minimizeToTray starts the form hidden, with only the tray icon visible. The steps below
        /// are ordered: the UI and tray items must exist before the manager's events can reach
        /// them, and the roster is read only after entering the chat room.
        /// </summary>
        public MainForm(bool minimizeToTray)
        {
            // Also builds the tray menu through LoadTrayIconMenuItems, so _chatWithMenuItem and
            // the status items exist before they are used below.
            InitializeComponent();

            // Create our image list for the user list
            var imageList = new ImageList();
            // The order of the Add calls below defines the ImageList indexes that
            // UserListIconIndex relies on.
            imageList.ImageSize = new Size(16, 16);
            imageList.ColorDepth = ColorDepth.Depth32Bit;
            imageList.Images.Add(Resources.QBIM_Online_16x16);
            imageList.Images.Add(Resources.QBIM_Away_16x16);
            imageList.Images.Add(Resources.QBIM_Busy_16x16);
            imageList.Images.Add(Resources.QBIM_InMeeting_16x16);
            imageList.Images.Add(Resources.QBIM_DoNotDisturb_16x16);

            foreach ( Bitmap img in imageList.Images )
                img.MakeTransparent(Color.Transparent);
            imageList.TransparentColor = Color.Transparent;

            // Apply it to the user list 
            UserList.ImageList = imageList;

            // Created before the manager so that incoming-conversation callbacks can add windows
            // to it.
            conversationWindowList = new ArrayList();
            // Both the parent-app and the database disconnect callbacks go to ShutDownApplication,
            // which marshals onto the UI thread when needed.
            m_conversationMgr = new ConversationManager(new ParentAppDisconnectHandler(this.ShutDownApplication), new DatabaseDisconnectHandler(this.ShutDownApplication));
            m_conversationMgr.FilterUsersToThisCompanyFileOnly = true; // only allows users to the same company file
            // ActionReceived and the new-conversation callback are attached before EnterQBChatRoom
            // is called. The user events below are attached after it, and the initial roster is
            // then loaded explicitly by FillUserList.
            m_conversationMgr.ActionReceived += OnActionReceived;
            m_conversationMgr.NewConversationCallback = OnNewIncomingConversation;
            m_conversationMgr.EnterQBChatRoom();
            // This is a static event, so Dispose unhooks it; otherwise the disposed form would
            // stay subscribed.
            QBActionHandler.QBActionReceived += HandleActionFromQB;

            // Subscribe to conversation manager events
            m_conversationMgr.UserEntered += OnOtherUserJoined;
            m_conversationMgr.UserLeft += OnOtherUserLeft;
            m_conversationMgr.UserStatusChanged += OnOtherUserStatusChange;
            
            // Shows users who are already connected, because they would otherwise appear only
            // after their next join or status event.
            FillUserList(m_conversationMgr.ConnectedUsersList);
            UserList.ExpandAll();
            UpdateTrayMenuChatWithUserList(_chatWithMenuItem, new EventArgs());
            // Users without permission 1 do not see the Actions drop-down (broadcast and
            // close-company-file) or the separator before it.
            if (!QBSettings.GetInstance().UserHasPermission(1u))
            {
                toolStripActionDropDown.Visible = false;
                toolStripSeparator2.Visible = false;
            }

            // This will set the state of the tray icon and current user's status dropdown
            onlineToolStripMenuItem_Click(this, new EventArgs()); // This should always be first as it can show the user list in offline mode
            // Minimizing sets WindowState first, then Hide hides the form and clears
            // ShowInTaskbar, leaving only the tray icon.
            if (minimizeToTray)
            {
                HideOurselves(HideType.Minimize); // hack to actually get us into systray - lame, but it works
                HideOurselves(HideType.Hide);
                 
            }
            // Runs even when the form starts hidden, so the popup still reports who is logged in.
            // Nothing appears if nobody is connected or notifications are disabled.
            ShowPopupWithConnectedUsers(m_conversationMgr.ConnectedUsersList);
        }
        #endregion

        #region Helper methods
        /// <summary>
        /// Maps a status to its ImageList index through UserListIconIndex. Unknown statuses fall
        /// back to index 0, the Online icon.
        /// </summary>
        private int GetImageListIndexForStatus(UserStatus.Status status)
        {
            UserListIconIndex index;
            switch (status)
            {
                case UserStatus.Status.Online:
                    index = UserListIconIndex.Online;
                    break;
                case UserStatus.Status.Away:
                    index = UserListIconIndex.Away;
                    break;
                case UserStatus.Status.Busy:
                    index = UserListIconIndex.Busy;
                    break;
                case UserStatus.Status.InAMeeting:
                    index = UserListIconIndex.InAMeeting;
                    break;
                case UserStatus.Status.DoNotDisturb:
                    index = UserListIconIndex.DoNotDisturb;
                    break;
                default:
                    index = UserListIconIndex.Online;
                    break;
            }
            return ( (int) index );
        }

        /// <summary>
        /// Builds a node's text as the address name, "  -  ", the result of UserStatus.ToString(),
        /// and, only when connection ids are shown, another "  -  " followed by the address Id.
        /// </summary>
        private string GenerateUserDisplayString(QBMsgUserInfo userInfo)
        {
            var display = new StringBuilder();
            display.Append(userInfo.Address.Name);
            display.Append("  -  ");
            display.Append(userInfo.Status.ToString());
            if (m_showConnectionIdInUserList)
            {
                display.Append("  -  ");
                display.Append(userInfo.Address.Id);
            }
            return display.ToString();
        }

        /// <summary>
        /// Adds the two grouping parents as siblings under the given collection. UpdateUserList
        /// finds them again by their Name keys.
        /// </summary>
        private void AddOnlineOfflineNodes(TreeNodeCollection parentNode)
        {
            var onlineParent = new TreeNode();
            onlineParent.Name = kOnlineNodeName;
            onlineParent.Text = kOnlineNodeText;
            var offlineParent = new TreeNode();
            offlineParent.Name = kOfflineNodeName;
            offlineParent.Text = kOfflineNodeText;
            parentNode.AddRange(new[] { onlineParent, offlineParent });
        }

        /// <summary>
        /// Adds, refreshes or removes one user's tree node. The node key is the user's Name joined
        /// directly to the Id, so a name "user" with Id 7 gives the key "user7". Find is called
        /// without searching children, so only direct children of searchNodes are matched.
        /// </summary>
        private void UpdateUserList(QBMsgAddressee user, UserUpdateType updateType)
        {
            TreeNode onlineParent = null;
            // The grouping parents are created only when the tree is empty. Only in that case is
            // onlineParent assigned here.
            if ( (true == showOfflineUsers) && ( 0 == UserList.Nodes.Count ) )
            {
                // We need to show Online and Offline users, and every needs to be created yet
                AddOnlineOfflineNodes(UserList.Nodes);
                onlineParent = UserList.Nodes.Find(kOnlineNodeName, false)[0]; // We only need to get the online parent here
            }

            TreeNodeCollection searchNodes = null;
            if (true == showOfflineUsers)
            {
                searchNodes = onlineParent.Nodes;
            }
            else
            {
                searchNodes = UserList.Nodes;
            }

            string uniqueIdentifier = user.Name + user.Id;
            // Use the username to find the node in the tree
            TreeNode[] foundNodes = searchNodes.Find(uniqueIdentifier, false);
            // A missing user is created for both Add and Status, so a status change for an unseen
            // user adds that user. A Delete for a missing user does nothing.
            if (foundNodes.Length == 0)
            {
                // No user found, add them if we are suppose to
                if ((updateType == UserUpdateType.Add) || (updateType == UserUpdateType.Status))
                {
                    // The node keeps the full QBMsgUserInfo in Tag. The selection and Enter
                    // handlers cast it back to reach the Address.
                    var userInfo = m_conversationMgr.GetUserInfoForAddress( user );
                    var userNode = new TreeNode();
                    userNode.Name = uniqueIdentifier;
                    userNode.Text = GenerateUserDisplayString(userInfo);
                    userNode.Tag = userInfo;
                    userNode.ImageIndex = GetImageListIndexForStatus(userInfo.Status.Value);
                    // The same index is used for the state, normal and selected images, so the
                    // icon does not change when the node is selected.
                    userNode.StateImageIndex = userNode.ImageIndex;
                    userNode.SelectedImageIndex = userNode.ImageIndex;
                    searchNodes.Add(userNode);
                }
            }
            else
            {
                if (updateType == UserUpdateType.Delete)
                {
                    // RemoveByKey uses the same Name+Id key that was used to find the node.
                    searchNodes.RemoveByKey(uniqueIdentifier); // The user left, remove from user list.
                }
                else
                {
                    // We found the user in the list already
                    var userInfo = m_conversationMgr.GetUserInfoForAddress( user );
                    // An Add for a user already in the tree also lands here and simply refreshes
                    // the text, Tag and icon, so repeated fills create no duplicate nodes.
                    foundNodes[0].Text = GenerateUserDisplayString( userInfo ); // just update the display text
                    foundNodes[0].Tag = userInfo;
                    foundNodes[0].ImageIndex = GetImageListIndexForStatus(userInfo.Status.Value);
                    foundNodes[0].StateImageIndex = foundNodes[0].ImageIndex;
                    foundNodes[0].SelectedImageIndex = foundNodes[0].ImageIndex;
                }
            }
        }
        
        /// <summary>
        /// BeginUpdate and EndUpdate suppress redrawing while each user is added. Users already
        /// present are refreshed rather than duplicated.
        /// </summary>
        private void FillUserList(IList<QBMsgAddressee> users)
        {
            UserList.BeginUpdate();
            foreach (QBMsgAddressee userInfo in users)
                UpdateUserList(userInfo, UserUpdateType.Add);

            UserList.EndUpdate();
        }

        /// <summary>
        /// Clears and refills the whole tree so every node's text is regenerated with or without
        /// the Id. It then reapplies the Online status so this user's own drop-down text gains or
        /// loses the Id. That call also sets the status back to Online and sends it through
        /// ChangeUserStatus.
        /// </summary>
        private void ShowConnectionIdInUserList( bool showId )
        {
            m_showConnectionIdInUserList = showId;
            UserList.BeginUpdate();
            UserList.Nodes.Clear();
            FillUserList(m_conversationMgr.ConnectedUsersList);
            UserList.ExpandAll();
            UserList.EndUpdate();
            // Update the user so they can see their own connection id
            onlineToolStripMenuItem_Click(new object(), new EventArgs());
        }

        /// <summary>
        /// True only for a real user node. Nothing selected returns false, and in grouped mode the
        /// level-0 Online/Offline parents also return false.
        /// </summary>
        private bool UserNodeSelected()
        {
            bool selected = true;
            if (UserList.SelectedNode == null)
            {
                selected = false;
            }
            else if (showOfflineUsers && (UserList.SelectedNode.Level != 1))
            {
                selected = false;
            }
            return selected;
        }
        #endregion

        #region userlist events
        /// <summary>
        /// On a right click, HitTest selects the node under the cursor so the context menu acts on
        /// it. The menu is attached only when that node is a user; MouseDown has already detached
        /// it.
        /// </summary>
        private void UserList_MouseClick( object sender, MouseEventArgs e )
        {
            if ( e.Button == MouseButtons.Right )
            {
                var pos = new Point(e.X, e.Y);
                var view = (TreeView) sender;
                var info = view.HitTest(pos);
                view.SelectedNode = info.Node;
                if (!UserNodeSelected())
                {
                    UserList.ContextMenuStrip = null; // Don't show context menu
                    return;
                }
                UserList.ContextMenuStrip = MainForm_ContextMenu;
            }
        }

        private void UserList_MouseDown( object sender, MouseEventArgs e )
        {
            // Make sure the context menu is cleared when making a new selection
            // This will allow us to handle right mouse properly and allow keyboard
            // selection to still bring up the menu
            if ( e.Button == MouseButtons.Right )
                UserList.ContextMenuStrip = null;
        }

        /// <summary>
        /// The Start Chat toolbar button is enabled only while a user node is selected. It starts
        /// disabled in InitializeComponent.
        /// </summary>
        private void UserList_AfterSelect(object sender, EventArgs e)
        {
            m_sendMsgToolStripBtn.Enabled = UserNodeSelected();
        }

        private void UserList_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Start a new conversation if it is not currently open
            // and encourage ppl to collaborate
            if ((e.KeyChar == '\r') && (UserNodeSelected()))
            {
                e.Handled = true;
                StartConversation(((QBMsgUserInfo)UserList.SelectedNode.Tag).Address);
            }
        }
        #endregion

        #region IM
        /// <summary>
        /// Set as the manager's NewConversationCallback, so new incoming conversations take the
        /// same path as action messages.
        /// </summary>
        private void OnNewIncomingConversation(QBIMMsg msg)
        {
            StartConversation(msg);
        }

        /// <summary>
        /// Only one-to-one windows match: group conversations are skipped even if they contain the
        /// user. The first match in list order is returned, or null if none.
        /// </summary>
        private ConversationForm FindConversationWithUser(QBMsgAddressee userName)
        {
            ConversationForm conversation = null;
            foreach (ConversationForm form in conversationWindowList)
            {
                if (form.UsersInConversation.Count == 1 && form.UsersInConversation.Contains(userName))
                {
                    conversation = form;
                    break;
                }
            }
            return conversation;
        }
        private void StartConversation(QBMsgAddressee userName)
        {
            StartConversation( userName, string.Empty );
        }

        /// <summary>
        /// Reuses an open one-to-one window by restoring it from minimized, raising it and
        /// activating it. defaultText replaces that window's message box only when it is non-empty,
        /// so the empty default leaves a draft untouched. Otherwise a new window is created and
        /// tracked.
        /// </summary>
        private void StartConversation(QBMsgAddressee userName, string defaultText)
        {
            var conversation = FindConversationWithUser(userName);
            if (conversation != null)
            {
                if (conversation.WindowState == FormWindowState.Minimized ) conversation.WindowState = FormWindowState.Normal;
                conversation.BringToFront();
                conversation.Activate();
                if (defaultText.Length > 0 )
                    conversation.TextInMessageBox = defaultText;
            }
            else
            {
                AddConversation(new ConversationForm(this, userName, defaultText));
            }
        }

        /// <summary>
        /// Group conversations always get a new window; FindConversationWithUser never matches
        /// them.
        /// </summary>
        private void StartConversation(IList<QBMsgAddressee> users)
        {
            AddConversation(new ConversationForm(this, users));
        }

        /// <summary>
        /// Opens or reuses the sender's window for an incoming message and shows a notification
        /// panel for status-report, show-company-file and close-after-save actions. Counts are
        /// parsed only for status reports and close-after-save: text "3~5~1~x" gives 3, 5 and 1.
        /// Any other field count leaves all three at 0, and a non-numeric field makes
        /// Convert.ToInt32 throw.
        /// </summary>
        private void StartConversation(QBIMMsg msg)
        {
            int companyCount = 0;
            int messageCount = 0;
            int announementCount = 0;

            if (msg.Action == QBInterAppCmds.ActionsToQB.QBMsgStatusReport || msg.Action == QBInterAppCmds.ActionsToQB.QBMsgCloseCompanyFileAfterSave)
            {
                string[] data = msg.Text.Split(kDelimiter.ToCharArray());
                if (4 == data.Length )
                {
                    companyCount = Convert.ToInt32(data[0]);
                    messageCount = Convert.ToInt32(data[1]);
                    announementCount = Convert.ToInt32(data[2]);
                }
            }
            
            // For QBMsgShowCompanyFile the counts are never parsed above, so its panel always
            // receives zeros.
            ConversationForm conversation = FindConversationWithUser(msg.Sender);
            if (conversation != null)
            {
                if (msg.Action == QBInterAppCmds.ActionsToQB.QBMsgStatusReport)
                {
                    conversation.ShowNotificationPanel(companyCount, messageCount, announementCount, msg);
                }
                else if (msg.Action == QBInterAppCmds.ActionsToQB.QBMsgShowCompanyFile)
                {
                    conversation.ShowNotificationPanel(companyCount, messageCount, announementCount, msg);
                }
                else if (msg.Action == QBInterAppCmds.ActionsToQB.QBMsgCloseCompanyFileAfterSave)
                {
                    conversation.ShowNotificationPanel(companyCount, messageCount, announementCount, msg);
                }

                // This allows the user to start a new converation from within an old window, new people might be added to the chat
                conversation.ChangeWindowToNewConversation(msg);
            }
            else
            {
                // The new window is constructed from the message itself and then tracked, so later
                // messages from the same single sender reuse it.
                var window = new ConversationForm(this, msg);
                if (window != null)
                {
                    if (msg.Action == QBInterAppCmds.ActionsToQB.QBMsgStatusReport)
                    {
                        window.ShowNotificationPanel(companyCount, messageCount, announementCount, msg);
                    }
                    else if (msg.Action == QBInterAppCmds.ActionsToQB.QBMsgShowCompanyFile)
                    {
                        window.ShowNotificationPanel(companyCount, messageCount, announementCount, msg);
                    }
                    else if (msg.Action == QBInterAppCmds.ActionsToQB.QBMsgCloseCompanyFileAfterSave)
                    {
                        window.ShowNotificationPanel(companyCount, messageCount, announementCount, msg);
                    }
                    AddConversation(window);
                }
            }
        }
        #endregion

        #region others
        /// <summary>
        /// Shared by the context menu item, and by the toolbar button through
        /// sendMsgToolStripBtn_Click.
        /// </summary>
        private void sendMessageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (UserNodeSelected())
            {
                StartConversation(((QBMsgUserInfo)UserList.SelectedNode.Tag).Address);
            }
        }

        /// <summary>
        /// Only stops tracking the window so FindConversationWithUser no longer returns it; the
        /// form itself is not closed here.
        /// </summary>
        public void CloseConversationWindow( ConversationForm convToClose )
        {
            RemoveConversation(convToClose);
        }

        private void AddConversation(ConversationForm newConversation)
        {
            conversationWindowList.Add(newConversation);
        }

        private void RemoveConversation(ConversationForm convToRemove)
        {
            conversationWindowList.Remove(convToRemove);
        }
        #endregion

        #region userlist events
        /// <summary>
        /// Double-clicking a grouping node does nothing, because UserNodeSelected rejects it.
        /// </summary>
        private void UserList_MouseDoubleClick( object sender, MouseEventArgs e )
        {
            if (UserNodeSelected())
            {
                StartConversation(((QBMsgUserInfo)UserList.SelectedNode.Tag).Address);
            }
        }
        #endregion

        #region Notificaton Popups

        /// <summary>
        /// Does nothing when QBMsgPrefs disallows user notifications. With a non-empty users list
        /// the popup gets a chat link that calls OnPopupChatLinkClicked; with an empty list it
        /// shows plain text.
        /// </summary>
        private void CreateNewPopupWindow(string text, Color color, IList<QBMsgAddressee> users, ContentAlignment alignment)
        {
            if ( QBMsgPrefs.GetInstance().CanShowUserNotifications )
            {
                var popup = new QBIMPopup();
                popup.BackColor = color;
                if (users.Count > 0)
                {
                    var popupEventHandler = new QBIMPopup.ChatLinkHandler(OnPopupChatLinkClicked);
                    popup.ShowInfo(text, popupEventHandler, users, alignment);
                }
                else
                    popup.ShowInfo(text);
            }
        }

        /// <summary>
        /// The link state is cast to the users list the popup was given. Exactly one user unhides
        /// the form and opens a chat with that user. Any other count activates the main window so
        /// the user can pick someone from the tree.
        /// </summary>
        private void OnPopupChatLinkClicked(object state)
        {
            var users = (IList<QBMsgAddressee>)state;
            if ((users == null) || (users.Count != 1))
            {
                ShowOurselves(ShowType.ActivateMainWindow);
                return;
            }
            ShowOurselves(ShowType.OnlyUnhide);
            StartConversation(users[0]);
        }

        /// <summary>
        /// Lists at most three users and adds "..." when there are more: five users show three
        /// names and "...". The full list still goes to the popup, so its link opens the main
        /// window rather than a chat.
        /// </summary>
        private void ShowPopupWithConnectedUsers( IList<QBMsgAddressee> users )
        {
            if ((true == QBMsgPrefs.GetInstance().CanShowUserNotifications) && (users.Count > 0))
            {
                var builder = new StringBuilder();
                builder.AppendLine("The following users are logged in:");
                builder.AppendLine();
                int count = ( users.Count > 3 ) ? 3 : users.Count;
                for (int index = 0; index < count; index++)
                    builder.AppendLine(users[index].ToString());
                if (users.Count > 3)
                    builder.AppendLine("...");

                CreateNewPopupWindow(builder.ToString(), Color.LightGray, users, ContentAlignment.MiddleLeft);
            }
        }
        #endregion


        #region QBMsgLib Events
        /// <summary>
        /// The popup is given a one-user list, so clicking its link opens a chat with the newcomer
        /// directly.
        /// </summary>
        private void OnOtherUserJoined(object sender, UserEventArgs e)
        {
            UpdateUserList(e.User, UserUpdateType.Add);
            UpdateTrayMenuChatWithUserList(sender, e);
            CreateNewPopupWindow(e.User + " logged in", Color.LightGray, new List<QBMsgAddressee>() { e.User}, ContentAlignment.MiddleCenter);
        }

        /// <summary>
        /// The empty array makes CreateNewPopupWindow show a plain popup with no chat link, since
        /// the user has left.
        /// </summary>
        private void OnOtherUserLeft(object sender, UserEventArgs e)
        {
            UpdateUserList(e.User, UserUpdateType.Delete);
            UpdateTrayMenuChatWithUserList(sender, e);
            CreateNewPopupWindow(e.User + " logged out", Color.LightGray, new QBMsgAddressee[0], ContentAlignment.MiddleCenter);
        }

        /// <summary>
        /// A status change updates the tree and the tray submenu but raises no popup.
        /// </summary>
        private void OnOtherUserStatusChange(object sender, UserEventArgs e)
        {
            UpdateUserList(e.User, UserUpdateType.Status);
            UpdateTrayMenuChatWithUserList(sender, e);
        }

        private void OnActionReceived(object sender, IMMsgReceivedEventArgs e)
        {
            HandleActionReceived( e.Msg );
        }
        #endregion

        /// <summary>
        /// Sets the tray icon's visibility and records the same flag in QBInfo, which HideOurselves
        /// reads back later. Any exception is logged and swallowed.
        /// </summary>
        private void ShowFenriVexMessenger( bool bQBIMVisible )
        {
            try
            {
                notifyIconQBIM.Visible = bQBIMVisible;
                QBInfo.GetInstance().QBMessengerVisible = bQBIMVisible;
            }
            catch (Exception excep)
            {
                // in rare cases the QBIM pointer may go out of scope
                Logger.WriteToLog("ShowQBIM failed : " + excep.Message);
            }
        }

        /// <summary>
        /// Builds one message addressed to every connected user, with addData as its Text, and
        /// hands it to SendIndividualMessageToAllRecipients. Any failure is logged and not
        /// rethrown, so callers continue.
        /// </summary>
        private void PostQBMessageToAllLoggedInUsers(QBInterAppCmds.ActionsToQB action, string addData = "")
        {
            try
            {
                IList<QBMsgAddressee> users = m_conversationMgr.ConnectedUsersList;
                var statusRpt = new QBIMMsg(m_conversationMgr.ThisUser, users, action);
                statusRpt.Text = addData;
                m_conversationMgr.SendIndividualMessageToAllRecipients(statusRpt);
            }
            catch (Exception excep)
            {
                // in rare cases the QBIM pointer may go out of scope
                Logger.WriteToLog("SendQBMessageToAllLoggedInUsers failed : " + excep.Message);
            }
        }

        /// <summary>
        /// Handles action messages from other messenger instances. Show and hide are the receiving
        /// side of the ExitClear and ExitNotClear broadcasts in HandleActionFromQB.
        /// </summary>
        private void HandleActionReceived(QBIMMsg msg)
        {
            QBInterAppCmds.ActionsToQB action = msg.Action;
            switch (action)
            {
                case QBInterAppCmds.ActionsToQB.QBMsgShowFenriVexMessenger:
                    {
                        ShowFenriVexMessenger(true);
                    }
                    break;  // note we just return

                case QBInterAppCmds.ActionsToQB.QBMsgHideFenriVexMessenger:
                    {
                        ShowFenriVexMessenger(false);
                    }
                    break;  // note we just return

                // The sender's window is opened or updated first, and then the action is forwarded
                // to the local QB with the sender's Id. Status reports pass the fourth text field
                // on; show-company-file always sends empty data.
                case QBInterAppCmds.ActionsToQB.QBMsgStatusReport :
                case QBInterAppCmds.ActionsToQB.QBMsgShowCompanyFile :
                    {
                        StartConversation(msg);
                        string addData = "";
                        string[] data = msg.Text.Split(kDelimiter.ToCharArray());
                        if (4 == data.Length )
                        {
                            addData = data[3].ToString();
                        }

                        if( msg.Action == QBInterAppCmds.ActionsToQB.QBMsgShowCompanyFile)
                            addData = "";

                        AppToQBCommunication.GetInstance().SendMessageToQB(msg.Action, (uint) msg.Sender.Id, addData);
                    }
                    break;  // note we just return

                // Every conversation window is closed and the form hidden, with the tray icon
                // kept. Then a window is opened for the requester; doing that after
                // CloseAllWindows keeps the new window from being closed too.
                case QBInterAppCmds.ActionsToQB.QBMsgCloseCompanyFileWhenPossible: 
                case QBInterAppCmds.ActionsToQB.QBMsgCloseCompanyFileAfterSave:
                {
                    // close all associated QBIM windows and exit QBIM
                    // so that QB can close the associated company file
                    CloseAllWindows(AppIconOption.LeaveInSystray);
                    StartConversation(msg);


                    int companyCount = 0;
                    // popup conversation window with data from QB (async)
                    string[] data = msg.Text.Split(kDelimiter.ToCharArray());
                    if (4 == data.Length )
                        companyCount = Convert.ToInt32(data[0]);

                    // Sends the sender's name and the company count joined by "~", for example the
                    // name followed by "~2". The count is 0 when the text did not split into four
                    // fields.
                    string clientMsg = string.Format("{0}~{1}", msg.Sender.Name, companyCount.ToString());
                    AppToQBCommunication.GetInstance().SendMessageToQB(msg.Action, (uint) msg.Sender.Id, clientMsg);
                }
                    break;  // note we just return

                // Stale-connection messages and any unknown action are ignored here.
                case QBInterAppCmds.ActionsToQB.QBMsgDBConnectionStale:
                default :
                    break;
            }
        }

        /// <summary>
        /// Handles commands from the local QB, delivered through the static QBActionHandler event
        /// that WndProc feeds. Most cases broadcast a matching action to every connected user; the
        /// rest change this window or exit.
        /// </summary>
        private void HandleActionFromQB(object sender, QBActionHandler.QBActionReceivedArgs args)
        {
            //Process the QB Action
            QBInterAppCmds.ActionsFromQB qbAction = args.Action;
            switch (qbAction)
            {
                // ExitClear and ExitNotClear update the local tray icon and tell every other
                // instance to do the same through HandleActionReceived.
                case QBInterAppCmds.ActionsFromQB.ExitClear:
                    {
                        ShowFenriVexMessenger(true);
                        PostQBMessageToAllLoggedInUsers(QBInterAppCmds.ActionsToQB.QBMsgShowFenriVexMessenger);
                    }
                    break;

                case QBInterAppCmds.ActionsFromQB.ExitNotClear:
                    {
                        ShowFenriVexMessenger(false);
                        PostQBMessageToAllLoggedInUsers(QBInterAppCmds.ActionsToQB.QBMsgHideFenriVexMessenger);
                    }
                    break;
                
                case QBInterAppCmds.ActionsFromQB.QBMsgStatusReport :
                    {
                        // The string from GetDataFromQB is broadcast as the message text.
                        // Receivers split it on kDelimiter and expect four fields.
                        string requestData = AppToQBCommunication.GetInstance().GetDataFromQB( /* bGetCompanyCount */ true, /* bGetMessageCount */ true);
                        PostQBMessageToAllLoggedInUsers(QBInterAppCmds.ActionsToQB.QBMsgStatusReport, requestData );
                    }
                    break;

                case QBInterAppCmds.ActionsFromQB.QBMsgShowCompanyFile:
                    {
                        string requestData = AppToQBCommunication.GetInstance().GetDataFromQB( /* bGetCompanyCount */ true, /* bGetMessageCount */ true);
                        PostQBMessageToAllLoggedInUsers(QBInterAppCmds.ActionsToQB.QBMsgShowCompanyFile, requestData );
                    }
                    break;

                case QBInterAppCmds.ActionsFromQB.QBMsgCloseCompanyFileAfterSave:
                {
                    string requestData = AppToQBCommunication.GetInstance().GetDataFromQB( /* bGetCompanyCount */ true, /* bGetMessageCount */ true);
                     PostQBMessageToAllLoggedInUsers(QBInterAppCmds.ActionsToQB.QBMsgCloseCompanyFileAfterSave, requestData );
                }
                break;

                case QBInterAppCmds.ActionsFromQB.QBMsgDBConnectionStale :
                {
                    // Sent with no text, so receivers find fewer than four fields and use a
                    // company count of 0.
                    PostQBMessageToAllLoggedInUsers(QBInterAppCmds.ActionsToQB.QBMsgCloseCompanyFileAfterSave);
                }
                break;

                case QBInterAppCmds.ActionsFromQB.QBMsgExitApp :
                    {
                        ShutDownApplication();
                    }
                    break;

                case QBInterAppCmds.ActionsFromQB.QBMsgOpenConversationWindow :
                {
                    ShowOurselves(ShowType.ActivateMainWindow);
                }
                break;

                // Data that is not a QBAppUserTextMsg is ignored. No users opens the main window.
                // Otherwise only the first listed user is looked up by name and a chat opens,
                // prefilled with the message.
                case QBInterAppCmds.ActionsFromQB.QBMsgOpenMessagingUI :
                    {
                        QBAppUserTextMsg msg = args.Data as QBAppUserTextMsg;
                        if (msg != null)
                        {
                            if ((null == msg.Users) || (0 == msg.Users.Length))
                            {
                                ShowOurselves(ShowType.ActivateMainWindow);
                            }
                            else
                            {
                                ShowOurselves(ShowType.OnlyUnhide);
                                var user = m_conversationMgr.FindAddresseeByName( msg.Users[0]);
                                StartConversation(user, msg.Message);
                            }
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The disconnect callbacks may run off the UI thread, so Invoke re-enters this method
        /// synchronously on the UI thread. It then closes every window, removes the tray icon,
        /// disposes the form (which leaves the chat room) and exits the message loop.
        /// </summary>
        private void ShutDownApplication()
        {
            if (InvokeRequired)
            {
                ParentAppDisconnectHandler del = ShutDownApplication;
                Invoke(del, null);
            }
            else
            {
                CloseAllWindows(AppIconOption.RemoveFromSystray);
                this.Dispose();
                Application.Exit();
            }
        }

        /// <summary>
        /// Only a Task Manager close hides the tray icon here, so no stale icon is left behind. The
        /// system close command is intercepted earlier in WndProc and only hides the form.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            CloseReason closeReason = e.CloseReason;
            // if Task Manager has called Dispose the application then exit
            if (closeReason == CloseReason.TaskManagerClosing)
                notifyIconQBIM.Visible = false;
        }

        /// <summary>
        /// Shows and restores the form and forces ShowInTaskbar back on, since HideOurselves(Hide)
        /// cleared it. The tray menu text is switched to its Close form.
        /// </summary>
        private void ShowOurselves( ShowType showType )
        {
            if (showType == ShowType.AtLeastInTaskbar)
                showType = ShowType.OnlyUnhide;

            // Captured before ShowInTaskbar is forced to true below.
            bool showTaskbar = ShowInTaskbar;
            Show();
            if (WindowState == FormWindowState.Minimized)
                WindowState = FormWindowState.Normal;
            if ((showType == ShowType.ActivateMainWindow) && ( !ContainsFocus ) )
            {
                Activate();
                BringToFront();
            }
            ShowInTaskbar = true;

            // trayMenuItemShutDown_Click reads this text to decide whether the next click shows or
            // hides the form.
            _showQBIMMenuItem.Text = "Close FenriVex Messenger";

            if (showType == ShowType.AtLeastInTaskbar && !showTaskbar)
                WindowState = FormWindowState.Minimized;
        }

        /// <summary>
        /// Hide removes the window and its taskbar entry; Minimize only minimizes it. The tray
        /// icon's visibility is then reapplied from the flag stored in QBInfo.
        /// </summary>
        private void HideOurselves(HideType hideType)
        {
            if (hideType == HideType.Hide)
                Hide();
            else
                WindowState = FormWindowState.Minimized;
            if (hideType != HideType.Minimize)
                ShowInTaskbar = false;

            _showQBIMMenuItem.Text = "Show FenriVex Messenger";
            ShowFenriVexMessenger(QBInfo.GetInstance().QBMessengerVisible);
        }

        /// <summary>
        /// Closes every tracked conversation window and hides the form. The list is cloned before
        /// looping so that the enumeration stays valid if closing a form removes it through
        /// CloseConversationWindow.
        /// </summary>
        private void CloseAllWindows(AppIconOption iconOption)
        {
            if (conversationWindowList.Count > 0)
            {
                try
                {
                    foreach (Form form in ((ArrayList)conversationWindowList.Clone()))
                    {
                        if (form != null && !form.IsDisposed)
                            form.Close();
                    }
                }
                catch( Exception exc )
                {
                    // An exception stops the loop, so any later windows in the list stay open. It
                    // is logged rather than rethrown, so the form is still hidden below.
                    Logger.WriteToLog("Error closing all windows", exc);
                }
            }
            HideOurselves(HideType.Hide);
            if (iconOption == AppIconOption.RemoveFromSystray)
                notifyIconQBIM.Visible = false;
        }

        /// <summary>
        /// When the user minimizes the form, the tray menu text switches to its Show form. The
        /// taskbar entry stays, because Minimize does not clear ShowInTaskbar.
        /// </summary>
        private void MainForm_Resize(object sender, EventArgs e)
        {
            if (WindowState == FormWindowState.Minimized)
            {
                HideOurselves(HideType.Minimize);
            }
        }

        /// <summary>
        /// Double-clicking the tray icon always brings the form up and activates it.
        /// </summary>
        private void notifyIconQBIM_MouseDoubleClick( object sender, MouseEventArgs e )
        {
            ShowOurselves( ShowType.ActivateMainWindow );
        }

        /// <summary>
        /// The preferences dialog is modal, owned by this form. The toolbar Settings button reaches
        /// it through PrefsButton_Click.
        /// </summary>
        private void trayMenuItemSettings_Click(object sender, EventArgs e)
        {
            var prefs = new PrefsDlg();
            prefs.ShowDialog(this);
        }

        // This function shows and or hides QBIM (the app - not the company file) like windows msg app does
        private void trayMenuItemShutDown_Click(object sender, EventArgs e)
        {
            // Toggles by inspecting the menu text rather than the window state, so the text set in
            // ShowOurselves and HideOurselves must keep the word "Show" only in its hidden form.
            if (_showQBIMMenuItem.Text.Contains("Show"))
                ShowOurselves( ShowType.ActivateMainWindow );
            else
                HideOurselves(HideType.Minimize);
        }

        /// <summary>
        /// The Tag was set to the addressee when UpdateTrayMenuChatWithUserList built the item.
        /// </summary>
        private void trayMenuItemSendMessage_Click(object sender, EventArgs e)
        {
            var parent = sender as ToolStripMenuItem;
            if (parent != null)
            {
                StartConversation((QBMsgAddressee)parent.Tag);
            }
        }

        /// <summary>
        /// The drop-down text is set to the name and status, plus " - " and this user's Id when ids
        /// are shown. Only the tray item matching the new status gets the image, which serves as
        /// its checkmark. The status is sent through the manager last.
        /// </summary>
        private void OnStatusMenuChange(UserStatus newStatus, Image image)
        {
            StatusDropdown.Text = string.Format(kUserStatusTextFormat, m_conversationMgr.ThisUser.Name, newStatus.Text); // Set first or the username will not properly update
            if (m_showConnectionIdInUserList)
                StatusDropdown.Text = StatusDropdown.Text + " - " + m_conversationMgr.ThisUser.Id.ToString();
            StatusDropdown.Image = image; // Cascade the image to the other menu item
            _onlineMenuItem.Image = (UserStatus.Status.Online == newStatus.Value) ? image : null;
            _busyMenuItem.Image = (UserStatus.Status.Busy == newStatus.Value) ? image : null;
            _doNotDisturbMenuItem.Image = (UserStatus.Status.DoNotDisturb == newStatus.Value) ? image : null;
            _awayMenuItem.Image = (UserStatus.Status.Away == newStatus.Value) ? image : null;
            _inAMeetingMenuItem.Image = (UserStatus.Status.InAMeeting == newStatus.Value) ? image : null;

            m_conversationMgr.ChangeUserStatus(newStatus); // This will send to the server
        }
        /// <summary>
        /// These five handlers serve both the toolbar drop-down items and the tray menu items. Each
        /// passes the drop-down item's image so both menus show the same icon.
        /// </summary>
        private void onlineToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OnStatusMenuChange(new UserStatus(UserStatus.Status.Online), onlineToolStripMenuItem.Image);
        }

        private void busyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OnStatusMenuChange(new UserStatus(UserStatus.Status.Busy), busyToolStripMenuItem.Image);
        }

        private void doNotDisturbToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OnStatusMenuChange(new UserStatus(UserStatus.Status.DoNotDisturb), doNotDisturbToolStripMenuItem.Image);
        }

        private void awayToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OnStatusMenuChange(new UserStatus(UserStatus.Status.Away), awayToolStripMenuItem.Image);
        }

        private void inAMeetingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OnStatusMenuChange(new UserStatus(UserStatus.Status.InAMeeting), inAMeetingToolStripMenuItem.Image);
        }

        private void sendMsgToolStripBtn_Click(object sender, EventArgs e)
        {
            sendMessageToolStripMenuItem_Click(sender, e);
        }

        private void closeFenriVexFilesMenuItem_Click(object sender, EventArgs e)
        {
            // No user is preselected. CloseUsersCallback runs when the dialog reports its result.
            var usersList = new UserListForm( UserListForm.FormType.UserListAndCheckbox, // This will be a list of users and a check box
                                            "Close Company Files for Users",    // Form title
                                            m_conversationMgr,                  // Pointer to conversation mgr so we know which users to use
                                            new ArrayList(),                    // Pre-selected users. We want none of the users to be selected
                                            CloseUsersCallback)                 // When the form closes, call this handler
            {
                OKBtnText = "Close Company File", // Change text of OK button
                CheckboxText = "Close even if users have unsaved data" // Change text of checkbox
            };
            usersList.ShowDialog(this);
        }

        /// <summary>
        /// The list dialog is hidden first so that the confirmation box appears on its own. Nothing
        /// is sent unless the user answers Yes.
        /// </summary>
        private void CloseUsersCallback(object sender, UserListFormResultsArgs e)
        {
            var form = sender as Form;
            if (form != null)
                form.Hide();

            var builder = new StringBuilder();
            builder.AppendLine("Are you sure you want to close the company file for the selected FenriVex users?");
            builder.AppendLine();
            foreach (QBMsgAddressee address in e.Users)
                builder.AppendLine(address.Name);
           
            if (MessageBox.Show(this, builder.ToString(), "Confirmation", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                // A checked box asks for a close after saving; otherwise the recipients are asked
                // to close when possible. Both actions reach HandleActionReceived on each
                // recipient.
                QBInterAppCmds.ActionsToQB action = (e.CheckboxChecked == true) ? QBInterAppCmds.ActionsToQB.QBMsgCloseCompanyFileAfterSave :
                                                    QBInterAppCmds.ActionsToQB.QBMsgCloseCompanyFileWhenPossible;
                var broadMsg = new QBIMMsg(m_conversationMgr.ThisUser, e.Users, action);
                m_conversationMgr.SendIndividualMessageToAllRecipients(broadMsg);
            }
        }

        private void broadcastMsgMenuItem_Click(object sender, EventArgs e)
        {
            // Same dialog type as the close-company-file action, but with a message box for the
            // text and no preselected users.
            var usersList = new UserListForm( UserListForm.FormType.UserListAndMsgText, // Use a users list view
                                            "Send Message to Logged In Users",          // Title of form
                                            m_conversationMgr,                          // Pointer to conversation mgr
                                            new ArrayList(),                            // Pre selected users, this can be used to select users in list view if we to suggest new audience per broadcast
                                            BroadcastMsgCallback)                       // Call this when the form closes
            {
                OKBtnText = "Send",
                CancelBtnText = "Close"
            };
            usersList.ShowDialog(this);
        }

        /// <summary>
        /// Sends e.Text as an ordinary message to each selected user through the same
        /// individual-send path as the action broadcasts.
        /// </summary>
        private void BroadcastMsgCallback( object sender, UserListFormResultsArgs e )
        {
            var broadMsg = new QBIMMsg( m_conversationMgr.ThisUser, e.Users, e.Text );
            m_conversationMgr.SendIndividualMessageToAllRecipients( broadMsg );
        }

        private void PrefsButton_Click(object sender, EventArgs e)
        {
            trayMenuItemSettings_Click(sender, e);
        }

        /// <summary>
        /// The conversation manager clean-up runs whether or not disposing is true, and only the
        /// designer components depend on that flag.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (null != m_conversationMgr)
            {
                QBActionHandler.QBActionReceived -= HandleActionFromQB;
                m_conversationMgr.LeaveQBChatRoom();
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        protected override void WndProc(ref Message m)
        {
            // A private message carries a QB command: WParam holds the ActionsFromQB value and
            // LParam its data as a UInt32. Both are handed to QBActionHandler, which raises the
            // event that HandleActionFromQB handles.
            if (m.Msg == (int)QBInterAppCmds.PrivateQBMsgId)
            {
                QBActionHandler.HandleActionFromQB((QBInterAppCmds.ActionsFromQB)m.WParam.ToInt32(), (UInt32)m.LParam.ToInt32());
            }
            // This is a check to see if the user is updating location from within the app
            // MenuText "&Move" = 61456 0xF010 indicates we are about to mover the widnow
            // MenuText "Resize" = 61440 0xF000 indicates we are about to resive the widnow
            // wParam contains other platform variations of the same events
            // MenuText "Close" = 0xF060 indicates the close event we can intercept in this windows
            else if(m.Msg == 0x112)                 // WM_SYSCOMMAND
            {
                const int kWParamWindPos = 61536;   // The Close Event
                // Returning without calling base.WndProc swallows the close command, so the window
                // only hides and the app keeps running in the tray.
                if (m.WParam.ToInt32() == kWParamWindPos )
                {
                    HideOurselves(FenriVexMessaging.MainForm.HideType.Hide);
                    return;
                }
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// Hidden function keys for diagnostics. Returning true marks the key as handled so it goes
        /// no further; any other key goes to the base class.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            switch (keyData)
            {
                case Keys.F5:   // Show users if they are yourself and connections Id
                    m_conversationMgr.IncludeSelfInUserList = true;
                    return true;
                case Keys.F6:   // Hide users if they are yourself and connections Id
                    m_conversationMgr.IncludeSelfInUserList = false;
                    return true;

                case Keys.F7:   // Show connetions Id
                    ShowConnectionIdInUserList(true);
                    return true;
                case Keys.F8:   // Hide connetions Id
                    ShowConnectionIdInUserList(false);
                    return true;

                // This flips a stored preference, so the popup suppression outlasts this key
                // press.
                case Keys.F9:   // Toggle notification pop ups
                    QBMsgPrefs.GetInstance().ShowAnyNotifications = !QBMsgPrefs.GetInstance().ShowAnyNotifications;
                    return true;

                default:
                    break;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        #region Designer Stuff
        /// <summary>
        /// The fields below are created and wired in InitializeComponent; the event handlers above
        /// depend on their names.
        /// </summary>
        private IContainer components;
        private TreeView UserList;
        private ContextMenuStrip MainForm_ContextMenu;
        private ToolStripMenuItem sendMessageToolStripMenuItem;
        private ToolStrip toolStrip1;
        private ToolStripDropDownButton StatusDropdown;
        private ToolStripMenuItem onlineToolStripMenuItem;
        private ToolStripMenuItem busyToolStripMenuItem;
        private ToolStripMenuItem doNotDisturbToolStripMenuItem;
        private ToolStripMenuItem awayToolStripMenuItem;
        private ToolStripMenuItem inAMeetingToolStripMenuItem;
        private Label m_explanationTextLbl;
        private ToolStripButton m_sendMsgToolStripBtn;
        private NotifyIcon notifyIconQBIM;
        private ContextMenuStrip contextMenuTrayIcon;
        private ToolStripDropDownButton toolStripActionDropDown;
        private ToolStripMenuItem closeFenriVexFilesMenuItem;
        private ToolStripMenuItem m_broadcastMsgToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton m_prefsButton;
        private ToolStripSeparator toolStripSeparator3;

        /// <summary>
        /// Builds the tray menu in code, in order: five status items, a separator, "Chat with...",
        /// another separator, Settings and the show/hide item. The status items reuse the
        /// drop-down's click handlers, and the fields kept here are the ones OnStatusMenuChange and
        /// ShowOurselves update later.
        /// </summary>
        private void LoadTrayIconMenuItems()
        {
            _awayMenuItem = new ToolStripMenuItem("Away", null, awayToolStripMenuItem_Click);
            _busyMenuItem = new ToolStripMenuItem("Busy", null, busyToolStripMenuItem_Click);
            _doNotDisturbMenuItem = new ToolStripMenuItem("Do Not Disturb", null, doNotDisturbToolStripMenuItem_Click);
            _onlineMenuItem = new ToolStripMenuItem("Online", null, onlineToolStripMenuItem_Click);
            _inAMeetingMenuItem = new ToolStripMenuItem("In a Meeting", null, inAMeetingToolStripMenuItem_Click);
            contextMenuTrayIcon.Items.Add(_onlineMenuItem);
            contextMenuTrayIcon.Items.Add(_awayMenuItem);
            contextMenuTrayIcon.Items.Add(_busyMenuItem);
            contextMenuTrayIcon.Items.Add(_inAMeetingMenuItem);
            contextMenuTrayIcon.Items.Add(_doNotDisturbMenuItem);
            _statusSeperator = new ToolStripSeparator();
            contextMenuTrayIcon.Items.Add(_statusSeperator);
            _chatWithMenuItem = new ToolStripMenuItem("Chat with...");
            contextMenuTrayIcon.Items.Add(_chatWithMenuItem);
            _chatWithSeperator = new ToolStripSeparator();
            contextMenuTrayIcon.Items.Add(_chatWithSeperator);
            _settingsMenuItem = new ToolStripMenuItem("Settings...", null, trayMenuItemSettings_Click);
            contextMenuTrayIcon.Items.Add(_settingsMenuItem);
            _showQBIMMenuItem = new ToolStripMenuItem("Show FenriVex Messenger", null, trayMenuItemShutDown_Click);
            contextMenuTrayIcon.Items.Add(_showQBIMMenuItem);
        }

        /// <summary>
        /// Creates and lays out the controls and hooks their events. UserList is sorted, so nodes
        /// appear in text order, and it starts with the Start Chat context menu attached. The Start
        /// Chat button starts disabled until a user is selected. The tray icon starts visible, with
        /// the menu built by LoadTrayIconMenuItems.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            var resources = new ComponentResourceManager(typeof(MainForm));
            this.UserList = new TreeView();
            this.MainForm_ContextMenu = new ContextMenuStrip(this.components);
            this.sendMessageToolStripMenuItem = new ToolStripMenuItem();
            this.toolStrip1 = new ToolStrip();
            this.StatusDropdown = new ToolStripDropDownButton();
            this.onlineToolStripMenuItem = new ToolStripMenuItem();
            this.awayToolStripMenuItem = new ToolStripMenuItem();
            this.busyToolStripMenuItem = new ToolStripMenuItem();
            this.inAMeetingToolStripMenuItem = new ToolStripMenuItem();
            this.doNotDisturbToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.m_sendMsgToolStripBtn = new ToolStripButton();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.m_prefsButton = new ToolStripButton();
            this.toolStripActionDropDown = new ToolStripDropDownButton();
            this.m_broadcastMsgToolStripMenuItem = new ToolStripMenuItem();
            this.closeFenriVexFilesMenuItem = new ToolStripMenuItem();
            this.m_explanationTextLbl = new Label();
            this.notifyIconQBIM = new NotifyIcon(this.components);
            this.contextMenuTrayIcon = new ContextMenuStrip(this.components);
            this.toolStripSeparator3 = new ToolStripSeparator();
            this.MainForm_ContextMenu.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // UserList
            // 
            this.UserList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.UserList.ContextMenuStrip = this.MainForm_ContextMenu;
            this.UserList.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.UserList.FullRowSelect = true;
            this.UserList.Location = new Point(0, 58);
            this.UserList.Name = "UserList";
            this.UserList.ShowLines = false;
            this.UserList.Size = new Size(350, 229);
            this.UserList.Sorted = true;
            this.UserList.TabIndex = 0;
            this.UserList.MouseDoubleClick += this.UserList_MouseDoubleClick;
            this.UserList.MouseClick += this.UserList_MouseClick;
            this.UserList.AfterSelect += this.UserList_AfterSelect;
            this.UserList.MouseDown += this.UserList_MouseDown;
            this.UserList.KeyPress += this.UserList_KeyPress;
            // 
            // MainForm_ContextMenu
            // 
            this.MainForm_ContextMenu.Items.AddRange(new ToolStripItem[] { this.sendMessageToolStripMenuItem });
            this.MainForm_ContextMenu.Name = "contextMenuStrip1";
            this.MainForm_ContextMenu.Size = new Size(136, 26);
            // 
            // sendMessageToolStripMenuItem
            // 
            this.sendMessageToolStripMenuItem.Image = Resources.ChatBubbles_16x16;
            this.sendMessageToolStripMenuItem.ImageTransparentColor = Color.Transparent;
            this.sendMessageToolStripMenuItem.Name = "sendMessageToolStripMenuItem";
            this.sendMessageToolStripMenuItem.Size = new Size(135, 22);
            this.sendMessageToolStripMenuItem.Text = "Start Chat";
            this.sendMessageToolStripMenuItem.Click += this.sendMessageToolStripMenuItem_Click;
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new ToolStripItem[] {
                this.StatusDropdown,
                this.toolStripSeparator1,
                this.m_sendMsgToolStripBtn,
                this.toolStripSeparator2,
                this.toolStripActionDropDown,
                this.toolStripSeparator3,
                this.m_prefsButton });
            this.toolStrip1.Location = new Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Padding = new Padding(0, 0, 2, 0);
            this.toolStrip1.Size = new Size(310, 25);
            this.toolStrip1.TabIndex = 1;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // StatusDropdown
            // 
            this.StatusDropdown.AccessibleName = "Status";
            this.StatusDropdown.DropDownItems.AddRange(new ToolStripItem[] {
                this.onlineToolStripMenuItem,
                this.awayToolStripMenuItem,
                this.busyToolStripMenuItem,
                this.inAMeetingToolStripMenuItem,
                this.doNotDisturbToolStripMenuItem });
            this.StatusDropdown.Image = Resources.QBIM_Online_16x16;
            this.StatusDropdown.ImageScaling = ToolStripItemImageScaling.None;
            this.StatusDropdown.ImageTransparentColor = Color.Transparent;
            this.StatusDropdown.Name = "StatusDropdown";
            this.StatusDropdown.Size = new Size(66, 22);
            this.StatusDropdown.Text = "Online";
            this.StatusDropdown.ToolTipText = "Change your FenriVex Messenger status";
            // 
            // onlineToolStripMenuItem
            // 
            this.onlineToolStripMenuItem.BackColor = Color.Transparent;
            this.onlineToolStripMenuItem.Image = Resources.QBIM_Online_16x16;
            this.onlineToolStripMenuItem.ImageScaling = ToolStripItemImageScaling.None;
            this.onlineToolStripMenuItem.ImageTransparentColor = Color.Transparent;
            this.onlineToolStripMenuItem.Name = "onlineToolStripMenuItem";
            this.onlineToolStripMenuItem.Size = new Size(155, 22);
            this.onlineToolStripMenuItem.Text = "Online";
            this.onlineToolStripMenuItem.Click += this.onlineToolStripMenuItem_Click;
            // 
            // awayToolStripMenuItem
            // 
            this.awayToolStripMenuItem.BackColor = Color.Transparent;
            this.awayToolStripMenuItem.Image = Resources.QBIM_Away_16x16;
            this.awayToolStripMenuItem.ImageScaling = ToolStripItemImageScaling.None;
            this.awayToolStripMenuItem.ImageTransparentColor = Color.Transparent;
            this.awayToolStripMenuItem.Name = "awayToolStripMenuItem";
            this.awayToolStripMenuItem.Size = new Size(155, 22);
            this.awayToolStripMenuItem.Text = "Away";
            this.awayToolStripMenuItem.Click += this.awayToolStripMenuItem_Click;
            // 
            // busyToolStripMenuItem
            // 
            this.busyToolStripMenuItem.BackColor = Color.Transparent;
            this.busyToolStripMenuItem.Image = Resources.QBIM_Busy_16x16;
            this.busyToolStripMenuItem.ImageScaling = ToolStripItemImageScaling.None;
            this.busyToolStripMenuItem.ImageTransparentColor = Color.Transparent;
            this.busyToolStripMenuItem.Name = "busyToolStripMenuItem";
            this.busyToolStripMenuItem.Size = new Size(155, 22);
            this.busyToolStripMenuItem.Text = "Busy";
            this.busyToolStripMenuItem.Click += this.busyToolStripMenuItem_Click;
            // 
            // inAMeetingToolStripMenuItem
            // 
            this.inAMeetingToolStripMenuItem.BackColor = Color.Transparent;
            this.inAMeetingToolStripMenuItem.Image = Resources.QBIM_InMeeting_16x16;
            this.inAMeetingToolStripMenuItem.ImageScaling = ToolStripItemImageScaling.None;
            this.inAMeetingToolStripMenuItem.ImageTransparentColor = Color.Transparent;
            this.inAMeetingToolStripMenuItem.Name = "inAMeetingToolStripMenuItem";
            this.inAMeetingToolStripMenuItem.Size = new Size(155, 22);
            this.inAMeetingToolStripMenuItem.Text = "In a Meeting";
            this.inAMeetingToolStripMenuItem.Click += this.inAMeetingToolStripMenuItem_Click;
            // 
            // doNotDisturbToolStripMenuItem
            // 
            this.doNotDisturbToolStripMenuItem.BackColor = Color.Transparent;
            this.doNotDisturbToolStripMenuItem.Image = Resources.QBIM_DoNotDisturb_16x16;
            this.doNotDisturbToolStripMenuItem.ImageScaling = ToolStripItemImageScaling.None;
            this.doNotDisturbToolStripMenuItem.ImageTransparentColor = Color.Transparent;
            this.doNotDisturbToolStripMenuItem.Name = "doNotDisturbToolStripMenuItem";
            this.doNotDisturbToolStripMenuItem.Size = new Size(155, 22);
            this.doNotDisturbToolStripMenuItem.Text = "Do Not Disturb";
            this.doNotDisturbToolStripMenuItem.Click += this.doNotDisturbToolStripMenuItem_Click;
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(6, 25);
            // 
            // m_sendMsgToolStripBtn
            // 
            this.m_sendMsgToolStripBtn.Enabled = false;
            this.m_sendMsgToolStripBtn.Image = Resources.ChatBubbles_16x16;
            this.m_sendMsgToolStripBtn.ImageTransparentColor = Color.Transparent;
            this.m_sendMsgToolStripBtn.Name = "m_sendMsgToolStripBtn";
            this.m_sendMsgToolStripBtn.Size = new Size(77, 22);
            this.m_sendMsgToolStripBtn.Text = "Start Chat";
            this.m_sendMsgToolStripBtn.ToolTipText = "Start a chat with selected QB user";
            this.m_sendMsgToolStripBtn.Click += this.sendMsgToolStripBtn_Click;
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new Size(6, 25);
            // 
            // m_prefsButton
            // 
            this.m_prefsButton.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.m_prefsButton.Image = (Image)resources.GetObject("m_prefsButton.Image");
            this.m_prefsButton.ImageTransparentColor = Color.Magenta;
            this.m_prefsButton.Name = "m_prefsButton";
            this.m_prefsButton.Size = new Size(50, 22);
            this.m_prefsButton.Text = "Settings";
            this.m_prefsButton.ToolTipText = "Open the QB Messenger Settings dialog";
            this.m_prefsButton.Click += this.PrefsButton_Click;
            // 
            // toolStripActionDropDown
            // 
            this.toolStripActionDropDown.AutoToolTip = false;
            this.toolStripActionDropDown.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.toolStripActionDropDown.DropDownItems.AddRange(new ToolStripItem[] {
                this.m_broadcastMsgToolStripMenuItem,
                this.closeFenriVexFilesMenuItem });
            this.toolStripActionDropDown.Image = (Image)resources.GetObject("toolStripActionDropDown.Image");
            this.toolStripActionDropDown.Name = "toolStripActionDropDown";
            this.toolStripActionDropDown.Size = new Size(55, 22);
            this.toolStripActionDropDown.Text = "Actions";
            // 
            // m_broadcastMsgToolStripMenuItem
            // 
            this.m_broadcastMsgToolStripMenuItem.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.m_broadcastMsgToolStripMenuItem.Name = "m_broadcastMsgToolStripMenuItem";
            this.m_broadcastMsgToolStripMenuItem.Size = new Size(260, 22);
            this.m_broadcastMsgToolStripMenuItem.Text = "Send Message to Logged In Users...";
            this.m_broadcastMsgToolStripMenuItem.Click += this.broadcastMsgMenuItem_Click;
            // 
            // closeFenriVexFilesMenuItem
            // 
            this.closeFenriVexFilesMenuItem.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.closeFenriVexFilesMenuItem.Name = "closeFenriVexFilesMenuItem";
            this.closeFenriVexFilesMenuItem.Size = new Size(260, 22);
            this.closeFenriVexFilesMenuItem.Text = "Close Company File for Users...";
            this.closeFenriVexFilesMenuItem.Click += this.closeFenriVexFilesMenuItem_Click;
            // 
            // m_explanationTextLbl
            // 
            this.m_explanationTextLbl.AutoSize = true;
            this.m_explanationTextLbl.CausesValidation = false;
            this.m_explanationTextLbl.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.m_explanationTextLbl.Location = new Point(2, 43);
            this.m_explanationTextLbl.Name = "m_explanationTextLbl";
            this.m_explanationTextLbl.Size = new Size(254, 13);
            this.m_explanationTextLbl.TabIndex = 3;
            this.m_explanationTextLbl.Text = "Other users currently logged into your company file";
            // 
            // notifyIconQBIM
            // 
            this.notifyIconQBIM.BalloonTipIcon = ToolTipIcon.Info;
            this.notifyIconQBIM.BalloonTipText = "Sample TesT\r\n\r\nNext line\r\n\r\n";
            this.notifyIconQBIM.BalloonTipTitle = "Title";
            this.notifyIconQBIM.ContextMenuStrip = this.contextMenuTrayIcon;
            this.notifyIconQBIM.Icon = Resources.chatperson_32x32_icon;
            this.notifyIconQBIM.Text = "FenriVex Desktop Messenger";
            this.notifyIconQBIM.Visible = true;
            this.notifyIconQBIM.MouseDoubleClick += this.notifyIconQBIM_MouseDoubleClick;
            // 
            // contextMenuTrayIcon
            // 
            this.contextMenuTrayIcon.Name = "contextMenuTrayIcon";
            this.contextMenuTrayIcon.Size = new Size(61, 4);
            LoadTrayIconMenuItems();
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new Size(6, 25);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(217, 231, 235);
            this.ClientSize = new Size(350, 288);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.m_explanationTextLbl);
            this.Controls.Add(this.UserList);
            this.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.Icon = Resources.chatperson_32x32_icon;
            this.MaximizeBox = false;
            this.MinimumSize = new Size(200, 200);
            this.Name = "MainForm";
            this.Text = "FenriVex Desktop Messenger";
            this.FormClosing += this.MainForm_FormClosing;
            this.Resize += this.MainForm_Resize;
            this.MainForm_ContextMenu.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion


    }
}
