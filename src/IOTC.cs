using System;
using System.Runtime.InteropServices;

namespace _350Client
{
    /// <summary>
    /// Constants and structs of the vendor's IOTC/AV P2P library.
    /// </summary>
    public class IOTC
    {
        public const int IOTC_ER_NoERROR = 0;

        [StructLayout(LayoutKind.Sequential)]
        public struct st_SInfo
        {
            public byte Mode;
            public byte CorD;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 21)]
            public byte[] UID;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 17)]
            public byte[] RemoteIP;
            public ushort RemotePort;
            public ushort TX_Packetcount;
            public ushort RX_Packetcount;
            public uint IOTCVersion;
            public ushort VID;
            public ushort PID;
            public ushort GID;
            public byte NatType;
            public byte isSecure;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct st_FRAMEINFO
        {
            public UInt32 timestamp;
        }
    }
}
