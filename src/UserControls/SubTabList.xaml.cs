/*
 * Builds a row of SubTab items, each driven by its own SubTabControlVM, and keeps their selection
 * in step. Init creates the items and marks the current one; Select later sets IsSelected on each
 * view model by matching its title.
 */
using System.Collections.ObjectModel;
using System.Windows.Controls;
using MetroIntelGenericUIFramework.Common.Delegates;
using MetroIntelGenericUIFramework.ViewModels;

namespace MetroIntelGenericUIFramework.UserControls
{
    /// <summary>
    /// Interaction logic for SubTabList.xaml
    /// </summary>
    public partial class SubTabList : UserControl
    {
        private SubTab[] subtabItems;

        public SubTabList()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reads the first size labels, so labelNamesList needs at least size entries. An item
        /// starts selected when its label equals currentSelected, and every view model gets the
        /// same tabChanged.
        /// </summary>
        public void Init(int size, ObservableCollection<string> labelNamesList, string currentSelected, MouseClickDelegate tabChanged)
        {
            subtabItems = new SubTab[size];
            for (int i = 0; i < size; i++)
            {
                subtabItems[i] = new SubTab();
                string currLabelName = labelNamesList[i];
                subtabItems[i].DataContext = new SubTabControlVM(currLabelName, currentSelected.Equals(currLabelName), tabChanged);

                StackSubTabControl.Children.Add(subtabItems[i]);
            }
        }

        public void Select(string selectedItem)
        {
            foreach (var child in StackSubTabControl.Children)
            {
                SubTab st = child as SubTab;
                if (st != null)
                {
                    SubTabControlVM stVM = st.DataContext as SubTabControlVM;
                    if (stVM != null)
                    {
                        // Every non-matching item is deselected, so a title that matches nothing
                        // clears them all.
                        stVM.IsSelected = stVM.SubTabTitle.Equals(selectedItem);
                    }
                }
            }
        }
    }
}
