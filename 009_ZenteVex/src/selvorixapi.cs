/*
 * Declares two value types laid out field by field in declaration order with 4-byte packing, so
 * native code can read or fill them through interop.
 */
using System;
using System.Runtime.InteropServices;
namespace ZenteVex
{
    [StructLayout(LayoutKind.Sequential,Pack=4)]
    public struct AGC
    {
        public int nGainLevel;
        public int nMaxIncrement;
        public int nMaxDecrement;
        public int nMaxGain;
    }
    [StructLayout(LayoutKind.Sequential,Pack=4)]
    public struct Channel
    {
        public int nParentID;
        public int nChannelID;
        /// <summary>
        /// Each string field is marshalled as a length-prefixed COM BSTR, not a plain character
        /// pointer.
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public String szName;
        [MarshalAs(UnmanagedType.BStr)]
        public String szTopic;
        /// <summary>
        /// These flags are 16-bit integers rather than bool.
        /// </summary>
        public short bPassword;
        public short bStatic;
        public int nDiskQuota;
        public int nDiskUsage;
        [MarshalAs(UnmanagedType.BStr)]
        public String szOpPassword;
        public int nMaxUsers;
        public int nUserCount;
    }
}
