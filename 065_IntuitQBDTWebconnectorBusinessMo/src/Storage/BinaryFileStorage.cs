using Intuit.QBDT.Webconnector.Logger;
using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;

namespace Intuit.QBDT.Webconnector.BusinessModel.Core.Storage
{
    /// <summary>
    /// Binary file storage to store data into local file.
    /// </summary>
    public class BinaryFileStorage : IFileStorage, IStorage<string>
    {
        /// <summary>
        /// Gets the file path associated with this storage.
        /// </summary>
        public string FilePath { get; private set; }

        /// <summary>
        /// Creates an instance of <see cref="BinaryFileStorage"/>
        /// </summary>
        /// <param name="filePath"></param>
        public BinaryFileStorage(string filePath)
        {
            this.FilePath = filePath;
        }

        #region IStorage
        /// <summary>
        /// Get the stored content against the key.
        /// </summary>
        /// <param name="key">Key against string needs to retrieve.</param>
        /// <returns>Stored string against the key</returns>
        public string Get(string key)
        {
            // A rooted key replaces FilePath entirely under Path.Combine.
            string fullPath = Path.Combine(FilePath, key);
            if (File.Exists(fullPath))
            {
                return Encoding.UTF8.GetString(File.ReadAllBytes(fullPath));
            }
            // A missing file yields an empty string, not null, so an empty stored value and a
            // missing one look the same.
            return string.Empty;
        }

        /// <summary>
        /// Stores the content agains the key.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="content"></param>
        public void Store(string key, string content)
        {
            string fullPath = Path.Combine(FilePath, key);
            // The folder is created on the first store.
            if (!Directory.Exists(FilePath))
            {
                Directory.CreateDirectory(FilePath);
            }
            if (!File.Exists(fullPath))
            {
                // The file is created empty first so its ACL can be checked and widened before
                // content is written. An existing file keeps its current permissions.
                File.Create(fullPath).Dispose();

                // Check modify access should be granted
                if (!CheckModifyAccessForSID(fullPath, @"S-1-1-0"))
                {
                    GrantModifyAccessForEveryone(fullPath);
                }
            }
            // Overwrites the whole file as UTF-8 without a byte order mark.
            File.WriteAllBytes(fullPath, Encoding.UTF8.GetBytes(content));
        }
        #endregion // IStorage
        #region Others
        /// <summary>
        /// Attemptes to check whether modify access has been granted to identity reference or not
        /// </summary>
        /// <param name="filePath">path to the file.</param>
        /// <param name="SID">Security Identifier</param>
        /// <returns>true, if modify access has been granted else false.</returns>
        private bool CheckModifyAccessForSID(string filePath, string SID)
        {
            bool fullControl = false;
            try
            {
                // Explicit and inherited rules are both read, as SIDs, so they compare with the
                // SID string.
                foreach (FileSystemAccessRule rule in File.GetAccessControl(filePath).GetAccessRules(true, true, typeof(SecurityIdentifier)))
                {
                    if (rule.IdentityReference.Value == SID)
                    {
                        // One Allow rule that includes Modify rights is enough to return true.
                        if (rule.AccessControlType == AccessControlType.Allow && rule.FileSystemRights.HasFlag(FileSystemRights.Modify))
                        {
                            fullControl = true;
                            break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // An error counts as "no access", so the caller then tries to grant it.
                Log.Warning(string.Format("Error occurred while retrieving access rights on QBConfiguration file. {0}", e.ToString()));
            }

            return fullControl;
        }

        /// <summary>
        /// Attempts to grant Modify access to the file path for Everyone.
        /// </summary>
        /// <param name="filePath">Path to the file.</param>
        private void GrantModifyAccessForEveryone(string filePath)
        {
            try
            {
                if (System.IO.File.Exists(filePath))
                {
                    System.IO.FileInfo fileInfo = new System.IO.FileInfo(filePath);
                    System.Security.AccessControl.FileSecurity fileSecurity = fileInfo.GetAccessControl();
                    // WorldSid is the same Everyone group as S-1-1-0, built without a domain.
                    System.Security.Principal.SecurityIdentifier securityIdentifier = new System.Security.Principal.SecurityIdentifier(System.Security.Principal.WellKnownSidType.WorldSid, null);
                    // The rule covers this file only; nothing is inherited or propagated.
                    fileSecurity.AddAccessRule(new System.Security.AccessControl.FileSystemAccessRule(securityIdentifier, System.Security.AccessControl.FileSystemRights.Modify, System.Security.AccessControl.InheritanceFlags.None, System.Security.AccessControl.PropagationFlags.NoPropagateInherit, System.Security.AccessControl.AccessControlType.Allow));
                    fileInfo.SetAccessControl(fileSecurity);
                }
            }
            catch (Exception e)
            {
                // Failure is only logged; the file keeps its default permissions and Store still
                // writes the content.
                Log.Warning(string.Format("QBConfiguration file will be created with current user access rights. Unable to grant full access as an exception occuured : {0}", e.ToString()));
            }
        }
        #endregion // Others
    }
}
