using System.ComponentModel;
using MetroIntelGenericUIFramework.Common.Delegates;

namespace MetroIntelGenericUIFramework.ViewModels
{
    /// <summary>
    /// View model of one SubTab of a SubTabList.
    /// </summary>
    public class SubTabControlVM : INotifyPropertyChanged
    {
        private readonly MouseClickDelegate tabChanged;
        private bool isSelected;

        /// <summary>
        /// Initializes a new instance of the <see cref="SubTabControlVM"/> class.
        /// </summary>
        /// <param name="title">The sub tab's title.</param>
        /// <param name="isSelected">Whether the sub tab is selected.</param>
        /// <param name="tabChanged">Called with the title when the sub tab is clicked.</param>
        public SubTabControlVM(string title, bool isSelected, MouseClickDelegate tabChanged)
        {
            SubTabTitle = title;
            this.isSelected = isSelected;
            this.tabChanged = tabChanged;
        }

        /// <summary>
        /// Raised when a property changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets the sub tab's title.
        /// </summary>
        public string SubTabTitle { get; }

        /// <summary>
        /// Gets or sets whether the sub tab is selected.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return isSelected;
            }
            set
            {
                isSelected = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsSelected)));
            }
        }

        /// <summary>
        /// Hands the sub tab's title to the list's delegate; SubTab calls it when it is clicked.
        /// </summary>
        public void SubTabMouseDown()
        {
            tabChanged?.Invoke(SubTabTitle);
        }
    }
}
