using System;
using System.Runtime.InteropServices;

namespace Rennetor.ComAddIn.AddIn.UserControls
{
    /// <summary>
    /// Windows API calls. They are made only on Windows: elsewhere, such as under Mono on Linux,
    /// neither DLL exists and the calls do nothing.
    /// </summary>
    internal static class Win32
    {
        private static readonly bool IsWindows = Environment.OSVersion.Platform == PlatformID.Win32NT;

        [DllImport("uxtheme.dll", EntryPoint = "SetWindowTheme", CharSet = CharSet.Unicode)]
        private static extern int NativeSetWindowTheme(IntPtr hWnd, string pszSubAppName, string pszSubIdList);

        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        private static extern IntPtr NativeSendMessage(IntPtr hWnd, int msg, int wParam, int lParam);

        public static int SetWindowTheme(IntPtr hWnd, string pszSubAppName, string pszSubIdList)
        {
            return IsWindows ? NativeSetWindowTheme(hWnd, pszSubAppName, pszSubIdList) : 0;
        }

        public static IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, int lParam)
        {
            return IsWindows ? NativeSendMessage(hWnd, msg, wParam, lParam) : IntPtr.Zero;
        }
    }
}
