using System.Windows;

namespace MetroIntelGenericUIFramework.Common
{
    /// <summary>
    /// A control whose tooltip button opens the tooltips that ToolTipManager associates with it.
    /// </summary>
    public interface IClickable
    {
        /// <summary>
        /// Raised when the control's tooltip button is clicked.
        /// </summary>
        event RoutedEventHandler ToolTipClicked;
    }
}
