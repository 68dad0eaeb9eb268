using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using MetroIntelGenericUIFramework.Common.Utils;

namespace MetroIntelGenericUIFramework.UserControls
{
    /// <summary>
    /// Interaction logic for TabControl.xaml
    /// This is TabControl class for Tab Navigation
    /// </summary>
    public partial class TabControl : UserControl
    {
        private RadioButton[] _tabItems;
        private MouseDownDelegate _displayFeaturesTabChangedDelegate;

        // Set while a radio button is checked from code, so that its Checked handler
        // does not run the selection a second time.
        //
        // External callers (from C#) can set the current tab (subtab) at any time.  When this happens, it is checked.
        private bool _internalFlag = false;

        /// <summary>
        /// Constructor
        /// </summary>
        public TabControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Creates one radio button per non-empty tab name and checks the current one.
        /// </summary>
        /// <param name="size">Number of tab items</param>
        /// <param name="labelNamesList">Tab item names</param>
        /// <param name="currentSelected">Tab item to check initially</param>
        /// <param name="displayFeaturesTabChanged">Called when the selected tab changes</param>
        public void Init(int size, ObservableCollection<String> labelNamesList, String currentSelected, MouseDownDelegate displayFeaturesTabChanged)
        {
            // With no list, no buttons are made and no delegate is stored, so later selections
            // notify no one.
            if (labelNamesList == null)
                return;
            // filter out empty item in the list.
            for (int i = 0; i < labelNamesList.Count; i++)
            {
                if (labelNamesList[i] == "")
                {
                    // This removes from the caller's own collection, so the caller loses its empty
                    // names too. The i-- rechecks the same index, which now holds the next item:
                    // ["A","","","B"] becomes ["A","B"].
                    labelNamesList.RemoveAt(i);
                    i--;
                }
            }

            // Only an empty name falls back to the first tab. A null name is kept, matches no
            // button, and leaves every tab unchecked.
            if (currentSelected == "" && labelNamesList.Count > 0)
            {
                currentSelected = labelNamesList[0];
            }

            this._tabItems = new RadioButton[labelNamesList.Count];
            this._displayFeaturesTabChangedDelegate = displayFeaturesTabChanged;

            for (int i = 0; i < labelNamesList.Count; i++)
            {
                this._tabItems[i] = new RadioButton
                {
                    Content = labelNamesList[i],
                    Style = (Style)this.FindResource("RadioButtonTabControlStyle")
                };
                this._tabItems[i].Checked += RadioButtonChecked;
                // The flag stops the Checked handler from running SelectEx, so building the tabs
                // never calls the delegate, not even for the initial tab.
                _internalFlag = true;
                this._tabItems[i].IsChecked = labelNamesList[i].Equals(currentSelected);
                _internalFlag = false;
                SetAutomationProperties(this._tabItems[i], _tabItems[i].IsChecked == true);

                // Each tab gets its own grid column, and its column index is its position in the
                // list.
                this.gridTabControl.ColumnDefinitions.Add(new ColumnDefinition());
                this.gridTabControl.Children.Add(this._tabItems[i]);
                Grid.SetColumn(this._tabItems[i], i);

            }
        }

        private void SetAutomationProperties(RadioButton radioButton, bool isSelected)
        {
            // Screen readers are told which tab is selected through the item status text.
            AutomationProperties.SetItemStatus(radioButton, isSelected ? "Selected" : String.Empty);
        }

        /// <summary>
        /// Event handler for Radio Button Checked.  This only occurs when the radio button is clicked first time (becoming checked), not if
        /// the user clicks on a radio button that is already checked.  
        /// It is skipped while the "Internal" flag is set, i.e. when the radio button is checked from code.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void RadioButtonChecked(object sender, RoutedEventArgs e)
        {
            RadioButton radioButton = sender as RadioButton;

            if (!_internalFlag && radioButton != null)
            {
                // This passes true because the user's click has already checked the button.
                SelectEx(radioButton.Content.ToString(), true);
            }
        }

        /// <summary>
        /// External method to change the selected (previously clicked on) tab.
        /// </summary>
        /// <param name="item">Which tab item to be selected</param>
        public void Select(String item)
        {
            SelectEx(item, false);
        }

        /// <summary>
        /// Main implementation to change the selected tab.
        /// </summary>
        /// <param name="item">Which tab item to select</param>
        /// <param name="internalUpdate">Whether to set actually check the radio button or not</param>
        private void SelectEx(String item, bool internalUpdate)
        {
            // as tab might be control by external entity
            // set isChecked flag accordingly for radio button to keep consistency.
            foreach (var cur in this.gridTabControl.Children)
            {
                // This is an exact type match, so other children of the grid, including controls
                // derived from RadioButton, are skipped.
                if (cur.GetType() != typeof(RadioButton))
                    continue;
                RadioButton radioButton = cur as RadioButton;
                if (radioButton == null)
                    continue;
                // A string is compared with the button's object Content. A null item throws here.
                if (item.Equals(radioButton.Content))
                {
                    if (internalUpdate == false)
                    {
                        // The flag keeps the Checked event raised by this assignment from
                        // re-entering SelectEx and calling the delegate twice.
                        _internalFlag = true;
                        radioButton.IsChecked = true;
                        _internalFlag = false;
                    }
                    SetAutomationProperties(radioButton, true);
                }
                else
                {
                    // Only Checked is handled, so unchecking needs no flag.
                    radioButton.IsChecked = false;
                    SetAutomationProperties(radioButton, false);
                }
            }

            // The delegate runs for user clicks and for calls from code alike, even when item
            // matches no tab.
            if (this._displayFeaturesTabChangedDelegate != null)
            {
                _displayFeaturesTabChangedDelegate(item);
            }
        }

        public string CurrentSelected()
        {

            // The result is null when no button is checked or the checked button's content is not
            // a string.
            return this.gridTabControl.Children.
                Cast<object>().
                Where(child => child.GetType() == typeof(RadioButton)).
                OfType<RadioButton>().
                Where(radioButton => radioButton.IsChecked == true).
                Select(radioButton => radioButton.Content as string).
                FirstOrDefault();
            
        }
    }
}
