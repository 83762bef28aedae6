using System;
using System.Data;
using System.Net;
using System.Management;

using Intuit.SYBEVAN.DataHelper.CFScan;


namespace Intuit.SYBEVAN.DataHelper.QBServerUtilityMgr
{
	/// <summary>
	///  This file contains the implementation of a class that programmatically retrieves and 
	///  stores various operating system properties     
	/// </summary>
	class SystemInfo
	{
		#region Private Member Variables

		private string			m_OSVersion;
		private string			m_OSBuildNumber;
		private string			m_OSServicePack;
		private string			m_IPAddress;
		private string			m_Processor;
		private string			m_TotalMemory;
		private string			m_FreeMemory;

		#endregion Private Member Variables 

		#region Constants

		public const string kDEFAULT_VALUE			= "Unable to retrieve value";
		// Win32 system property strings
		private const string PROPERTY_BUILDNUMBER	= "BuildNumber";
		private const string PROPERTY_VERSION		= "Version";
		private const string PROPERTY_SEVICEPACK	= "CSDVersion";
		private const string PROPERTY_TOTAL_RAM		= "TotalPhysicalMemory";
		private const string PROPERTY_FREE_RAM		= "FreePhysicalMemory";
		private const string PROPERTY_PROCESSOR_NAME= "Name";

		// Win32 Classes
		private const string WIN32_CLASS_OPERATING_SYS	= "Win32_OperatingSystem";
		private const string WIN32_CLASS_COMPUTER_SYS	= "Win32_ComputerSystem";
		private const string WIN32_CLASS_PROCESSOR		= "Win32_Processor";

		// Query
		private const string QUERY_SELECT_FROM_FORMAT	= "SELECT {0} FROM {1}";
		/// <summary>
		/// DriveType 3 is a local fixed disk, so network, removable and optical drives are left
		/// out.
		/// </summary>
		private const string QUERY_LOCALDRIVE_INFO		= "SELECT Name,Size,FreeSpace FROM Win32_LogicalDisk WHERE DriveType=3";

		//Local Drive Info
		private const string PROPERTY_DRIVE_NAME		= "Name";
		internal const string TBL_COLUMN_DRIVE_NAME		= "Drive Letter";

		private const string PROPERTY_DRIVE_FREESPACE	= "FreeSpace";
		internal const string TBL_COLUMN_DRIVE_FREESPACE= "Free Space";

		private const string PROPERTY_DRIVE_SIZE		= "Size";
		internal const string TBL_COLUMN_DRIVE_SIZE		= "Total Size";

		// Data Type string
		private const string SYSTEM_TYPE_STRING		    = "System.String";

		//file path
		private const string BACKSLASH					= "\\";


		#endregion Constants 
	
		#region Constructor & Initialization 

		/// <summary>
		/// All WMI values are read once here, so the properties keep the state from when the object
		/// was built.
		/// </summary>
		internal SystemInfo()
		{
			InitializeOSData();
		}
		#endregion Constructor & Initialization 

		#region Accessor Functions

		// MachineName
		internal string MachineName
		{
			// Read from DNS on every call and upper-cased; it is not cached like the other values.
			get	{ return Dns.GetHostName().ToUpper(); }
		}

		// IPAddress
		internal string IPAddress
		{
			get	{ return m_IPAddress; }
		}

		internal static string GetSystemIPAddress()
		{
			//get the ip - based on the first address returned 
			string ipAddress = "";
			try
			{
				// Dns.GetHostByName is marked obsolete but still works. When several addresses
				// exist, which one comes first is up to DNS, so it may be an IPv6 or adapter
				// address.
				IPAddress [] arAddresses = Dns.GetHostByName(Dns.GetHostName()).AddressList;
				if(arAddresses.Length > 0)
				{
					ipAddress = arAddresses[0].ToString();
				}
			}
			catch(Exception ex)
			{
				Logger.WriteToLog("Unable to obtain machines IP Address",ex);
			}
			return ipAddress;
		}


		// Version number of the OS
		internal string OSVersion
		{
			get	{return m_OSVersion;}
		}

		// Build number of the OS
		internal string OSBuildNumber
		{
			get	{return m_OSBuildNumber;}
		}

		// Service pack installed
		internal string OSServicePack
		{
			get	{return m_OSServicePack;}
		}

		// Total system memory
		internal string TotalMemory
		{
			get	{return m_TotalMemory;}
		}
		// Free system memory
		internal string FreeMemory
		{
			get	{return m_FreeMemory;}
		}

		// System processor
		internal string ProcessorName
		{
			get	{return m_Processor;}
		}

		#endregion Accessor Functions
		#region System Data Initialization Methods
		
		/// <summary>
		/// Initialize system properties retrived from system
		/// </summary>
		private void InitializeOSData()
		{
			// Initialize OS-specific data
			m_OSVersion			= GetSystemPropertyString(PROPERTY_VERSION, WIN32_CLASS_OPERATING_SYS);
			m_OSBuildNumber		= GetSystemPropertyString(PROPERTY_BUILDNUMBER, WIN32_CLASS_OPERATING_SYS);
			m_OSServicePack		= GetSystemPropertyString(PROPERTY_SEVICEPACK, WIN32_CLASS_OPERATING_SYS);
			m_Processor			= GetSystemPropertyString(PROPERTY_PROCESSOR_NAME, WIN32_CLASS_PROCESSOR);
			// FreePhysicalMemory is reported in kilobytes, TotalPhysicalMemory below in bytes; free
			// memory is kept in bytes too.
			m_FreeMemory		= GetSystemPropertyString(PROPERTY_FREE_RAM, WIN32_CLASS_OPERATING_SYS);
			if (ulong.TryParse(m_FreeMemory, out ulong freeKB)) m_FreeMemory = (freeKB * 1024).ToString();
			m_TotalMemory		= GetSystemPropertyString(PROPERTY_TOTAL_RAM, WIN32_CLASS_COMPUTER_SYS);
			m_IPAddress			= GetSystemIPAddress();
		}


		/// <summary>
		/// Executed WMI query to get system data
		/// </summary>
		/// <param name="systemProperty"> Name of the property to retrieve</param>
		/// <param name="win32Class"> name of the class containing the property</param>
		/// <returns> Value of the system property</returns>

		private string GetSystemPropertyString(string systemProperty, string win32Class)
		{
			// Returned unchanged when the query fails or returns no rows, so callers show this
			// text instead of getting null.
			string propertyValue	= kDEFAULT_VALUE;
			// query the corresponding OS class for the needed property
			try
			{
				ManagementObjectSearcher managementObjectSearcher = new ManagementObjectSearcher(string.Format(QUERY_SELECT_FROM_FORMAT, systemProperty, win32Class));
				
				// When several instances are returned, such as several processors, the last one
				// wins.
				foreach (ManagementObject systemProp in managementObjectSearcher.Get())
				{
					// A null property value throws here and is caught below, so the default text
					// is used for it.
					propertyValue	=	systemProp[systemProperty].ToString();
				}
				
			}
			catch (Exception ex)
			{
				Logger.WriteToLog(string.Format("Unable to retrieve system property {0} from class {1}",systemProperty,win32Class),ex);
			}	
			return propertyValue;
		}

		/// <summary>
		/// Called to get the local hard disk partion info of all the partions flagged as hard disks
		/// </summary>
		static internal DataTable GetLocalDrivesInfo()
		{
			DataTable localDriveInfoTable =new DataTable("DriveInfoTable");
			//create the columns for the table first
			try
			{
				DataColumn nameCol				= new DataColumn();
				nameCol.DataType				= System.Type.GetType(SYSTEM_TYPE_STRING);
				nameCol.ColumnName				= TBL_COLUMN_DRIVE_NAME;
				localDriveInfoTable.Columns.Add(nameCol);
			
				DataColumn freeSpaceCol			= new DataColumn();
				freeSpaceCol.DataType			= System.Type.GetType(SYSTEM_TYPE_STRING);
				freeSpaceCol.ColumnName			= TBL_COLUMN_DRIVE_FREESPACE;
				localDriveInfoTable.Columns.Add(freeSpaceCol);

				DataColumn sizeCol				= new DataColumn();
				sizeCol.DataType				= System.Type.GetType(SYSTEM_TYPE_STRING);
				sizeCol.ColumnName				= TBL_COLUMN_DRIVE_SIZE;
				localDriveInfoTable.Columns.Add(sizeCol);

				// Adding the table to a DataSet ties it to that set; the DataSet itself is not
				// used afterwards.
				DataSet dataSet							= new DataSet();
				dataSet.Tables.Add(localDriveInfoTable);

				// query the corresponding OS class for the needed property
				ManagementObjectSearcher managementObjectSearcher = new ManagementObjectSearcher(QUERY_LOCALDRIVE_INFO);
				
				foreach (ManagementObject driveProp in managementObjectSearcher.Get())
				{
					DataRow driveRecord			= localDriveInfoTable.NewRow();
					// "C:" becomes "C:\" so the value can be used as a root path.
					driveRecord[TBL_COLUMN_DRIVE_NAME]		=	driveProp[PROPERTY_DRIVE_NAME].ToString() + BACKSLASH;
					// Sizes are raw byte counts kept as text, with no formatting.
					driveRecord[TBL_COLUMN_DRIVE_FREESPACE]	=	driveProp[PROPERTY_DRIVE_FREESPACE].ToString();
					driveRecord[TBL_COLUMN_DRIVE_SIZE]		=	driveProp[PROPERTY_DRIVE_SIZE].ToString();
					localDriveInfoTable.Rows.Add(driveRecord);
					
				}
				
			}
			catch (Exception ex)
			{
				Logger.WriteToLog("Unable to retrieve local hard disk info",ex);
			}	
			// On failure, the table keeps whatever rows were added before the error and may be
			// empty with all columns defined.
			return localDriveInfoTable;
		}
		#endregion System Data Initialization Methods
	}
}
