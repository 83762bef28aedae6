/*
 * Builds a machine identifier by reading the system product UUID and the first physical disk's
 * serial number through WMI. GetDeviceID runs both queries, then GenerateDeviceId joins the
 * trimmed values and returns the lowercase hex SHA-1 of their UTF-8 bytes. A missing value or any
 * thrown exception yields one fixed default string instead. GetHostingProviderName separately
 * reads a hosting provider name from an environment variable.
 */
using Intuit.Applications.ProSeries.Utils.DeviceID.Interfaces;
using Intuit.Applications.ProSeries.UtilsLog;
using System;
using System.Management;

namespace Intuit.Applications.ProSeries.Utils.DeviceID
{
    public class IRSDeviceID : IDeviceID
    {
        /// <summary>
        /// Returned both for a missing WMI value and for a caught exception, so callers cannot tell
        /// the two cases apart by the result.
        /// </summary>
        private const string FAILURE_DEVICEID_DEFAULT = @"6c9b1a35775087dbdb8a6d25eca509c7f6c27838";
        private static readonly ILogWrapper _Logger = new LogWrapper(typeof(IRSDeviceID).FullName);
        public string GetDeviceID()
        {
            try
            {
                string systemUUID = GetSystemUUID();
                string physicalDriveSerialNumber = GetPhysicalDriveSerialNumber();

                return GenerateDeviceId(systemUUID, physicalDriveSerialNumber);
            }
            catch (Exception ex)
            {
                _Logger.Error("Failed to generate device id", ex);
                return FAILURE_DEVICEID_DEFAULT;
            }
        }
        public string GetHostingProviderName()
        {
            try
            {
                String hostingName = Environment.GetEnvironmentVariable("HOSTING_PROVIDER_NAME");
                // An unset variable gives null and an empty one gives an empty string; both become
                // "NA", while "Unavailable" signals a thrown exception.
                if (String.IsNullOrEmpty(hostingName))
                {
                    hostingName = "NA";
                }
                return hostingName;
            }
            catch (Exception ex)
            {
                _Logger.Error("Failed to get hosting environment variable value", ex);
                return "Unavailable";
            }
        }
	
        private string GenerateDeviceId(string systemUUID, string physicalDriveSerialNumber)
        {
            if (String.IsNullOrEmpty(systemUUID) || String.IsNullOrEmpty(physicalDriveSerialNumber))
            {
                return FAILURE_DEVICEID_DEFAULT;
            }

            // Whitespace-only values pass the check above and add nothing here; other values are
            // trimmed, so " AB " and "CD" give "ABCD".
            string computedId = String.IsNullOrWhiteSpace(systemUUID) ? "" : systemUUID.Trim();
            computedId += String.IsNullOrWhiteSpace(physicalDriveSerialNumber) ? "" : physicalDriveSerialNumber.Trim();
            byte[] computedIdBytes = new System.Text.UTF8Encoding().GetBytes(computedId);
            System.Security.Cryptography.SHA1CryptoServiceProvider sha1 = new System.Security.Cryptography.SHA1CryptoServiceProvider();
            // SHA-1 yields 20 bytes, which SoapHexBinary renders as 40 uppercase hex characters;
            // ToLower makes the returned id lowercase.
            return new System.Runtime.Remoting.Metadata.W3cXsd2001.SoapHexBinary(sha1.ComputeHash(computedIdBytes)).ToString().ToLower();
        }

        private string GetPhysicalDriveSerialNumber()
        {
            String diskserial = null;
            // Matches only the drive whose DeviceID is \\.\PHYSICALDRIVE0, so only the first
            // physical disk counts.
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_DiskDrive where DeviceID='\\\\\\\\.\\\\PHYSICALDRIVE0'");
            foreach (ManagementObject queryObj in searcher.Get())
            {
                diskserial = (string)queryObj["SerialNumber"];
                // If no row has a non-blank serial, the last row's value is returned, possibly
                // blank; with no rows the result stays null.
                if (!String.IsNullOrWhiteSpace(diskserial))
                {
                    break;
                }
            }
            return diskserial;
        }

        private string GetSystemUUID()
        {
            String baseserial = null;
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_ComputerSystemProduct");
            foreach (ManagementObject queryObj in searcher.Get())
            {
                // Same rule as the drive serial: the first non-blank UUID wins, otherwise the last
                // value seen or null.
                baseserial =  (string)queryObj["UUID"];
                if (!String.IsNullOrWhiteSpace(baseserial))
                {
                    break;
                }
            }
            return baseserial;
        }
    }
}
