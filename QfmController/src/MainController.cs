/*
 * Keeps the client list in memory, writes every change of it to Clients.xml, and writes and reads
 * an encrypted backup of the client list together with the vault. Clients are loaded in the
 * constructor, and each client's files are found again on disk both on load and after each change
 * of its sources. A backup file is a 16-byte salt, the 16-byte AES initialisation vector and then
 * the encrypted XML. Its key comes from the backup's user name and password, so the same pair is
 * needed to restore it. Restoring replaces the client list and the stored vault.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using QfmCommon.Exceptions;
using QfmCommon.Utilities;
using QfmController.ControllerInterface;
using QfmModel;

namespace QfmController
{
    /// <summary>
    /// The client list (Clients.xml in the data folder: each client's name and sources) and the File Manager's
    /// backup (.QBFM: clients and vault, encrypted with a key made from the backup's user name and password).
    /// </summary>
    public class MainController : IController
    {
        /// <summary>
        /// Replaced as a whole by RestoreBackup; every other change edits it in place and then
        /// rewrites Clients.xml.
        /// </summary>
        private ClientCollection _clients;

        public MainController()
        {
            // With no clients file the list starts empty rather than failing.
            _clients = LoadClients(File.Exists(QfmFileUtilities.ClientsFile) ? XElement.Load(QfmFileUtilities.ClientsFile) : null);
        }

        public ClientCollection Clients { get { return _clients; } }

        public void AddClient(string name, IEnumerable<string> sources)
        {
            // An existing client, matched by name ignoring case, gets the new sources merged into
            // its own; otherwise a new client is made.
            var client = _clients.Contains(name) ? _clients[name] : new Client(name);
            // Sources already present, compared exactly and with case, are skipped.
            foreach (var source in sources.Where(s => !client.Sources.Contains(s)))
            {
                client.Sources.Add(source);
            }
            // The file list is rebuilt before the client is added, so a new client never appears
            // with its files unscanned.
            client.RefreshFiles();
            if (!_clients.Contains(name))
            {
                _clients.Add(client);
            }
            // The whole list is written again after each change, not only the changed client.
            SaveClients();
        }

        public void UpdateClient(string name, IEnumerable<string> sources)
        {
            // The client must exist: the keyed collection's indexer throws KeyNotFoundException
            // for an unknown name.
            var client = _clients[name];
            client.Sources.Clear();
            foreach (var source in sources)
            {
                client.Sources.Add(source);
            }
            client.RefreshFiles();
            SaveClients();
        }

        public void RemoveClient(string name)
        {
            // Removing an unknown name does nothing, yet the file is still rewritten.
            _clients.Remove(name);
            SaveClients();
        }

        public bool HasLogin()
        {
            return Vault.Load().HasLogin;
        }

        public void CreateBackup(string backupFile, string userName, string password)
        {
            // The vault is read from disk, so the backup holds what was last saved, as plain XML
            // that no longer depends on the current Windows user.
            var content = new XElement("QfmBackup", ClientsXml(), Vault.Load().ToXml());
            // A fresh random salt for each backup gives a different key each time, even for the
            // same name and password.
            var salt = new byte[16];
            using (var rng = RandomNumberGenerator.Create()) rng.GetBytes(salt);
            try
            {
                using (var aes = CreateCipher(userName, password, salt))
                using (var output = File.Create(backupFile))
                {
                    // Salt and IV go first and unencrypted because RestoreBackup needs them to
                    // rebuild the key and decryptor; both are 16 bytes, matching its fixed
                    // offsets.
                    output.Write(salt, 0, salt.Length);
                    output.Write(aes.IV, 0, aes.IV.Length);
                    using (var crypto = new CryptoStream(output, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        var data = Encoding.UTF8.GetBytes(content.ToString());
                        crypto.Write(data, 0, data.Length);
                    }
                }
            }
            catch (System.Exception ex) when (ex is IOException || ex is System.UnauthorizedAccessException)
            {
                // Only file-system failures become QfmException; other exceptions pass through
                // unchanged.
                throw new QfmException(ex.Message, ex);
            }
        }

        public bool RestoreBackup(string backupFile, string userName, string password)
        {
            XElement content;
            try
            {
                // The layout is fixed: bytes 0 to 15 are the salt, 16 to 31 the IV, and the rest
                // the cipher text.
                var bytes = File.ReadAllBytes(backupFile);
                var salt = bytes.Take(16).ToArray();
                using (var aes = CreateCipher(userName, password, salt))
                {
                    aes.IV = bytes.Skip(16).Take(16).ToArray();
                    using (var decryptor = aes.CreateDecryptor())
                    {
                        // A wrong name or password usually fails the padding check with
                        // CryptographicException; if it decrypts to garbage instead, the XML parse
                        // fails, and both end in the same message.
                        var data = decryptor.TransformFinalBlock(bytes, 32, bytes.Length - 32);
                        content = XElement.Parse(Encoding.UTF8.GetString(data));
                    }
                }
            }
            catch (CryptographicException ex)
            {
                // Both a wrong key and an unreadable result give QfmCryptoException, so callers
                // can tell a bad name or password from a file-system failure.
                throw new QfmCryptoException("The backup cannot be opened with this name and key.", ex);
            }
            catch (System.Xml.XmlException ex)
            {
                throw new QfmCryptoException("The backup cannot be opened with this name and key.", ex);
            }
            catch (System.Exception ex) when (ex is IOException || ex is System.ArgumentException || ex is System.UnauthorizedAccessException)
            {
                throw new QfmException(ex.Message, ex);
            }
            // Nothing is changed until decryption and parsing have both succeeded; a backup with
            // no Clients element restores an empty list.
            _clients = LoadClients(content.Element("Clients"));
            SaveClients();
            // The restored vault is protected again for the current Windows user as it is saved.
            Vault.FromXml(content.Element("Vault")).Save();
            return true;
        }

        private static Aes CreateCipher(string userName, string password, byte[] salt)
        {
            var aes = Aes.Create();
            // The user name is lower-cased before the key is made, so the name is case-insensitive
            // while the password is not: "Admin" and "admin" with the same password open the same
            // backup. The newline keeps name and password apart.
            using (var kdf = new Rfc2898DeriveBytes((userName ?? string.Empty).ToLowerInvariant() + "\n" + password, salt, 10000))
            {
                // 32 bytes of PBKDF2 output give an AES-256 key; the cipher keeps the library's
                // default mode and padding and its own random IV.
                aes.Key = kdf.GetBytes(32);
            }
            return aes;
        }

        private static ClientCollection LoadClients(XElement root)
        {
            var clients = new ClientCollection();
            if (root == null)
            {
                return clients;
            }
            foreach (var element in root.Elements("Client"))
            {
                // Only each client's name and sources are stored; RefreshFiles finds its files
                // again from disk, so loading scans every source folder.
                var client = new Client((string)element.Attribute("Name"));
                foreach (var source in element.Elements("Source"))
                {
                    client.Sources.Add(source.Value);
                }
                client.RefreshFiles();
                clients.Add(client);
            }
            return clients;
        }

        private XElement ClientsXml()
        {
            // Mirrors what LoadClients reads: one Client element with a Name attribute per client
            // and one Source element per source.
            return new XElement("Clients", _clients.Select(c => new XElement("Client", new XAttribute("Name", c.Name),
                c.Sources.Select(s => new XElement("Source", s)))));
        }

        private void SaveClients()
        {
            ClientsXml().Save(QfmFileUtilities.ClientsFile);
        }
    }
}
