/*
 * Holds the File Manager login and writes it to disk as XML encrypted with the Windows data
 * protection API for the current user. Passwords are kept only as salted PBKDF2 hashes, newest
 * first, so PasswordHashes[0] is the current password and the rest serve the recent-password
 * check. ToXml and FromXml give the same XML for the stored file and for backups.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using QfmCommon.Utilities;

namespace QfmController
{
    /// <summary>
    /// The password vault: the File Manager login (user name, salted password hashes, the two challenge questions
    /// and answers), kept in Vault.dat in the data folder, protected for the current user.
    /// </summary>
    internal class Vault
    {
        /// <summary>
        /// SetLogin keeps at most this many hashes: the current password and the two before it.
        /// </summary>
        private const int _recentPasswords = 3;
        /// <summary>
        /// Extra entropy given to both Protect and Unprotect; the same bytes must be used for both
        /// or the stored file cannot be read.
        /// </summary>
        private static readonly byte[] _entropy = Encoding.UTF8.GetBytes("QfmVault");

        public string UserName = string.Empty;
        /// <summary>
        /// One salt, made once in SetLogin and then kept, is used for every hash, so older hashes
        /// can be compared with a new password's hash.
        /// </summary>
        public string Salt = string.Empty;
        public List<string> PasswordHashes = new List<string>();
        public string QuestionOne = string.Empty;
        public string AnswerOne = string.Empty;
        public string QuestionTwo = string.Empty;
        public string AnswerTwo = string.Empty;

        /// <summary>
        /// A user name alone is not a login; at least one password hash is needed too.
        /// </summary>
        public bool HasLogin { get { return !string.IsNullOrEmpty(UserName) && PasswordHashes.Count > 0; } }

        public static Vault Load()
        {
            var path = QfmFileUtilities.VaultFile;
            if (!File.Exists(path))
            {
                return new Vault();
            }
            // Only the Windows user who saved the file can unprotect it; for anyone else the
            // library throws CryptographicException.
            var data = ProtectedData.Unprotect(File.ReadAllBytes(path), _entropy, DataProtectionScope.CurrentUser);
            return FromXml(XElement.Parse(Encoding.UTF8.GetString(data)));
        }

        public void Save()
        {
            var data = Encoding.UTF8.GetBytes(ToXml().ToString());
            // The whole file is overwritten with the current fields.
            File.WriteAllBytes(QfmFileUtilities.VaultFile, ProtectedData.Protect(data, _entropy, DataProtectionScope.CurrentUser));
        }

        public static void Delete()
        {
            File.Delete(QfmFileUtilities.VaultFile);
        }

        public bool IsLogin(string userName, string password)
        {
            // Only the newest hash is checked, so an earlier password no longer logs in; the user
            // name compares ignoring case.
            return HasLogin && string.Equals(UserName, userName, StringComparison.CurrentCultureIgnoreCase)
                   && PasswordHashes[0] == Hash(password);
        }

        public bool IsRecentPassword(string password)
        {
            var hash = Hash(password);
            return PasswordHashes.Contains(hash);
        }

        public void SetLogin(string userName, string password)
        {
            // The salt is made only the first time, so all hashes share it.
            if (string.IsNullOrEmpty(Salt))
            {
                var salt = new byte[16];
                using (var rng = RandomNumberGenerator.Create()) rng.GetBytes(salt);
                Salt = Convert.ToBase64String(salt);
            }
            UserName = userName;
            PasswordHashes.Insert(0, Hash(password));
            if (PasswordHashes.Count > _recentPasswords)
            {
                // Newest first, trimmed to three: with [A, B, C], a new D gives [D, A, B, C] and
                // then [D, A, B].
                PasswordHashes.RemoveRange(_recentPasswords, PasswordHashes.Count - _recentPasswords);
            }
        }

        private string Hash(string password)
        {
            // PBKDF2 with 10,000 iterations and 32 bytes of output, stored as Base64; a null
            // password hashes like an empty one.
            using (var kdf = new Rfc2898DeriveBytes(password ?? string.Empty, Convert.FromBase64String(Salt), 10000))
            {
                return Convert.ToBase64String(kdf.GetBytes(32));
            }
        }

        public XElement ToXml()
        {
            // Hashes are child elements in their stored order, so the newest-first order survives
            // a save and a load.
            return new XElement("Vault",
                new XAttribute("UserName", UserName), new XAttribute("Salt", Salt),
                new XAttribute("QuestionOne", QuestionOne), new XAttribute("AnswerOne", AnswerOne),
                new XAttribute("QuestionTwo", QuestionTwo), new XAttribute("AnswerTwo", AnswerTwo),
                PasswordHashes.Select(h => new XElement("Password", h)));
        }

        public static Vault FromXml(XElement e)
        {
            // Missing attributes read as empty strings and no Password elements give an empty
            // list, so a partial file loads without a login.
            return new Vault
            {
                UserName = (string)e.Attribute("UserName") ?? string.Empty,
                Salt = (string)e.Attribute("Salt") ?? string.Empty,
                QuestionOne = (string)e.Attribute("QuestionOne") ?? string.Empty,
                AnswerOne = (string)e.Attribute("AnswerOne") ?? string.Empty,
                QuestionTwo = (string)e.Attribute("QuestionTwo") ?? string.Empty,
                AnswerTwo = (string)e.Attribute("AnswerTwo") ?? string.Empty,
                PasswordHashes = e.Elements("Password").Select(p => p.Value).ToList(),
            };
        }
    }
}
