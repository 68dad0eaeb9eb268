using System.Windows;
using System.Windows.Media;

namespace MetroIntelGenericUIFramework.Common
{
    /// <summary>
    /// Extension methods for framework elements.
    /// </summary>
    public static class FrameworkElementExtensions
    {
        /// <summary>
        /// Gets the nearest ancestor of the given type.
        /// </summary>
        /// <typeparam name="T">The type of the ancestor.</typeparam>
        /// <param name="element">The element to start from.</param>
        /// <returns>The nearest ancestor of type T, or null.</returns>
        public static T GetParent<T>(this FrameworkElement element) where T : DependencyObject
        {
            for (DependencyObject parent = VisualTreeHelper.GetParent(element); parent != null; parent = VisualTreeHelper.GetParent(parent))
            {
                if (parent is T ancestor)
                {
                    return ancestor;
                }
            }

            return null;
        }
    }
}
