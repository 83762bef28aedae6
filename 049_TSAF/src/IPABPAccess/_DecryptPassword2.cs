using System.Runtime.InteropServices;

namespace IPABPAccess
{
	/// <summary>
	/// Second COM interface of TSAF.DecryptPassword: decryption with additional-info XML, and the
	/// AddKeyValue call that builds that XML.
	/// </summary>
	[ComVisible(true)]
	public interface _DecryptPassword2
	{
		int RemotelyDecryptPasswordFromChallengeResponseClient2(string hashedResponse, string hashedChallengeText, string encryptedKey, string serializeXml, out string password);

		int AddKeyValue(string[,] KeyValue, out string xmlResult);
	}
}
