using System.Collections.ObjectModel;
using MetroIntelGenericUIFramework.Common.Utils;

namespace MetroIntelGenericUIFramework.ViewModels
{
    /// <summary>
    /// View model of HorizontalListControl: holds the view model of its label.
    /// </summary>
    public class CommonViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CommonViewModel"/> class.
        /// </summary>
        /// <param name="label">The list's label.</param>
        /// <param name="items">The list's items; the control shows them itself.</param>
        /// <param name="selectionChanged">The list's selection delegate; the control calls it itself.</param>
        public CommonViewModel(string label, ObservableCollection<string> items, MouseDownDelegate selectionChanged)
        {
            IntelLabelHelpViewModel = new IntelLabelHelpViewModel { Label = label };
        }

        /// <summary>
        /// Gets the view model of the list's label.
        /// </summary>
        public IntelLabelHelpViewModel IntelLabelHelpViewModel { get; }
    }
}
