using System;
using System.Security;
using System.Runtime.InteropServices;
using IPABPAccess;
using System.Collections;
using System.Web;


namespace TSAF
{
	/// <summary>
	/// This class provides methods to Decrypt the encrypted password using challenge response. 
	/// The binary is registered through regassembly utility for Administrators. 
	/// This class is instantiated by the PABP Server (located at PABP local machine). 
	/// PABPPasswordResetServerProxy running at Helpdesk raises this class through CreateRemote function. 
	/// The PABP Server, calls methods in this class to remotely decrypt event details of user passwords in PABP logs.
	/// </summary>
	[Guid("56325b47-0c7d-4c38-acf3-81130365e987")]
	[ClassInterface(ClassInterfaceType.None)]
	[ProgId("TSAF.DecryptPassword")]
	public class DecryptPassword:_DecryptPassword2, _DecryptPassword
	{

		//Failures
		const int Success = 0;
		/// <summary>
		/// These are the error codes returned by AddKeyValue. Failures are negative.
		/// </summary>
		const int InvalidSafeArray = -1;
		const int InvalidKey=-2;

		/// <summary>
		/// This method calls internal TSAF Class function, RemotelyDecryptPasswordFromChallengeResponseServer, to decrypt password based on challenge and response parameters. 
		/// The parameters are URL encoded and passed to the TSAF class function to decrypt password.
		/// </summary>
		/// <param name="hashedResponse">Hashedresponse parameter of RemotelyDecryptPasswordFromChallengeResponseServer. URL encoded before passing</param>
		/// <param name="hashedChallengeText">HashedChallengeText parameter of RemotelyDecryptPasswordFromChallengeResponseServer. URL encoded before passing</param>
		/// <param name="encryptedKey">Encrypted key used with key schema mode. URL encoded before passing</param>
		/// <param name="password">Plain Password in clear text</param>
		/// <returns>The value returned by the TSAF class function.</returns>
		public int RemotelyDecryptPasswordFromChallengeResponseClient(string hashedResponse, string hashedChallengeText, string encryptedKey, out string password)
		{
			// A new web service proxy is made for every call. Its return value goes back to the
			// COM caller unchanged.
			TSAF.PABPPasswordReset.PABPPassword service = new TSAF.PABPPasswordReset.PABPPassword();
			// Each argument is URL-encoded here, so callers pass raw text and the service receives
			// the encoded form.
			return service.RemotelyDecryptPasswordFromChallengeResponseServer(HttpUtility.UrlEncode(hashedResponse), HttpUtility.UrlEncode(hashedChallengeText), HttpUtility.UrlEncode(encryptedKey), out password);
		}

		/// <summary>
		/// This method calls internal TSAF Class function, RemotelyDecryptPasswordFromChallengeResponseServer2, to decrypt password based on challenge and response parameters. 
		/// The parameters are URL encoded and passed to the TSAF class function to decrypt password.
		/// </summary>
		/// <param name="hashedResponse">Hashedresponse parameter of RemotelyDecryptPasswordFromChallengeResponseServer2. URL encoded before passing</param>
		/// <param name="hashedChallengeText">HashedChallengeText parameter of RemotelyDecryptPasswordFromChallengeResponseServer2. URL encoded before passing</param>
		/// <param name="encryptedKey">Encrypted key used with key schema mode. URL encoded before passing</param>
		/// <param name="serializeXml">Any other additional infomration. URL encoded before passing</param>
		/// <param name="password">Plain Password in clear text</param>
		/// <returns>The value returned by the TSAF class function.</returns>
		public int RemotelyDecryptPasswordFromChallengeResponseClient2(string hashedResponse, string hashedChallengeText, string encryptedKey, string serializeXml, out string password)
		{
			TSAF.PABPPasswordReset.PABPPassword service = new TSAF.PABPPasswordReset.PABPPassword();
			// This is the same as the first client method, with the additional-info XML encoded as
			// a fourth argument.
			return service.RemotelyDecryptPasswordFromChallengeResponseServer2(HttpUtility.UrlEncode(hashedResponse), HttpUtility.UrlEncode(hashedChallengeText), HttpUtility.UrlEncode(encryptedKey), HttpUtility.UrlEncode(serializeXml), out password);
		}

		/// <summary>
		/// Serializes KeyValuePair objects into string.  You can pass returned string value to EncryptPassword function as AdditionalInfo parameter.
		/// </summary>
		/// <param name="KeyValue">2-D array of string with two columns, 'key' and 'value'</param>
		/// <param name="xmlResult"> On error, this is empty. On success, it contains serialzied string based on KeyValue array passed</param>
		/// <returns>Error code of Success, InvalidSafeArray or InvalidKey.</returns>
		public int AddKeyValue(string[,] KeyValue, out string xmlResult)
		{
			// The out value must be set on every path, so failures leave it empty.
			xmlResult = "";
			// Each column is one pair, with the key in row 0 and the value in row 1. Exactly one
			// column is accepted, so one call serializes a single pair. A null array throws
			// instead of returning a code.
			if (KeyValue.Rank != 2 || KeyValue.GetLength(0) < 2 || KeyValue.GetLength(1) != 1)
				return InvalidSafeArray;

			ArrayList keyValues = new ArrayList();
			for (int i = 0; i < KeyValue.GetLength(1); i++)
			{
				SXML.KeyValueSerializer item = new SXML.KeyValueSerializer();
				try
				{
					// The Key setter throws on a name that is not in GetAvailableKeys. This
					// becomes InvalidKey, so the COM caller gets a code instead of an exception
					// and no XML is produced.
					item.Key = KeyValue[0, i];
				}
				catch (Exception)
				{
					return InvalidKey;
				}
				// Values are not checked against their key.
				item.Value = KeyValue[1, i];
				keyValues.Add(item);
			}
			xmlResult = SXML.KeyValueSerializer.Serialize(keyValues);
			return Success;
		}

		public DecryptPassword()
		{
		}
	}
	/// <summary>
	/// Supplementary class for PABP HelpdeskPasswordReset service.
	/// </summary>
	public class PwdRstSvcResponse
	{
		public string data { get; set; }
		public string message { get; set; }
		public string errorCode { get; set; }
	};

	/// <summary>
	/// Supplementary class for PABP HelpdeskPasswordReset service.
	/// </summary>

	public class AdminKeys
	{
		public AdminKeys(String adminKey, String adminKeyType)
		{
			key = adminKey;
			keyType = adminKeyType;
		}
		public string key { get; set; }
		public string keyType { get; set; }
	};

	/// <summary>
	/// Supplementary class for PABP HelpdeskPasswordReset service.
	/// </summary>
	public class EmailRequest
	{
		public System.Collections.Generic.List<AdminKeys> adminKeys { get; set; }

		public string additionalInfo { get; set; }
		public string emailId { get; set; }
	};

	/// <summary>
	/// Supplementary class for PABP HelpdeskPasswordReset service.
	/// </summary>
	public class EmailContents
	{
		public string maskedEmail;
		public string hashedData;
		public string keyType;
		public string key;
		
		public string message;
		public string errorCode;
	};

}
