using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Intuit.CynoRen.SyncManagerServiceCommonTypes;

namespace Intuit.CynoRen.SyncManagerProxy.AuthManagement
{
    /// <summary>
    /// Builds unmanaged copies of credentials; the caller owns every returned pointer and must free
    /// it with ClearIdentityHandle.
    /// </summary>
    static class IdentityHandleProvider
    {
        /// <summary>
        /// Converts QBCredentials into IntPtr's. The resulting native format of QBCredentials Should 
        /// be compatible with that received by the native library.
        /// </summary>
        /// <param name="credentials">The qb credentials to marshal into native pointer as QBCredentialsInterop</param>
        /// <returns>Pointer to native QBCredentials format</returns>
        public static IntPtr GetIdentityHandle(QBCredentials credentials)
        {
            // Stays zero until allocation succeeds, so the catch frees only memory actually
            // allocated.
            IntPtr ptr = IntPtr.Zero;
            try
            {
                // Generate the interop data structure
                QBCredentialsInterop interopCredentials = new QBCredentialsInterop();
                interopCredentials.CredentialProviderVersion = credentials.CredentialProviderVersion;
                interopCredentials.ExtraData = credentials.ExtraData;
                // Lengths record the real byte counts, because the fixed 256-byte buffers are zero
                // padded.
                interopCredentials.LengthPassword = credentials.Password.Length;
                interopCredentials.LengthUsername = credentials.Username.Length;
                // Must match the ByValArray SizeConst of 256; a Username or Password longer than
                // 256 bytes makes CopyTo throw.
                interopCredentials.Password = new byte[256];
                interopCredentials.Username = new byte[256];
                credentials.Password.CopyTo(interopCredentials.Password, 0);
                credentials.Username.CopyTo(interopCredentials.Username, 0);

                ptr = Marshal.AllocHGlobal(Marshal.SizeOf(interopCredentials));
                // false: the block is freshly allocated, so there is no old content to destroy
                // first.
                Marshal.StructureToPtr(interopCredentials, ptr, false);
            }
            catch (Exception)
            {
                // If the memory was allocated, release it using FreeHGlobal
                if(ptr != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(ptr);
                }

                // Rethrows with the original stack after cleanup, so the caller never receives a
                // partly filled pointer.
                throw;
            }

            return ptr;
        }

        /// <summary>
        /// Releases the native memory of an identity handle created by GetIdentityHandle.
        /// </summary>
        /// <param name="nativePtr">Pointer to native QBCredentials format</param>
        public static void ClearIdentityHandle(IntPtr nativePtr)
        {
            // Passing IntPtr.Zero is allowed and does nothing; errors from freeing are swallowed
            // so cleanup never throws.
            try
            {
                if (nativePtr != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(nativePtr);
                }
            }
            catch (Exception)
            {
                // Do nothing because there is nothing that can be done to correct 
            }
        }
        
    }
}
