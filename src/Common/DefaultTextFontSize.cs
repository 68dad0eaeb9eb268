namespace MetroIntelGenericUIFramework.Common
{
    /// <summary>
    /// The values of the label font size that follows the size of the application's window.
    /// </summary>
    public static class DefaultTextFontSize
    {
        /// <summary>
        /// The font size as a share of the window's height.
        /// </summary>
        public const double ScaleValue = 0.025;

        /// <summary>
        /// The smallest font size.
        /// </summary>
        public const double MinFont = 12;

        /// <summary>
        /// The largest font size.
        /// </summary>
        public const double MaxFont = 24;
    }
}
