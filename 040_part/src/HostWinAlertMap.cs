/*
 * Keeps a static lookup from alert window handles to alert names that every caller in the process
 * shares. Adding a handle that is already present keeps the first name, and removing an unknown
 * handle does nothing. Looking up an unknown handle returns null rather than throwing.
 */
using System;
using System.Collections.Generic;

//Class to host a Map of Host window and Alert Name
	class HostWinAlertMap
	{
		public static void AddNewItem(IntPtr alertWinHandle, String alertName)
		{
			if(!winAlertMap.ContainsKey(alertWinHandle))
			{
				winAlertMap.Add(alertWinHandle,alertName);
			}
		}

		public static void RemoveItem(IntPtr alertWinHandle)
		{
			if(winAlertMap.ContainsKey(alertWinHandle))
			{
				winAlertMap.Remove(alertWinHandle);
			}
		}

		public static String GetAlertForHostWin(IntPtr alertWinHandle)
		{
			if(winAlertMap.ContainsKey(alertWinHandle))
			{
				return winAlertMap[alertWinHandle];
			}
			else
			{
				return null;
			}
		}

		public static void ClearAll()
		{
			winAlertMap.Clear();
		}

		private static Dictionary<IntPtr, String> winAlertMap = new Dictionary<IntPtr,String>();
	};
