using System;
using System.Runtime.InteropServices;
using System.Windows;

namespace MetroIntelGenericUIFramework
{
    /// <summary>
    /// Display settings and font sizes shared by the controls.
    /// </summary>
    public static class Utils
    {
        #region Display settings

        /// <summary>
        /// The Win32 DEVMODE structure, display layout.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct DEVMODE
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string dmDeviceName;
            public short dmSpecVersion;
            public short dmDriverVersion;
            public short dmSize;
            public short dmDriverExtra;
            public int dmFields;
            public int dmPositionX;
            public int dmPositionY;
            public int dmDisplayOrientation;
            public int dmDisplayFixedOutput;
            public short dmColor;
            public short dmDuplex;
            public short dmYResolution;
            public short dmTTOption;
            public short dmCollate;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string dmFormName;
            public short dmLogPixels;
            public int dmBitsPerPel;
            public int dmPelsWidth;
            public int dmPelsHeight;
            public int dmDisplayFlags;
            public int dmDisplayFrequency;
            public int dmICMMethod;
            public int dmICMIntent;
            public int dmMediaType;
            public int dmDitherType;
            public int dmReserved1;
            public int dmReserved2;
            public int dmPanningWidth;
            public int dmPanningHeight;
        }

        /// <summary>
        /// Fills devMode with a display's settings; modeNum -1 asks for the current settings.
        /// </summary>
        /// <param name="deviceName">The display's device name.</param>
        /// <param name="modeNum">The graphics mode, or -1 for the current settings.</param>
        /// <param name="devMode">The structure to fill; its dmSize must be set.</param>
        /// <returns>true when the settings were read.</returns>
        [DllImport("user32.dll", CharSet = CharSet.Ansi)]
        public static extern bool EnumDisplaySettings(string deviceName, int modeNum, ref DEVMODE devMode);

        #endregion

        #region Font size

        /// <summary>
        /// Gets the font size that follows the height of the application's window.
        /// </summary>
        /// <param name="scale">The font size as a share of the window's height.</param>
        /// <param name="min">The smallest font size.</param>
        /// <param name="max">The largest font size.</param>
        /// <returns>The font size, between min and max.</returns>
        public static double GetDynamicFontSize(double scale, double min, double max)
        {
            Window window = Application.Current?.MainWindow;
            double size = window == null ? min : window.ActualHeight * scale;
            return Math.Max(min, Math.Min(max, size));
        }

        #endregion
    }
}
