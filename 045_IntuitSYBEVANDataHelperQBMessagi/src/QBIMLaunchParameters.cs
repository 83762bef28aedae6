/*
 * Reads launch parameters sent from the host application as XML and recovers the company-file
 * connection string from them. FromXMLString builds an instance from that XML, and ToXMLString
 * writes one back out through the same serializer. GetDecryptedConnectionString turns the hex text
 * in ConnectionString into bytes and decrypts them with Windows DPAPI, using Seed as the extra
 * entropy. Seed and ConnectionString must both be filled in before GetDecryptedConnectionString is
 * called. The public parameterless constructor and the public read/write properties are what the
 * XmlSerializer needs to rebuild an instance.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Intuit.QBDT.Webconnector.BusinessModel.Services.LocalService;
using Intuit.SYBEVAN.DataHelper.QBMessaging.SharedMemory;

namespace Intuit.SYBEVAN.DataHelper.QBMessaging
{
    /// <summary>
    /// The package of launch parameters that can be passed to the BSM IM.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    public sealed class QBIMLaunchParameters
    {
        /// <summary>
        /// Holds the entropy string that must match the one used when the connection string was
        /// encrypted; it is turned into UTF-8 bytes before decryption.
        /// </summary>
        private string m_seed;
        private string m_connectionString;
        private bool m_isAdmin;
        private uint m_permissions;

        [Obfuscation(Exclude = true)]
        public string Seed { get { return m_seed; } set { m_seed = value; } }

        [Obfuscation(Exclude = true)]
        public string ConnectionString { get { return m_connectionString; } set { m_connectionString = value; } }

        [Obfuscation(Exclude = true)]
        public bool IsAdmin { get { return m_isAdmin; } set { m_isAdmin = value; } }

        [Obfuscation(Exclude = true)]
        public uint Permissions { get { return m_permissions; } set { m_permissions = value; } }

        public QBIMLaunchParameters()
        {
        }

        /// <summary>
        /// Gets the clear text of the connection string to the company file.
        /// </summary>
        internal string GetDecryptedConnectionString()
        {
            // The stored connection string is hex text, so it is decoded to raw bytes before it is
            // handed to DPAPI.
            byte[] encryptedConnStringBytesWithSeed = HexEncoder.DecodeHexToBytes(m_connectionString);
            return DecryptBytes(encryptedConnStringBytesWithSeed, m_seed);
        }

        /// <summary>
        /// Returns the decrypted text as UTF-8, or string.Empty when CryptUnprotectData reports
        /// failure, so callers get an empty connection string rather than an exception. A null
        /// entropy makes Encoding.UTF8.GetBytes throw before any native call is made.
        /// </summary>
        private unsafe string DecryptBytes(byte[] bytes, string entropy)
        {
            string keyringValue = string.Empty;
            Win32Native.DATA_BLOB blobEncryptedKey = new Win32Native.DATA_BLOB();
            Win32Native.DATA_BLOB blobClearKey = new Win32Native.DATA_BLOB();
            Win32Native.DATA_BLOB blobEntropy = new Win32Native.DATA_BLOB();
            blobEncryptedKey.cbData = bytes.Length;
            byte[] arrayEntropy = Encoding.UTF8.GetBytes(entropy);
            blobEntropy.cbData = arrayEntropy.Length;
            // Pins both managed arrays so the garbage collector cannot move them while the native
            // call reads through the raw pointers stored in the blobs.
            fixed (byte* pbDataInput = bytes, pbDataEntropy = arrayEntropy)
            {
                blobEncryptedKey.pbData = new IntPtr((void*)(pbDataInput));
                blobEntropy.pbData = new IntPtr((void*)(pbDataEntropy));
                // CRYPTPROTECT_UI_FORBIDDEN stops DPAPI from showing any prompt; if a prompt would
                // be needed, the call fails instead.
                if (Win32Native.CryptUnprotectData(
                    ref blobEncryptedKey,               // data to decrypt
                    new StringBuilder(),
                    ref blobEntropy, // optional additional bytes
                    IntPtr.Zero,
                    IntPtr.Zero,
                    Win32Native.CryptProtectDataFlags.CRYPTPROTECT_UI_FORBIDDEN,
                    ref blobClearKey))                  // resulting data
                {
                    // The operation succeeded.
                    byte[] bytesClearKey = new byte[blobClearKey.cbData];
                    fixed (byte* pb = bytesClearKey)
                    {
                        // Copies the native output buffer into managed memory before that buffer
                        // is freed below.
                        Win32Native.CopyMemory(new IntPtr((void*)pb), blobClearKey.pbData, blobClearKey.cbData);
                    }
                    keyringValue = Encoding.UTF8.GetString(bytesClearKey);
                    // DPAPI allocates the output buffer, so it is released with LocalFree once its
                    // bytes have been copied.
                    Win32Native.LocalFree(blobClearKey.pbData);
                }
            }
            return keyringValue;
        }

        internal string ToXMLString()
        {
            StringWriter textWriter = new StringWriter();
            XmlSerializer serializer = new XmlSerializer(typeof(QBIMLaunchParameters));
            // Only the public read/write properties (Seed, ConnectionString, IsAdmin, Permissions)
            // are written; the private fields themselves are not serialized.
            serializer.Serialize(textWriter, this);
            textWriter.Close();
            return textWriter.ToString();
        }

        internal static QBIMLaunchParameters FromXMLString(string xml)
        {
            StringReader textreader = new StringReader(xml);
            XmlSerializer deserializer = new XmlSerializer(typeof(QBIMLaunchParameters));
            XmlReaderSettings settings = new XmlReaderSettings();
            // DTD processing is prohibited and no resolver is set, so the reader never expands
            // DTDs or fetches external entities from the incoming XML.
            settings.DtdProcessing = DtdProcessing.Prohibit;
            settings.XmlResolver = null;
            QBIMLaunchParameters launchParameters;
            using (XmlReader xmlReader = XmlReader.Create(textreader, settings))
            {
                launchParameters = (QBIMLaunchParameters)deserializer.Deserialize(xmlReader);
            }
            textreader.Close();
            return launchParameters;
        }
    }
}
