using System.Runtime.InteropServices;

namespace IPABPAccess
{
	/// <summary>
	/// COM interface of TSAF.DecryptPassword: decrypts a password through the PABP password-reset service.
	/// </summary>
	[ComVisible(true)]
	public interface _DecryptPassword
	{
		int RemotelyDecryptPasswordFromChallengeResponseClient(string hashedResponse, string hashedChallengeText, string encryptedKey, out string password);
	}
}
