/*
 * Tracks which users share the chat and routes instant messages between them. The constructor
 * opens AppToQBCommunication, reads settings and builds a QBConnectionManager. Incoming messages
 * are marshalled onto the thread that created a hidden Control, and most members assert that they
 * run on that thread. EnterQBChatRoom connects, loads the user list, announces this user, asks the
 * others for their status after one second, and starts a 30-second poll. The poll compares the
 * server's user list with the cached one and raises UserEntered or UserLeft. Sends run on the
 * thread pool, and the cached list is guarded by a lock because the poll reads it from a timer
 * thread.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;

namespace Intuit.SYBEVAN.DataHelper.QBMessaging
{
	public delegate void UserEventHandler(object sender, UserEventArgs e);
	public delegate void QBMsgParamDelegate(QBIMMsg msg);

	public class UserEventArgs : EventArgs
	{
		private QBMsgAddressee m_user;

		public QBMsgAddressee User
		{
			get { return m_user; }
		}

		public UserEventArgs(QBMsgAddressee user)
		{
			m_user = user;
		}
	}

	public class ConversationManager
	{
		#region Public Classes & Enums
		/// <summary>
		/// Unique appends each recipient's Name to the conversation Id of that recipient's copy.
		/// Same and DontCare both leave the Id unchanged.
		/// </summary>
		public enum ConvIdsOption
		{
			Unique,
			Same,
			DontCare
		}
		#endregion

		#region Private Delegates
		private delegate void UserListMethodInvoker(IList<QBMsgAddressee> userList);
		#endregion

		#region Constants
		/// <summary>
		/// Values are in milliseconds: the first poll comes 30 s after entering the room, then one
		/// every 30 s.
		/// </summary>
		private const int UPDATE_CONNECTED_USERS_DELAYSTART = 30000;
		private const int UPDATE_CONNECTED_USERS_INTERVAL = 30000;
		#endregion

		#region Private/Protected Member Variables
		private QBConnectionManager m_qbConnection = null;
		/// <summary>
		/// Maps a conversation Id to the callback for SEND_TEXT messages with that Id. Text whose
		/// Id has no callback goes to m_newConversationCallback instead.
		/// </summary>
		private Dictionary<string, QBMsgParamDelegate> m_conversationIdToWindowMap = null;
		private QBMsgParamDelegate m_newConversationCallback = null;
		/// <summary>
		/// Read by the timer thread, so it is read or replaced only while m_connectedUsersListLock
		/// is held.
		/// </summary>
		private IList<QBMsgAddressee> m_connectedUsersList = null;
		private System.Threading.Timer m_updateConnectedUsersTimer = null;
		private bool m_includeSelfInUserList = false;
		/// <summary>
		/// Its handle defines the main thread as the thread that ran the constructor.
		/// InvokeRequired is true on any other thread.
		/// </summary>
		private Control m_threadSafetyObject = null;
		private bool m_filterToThisCompanyFileOnly = true;
		private object m_connectedUsersListLock = new object();
		private DatabaseDisconnectHandler m_dbDisconnectedHandler;
		/// <summary>
		/// Holds the last known info for each addressee, filled from the JSON in join and status
		/// messages. It is touched only on the main thread.
		/// </summary>
		private Dictionary<QBMsgAddressee, QBMsgUserInfo> m_addressToUserInfoMap = null;
		#endregion

		#region Public Properties
		public QBMsgParamDelegate NewConversationCallback
		{
			get
			{ AssertOnMainThread(); return m_newConversationCallback; }
			set
			{ AssertOnMainThread(); m_newConversationCallback = value; }
		}

		public bool FilterUsersToThisCompanyFileOnly
		{
			get { return m_filterToThisCompanyFileOnly; }
			set { m_filterToThisCompanyFileOnly = value; }
		}

		public QBMsgAddressee ThisUser { get { return m_qbConnection.ConnectionUser; } }

		public IList<QBMsgAddressee> ConnectedUsersList
		{
			// Returns a copy, so the caller can enumerate it while the poll replaces the cached
			// list.
			get { AssertOnMainThread(); return DuplicateUserList(); }
		}

		public bool IncludeSelfInUserList
		{
			get
			{ return m_includeSelfInUserList; }
			set
			{
				// On a change, the list is fetched again and diffed against the cache, so this
				// user appearing or disappearing raises UserEntered or UserLeft.
				if (value != m_includeSelfInUserList)
				{
					m_includeSelfInUserList = value;
					// to update the user list, simulate a change in the list.
					UpdateForChangeInConnectedUsers(m_qbConnection.GetUserList(m_includeSelfInUserList));
				}
			}
		}
		#endregion

		#region Public Events
		public event UserEventHandler UserEntered;
		public event UserEventHandler UserLeft;
		public event UserEventHandler UserStatusChanged;
		public event IMMsgReceivedHandler TextReceived;
		public event IMMsgReceivedHandler ActionReceived;
		#endregion

		#region Public Methods
		public ConversationManager(ParentAppDisconnectHandler parentDisconnectHandler, DatabaseDisconnectHandler dbDisconnectHandler)
		{
			Init(parentDisconnectHandler, dbDisconnectHandler);
		}

		public void EnterQBChatRoom()
		{
			EnterQBChatRoom(new UserStatus(UserStatus.Status.Online));
		}

		public void EnterQBChatRoom(UserStatus status)
		{
			AssertOnMainThread();

			// Connect must come first, because ThisUser and DBConnection are read from the
			// connection.
			m_qbConnection.Connect();

			Logger.WriteToLog("User {0} successfully connected to server, Id: {1}", ThisUser.Name, ThisUser.Id);

            QBMsgPrefs.Init(m_qbConnection.DBConnection);


			try
			{
				m_connectedUsersList = m_qbConnection.GetUserList(m_includeSelfInUserList);
			}
			catch (InvalidOperationException e)
			{
				// the method GetUserList fails sometimes when the QB session manager fails.
				// The session will eventually be restablished, but we can ignore the error for now
				Logger.WriteToLog("Getting initial user list FAILED.", e);
				// Starts with an empty list; a later poll picks up the users and raises
				// UserEntered for each.
				m_connectedUsersList = new List<QBMsgAddressee>();
			}

			LogConnectedUsersList();

			// The status must be stored before OnThisUserEntering, which serialises this user's
			// info into the join message.
			SetThisUserStatus(status);

			OnThisUserEntering();

			RequestOtherUsersStatus();

			// The callback runs on a thread-pool thread, not the main thread.
			m_updateConnectedUsersTimer = new System.Threading.Timer(OnCheckForChangeInConnectedUsers, null, UPDATE_CONNECTED_USERS_DELAYSTART, UPDATE_CONNECTED_USERS_INTERVAL);
		}

		public void LeaveQBChatRoom()
		{
			AssertOnMainThread();

			Logger.DebugWriteToLog("User:{0} preparing to log off", ThisUser.Name);

			LogConnectedUsersList();

			// The leaving notice goes out while still connected, and OnThisUserLeaving sleeps 500
			// ms so the queued sends can run.
			OnThisUserLeaving();

			// Stops further polls; a poll after Disconnect would find the connection down and call
			// the database-disconnect handler.
			m_updateConnectedUsersTimer.Dispose();

			m_qbConnection.Disconnect();

			if (AppToQBCommunication.GetInstance().IsOpen())
			{
				AppToQBCommunication.GetInstance().Close();
			}

			Logger.WriteToLog("User {0} logged off from the server", ThisUser.Name);
		}

		public void AddConversation(string conversationId, QBMsgParamDelegate msgReceived)
		{
			AssertOnMainThread();

			// Dictionary.Add throws ArgumentException if the Id is already registered.
			m_conversationIdToWindowMap.Add(conversationId, msgReceived);
		}

		public void RemoveConversation(string conversationId)
		{
			AssertOnMainThread();

			m_conversationIdToWindowMap.Remove(conversationId);
		}

		public void SendMessage(QBIMMsg msg)
		{
			// When disconnected, the message is dropped and the database-disconnect handler runs
			// instead.
			if (!m_qbConnection.IsConnected())
			{
				m_dbDisconnectedHandler();
			}
			else
			{
				// The send runs on the thread pool, so the calling thread does not wait for it.
				ThreadPool.QueueUserWorkItem(new WaitCallback(thread_SendMsg), msg);
			}
		}

		private void thread_SendMsg(object state)
		{
			QBIMMsg msg = (QBIMMsg)state;

			m_qbConnection.SendMessage(msg);
		}

		public void SendIndividualMessageToAllRecipients(QBIMMsg msg)
		{
			// Default behavior is to generate a new conversation Id for each conversation so you
			// can track each user's responses to each unique conversation.
				SendIndividualMessageToAllRecipients(msg, ConvIdsOption.Unique);
		}

		public void SendIndividualMessageToAllRecipients(QBIMMsg msg, ConvIdsOption convIdOption)
		{
			if (!m_qbConnection.IsConnected())
			{
				m_dbDisconnectedHandler();
			}
			else
			{
				object[] passedParams = { msg, convIdOption };
				ThreadPool.QueueUserWorkItem(new WaitCallback(thread_SendIndividualMsgs), passedParams);
			}
		}

		private void thread_SendIndividualMsgs(object state)
		{
			object[] passedParams = (object[])state;

			QBIMMsg msg = (QBIMMsg)passedParams[0];
			ConvIdsOption convIdOpt = (ConvIdsOption)passedParams[1];


			IList<QBMsgAddressee> recipients = msg.Recipients;
			// The caller's msg object is reused: Recipients becomes a one-slot array and ConvId is
			// overwritten for each recipient. For example, ConvId "c1" sent to "u1" and "u2" with
			// Unique goes out as "c1u1" and then "c1u2", and msg keeps "c1u2" afterwards.
			msg.Recipients = new QBMsgAddressee[1];

			string origConvId = msg.ConvId;

			foreach (QBMsgAddressee recipient in recipients)
			{
				msg.Recipients[0] = recipient;

				if (convIdOpt == ConvIdsOption.Unique)
				{
					msg.ConvId = origConvId + recipient.Name;
				}

				m_qbConnection.SendMessage(msg);
			}
		}

		public void ChangeUserStatus(UserStatus newStatus)
		{
			AssertOnMainThread();

			// Broadcasts only when the status differs from the stored one. If none is stored, a
			// default info object is compared.
			if (!GetUserInfoForAddress(ThisUser).Status.Equals(newStatus))
			{
				SetThisUserStatus(newStatus);
				OnThisUserStatusChange();
			}
		}

		public string GenerateNewConversationId()
		{
			// Builds a message to this user only to return the ConvId it gets on construction.
			QBIMMsg msg = new QBIMMsg(ThisUser, ThisUser, string.Empty);
			return msg.ConvId;
		}

		public QBMsgAddressee FindAddresseeByName(string name)
		{
			QBMsgAddressee retAddressee = null;

			// The lock is needed because this method has no main-thread check and may run on any
			// thread.
			lock (m_connectedUsersListLock)
			{
				foreach (QBMsgAddressee addressee in m_connectedUsersList)
				{
					// Returns the first user whose name matches exactly, or null if none matches.
					if (addressee.Name == name)
					{
						retAddressee = addressee;
						break;
					}
				}
			}

			return retAddressee;
		}

		public QBMsgUserInfo GetUserInfoForAddress(QBMsgAddressee addressee)
		{
			AssertOnMainThread();

			Logger.DebugWriteToLog("UserInfo: Getting User Info for user: {0}", addressee);

			QBMsgUserInfo retUserInfo = null;

			// A stored null counts as missing. The new default info returned here is not saved
			// into the map.
			if (!m_addressToUserInfoMap.TryGetValue(addressee, out retUserInfo) || retUserInfo == null)
			{
				Logger.DebugWriteToLog("UserInfo: No User Info for user: {0}", addressee);
				retUserInfo = new QBMsgUserInfo(addressee);
			}
			else
			{
				Logger.DebugWriteToLog("UserInfo: Got User Info for user: {0}, Info: {1}", addressee, retUserInfo);
			}

			return retUserInfo;
		}
		#endregion

		#region Private/Protected Methods
		private void SetUserInfoForAddress(QBMsgAddressee addressee, QBMsgUserInfo userInfo)
		{
			AssertOnMainThread();

			Logger.DebugWriteToLog("UserInfo: Setting User Info for user: {0}, Info: {1}", addressee, userInfo);

			// Removing and then adding replaces any existing entry.
			if (m_addressToUserInfoMap.ContainsKey(addressee))
			{
				m_addressToUserInfoMap.Remove(addressee);
			}

			m_addressToUserInfoMap.Add(addressee, userInfo);
		}

		private void RemoveUserInfoForAddress(QBMsgAddressee addressee)
		{
			AssertOnMainThread();

			Logger.DebugWriteToLog("UserInfo: Removing User Info for user: {0}", addressee);

			if (m_addressToUserInfoMap.ContainsKey(addressee))
			{
				m_addressToUserInfoMap.Remove(addressee);
			}
		}

		internal void PassMsgToOurUI(QBIMMsg msg)
		{
			// Goes through OnMsgReceived, so it is marshalled to the main thread like messages
			// from the network.
			OnMsgReceived(this, new IMMsgReceivedEventArgs(msg));
		}

		private void Init(ParentAppDisconnectHandler parentDisconnectHandler, DatabaseDisconnectHandler dbDisconnectHandler)
		{
			m_conversationIdToWindowMap = new Dictionary<string, QBMsgParamDelegate>();
			m_addressToUserInfoMap = new Dictionary<QBMsgAddressee, QBMsgUserInfo>();

			IMMsgReceivedHandler msgReceived = new IMMsgReceivedHandler(OnMsgReceived);

			// Both steps must succeed; otherwise the constructor throws and no connection is
			// created.
			if (AppToQBCommunication.GetInstance().Open() && QBSettings.GetInstance().RetrieveQBSettings())
			{
				string connectionString = QBSettings.GetInstance().GetConnectionString();

				m_qbConnection = new QBConnectionManager(connectionString, parentDisconnectHandler, dbDisconnectHandler);

				m_qbConnection.IMMsgReceived += msgReceived;

				m_filterToThisCompanyFileOnly = true;
			}
			else
			{
				throw new System.InvalidOperationException("Unable to open shared memory with FenriVex");
			}

			m_connectedUsersList = new List<QBMsgAddressee>();

			m_threadSafetyObject = new Control();
			// Invoke and BeginInvoke on this control run on the creating thread, so that thread
			// must run a message loop.
			m_threadSafetyObject.CreateControl(); //force handle creation

			m_dbDisconnectedHandler = dbDisconnectHandler;
		}

		private void OnMsgReceived(object sender, IMMsgReceivedEventArgs e)
		{
			// Invoke is synchronous: the calling thread waits until the main thread has handled
			// the message.
			if (m_threadSafetyObject.InvokeRequired)
			{
				IMMsgReceivedHandler handler = new IMMsgReceivedHandler(OnMsgReceived);

				object[] passedParams = { sender, e };

				m_threadSafetyObject.Invoke(handler, passedParams);
			}
			else
			{
				HandleReceivedMsg(e);
			}
		}

		/// <summary>
		/// The lock is held only for the comparison. Replacing the list happens on the main thread
		/// in UpdateForChangeInConnectedUsers.
		/// </summary>
		private void OnCheckForChangeInConnectedUsers(object state)
		{
			IList<QBMsgAddressee> updatedUserList = null;

			bool bRfrshUserList = false;

			if (m_qbConnection.IsConnected())
			{
				try
				{
					updatedUserList = m_qbConnection.GetUserList(m_includeSelfInUserList);

					lock (m_connectedUsersListLock)
					{
						if (!QBMsgAddressee.EqualSet(m_connectedUsersList, updatedUserList))
						{
							bRfrshUserList = true;
						}
					}
				}
				catch (InvalidOperationException e)
				{
					// the method GetUserList fails sometimes when the QB session manager fails.
					// The session will eventually be restablished, but we can ignore the error for now
					Logger.WriteToLog("Polling for user list changes FAILED.", e);
				}
			}
			else
			{
				m_dbDisconnectedHandler();
			}

			if (bRfrshUserList)
			{
				// we need to invoke if we are not on the main thread
				if (m_threadSafetyObject.InvokeRequired)
				{
					UserListMethodInvoker userListAssignment = new UserListMethodInvoker(UpdateForChangeInConnectedUsers);

					object[] passedParams = { updatedUserList };

					// BeginInvoke returns at once, so the timer thread does not wait for the UI
					// update.
					m_threadSafetyObject.BeginInvoke(userListAssignment, passedParams);
				}
				else
				{
					UpdateForChangeInConnectedUsers(updatedUserList);
				}
			}
		}

		private IList<QBMsgAddressee> DuplicateUserList()
		{
			IList<QBMsgAddressee> userList = null;

			lock (m_connectedUsersListLock)
			{
				userList = new List<QBMsgAddressee>(m_connectedUsersList);
			}

			return userList;
		}

		private void HandleReceivedMsg(IMMsgReceivedEventArgs e)
		{
			AssertOnMainThread();

			Logger.DebugWriteToLog("Message: {0} received from user: {1}", e.Msg.Action, e.Msg.Sender.Name);

			switch (e.Msg.Action)
			{
				case QBInterAppCmds.ActionsToQB.SENDER_JOINING:
					{
						// Only the first join notice from a user stores their info and raises
						// UserEntered; repeats are ignored.
						if (AddUserToConnectedUsersList(e.Msg.Sender))
						{
							QBMsgUserInfo userInfo = JSONHelpers.FromJSON<QBMsgUserInfo>(e.Msg.Xtra);

							if (null != userInfo)
							{
								SetUserInfoForAddress(e.Msg.Sender, userInfo);
							}

							UserEventArgs eventArgs = new UserEventArgs(e.Msg.Sender);

							OnUserEntered(eventArgs);

							Logger.DebugWriteToLog("User:{0} logged into QB", e.Msg.Sender.Name);

							LogConnectedUsersList();
						}
						break;
					}
				case QBInterAppCmds.ActionsToQB.SENDER_LEAVING:
					{
						if (RemoveUserFromConnectedUsersList(e.Msg.Sender))
						{
							RemoveUserInfoForAddress(e.Msg.Sender);

							UserEventArgs eventArgs = new UserEventArgs(e.Msg.Sender);

							Logger.DebugWriteToLog("User:{0} left QB", e.Msg.Sender.Name);

							OnUserLeft(eventArgs);
						}
						break;
					}
				case QBInterAppCmds.ActionsToQB.SENDER_STATUS_CHANGE:
					{
						// A status change from an unknown user adds them to the list without
						// raising UserEntered.
						if (HaveUserInConnectedUsersList(e.Msg.Sender) || AddUserToConnectedUsersList(e.Msg.Sender))
						{
							QBMsgUserInfo userInfo = JSONHelpers.FromJSON<QBMsgUserInfo>(e.Msg.Xtra);

							if (null != userInfo)
							{
								SetUserInfoForAddress(e.Msg.Sender, userInfo);
							}

							UserEventArgs eventArgs = new UserEventArgs(e.Msg.Sender);

							OnUserStatusChange(eventArgs);

							Logger.DebugWriteToLog("User:{0} status changed to {1}", e.Msg.Sender.Name, (null != userInfo) ? (object)userInfo.Status : null);
						}
						break;
					}
				case QBInterAppCmds.ActionsToQB.REQUEST_USER_STATUS_IF_DIFFERENT:
					{
						CheckIfOurUserStatusIsDifferent(e);
						break;
					}
				case QBInterAppCmds.ActionsToQB.SEND_TEXT:
					{
						QBMsgParamDelegate conversationMsgReceivedCb = null;

						// A registered callback takes priority over the new-conversation callback,
						// and TextReceived is raised in both cases.
						if (m_conversationIdToWindowMap.TryGetValue(e.Msg.ConvId, out conversationMsgReceivedCb) && conversationMsgReceivedCb != null)
						{
							conversationMsgReceivedCb(e.Msg);
						}
						else if (m_newConversationCallback != null)
						{
							m_newConversationCallback(e.Msg);
						}

						OnTextReceived(e);
						break;
					}
				default:
					{
						// we only support action messages here, so ignore if it begins with QBInterAppCmds.ActionsToQB.SEND_TEXT
						if (QBInterAppCmds.ActionsToQB.SEND_TEXT > e.Msg.Action)
						{
							Logger.WriteToLog("Received action {0} from user {1}", e.Msg.Action, e.Msg.Sender.Name);
							OnActionReceived(e);
						}
						else
						{
							Logger.WriteToLog("ERROR: Action received we don't understand. ACTION: {0}   USER: {1}", e.Msg.Action, e.Msg.Sender.Name);
						}
						break;
					}
			}
		}

		private void SetThisUserStatus(UserStatus newStatus)
		{
			AssertOnMainThread();

			Logger.DebugWriteToLog("Setting {0}'s status to {1}", ThisUser.Name, newStatus.Text);

			// Only updates local storage; callers send the broadcast separately.
			SetUserInfoForAddress(ThisUser, new QBMsgUserInfo(ThisUser, newStatus));
		}

		private void OnUserEntered(object state)
		{
			AssertOnMainThread();

			try
			{
				UserEventArgs args = (UserEventArgs)state;

				UserEventHandler handler = this.UserEntered;

				if (handler != null)
				{
					handler(this, args);
				}
			}
			catch { }
		}

		private void OnUserLeft(object state)
		{
			AssertOnMainThread();

			try
			{
				UserEventArgs args = (UserEventArgs)state;

				UserEventHandler handler = this.UserLeft;

				if (handler != null)
				{
					handler(this, args);
				}
			}
			catch { }
		}

		private void OnUserStatusChange(object state)
		{
			AssertOnMainThread();

			try
			{
				UserEventArgs args = (UserEventArgs)state;

				UserEventHandler handler = this.UserStatusChanged;

				if (handler != null)
				{
					handler(this, args);
				}
			}
			catch { }
		}

		private void OnThisUserEntering()
		{
			AssertOnMainThread();

			QBIMMsg newMsg = CreateMsgToAllUsers(QBInterAppCmds.ActionsToQB.SENDER_JOINING);

			newMsg.Xtra = JSONHelpers.AsJSON(GetUserInfoForAddress(ThisUser));

			SendIndividualMessageToAllRecipients(newMsg, ConvIdsOption.DontCare);
		}

		private void OnThisUserLeaving()
		{
			AssertOnMainThread();

			QBIMMsg newMsg = CreateMsgToAllUsers(QBInterAppCmds.ActionsToQB.SENDER_LEAVING);

			SendIndividualMessageToAllRecipients(newMsg, ConvIdsOption.DontCare);

			// give time for messages to be sent before we shut down
			Thread.Sleep(500);
		}

		private void OnThisUserStatusChange()
		{
			AssertOnMainThread();

			QBIMMsg statusChangeMsg = CreateMsgToAllUsers(QBInterAppCmds.ActionsToQB.SENDER_STATUS_CHANGE);

			statusChangeMsg.Xtra = JSONHelpers.AsJSON(GetUserInfoForAddress(ThisUser));

			SendIndividualMessageToAllRecipients(statusChangeMsg, ConvIdsOption.DontCare);
		}

		private QBIMMsg CreateMsgToAllUsers(QBInterAppCmds.ActionsToQB action)
		{
			AssertOnMainThread();

			// Recipients are a snapshot of the cache, which includes ThisUser when
			// m_includeSelfInUserList is true.
			return new QBIMMsg(ThisUser, DuplicateUserList(), action);
		}

		private void RequestOtherUsersStatus()
		{
			AssertOnMainThread();

			// Setup a timer to do the actual request. This is done because there is a chance we will get called
			// before our infrastructure is setup, so we will delay until our room is setup
			System.Windows.Forms.Timer t = new System.Windows.Forms.Timer();
			t.Interval = 1000;
			t.Tick += new EventHandler(timer_RequestOtherUsersStatus);
			// start the timer, when it hits, it will request users status
			t.Start();
		}

		private void timer_RequestOtherUsersStatus(object sender, EventArgs e)
		{
			AssertOnMainThread();

			System.Windows.Forms.Timer t = sender as System.Windows.Forms.Timer;
			if (t != null)
			{
				// stop the timer so it doesn't fire if we get called again.
				t.Stop();
			}

			foreach (QBMsgAddressee addressee in DuplicateUserList())
			{
				// Each user is sent the info stored for them. CheckIfOurUserStatusIsDifferent on
				// their side replies only if their real status differs.
				QBIMMsg reqMsg = new QBIMMsg(ThisUser, addressee, QBInterAppCmds.ActionsToQB.REQUEST_USER_STATUS_IF_DIFFERENT);

				reqMsg.Xtra = JSONHelpers.AsJSON(GetUserInfoForAddress(addressee));

				SendMessage(reqMsg);
			}
		}

		private void CheckIfOurUserStatusIsDifferent(IMMsgReceivedEventArgs e)
		{
			AssertOnMainThread();

			QBMsgUserInfo otherUserInfo = JSONHelpers.FromJSON<QBMsgUserInfo>(e.Msg.Xtra);
			QBMsgUserInfo thisUserInfo = GetUserInfoForAddress(ThisUser);

			// Replies only to the sender, and sends nothing when Xtra does not deserialise.
			if (null != otherUserInfo && !otherUserInfo.Status.Equals(thisUserInfo.Status))
			{
				QBIMMsg changeMsg = new QBIMMsg(ThisUser, e.Msg.Sender, QBInterAppCmds.ActionsToQB.SENDER_STATUS_CHANGE);

				changeMsg.Xtra = JSONHelpers.AsJSON(thisUserInfo);

				SendMessage(changeMsg);
			}
		}

		private void OnTextReceived(IMMsgReceivedEventArgs e)
		{
			AssertOnMainThread();

			try
			{
				IMMsgReceivedHandler handler = this.TextReceived;

				if (handler != null)
				{
					handler(this, e);
				}
			}
			catch { }
		}

		private void OnActionReceived(IMMsgReceivedEventArgs e)
		{
			AssertOnMainThread();

			try
			{
				IMMsgReceivedHandler handler = this.ActionReceived;

				if (handler != null)
				{
					handler(this, e);
				}
			}
			catch { }
		}

		private bool AddUserToConnectedUsersList(QBMsgAddressee user)
		{
			AssertOnMainThread();

			int foundIndex = -1;

			lock (m_connectedUsersListLock)
			{
				foundIndex = FindUserInConnectedUsersList(user);

				// add new user to list
				if (foundIndex == -1)
				{
					m_connectedUsersList.Add(user);
				}
			}

			//return true if we added the user, false if they were already there
			return (foundIndex == -1);
		}

		private bool RemoveUserFromConnectedUsersList(QBMsgAddressee user)
		{
			AssertOnMainThread();

			int foundIndex = -1;

			lock (m_connectedUsersListLock)
			{
				foundIndex = FindUserInConnectedUsersList(user);

				// remove user from list, if they are in it already
				if (foundIndex != -1)
				{
					m_connectedUsersList.RemoveAt(foundIndex);
				}
			}

			//return true if we found and removed the user, false if we didn't find the user
			return (foundIndex != -1);
		}

		private bool HaveUserInConnectedUsersList(QBMsgAddressee user)
		{
			int foundIndex = -1;

			lock (m_connectedUsersListLock)
			{
				foundIndex = FindUserInConnectedUsersList(user);
			}

			//return true if we found the user
			return (foundIndex != -1);
		}

		/// <summary>
		/// A linear search using Equals that returns -1 when the user is not found.
		/// </summary>
		private int FindUserInConnectedUsersList(QBMsgAddressee user)
		{
			// Must be called with lock

			AssertOnMainThread();

			int retIndex = -1;

			for (int count = 0; count < m_connectedUsersList.Count; count++)
			{
				if (user.Equals(m_connectedUsersList[count]))
				{
					retIndex = count;
					break;
				}
			}

			return retIndex;
		}

		private void LogConnectedUsersList()
		{
		}

		private void UpdateForChangeInConnectedUsers(IList<QBMsgAddressee> newUserList)
		{
			AssertOnMainThread();

			lock (m_connectedUsersListLock)
			{
				int foundCount = 0;
				// Copied before newUserList is changed below; this copy becomes the new cache.
				IList<QBMsgAddressee> currentUserList = new List<QBMsgAddressee>(newUserList);

				foreach (QBMsgAddressee user in m_connectedUsersList)
				{
					bool userFound = false;

					for (int j = 0; j < newUserList.Count; j++)
					{
						if (user.Equals(newUserList[j]))
						{
							userFound = true;
							foundCount++;
							// remove user from newList (mark as already added)
							newUserList[j] = new QBMsgAddressee();
							break;
						}
					}

					// Left this Chat Room Conversation
					if (!userFound)
					{
						// remove saved user info
						RemoveUserInfoForAddress(user);

						OnUserLeft(new UserEventArgs(user));
					}
				}

				// For example, old [A,B] and new [B,C]: A is not found, so UserLeft(A) is raised.
				// B matches, so foundCount is 1, which is less than 2. NotifyAddUsers then sees
				// [placeholder,C] and raises UserEntered(C), and the cache becomes [B,C].
				if (foundCount < newUserList.Count)
				{
					// the new list has users that are not in the old list
					NotifyAddUsers(newUserList);
				}

				m_connectedUsersList = currentUserList;
			}
		}

		private void NotifyAddUsers(IList<QBMsgAddressee> newUsers)
		{
			AssertOnMainThread();

			// Joined this Chat Room Conversation
			foreach (QBMsgAddressee possibleUser in newUsers)
			{
				// Each new user raises UserEntered and is sent a status request carrying the info
				// stored for them.
				if (possibleUser.Name != String.Empty)
				{
					OnUserEntered(new UserEventArgs(possibleUser));

					QBIMMsg reqMsg = new QBIMMsg(ThisUser, possibleUser, QBInterAppCmds.ActionsToQB.REQUEST_USER_STATUS_IF_DIFFERENT);

					reqMsg.Xtra = JSONHelpers.AsJSON(GetUserInfoForAddress(possibleUser));

					SendMessage(reqMsg);
				}
			}
		}

		private void NotifyDropUsers(IList<QBMsgAddressee> oldUsers)
		{
			AssertOnMainThread();

			foreach (QBMsgAddressee user in oldUsers)
			{
				OnUserLeft(new UserEventArgs(user));
			}
		}

		/// <summary>
		/// Throws rather than marshalling, so callers on other threads must Invoke onto the main
		/// thread first.
		/// </summary>
		private void AssertOnMainThread()
		{
			if (m_threadSafetyObject.InvokeRequired)
			{
				throw new System.InvalidOperationException("The calling function must be executed on the main thread");
			}
		}
		#endregion
	}
}
