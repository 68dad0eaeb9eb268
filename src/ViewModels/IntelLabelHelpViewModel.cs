using System.ComponentModel;

namespace MetroIntelGenericUIFramework.ViewModels
{
    /// <summary>
    /// View model of the label of IntelLabelControl.
    /// </summary>
    public class IntelLabelHelpViewModel : INotifyPropertyChanged
    {
        private string label;

        /// <summary>
        /// Raised when a property changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets the label text.
        /// </summary>
        public string Label
        {
            get
            {
                return label;
            }
            set
            {
                label = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Label)));
            }
        }
    }
}
