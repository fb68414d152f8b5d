/*
 * Declares two value types laid out in field order and packed to 4 bytes, with strings marshaled
 * as BSTRs, for passing file and transfer records to unmanaged code.
 */
namespace ZenteVex
{
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack=4)]
    public struct FileInfo
    {
        public int nFileID;

        [MarshalAs(UnmanagedType.BStr)]
        public string szFileName;

        public int nFileSize;
    }

    [StructLayout(LayoutKind.Sequential, Pack=4)]
    public struct FileTransfer
    {
        public int nTransferID;

        public int nChannelID;

        [MarshalAs(UnmanagedType.BStr)]
        public string szLocalFilePath;

        [MarshalAs(UnmanagedType.BStr)]
        public string szRemoteFileName;

        public int nFileSize;

        public int nTransferred;

        /// <summary>
        /// Declared as short rather than bool, so it marshals as a 16-bit field.
        /// </summary>
        public short bInbound;
    }
}
