/*
 * Builds a set of selectable text boxes laid out in rows of at most a set count, under an optional
 * label, and keeps one selection. Init creates the view model and calls UpdateItems, which puts
 * the first row into stkPanelItems and each further row into a new Grid added to
 * gridHzListControl. A click reaches RadioButtonChecked, which runs SelectEx to uncheck the other
 * boxes and pass the item to the stored delegate; Select does the same from code. The internalFlag
 * field, shared by these methods, keeps checks made by the code itself from being treated as
 * clicks. Init must run before Title is used.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using MetroIntelGenericUIFramework.Common.Utils;
using MetroIntelGenericUIFramework.ViewModels;

namespace MetroIntelGenericUIFramework.UserControls
{
    /// <summary>
    /// Interaction logic for HorizontalListControl.xaml
    /// </summary>
    public partial class HorizontalListControl
    {        
        /// <summary>
        /// Called with the selected item's text at the end of every SelectEx, whether the change
        /// came from a click or from Select.
        /// </summary>
        private MouseDownDelegate selectionChangedDelegate;
        private CommonViewModel commonViewModel;
        /// <summary>
        /// Holds the same collection passed to UpdateItems, after its empty strings have been
        /// removed from it.
        /// </summary>
        public ObservableCollection<string> Items;

        public bool IsMinWidthSet { get; set; }
        /// <summary>
        /// Most boxes per row; UpdateItems divides by it, so it must be positive by then.
        /// </summary>
        private int maxInRow = 2;
        /// <summary>
        /// True while the code itself sets IsChecked, so that RadioButtonChecked ignores those
        /// changes instead of re-entering SelectEx.
        /// </summary>
        private bool internalFlag = false;

        public HorizontalListControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reads and writes the label on the view model made in Init, so Init must have run first.
        /// </summary>
        public string Title
        {
            get
            {
                return commonViewModel.IntelLabelHelpViewModel.Label;
            }
            set
            {
                commonViewModel.IntelLabelHelpViewModel.Label = value;
            }
        }

        public bool IsToolTipEnabled
        {
            get
            {
                return labelAndHelpControl.IsToolTipEnabled;
            }
            set
            {
                labelAndHelpControl.IsToolTipEnabled = value;
            }
        }

        /// <summary>
        /// Same as the other overload, with the style type fixed to "RadioButtonCheckMarkStyle".
        /// </summary>
        public void Init(string labelName, ObservableCollection<string> listItems, int maxItemsInRow, string currentSelected, MouseDownDelegate selectionChanged)
        {
            selectionChangedDelegate = selectionChanged;
            commonViewModel = new CommonViewModel(labelName, listItems, selectionChanged);
            DataContext = commonViewModel;
            labelAndHelpControl.DataContext = commonViewModel.IntelLabelHelpViewModel;

            maxInRow = maxItemsInRow;
            UpdateItems(listItems, currentSelected, "RadioButtonCheckMarkStyle");

            // Done after UpdateItems because UpdateItems clears and rebuilds the row definitions;
            // removing row 0 here drops the 1.5-star row it has just added.
            if(labelName == null || labelName.Equals(""))
            {
                gridHzListControl.RowDefinitions.RemoveAt(0);
                labelAndHelpControl.Visibility = Visibility.Collapsed;
            }
        }

        public void Init(string labelName, ObservableCollection<string> listItems, int maxItemsInRow, string currentSelected, MouseDownDelegate selectionChanged, string type )
        {
            selectionChangedDelegate = selectionChanged;
            commonViewModel = new CommonViewModel(labelName, listItems, selectionChanged);
            DataContext = commonViewModel;
            labelAndHelpControl.DataContext = commonViewModel.IntelLabelHelpViewModel;

            maxInRow = maxItemsInRow;
            UpdateItems(listItems, currentSelected, type);

            if (labelName == null || labelName.Equals(""))
            {
                gridHzListControl.RowDefinitions.RemoveAt(0);
                labelAndHelpControl.Visibility = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Sets the item status for UI automation: "Selected" for a checked box, empty for the
        /// rest.
        /// </summary>
        private void SetAutomationProperties(ReadOnlyTextBox radioButton, bool isSelected)
        {
            AutomationProperties.SetItemStatus(
                radioButton,
                isSelected ? "Selected" : string.Empty);
        }

        /// <summary>
        /// Rebuilds every box from scratch, so it can be called again to replace the list; a null
        /// list leaves the current boxes as they are.
        /// </summary>
        public void UpdateItems(ObservableCollection<string> listItems, string selectedItem,string type)
        {
            if (listItems == null)
            {
                return;
            }

            // Removes empty strings from the caller's collection in place; stepping the index back
            // keeps the item that slid into the freed slot from being skipped.
            for (int itemsIndex = 0; itemsIndex < listItems.Count; itemsIndex++)
            {
                if (listItems[itemsIndex] == "")
                {
                    listItems.RemoveAt(itemsIndex);
                    itemsIndex--;
                }
            }

            this.Items = listItems;

            // Resets to two rows, a 1.5-star row and a default star row, before any extra rows for
            // the items are added.
            gridHzListControl.RowDefinitions.Clear();
            gridHzListControl.RowDefinitions.Add(new RowDefinition{Height= new GridLength(1.5,GridUnitType.Star) });
            gridHzListControl.RowDefinitions.Add(new RowDefinition());

            stkPanelItems.ColumnDefinitions.Clear();
            stkPanelItems.Children.Clear();
            // Removes grids made for extra rows by an earlier call; ToList copies them first
            // because the children collection changes inside the loop.
            foreach (Grid rowGrid in gridHzListControl.Children.OfType<Grid>().Where(row => row != stkPanelItems).ToList())
            {
                gridHzListControl.Children.Remove(rowGrid);
            }

            //Find how many rows are needed
            int totalRows = (listItems.Count - 1) / maxInRow;
            // totalRows counts rows beyond the first: with 5 items and 2 per row it is (5 - 1) / 2
            // = 2, giving rows of 2, 2 and 1; with no items it is 0 and the single pass adds
            // nothing.
            for (int numRows = 0; numRows < totalRows; numRows++)
            {
                gridHzListControl.RowDefinitions.Add(new RowDefinition());
            }

            int itemsToAdd = listItems.Count;
            internalFlag = true;
            for (int currentRow = 0; currentRow < (totalRows + 1); currentRow++)
            {
                Grid tempGrid = null;
                if (0 < currentRow)
                {
                    tempGrid = new Grid();
                }

                // itemsToAdd can go negative after the last row, which does no harm because the
                // loop ends there.
                int totalItemsInCurrentRow = itemsToAdd > maxInRow ? maxInRow : itemsToAdd;

                itemsToAdd -= maxInRow;

                for (int itemsInRow = 0; itemsInRow < totalItemsInCurrentRow; itemsInRow++)
                {
                    // With 2 per row, row 1 column 0 is item 1 * 2 + 0 = 2.
                    int itemIndex = currentRow * maxInRow + itemsInRow;
                    ReadOnlyTextBox textbox = new ReadOnlyTextBox(RadioButtonChecked) { Focusable = true, Text = listItems[itemIndex], StyleType = type, IsChecked = listItems[itemIndex].Equals(selectedItem) };
                    textbox.SetValue(IsTabStopProperty, true);
                    // The id uses the column within the row, so with 2 per row items 0 and 2 both
                    // get "HorizontalList_0".
                    AutomationProperties.SetAutomationId(textbox, "HorizontalList_" + itemsInRow);
                 
                    SetAutomationProperties(textbox, textbox.IsChecked); 
                    if (currentRow == 0)
                    {
                        stkPanelItems.ColumnDefinitions.Add(new ColumnDefinition());
                        stkPanelItems.Children.Add(textbox);
                    }
                    else if (tempGrid != null)
                    {
                        tempGrid.ColumnDefinitions.Add(new ColumnDefinition());
                        tempGrid.Children.Add(textbox);
                    }
                    // The column index is set on the box whichever grid holds it, counting from 0
                    // in each row.
                    Grid.SetColumn(textbox, itemsInRow);
                }
                if(tempGrid != null)
                {
                    gridHzListControl.Children.Add(tempGrid);
                    // The first extra grid (currentRow 1) goes to outer row 2, the next to row 3.
                    Grid.SetRow(tempGrid, 1 + currentRow);
                }
            }
            internalFlag = false;
        }

        /// <summary>
        /// Handler given to each box; while internalFlag is set it does nothing, otherwise it
        /// treats the box's text as a user selection.
        /// </summary>
        private void RadioButtonChecked(object sender, RoutedEventArgs e)
        {
            ReadOnlyTextBox radioButton = sender as ReadOnlyTextBox;
            if (!internalFlag && radioButton != null)
            {
                SelectEx(radioButton.Text, true);
            }
        }

        /// <summary>
        /// Selects from code; item must not be null, since SelectEx calls Equals on it.
        /// </summary>
        public void Select(string item)
        {
            SelectEx(item, false);
        }

        /// <summary>
        /// When internalUpdate is true the clicked box is already checked, so only its automation
        /// status is set; otherwise it is checked here under internalFlag. Every box with the same
        /// text is checked, and all others are unchecked. Only children whose type is exactly Grid
        /// are searched.
        /// </summary>
        private void SelectEx(string item, bool internalUpdate)
        {
            foreach (object element in gridHzListControl.Children)
            {
                if (element.GetType() == typeof(Grid))
                {
                    Grid gridItem = element as Grid;
                    if (gridItem != null)
                    {
                        foreach (object child in gridItem.Children)
                        {
                            ReadOnlyTextBox radioButton = child as ReadOnlyTextBox;
                            if (radioButton != null)
                            {
                                if (item.Equals(radioButton.Text))
                                {
                                    if(!internalUpdate)
                                    {
                                        internalFlag = true;
                                        radioButton.IsChecked = true;
                                        internalFlag = false;
                                    }
                                    SetAutomationProperties(radioButton,true);
                                }
                                else
                                {
                                    radioButton.IsChecked = false;
                                    SetAutomationProperties(radioButton, false);                    
                                }
                            }
                        }
                    }
                }
            }
            // The delegate runs even when no box matched the item.
            if (selectionChangedDelegate != null)
            {
                selectionChangedDelegate(item);
            }
        }

        /// <summary>
        /// Returns the text of the first checked box in child order, or null when none is checked.
        /// </summary>
        public string CurrentSelected()
        {
            string currentItem = null;

            foreach (object element in gridHzListControl.Children.OfType<Grid>().SelectMany(row => row.Children.Cast<object>()))
            {
                ReadOnlyTextBox radioButton = element as ReadOnlyTextBox;

                if (radioButton != null && radioButton.IsChecked)
                {
                    currentItem = radioButton.Text;
                    break;
                }
            }
            return currentItem;
        }

        /// <summary>
        /// Removes the first child of gridHzListControl, stretches stkPanelItems over rows 0 and 1,
        /// then drops mainGrid's second column.
        /// </summary>
        public void MakeItSubTabOptions()
        {
            gridHzListControl.Children.RemoveAt(0);
            Grid.SetRow(stkPanelItems, 0);
            Grid.SetRowSpan(stkPanelItems, 2);

            mainGrid.ColumnDefinitions.RemoveAt(1);
        }

        /// <summary>
        /// Zeroes whatever column sits at index 1 of mainGrid at the time, which after
        /// MakeItSubTabOptions is the former third column.
        /// </summary>
        public void ResizeToColumnWidth()
        {
            mainGrid.ColumnDefinitions[1].Width = new GridLength(0);

        }

        /// <summary>
        /// Runs SetTextColSpan on every resize, and when IsMinWidthSet is true also asks the label
        /// control to set its font size.
        /// </summary>
        private void UserControlSizeChanged(object sender, SizeChangedEventArgs e)
        {
            SetTextColSpan();

            if (this.IsMinWidthSet)
            {
                labelAndHelpControl.SetLabelFontSize();
            }
        }

        /// <summary>
        /// If any box in the first row already spans 2 columns, every box in that row is given a
        /// span of 2; boxes in later rows are not looked at.
        /// </summary>
        private void SetTextColSpan()
        {
            bool toSetColSpan = false;

            for (int radioBtnCntr = 0; radioBtnCntr < stkPanelItems.Children.Count; radioBtnCntr++)
            {
                if (stkPanelItems.Children[radioBtnCntr].GetType() == typeof(ReadOnlyTextBox))
                {
                    ReadOnlyTextBox textBox = stkPanelItems.Children[radioBtnCntr] as ReadOnlyTextBox;
                    if (textBox != null && 2 == textBox.ColumnSpan)
                    {
                        toSetColSpan = true;
                        break;
                    }
                }
            }

            if (toSetColSpan)
            {
                for (int radioBtnCntr = 0; radioBtnCntr < stkPanelItems.Children.Count; radioBtnCntr++)
                {
                    if (stkPanelItems.Children[radioBtnCntr].GetType() == typeof(ReadOnlyTextBox))
                    {
                        ReadOnlyTextBox textBox = stkPanelItems.Children[radioBtnCntr] as ReadOnlyTextBox;
                        if (textBox != null) 
                            textBox.SetColumnSpanAs(2);
                    }
                }
            }
        }

        /// <summary>
        /// Applies the same span rule once the control has loaded.
        /// </summary>
        void UserControlLoaded(object sender, RoutedEventArgs e)
        {
            SetTextColSpan();
        }
    }
}
