/*
 * Declares two contracts for writing an object to a file path and reading it back: one plain, and
 * one that also takes an encryption key and IV string and accepts only reference types.
 */
using System.Security.Cryptography;
using System.Xml.Serialization;

namespace Intuit.Applications.ProSeries.Utils.Serializers
{
    public interface ISerializer
    {
        void Serialize<T>(T serializableObject, string filePath);
        T DeSerialize<T>(string filePath);
    }

    public interface IEncryptedSerializer
    {
        T DeSerializeEncrypted<T>(string filePath, string encryptionKey, string iv) where T : class;
        void SerializeEncrypted<T>(T serializableObject, string filePath, string encryptionKey, string iv)
            where T : class;
    }
}
