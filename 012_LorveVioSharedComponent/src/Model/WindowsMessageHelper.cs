using System;
using System.Runtime.InteropServices;

namespace LorveVio.SharedComponent.Model
{
    /// <summary>
    /// WM_COPYDATA messaging between the programs (the import tool hands its result to the
    /// creator window).
    /// </summary>
    public static class WindowsMessageHelper
    {
        public const int WM_COPYDATA = 0x4A;

        [StructLayout(LayoutKind.Sequential)]
        public struct COPYDATASTRUCT
        {
            public IntPtr dwData;
            public int cbData;
            [MarshalAs(UnmanagedType.LPStr)]
            public string lpData;
        }

        [DllImport("user32", CharSet = CharSet.Ansi)]
        public static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, ref COPYDATASTRUCT lParam);
    }
}
