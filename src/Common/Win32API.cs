/*
 * Declares Win32 entry points for finding a top-level window, getting the monitor that holds a
 * window, and reading that monitor's DPI; a window handle from FindWindowW can feed
 * MonitorFromWindow, whose monitor handle feeds GetDpiForMonitor.
 */
using System;
using System.Runtime.InteropServices;

namespace MetroIntelGenericUIFramework.Common
{
    class Win32API
    {
        public Win32API()
        {
        }

        #region Native methods

        public class NativeMethods
        {
            [DllImport("user32.dll", CharSet = CharSet.Unicode)]
            public static extern IntPtr FindWindowW([MarshalAs(UnmanagedType.LPWStr)] string lpClassName, [MarshalAs(UnmanagedType.LPWStr)] string lpWindowName);

            [DllImport("User32")]
            internal static extern IntPtr MonitorFromWindow(IntPtr handle, int flags);

            /// <summary>
            /// The return value is an HRESULT, and dpiX and dpiY hold results only when it is zero.
            /// </summary>
            [DllImport("shcore.dll")]
            public static extern UInt32 GetDpiForMonitor(IntPtr hMonitor, MONITOR_DPI_TYPE dpiType, out UInt32 dpiX, out UInt32 dpiY);

            #region Enums

            /// <summary>
            /// The values match the native enumeration passed through to shcore.dll, so they must
            /// not be renumbered.
            /// </summary>
            public enum MONITOR_DPI_TYPE
            {
                MDT_EFFECTIVE_DPI = 0,
                MDT_ANGULAR_DPI = 1,
                MDT_RAW_DPI = 2
            }

            #endregion Enums
        }

        #endregion
    }
}
