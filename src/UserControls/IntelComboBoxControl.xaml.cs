using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.ObjectModel;
using System.Threading;

using MetroIntelGenericUIFramework.Common.Utils;
using MetroIntelGenericUIFramework.Common;

namespace MetroIntelGenericUIFramework.UserControls
{
    /// <summary>
    /// Interaction logic for IntelComboBoxControl.xaml
    /// </summary>
    public partial class IntelComboBoxControl : UserControl, IClickable
    {
        #region Properties

        public static readonly DependencyProperty IsToolTipEnabledProperty =
        DependencyProperty.Register("ToolTipEnabled", typeof(bool), typeof(UserControls.Header), new FrameworkPropertyMetadata());

        private MouseDownDelegate selectionChangedDelegate;

        public event RoutedEventHandler ToolTipClicked;
        #endregion

        public bool ToolTipEnabled
        {
            get { return (bool)GetValue(IsToolTipEnabledProperty); }
            set
            {
                SetValue(IsToolTipEnabledProperty, value);
                // Visibility follows the property only through this setter, because the property
                // has no change callback.
                btnTooltip.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        #region Methods

        public IntelComboBoxControl()
        {
            InitializeComponent();

            var language = Thread.CurrentThread.CurrentUICulture.Name;
            if(language == "he-IL")
            {
                btnTooltip.FlowDirection = FlowDirection.LeftToRight;
            }

            ToolTipEnabled = true;
        }

        private void OnButtonClicked(object sender, RoutedEventArgs e)
        {
            if (ToolTipClicked != null)
            {
                ToolTipClicked(this, e);

            }
            // Clears focus within the scope so the button does not keep keyboard focus after the
            // click.
            var scope = FocusManager.GetFocusScope(this);
            FocusManager.SetFocusedElement(scope, null);
        }

        /// <summary>
        /// Initalized the control with all its needed data, includes its text and items in combobox.
        /// </summary>
        /// <param name="txtBlockName">The text to display.</param>
        /// <param name="comboBoxlistItems">The items to show in the combo box.</param>
        /// <param name="currentSelected">An item from the comboBoxlistItems to set as the starting selected value.</param>
        /// <param name="selectionChanged">The delegate function that will execute each time the user selects different item.</param>
        public void Init(string txtBlockName, ObservableCollection<string> comboBoxlistItems, string currentSelected, MouseDownDelegate selectionChanged)
        {
            comboBox.Items.Clear();
            // Empty strings are removed from the caller's collection itself. After a removal, i is
            // stepped back so the next item, now shifted to i, is not skipped: for ["a","","b"],
            // "b" is read at index 1.
            for (int i = 0; comboBoxlistItems != null && i < comboBoxlistItems.Count; i++)
            {
                if (comboBoxlistItems[i] == "")
                {
                    comboBoxlistItems.RemoveAt(i);
                    i--;
                }
                else
                {
                    comboBox.Items.Add(comboBoxlistItems[i]);
                }
            }
            // A null list leaves the combo box empty and keeps the previous text and delegate.
            if (comboBoxlistItems == null)
            {
                comboBox.Items.Clear();
            }
            else
            {
                txtBlock.Text = txtBlockName;
                if (currentSelected == "" && !comboBox.Items.IsEmpty)
                {
                    comboBox.SelectedValue = comboBox.Items.GetItemAt(0);
                }
                else
                {
                    comboBox.SelectedValue = currentSelected;
                }
            

                // The delegate is stored after the starting selection is set, so that selection
                // reaches only the previously stored delegate, if any.
                this.selectionChangedDelegate = selectionChanged;
            }
        }

        /// <summary>
        /// Selects the given string in the combobox
        /// </summary>
        /// <param name="strToSelect">The wanted item</param>
        public void Select(string strToSelect)
        {
            comboBox.SelectedValue = strToSelect;
        }

        /// <summary>
        /// This method gets the current string that is selected in the combo box.
        /// </summary>
        /// <returns>The current selected item.</returns>
        public string CurrentSelected()
        {
            // Returns null when nothing is selected.
            return comboBox.SelectedItem?.ToString();
        }

        /// <summary>
        /// If there is a delegate attached to the control, the control will update everytime the user selects another item,
        /// and the delegate method will include the new value in its params.
        /// </summary>
        /// <param name="sender">Leave it null, to be used by the system.</param>
        /// <param name="e">Leave it null, to be used by the system.</param>
        private void comboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // No call is made when nothing is selected, for example after the items are cleared.
            if (null != selectionChangedDelegate && null != comboBox.SelectedItem)
            {
                selectionChangedDelegate(comboBox.SelectedItem.ToString());
            }
        }

        /// <summary>
        /// Handles the keyboard while the combo box has focus: closes the drop down on Tab or Escape,
        /// and keeps the System key from leaving the focus on the combo box.
        /// </summary>
        /// <param name="sender">Leave it null, to be used by the system.</param>
        /// <param name="e">Leave it null, to be used by the system.</param>
        private void comboBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Tab closes the drop down but is not handled, so normal tab navigation still moves
            // focus. Escape is only handled while the drop down is open.
            if (e.Key == Key.Tab || (e.Key == Key.Escape && comboBox.IsDropDownOpen))
            {
                comboBox.IsDropDownOpen = false;
                if (Key.Escape == e.Key)
                {
                    comboBox.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                    e.Handled = true;
                }
            }
            else if (e.Key == Key.System)
            {
                // While the drop down is open, the System key is swallowed and the drop down stays
                // open. Otherwise focus is cleared in the main window's scope.
                if (comboBox.IsDropDownOpen)
                {
                    comboBox.IsDropDownOpen = true;
                    e.Handled = true;
                }

                else
                {
                    FocusManager.SetFocusedElement(Application.Current.MainWindow, null);
                    e.Handled = true;
                }
            }
        }
        #endregion
    }
}
