using System;
using System.Runtime.InteropServices;

namespace Intuit.CynoRen.SyncManagerProxy.AuthManagement
{
    /// <summary>
    /// This struct represent a C/C++ struct. That's the reason for the Uppercase variables.
    /// 
    /// IMPORTANT NOTE: Using any lowercase (e.g. m_Username) or any Uppercase value will cause QB to 
    /// crash upon receiving data so don't do it.
    /// </summary>
    public struct QBCredentialsInterop
    {
        /// <summary>
        /// Field order is the native layout: three ints, a 32-character ExtraData buffer, then two
        /// 256-byte arrays; reordering or resizing breaks the native reader.
        /// </summary>
        public int CredentialProviderVersion;   // Version of this credential structure. Will increase as 
        // the struct may gain functionality in the future.

        public int LengthUsername;  // The LengthUsername of the username, the username is stored as 256 bytes.
        // To avoid stripping off data from the string passed from QB.

        public int LengthPassword;  // The LengthUsername of the password, the password is stored as 256 bytes.
        // To avoid stripping off data from the string passed from QB.

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string ExtraData; // The ExtraData to send. This will have to be in standard ASCII 
        // encoding as its not going to be Unicode compatible.

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public byte[] Username; // This is the Username of upto 256 bytes

        /// <summary>
        /// Managed arrays must be exactly 256 bytes when marshalled, as GetIdentityHandle creates
        /// them.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public byte[] Password; // This is the Password of upto 256 bytes.
    }
}
