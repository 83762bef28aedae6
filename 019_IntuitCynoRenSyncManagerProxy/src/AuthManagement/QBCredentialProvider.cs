/*
 * Creates and deletes the sync user credentials through native Prefs.dll calls. CreateNew lets the
 * native side fill an interop struct passed by reference, treats a zero status as failure, and
 * copies the struct into a managed QBCredentials. While copying, it trims the username and
 * password buffers to the lengths the native side reports.
 */
using Intuit.CynoRen.SyncManagerProxy.Common;
using Intuit.CynoRen.SyncManagerServiceCommonTypes;
using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace Intuit.CynoRen.SyncManagerProxy.AuthManagement
{
    internal class QBCredentialProvider : IQBCredentialProvider
    {
        /// <summary>
        /// Native method to create new credentials within QB
        /// </summary>
        /// <returns></returns>
        [DllImport("Prefs.dll", EntryPoint = "?PrefUserAddSMUser@@YAGPAUSMNewUserInfoTag@@@Z", CallingConvention = CallingConvention.Cdecl)]
        private static extern UInt16 PrefUserAddSMUser(ref QBCredentialsInterop credentials);

        /// <summary>
        /// Native method to delete the sync users within QB
        /// </summary>
        /// <returns></returns>
        [DllImport("Prefs.dll", EntryPoint = "?DeleteSMUsers@@YAXXZ")]
        private static extern UInt16 DeleteSMUsers();

        /// <summary>
        /// Creates new credentials within QB
        /// </summary>
        /// <returns></returns>
        public QBCredentials CreateNew()
        {
            // The struct starts with default values; PrefUserAddSMUser writes the generated
            // credentials into it through the ref parameter.
            QBCredentialsInterop newCreds = new QBCredentialsInterop();

            int res = PrefUserAddSMUser(ref newCreds);
            // Only a zero status counts as failure; any nonzero value is taken as success.
            if (res == 0)
            {
                throw new CFAuthorizationException(CompanyFileAuthorizationStatusCodes.InternalErrorOccurred, 
                                                   "An error occurred while creating QB credentials");
            }

            var cred = new QBCredentials();
            cred.CredentialProviderVersion = newCreds.CredentialProviderVersion;
            cred.ExtraData = newCreds.ExtraData;
            // The arrays are sized from the reported lengths rather than from the interop buffers,
            // which may hold extra unused bytes.
            cred.Password = new byte[newCreds.LengthPassword];
            cred.Username = new byte[newCreds.LengthUsername];

            // Take keeps only the leading bytes; for example, if LengthPassword is 8, only the
            // first 8 bytes of the password buffer are copied.
            newCreds.Password.Take(newCreds.LengthPassword).ToArray().CopyTo(cred.Password, 0);
            newCreds.Username.Take(newCreds.LengthUsername).ToArray().CopyTo(cred.Username, 0);

            return cred;
        }

        /// <summary>
        /// Deletes credentials within QB
        /// </summary>
        /// <returns></returns>
        public void DeleteSyncManagerUsers()
        {
            // The UInt16 returned by the native call is not read, so this method reports nothing
            // to its caller.
            DeleteSMUsers();
        }
    }
}
