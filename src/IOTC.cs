using System;
using System.Runtime.InteropServices;

namespace _350Client
{
    /// <summary>
    /// Constants and structs of the vendor's IOTC/AV P2P library, laid out as its stand-in
    /// (stubs/iotc/iotc.h) declares them.
    /// </summary>
    public class IOTC
    {
        public const int IOTC_ER_NoERROR = 0;

        [StructLayout(LayoutKind.Sequential)]
        public struct st_SInfo
        {
            public byte Mode;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 21)]
            public byte[] UID;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 17)]
            public byte[] RemoteIP;
            public ushort RemotePort;
            public uint IOTCVersion;
            public byte NatType;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct st_FRAMEINFO
        {
            public UInt32 timestamp;
        }
    }
}
