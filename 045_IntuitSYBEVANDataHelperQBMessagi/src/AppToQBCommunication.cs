/*
 * Gives the whole process one shared wrapper around a QBSharedMemory block, used to post actions
 * to QB along with optional string data. Open must succeed before any other member except IsOpen
 * is used, because AssertIsOpen throws otherwise. To send a string with an action, the sender
 * locks the block, resets the completion signal, writes the data, posts the action, and then waits
 * for that signal before unlocking. GetDataFromQB is the reading side and can raise that signal.
 */
using System;
using Intuit.SYBEVAN.DataHelper;

namespace Intuit.SYBEVAN.DataHelper.QBMessaging
{
	public class AppToQBCommunication
	{
		/// <summary>
		/// Created once by the static constructor, so GetInstance returns this same object on every
		/// call.
		/// </summary>
		private static AppToQBCommunication s_us;
		private QBSharedMemory m_sharedMemory;

		static AppToQBCommunication()
		{
			s_us = new AppToQBCommunication();
		}

		private AppToQBCommunication()
		{
		}

		public static AppToQBCommunication GetInstance()
		{
			return s_us;
		}

		public bool Open()
		{
			// A new wrapper is built on each call, and IsOpen then reports the state of that
			// wrapper.
			m_sharedMemory = new QBSharedMemory();
			return m_sharedMemory.Open();
		}

		public void Close()
		{
			AssertIsOpen();
			m_sharedMemory.Close();
		}

		public bool IsOpen()
		{
			return m_sharedMemory != null && m_sharedMemory.IsOpen();
		}

		public void SendMessageToQB(QBInterAppCmds.ActionsToQB action, uint intData, string strData)
		{
			AssertIsOpen();

			Logger.WriteToLog("Sending action to QB: {0}", action.ToString());

			// Becomes true only when strData is non-empty, so an action with no string is posted
			// without locking or writing the block.
			bool lockMemory = false;

			if (!string.IsNullOrEmpty(strData))
			{
				m_sharedMemory.Lock();
				lockMemory = true;

				// The signal is reset before writing, so the later wait ends only on a completion
				// raised for this data.
				m_sharedMemory.ResetDataTransferCompleteSignal();
				m_sharedMemory.PutInMemory(action, strData);
			}

			QBInterAppCmds.BroadcastAMessageToQB(action, intData, QBInterAppCmds.BroadcastType.Post);

			if (lockMemory)
			{
				// Holding the lock until the completion signal stops other senders from
				// overwriting the block before it has been read.
				m_sharedMemory.WaitForDataTransferCompleteSignal();
				m_sharedMemory.Unlock();
			}
		}

		public void PutDataInSharedMemory(string strData, bool lockMemory)
		{
			AssertIsOpen();

			Logger.WriteToLog("Putting data in shared memory");


			if (lockMemory)
			{
				m_sharedMemory.Lock();
				m_sharedMemory.ResetDataTransferCompleteSignal();
			}

			// Written with an action value of 0, because no action is broadcast here.
			m_sharedMemory.PutInMemory(0, strData);

			if (lockMemory)
			{
				m_sharedMemory.WaitForDataTransferCompleteSignal();
				m_sharedMemory.Unlock();
			}
		}

		public string GetDataFromQB(bool clearMemory, bool signalDataTransferCompleted)
		{
			AssertIsOpen();

			// ClearMemory clears the block after reading; without it the block stays for another reader.
			QBSharedMemory.DataSecurity dataSecurityLevel = (clearMemory) ? QBSharedMemory.DataSecurity.ClearMemory : 0;

			string retData = m_sharedMemory.RetrieveFromMemory(dataSecurityLevel);

			if (signalDataTransferCompleted)
			{
				// Raising this signal releases a sender waiting in SendMessageToQB or
				// PutDataInSharedMemory.
				m_sharedMemory.SignalDataTransferComplete();
			}

			return retData;
		}

		/// <summary>
		/// Guards every member except Open, IsOpen and GetInstance.
		/// </summary>
		private void AssertIsOpen()
		{
			if (!IsOpen())
			{
				throw new System.InvalidOperationException("Error app communication must be Open!");
			}
		}
	}
}
