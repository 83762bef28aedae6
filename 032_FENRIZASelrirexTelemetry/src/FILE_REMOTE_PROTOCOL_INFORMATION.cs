/*
 * Managed layout of the Win32 FILE_REMOTE_PROTOCOL_INFORMATION structure, which
 * NativeMethods.GetFileInformationByHandleEx fills by reference. The three properties read SMB2
 * values out of the protocol-specific block.
 */
using System;
using System.Runtime.InteropServices;

namespace FENRIZA.Selrirex.Telemetry
{  
    public struct FILE_REMOTE_PROTOCOL_INFORMATION
    {

        public ushort StructureVersion;
        public ushort StructureSize;
        public RemoteProtocolEnum Protocol;
        public ushort ProtocolMajorVersion;
        public ushort ProtocolMinorVersion;
        public ushort ProtocolRevision;

        public ushort Reserved;
        public int Flags;
        /// <summary>
        /// Fixed-size arrays are marshalled inline: 8 ints here and 16 below. This keeps the
        /// managed size equal to the native size passed as bufferSize.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] GenericReserved;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public int[] ProtocolSpecificReserved;

        /// <summary>
        /// Returns slot 0 of the protocol block only when StructureVersion is 2, and 0 otherwise. A
        /// default-constructed struct has version 0, so the null array is never indexed.
        /// </summary>
        public int SMB2ServerCapabilities
        {
            get
            {
                if (this.StructureVersion == 2)
                {
                    return ProtocolSpecificReserved[0];
                }
                return 0;
            }
        }

        public int SMB2ShareCapabilities
        {
            get
            {
                if (this.StructureVersion == 2)
                {
                    return ProtocolSpecificReserved[1];
                }
                return 0;
            }
        }

        public int SMB2ShareCachingFlags
        {
            get
            {
                if (this.StructureVersion == 2)
                {
                    return ProtocolSpecificReserved[2];
                }
                return 0;
            }
        }
    }
}
