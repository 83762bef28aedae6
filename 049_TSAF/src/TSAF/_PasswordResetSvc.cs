/*
 * Declares the COM contract for the password-reset calls: token requests and checks by hashed
 * e-mail, key decryption and re-encryption, and request updates, most of them scoped by a file
 * GUID and major version.
 */
using System.Runtime.InteropServices;

namespace TSAF
{
    /// <summary>
    /// COM interface of TSAF.PasswordResetSvc. Every call but SetUrlTidAndToken returns a PwdRstSvcStatus as int.
    /// </summary>
    [ComVisible(true)]
    public interface _PasswordResetSvc
    {
        void SetUrlTidAndToken(string requestUrl, string authToken);

        /// <summary>
        /// The return value carries the status, so the list and its count come back through the ref
        /// parameters.
        /// </summary>
        int GetEmailsContentsList(string primaryAdminKey, string secondaryAdminKey, string backupAdminKey, string primaryKeyType,
            string fileGUID, string majorVersion, ref string emailContentsList, ref int emailContentsListCount);

        int InitiateTokenRequestForEmail(string adminKey, string hashedEmail, string keyType, string fileGUID, string majorVersion);

        int ValidateToken(string token, string hashedEmail, string fileGUID, string majorVersion);

        /// <summary>
        /// The decrypted password comes back through ref password, separate from the status.
        /// </summary>
        int ValidateTokenAndDecryptKey(string token, string adminKey, string hashedEmail, string fileGuid, string majorVersion, ref string password);

        int UpdateRequest(string token, string result, string statusLog);

        /// <summary>
        /// The old and new passwords go in, and the resulting key comes back through ref
        /// encryptedKey.
        /// </summary>
        int GetEncryptedKey(string adminKey, string oldPassword, string newPassword, string fileGUID, string majorVersion, ref string encryptedKey);

        int ValidateSecondaryCACIEmailAndSendToken(string sboAdminKey, string accountantAdminKey, string backupAdminKey, string emailId,
            string fileGUID, string majorVersion, ref string secondaryCACIEmailContents);
    }
}
