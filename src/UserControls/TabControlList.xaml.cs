/*
 * Builds one TabControl per non-empty label, gives each a TabControlVM as its DataContext, and
 * places them in StackTabControl. Init creates the items once; Select then updates
 * IsCurrentlySelected on every view model by matching its Label.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using MetroIntelGenericUIFramework.UserControls;
using MetroIntelGenericUIFramework.ViewModels;
using MetroIntelGenericUIFramework.Common.Delegates;
using System.Windows.Automation.Peers;
namespace MetroIntelGenericUIFramework.UserControls
{
    /// <summary>
    /// Interaction logic for TabControlList.xaml
    /// </summary>
    public partial class TabControlList : UserControl
    {
        /// <summary>
        /// Public array that Init fills in label order after empty labels are removed.
        /// </summary>
        public TabControl[] tabItems; 

        public TabControlList()
        {
            InitializeComponent();
        }

        public void Init(int size, ObservableCollection<String> labelNamesList, String currentSelected, MouseClickDelegate tabChanged)
        {
            if (labelNamesList == null)
                return;
            // filter out empty item in the list.
            for (int i = 0; i < labelNamesList.Count; i++)
            {
                if (labelNamesList[i] == "")
                {
                    labelNamesList.RemoveAt(i);
                    i--;
                }
            }

            // An empty currentSelected falls back to the first remaining label.
            if (currentSelected == "")
            {
                currentSelected = labelNamesList[0];
            }

            tabItems = new TabControl[labelNamesList.Count];
            for (int i = 0; i < labelNamesList.Count; i++)
            {
                tabItems[i] = new TabControl();
                string currLabelName = labelNamesList[i];
                // Only the label equal to currentSelected starts selected; every view model shares
                // tabChanged.
                tabItems[i].DataContext = currentSelected.Equals(currLabelName)?new TabControlVM(currLabelName, true, tabChanged):new TabControlVM(currLabelName, false, tabChanged);
            
                StackTabControl.Children.Add(tabItems[i]);
                Grid.SetColumn(tabItems[i], i);
            }
        }

        public void Select(string selectedItem)
        {
            foreach (var child in StackTabControl.Children)
            {
                TabControl tc = child as TabControl;
                if (tc != null)
                {
                    TabControlVM tcVM = tc.DataContext as TabControlVM;
                    if (tcVM != null)
                    {
                        // Uses an exact label comparison, and every non-matching item is set to
                        // false.
                        tcVM.IsCurrentlySelected = tcVM.Label.Equals(selectedItem);
                    }
                }
            }
        }
    }
}
