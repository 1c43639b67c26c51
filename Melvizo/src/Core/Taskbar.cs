using System;
using System.Runtime.InteropServices;

namespace Melvizo.Core
{
    /// <summary>
    /// Hides the Windows taskbar for full-screen video and shows it again. A desktop without
    /// that taskbar (Mono on Linux) has nothing to hide, so both calls do nothing there. Show is
    /// also called from MainApp's finalizer, so neither call may throw.
    /// </summary>
    internal static class Taskbar
    {
        private const int SW_HIDE = 0;
        private const int SW_SHOW = 5;

        [DllImport("user32.dll")]
        private static extern IntPtr FindWindow(string className, string windowName);

        [DllImport("user32.dll")]
        private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        public static void Hide()
        {
            ShowTaskbar(SW_HIDE);
        }

        public static void Show()
        {
            ShowTaskbar(SW_SHOW);
        }

        private static void ShowTaskbar(int command)
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
            {
                return;
            }
            IntPtr taskbar = FindWindow("Shell_TrayWnd", null);
            if (taskbar != IntPtr.Zero)
            {
                ShowWindow(taskbar, command);
            }
        }
    }
}
