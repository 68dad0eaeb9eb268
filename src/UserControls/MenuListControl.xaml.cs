/*
 * Shows a list of strings as a vertical stack of styled radio buttons, sized so that a chosen
 * number of items fills the control's height. Init stores the current item and a selection
 * callback, then UpdateItems rebuilds the buttons. User checks go through RadioButtonChecked into
 * SelectEx, which asks the callback whether to accept the change and otherwise reverts to the
 * previous item. internalFlag is raised around programmatic IsChecked changes so they do not
 * re-enter that path, and Select runs the same logic from code.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Input;
using MetroIntelGenericUIFramework.Common.Utils;

namespace MetroIntelGenericUIFramework.UserControls
{
    /// <summary>
    /// Interaction logic for MenuListControl.xaml
    /// </summary>
    public partial class MenuListControl : UserControl
    {
        /// <summary>
        /// Number of rows that fit in the control's height; the property setter keeps it at 4 or
        /// more.
        /// </summary>
        uint nVisibleItems = 4;
        string currentlySelected;
        MenuItemClickDelegate selectionChangedDelegate;
        ObservableCollection<string> Items;
        /// <summary>
        /// True while this code sets IsChecked itself, so that RadioButtonChecked ignores the
        /// resulting Checked event.
        /// </summary>
        bool internalFlag;
        /// <summary>
        /// The last accepted selection, restored when the callback rejects a new one.
        /// </summary>
        string previousSelectedItem;

        public MenuListControl()
        {
            InitializeComponent();
        }

        private void UpdateItemsSize()
        {
            // Each button gets ActualHeight / NumVisibleItems, so a 400-high control with 5
            // visible items gives 80-high rows. The cast assumes every child is a RadioButton, as
            // UpdateItems builds them.
            for (int i = 0; i < stackPanel.Children.Count; i++)
            {
                (stackPanel.Children[i] as RadioButton).Height = this.ActualHeight / this.NumVisibleItems;
                (stackPanel.Children[i] as RadioButton).Width = this.ActualWidth;
            }
        }
        public uint NumVisibleItems
        {
            get
            {
                return nVisibleItems;
            }
            set
            {
                // Values under 4 are raised to 4, and sizes are recomputed right away.
                if (value < 4)
                {
                    nVisibleItems = 4;
                }
                else
                {
                    nVisibleItems = value;
                }
                UpdateItemsSize();
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            UpdateItemsSize();
        }
        
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateItemsSize();
        }

        public void Init(ObservableCollection<string> listItems, string currentSelectedItem, MenuItemClickDelegate selectionChanged, uint numVisibleItems = 4)
        {
            // A null list leaves all previous state unchanged.
            if (listItems == null)
            {
                return;
            }

            // Assigned to the field directly, so the setter's minimum of 4 does not apply here.
            nVisibleItems = numVisibleItems;
            this.currentlySelected = currentSelectedItem;
            this.previousSelectedItem = currentSelectedItem;
            this.selectionChangedDelegate = selectionChanged;

            UpdateItems(listItems);
        }
        public void UpdateItems(ObservableCollection<string> listItems)
        {
            Items = listItems;
            // Old buttons are discarded and rebuilt, and only the item equal to currentlySelected
            // starts checked.
            stackPanel.Children.Clear();
            for (int i = 0; i < listItems.Count; i++)
            {
                bool check = listItems[i].Equals(currentlySelected);

                RadioButton rb = new RadioButton();
                rb.SetValue(RadioButton.IsTabStopProperty, true);
                rb.Focusable = true;
                rb.Content = listItems[i];
                rb.Style = FindResource("MenuListItemStyle") as Style;
                rb.Checked += RadioButtonChecked;
                // The flag suppresses the Checked handler, so building the list does not call the
                // selection callback.
                this.internalFlag = true;
                rb.IsChecked = check;
                this.internalFlag = false;

                AutomationProperties.SetAutomationId(rb, "MenuList_" + i.ToString());
                SetAutomationProperties(rb, check);

                stackPanel.Children.Add(rb);
            }
            UpdateItemsSize();
        }

        private void SetAutomationProperties(RadioButton radioButton, bool isSelected)
        {
            // UI Automation clients see "Selected" on the chosen item and an empty status on the
            // others.
            AutomationProperties.SetItemStatus(radioButton, isSelected ? "Selected" : string.Empty);
        }

        private void RadioButtonChecked(object sender, RoutedEventArgs e)
        {
            RadioButton rb = sender as RadioButton;
            if (this.internalFlag)
            {
                return;
            }

            if (rb != null)
            {
                // Only user-driven checks reach this point, so SelectEx is told the button is
                // already checked.
                this.SelectEx(rb.Content as string, true);
            }
        }


        /// <summary>
        /// Call to select an item.
        /// </summary>
        /// <param name="item">the name of the item to be selected</param>
        /// <returns>true if selection is successful</returns>
        
        public bool Select(string item)
        {
            // Returns the callback's verdict. With no callback it returns false but still selects
            // the item.
            return this.SelectEx(item, false);
        }

        private bool SelectEx(string item, bool internalUpdate)
        {
            bool callMenuClick = false;

            if (this.selectionChangedDelegate != null)
            {
                // The callback decides whether the new item is accepted; if it returns false, the
                // selection reverts to the previous item.
                callMenuClick = this.selectionChangedDelegate(item);
                if (!callMenuClick)
                {
                    item = this.previousSelectedItem;
                }
            }

            foreach (var child in stackPanel.Children)
            {
                if (child.GetType() != typeof(RadioButton))
                {
                    continue;
                }
                RadioButton rb = child as RadioButton;

                if (rb != null)
                {
                    if (object.Equals(item, rb.Content))
                    {
                        this.previousSelectedItem = item;
                        // When a user click was accepted, the button is already checked, so it is
                        // left alone; otherwise it is checked under internalFlag. On rejection, or
                        // when there is no callback, focus is cleared and then set so that it
                        // lands on the restored button.
                        if (!(internalUpdate && callMenuClick))
                        {
                            this.internalFlag = true;
                            rb.IsChecked = true;

                            if (!callMenuClick)
                            {
                                FocusManager.SetFocusedElement(stackPanel, null);
                                FocusManager.SetFocusedElement(stackPanel, rb);
                            }
                            this.internalFlag = false;
                        }
                        SetAutomationProperties(rb, true);
                    }
                    else
                    {
                        // Unchecking raises no Checked event, so no flag is needed here.
                        rb.IsChecked = false;
                        SetAutomationProperties(rb, false);
                    }
                }
            }
            return callMenuClick;

        }

        public string CurrentSelected()
        {
            // Returns the content of the first checked button, or null when none is checked or the
            // list is empty.
            return stackPanel.Children.Cast<object>()
                .Where(child => child.GetType() == typeof(RadioButton))
                .OfType<RadioButton>()
                .Where(radioButton => radioButton.IsChecked.HasValue && radioButton.IsChecked.Value)
                .Select(radioButton => radioButton.Content as string)
                .FirstOrDefault();
        }
    }
}
