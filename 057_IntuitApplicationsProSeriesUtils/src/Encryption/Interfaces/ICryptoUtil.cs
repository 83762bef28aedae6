using System.IO;

namespace Intuit.Applications.ProSeries.Utils.Encryption.Interfaces
{
   /// <summary>
   /// Password-and-salt cryptography contract: the same password and salt must be given to decrypt
   /// as to encrypt, since the key is derived from both.
   /// </summary>
   public interface ICryptoUtil
   {

      /// <summary>
      /// Generates a key used by the cryptographic routines from the given password and salt.
      /// </summary>
      /// <param name="password">This is the password used to "grow" the new key.</param><param name="salt">This is the "salt" used to grow the new key.</param>
      /// <returns>An encryption key that can be used by cryptography functions to encrypt/decrypt content.</returns>
      byte[] GenKey(string password, string salt);

      /// <summary>
      ///     <para>Generates a key from the given password and salt and returns it in Base64 format.</para>
      /// </summary>
      /// <param name="password">This is the password</param><param name="salt">This is the "salt".</param>
      /// <returns>The key in Base64 format.</returns>
      string GenBase64Key(string password, string salt);

      /// <summary>
      ///     <para>This function will encrypt the input data stream and write it to the output stream.</para>
      ///     <para>The key is generated from the password and salt.</para>
      /// </summary>
      /// <param name="inStream">This is the stream containing the unencrypted data.</param><param name="outStream">This is where the encrypted results will be placed. (Cipher text).</param><param name="password">This is the password</param><param name="salt">This is the salt used in generating the encryption key.</param>
      void encrypt(Stream inStream, Stream outStream, string password, string salt);

      /// <summary>
      ///     <para>This function encrypts the input text using the given password and salt.</para>
      /// </summary>
      /// <param name="textToEncrypt">This is the data that will be encrypted.</param><param name="password">This is the password used to generate the key used in encryption.</param><param name="salt">This is the salt used in generating the encryption key.</param>
      /// <returns>Encrypted data as a string.</returns>
      string encrypt(string textToEncrypt, string password, string salt);

      /// <summary>This function encrypts the file contents and writes the results to the designated file.
      ///     <para>The key is generated from the password and salt.</para>
      /// </summary>
      /// <param name="inFilename">This is the name of the file to be encrypted.</param><param name="outFilename">This is the name of the new file containing the cipher text.</param><param name="password">This is the password</param><param name="salt">This is the salt used to generate the key used for encryption.</param>
      void encryptFile(string inFilename, string outFilename, string password, string salt);

      /// <summary>
      ///     <para>
      ///       This method returns true if the encrypted text was successfully written to the file, false
      ///       if not.
      ///     </para>
      /// </summary>
      /// <param name="filename">Fully resolved path name of the file to write.</param><param name="textToEncrypt">Text to write to the file.</param><param name="password">User's password.</param><param name="salt">Salt used to create the encryption key.</param><param name="retryCount">How many more times to retry an operation on error inside this function (Input)</param><param name="retrySleepSeconds">How long to sleep (in seconds) between retry operations.</param>
      bool WriteEncryptedTextToFile(string filename, string textToEncrypt, string password, string salt, uint retryCount, uint retrySleepSeconds);

      /// <summary>
      /// This function will decrypt the input data stream and write it to the output stream.
      /// 
      /// The key is generated from the password.
      /// </summary>
      /// <param name="inStream">This is a stream containing the encrypted data.</param>
      /// <param name="outStream">This is a stream where the decrypted data will be placed.</param>
      /// <param name="password">This is the password used to generate the key used in decryption.</param>
      /// <param name="salt">This is the salt used in generating the decryption key.</param>
      void decrypt(Stream inStream, Stream outStream, string password, string salt);

      /// <summary>
      /// This function decrypts the input text using the given password and salt.
      /// It returns the plain text.
      /// </summary>
      /// <param name="textToDecrypt">This is the encrypted text.</param>
      /// <param name="password">This is the password used to generate the key used in decryption.</param>
      /// <param name="salt">This is the salt used in generating the decryption key.</param>
      /// <returns>The plain text.</returns>
      string decrypt(string textToDecrypt, string password, string salt);

      /// <summary>This function decrypts the input file and writes decrypted contents to the designated file.
      /// 
      /// The key is generated from the password.</summary>
      /// <param name="inFilename">This is the name of the file containing the encrypted data.</param><param name="outFilename">This is the name of the new file containing the plain text.</param><param name="password">This is the password</param><param name="salt">This is the salt used to generate the encryption key.</param>
      void decryptFile(string inFilename, string outFilename, string password, string salt);

      /// <summary>
      ///     <para>
      ///       This method reads a file containing the cipher text from a file, and returns the associated
      ///       plain text to the caller.
      ///     </para>
      /// </summary>
      /// <param name="filename">Name of the file to read. (Input)</param><param name="password">This is the password associated with the salt (Input)</param><param name="salt">This is the salt used for decryption. (Input)</param><param name="retryCount">How many more times to retry an operation on error inside this function (Input)</param><param name="retrySleepSeconds">How long to sleep (in seconds) between retry operations.</param>
      /// <returns> This function returns the plaintext instead of accepting a variable to write the result to.</returns>
      string ReadDecryptedTextFromFile(string filename, string password, string salt, uint retryCount, uint retrySleepSeconds);

      /// <summary>
      /// This function decrypts the input file using AES encryption key and initialization vector (IV).
      /// It returns the decrypted file contents.
      /// </summary>
      /// <param name="fileName">Encrypted file path</param>
      /// <param name="key">AES encryption key.</param>
      /// <param name="iv">AES initialization vector.</param>
      /// <returns>Returns the decrypted file contents</returns>
      string DecryptFile(string fileName, string key, string iv);
   }
}
