/*
 * Implements a selectable text item that acts like a radio button, drawn either with a check mark
 * or with a breadcrumb triangle. IsChecked holds the selection state: turning it on repaints the
 * item and raises Checked, which the constructor wires to the caller's handler. The mouse,
 * keyboard and focus handlers share isChecked and isLeftButtonDown to show pressed, hovered and
 * focused feedback, and they select the item only when a left press is released over it.
 * SetColumnSpan switches the text grid between one and two columns as the text wraps or unwraps.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Media;
using MetroIntelGenericUIFramework.Common.Utils;

using System.Windows.Automation;
namespace MetroIntelGenericUIFramework.UserControls
{
    /// <summary>
    /// Interaction logic for ReadOnlyTextBox.xaml
    /// </summary>
    public partial class ReadOnlyTextBox : UserControl
    {
        /// <summary>
        /// Backing value for IsChecked; handlers that only repaint read it directly, so they raise
        /// no Checked event.
        /// </summary>
        private bool isChecked;
        /// <summary>
        /// When true, ItemSelected shows the check mark; only StyleType changes it.
        /// </summary>
        private bool isCheckMarkStyle = false;
        /// <summary>
        /// Set by a left press on the text grid and cleared on release or mouse leave, so a release
        /// selects the item only when the press began here.
        /// </summary>
        bool isLeftButtonDown = false;
        public enum ItemSize
        {
            SHORT = 1,
            MEDIUM,
            LONG,
            MAX
        }
        
        /// <summary>
        /// Static, so every instance shares this one brush for focus and hover backgrounds.
        /// </summary>
        public static Brush VisualFeedbackColor = new BrushConverter().ConvertFrom("#E2E2E2") as SolidColorBrush;

        /// <summary>
        /// The handler is added to Checked, so it runs each time IsChecked goes from false to true.
        /// </summary>
        public ReadOnlyTextBox(EventHandler<RoutedEventArgs> selectionDelegate)
        {
            this.InitializeComponent();
            CheckMark.FlowDirection = FlowDirection.LeftToRight;
            Checked += selectionDelegate;
            SetCheckMarkVisible();
        }

        private void SetCheckMarkVisible()
        {
            polygon.Visibility = Visibility.Hidden;
            CheckMark.Visibility = Visibility.Visible;
        }

        private void SetPolygonVisible()
        {
            polygon.Visibility = Visibility.Visible;
            CheckMark.Visibility = Visibility.Hidden;
        }

        public string Text
        {
            get { return text.Text; }
            set
            {
                text.Text = value;
                SetColumnSpan();
            }
        }

        public bool IsChecked
        {
            get { return isChecked; }

            set
            {
                // Assigning the current value does nothing, so Checked is not raised twice for one
                // selection; unchecking only repaints and raises no event.
                if(value != isChecked)
                {
                    isChecked = value;

                    if (isChecked)
                    {
                        ItemSelected(Brushes.Black);
                        if(Checked != null)
                            Checked(this, new RoutedEventArgs());
                    }
                    else
                    {
                        ItemUnselected(new BrushConverter().ConvertFrom("#0071C5") as SolidColorBrush);
                    }
                }
            }
        }

        public HorizontalAlignment TextAlignment
        {
            get { return textBoxGrid.HorizontalAlignment; }
            set{textBoxGrid.HorizontalAlignment = value;}
        }
       
        /// <summary>
        /// Write-only. Only these two exact names switch the style; any other string keeps the
        /// current style but still repaints for the current state.
        /// </summary>
        public string StyleType
        {
            set
            {
                if (value.Equals("RadioButtonCheckMarkStyle"))
                {
                    isCheckMarkStyle = true;
                    SetCheckMarkVisible();
                }
                if (value.Equals("RadioButtonBreadCrumbStyle"))
                {
                    isCheckMarkStyle = false;
                    SetPolygonVisible();
                }
                
                if (isChecked)
                {
                    ItemSelected(Brushes.Black);
                }
                else
                {
                    ItemUnselected(new System.Windows.Media.BrushConverter().ConvertFrom("#0071C5") as SolidColorBrush);
                }
            }
        }

        public int ColumnSpan
        {
            get
            {
                // Recalculates first, so the span reflects the current line count and widths.
                SetColumnSpan();
                return Grid.GetColumnSpan(textBoxGrid);
            }
        }

        /// <summary>
        /// Draws a closed triangle pointing right, with the fourth point repeating the first, so
        /// the polygon must already hold four points.
        /// </summary>
        private void ItemUnselected(SolidColorBrush colorBrush)
        {
            CheckMark.Visibility = Visibility.Hidden;
            text.Foreground = colorBrush;
            CheckMark.Stroke = colorBrush;
            polygon.Fill = colorBrush;
            polygon.Points[0] = new System.Windows.Point(3, 0);
            polygon.Points[1] = new System.Windows.Point(12, 6);
            polygon.Points[2] = new System.Windows.Point(3, 12);
            polygon.Points[3] = new System.Windows.Point(3, 0);
        }

        /// <summary>
        /// Draws the triangle pointing down with its apex at (6,12). The check mark is shown only
        /// in check-mark style, while ItemUnselected always hides it.
        /// </summary>
        private void ItemSelected(SolidColorBrush solidColorBrush)
        {
            if (isCheckMarkStyle)
            {
                CheckMark.Visibility = Visibility.Visible;
            }
            text.Foreground = solidColorBrush;
            CheckMark.Stroke = solidColorBrush;
            polygon.Fill = solidColorBrush;
            polygon.Points[0] = new System.Windows.Point(0, 3);
            polygon.Points[1] = new System.Windows.Point(12, 3);
            polygon.Points[2] = new System.Windows.Point(6, 12);
            polygon.Points[3] = new System.Windows.Point(0, 3);
        }

        private void TextTextChanged(object sender, TextChangedEventArgs e)
        {
            SetColumnSpan();
        }

        /// <summary>
        /// Example: text 100 wide against a first column 120 wide gives 115 &lt; 120, so the span
        /// drops to 1, while text 110 wide keeps 2. A span of 1 with more than one line goes back
        /// to 2. Other spans are left as they are.
        /// </summary>
        public void SetColumnSpan()
        {
            if (Grid.GetColumnSpan(textBoxGrid) == 2 && this.text.LineCount == 1)
            {
                if (this.text.RenderSize.Width + 15 < this.parentGrid.ColumnDefinitions[0].ActualWidth)
                     Grid.SetColumnSpan(textBoxGrid, 1);
            }

            if (Grid.GetColumnSpan(textBoxGrid) == 1 && this.text.LineCount > 1)
            {
                Grid.SetColumnSpan(textBoxGrid, 2);
            }
        }

        public event EventHandler<RoutedEventArgs> Checked;
        
        /// <summary>
        /// Pressed feedback: an unchecked item turns black, and a checked one takes the #338DD0
        /// brush until release or leave restores it.
        /// </summary>
        private void TextBoxGridMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if(IsChecked == false)
            {
                ItemUnselected(Brushes.Black);
            }
            else
            {
                ItemSelected(new System.Windows.Media.BrushConverter().ConvertFrom("#338DD0") as SolidColorBrush);
            }
            isLeftButtonDown = true;
        }

        /// <summary>
        /// Sets the span directly; a later SetColumnSpan call, from Text, a text change or
        /// ColumnSpan, may change it again.
        /// </summary>
        public void SetColumnSpanAs(int colSpan)
        {
            Grid.SetColumnSpan(textBoxGrid, colSpan);
        }

        private void UserControlGotFocus(object sender, RoutedEventArgs e)
        {
            VisualFeedback();
        }

        private void VisualFeedback()
        {
            textBoxGrid.Background = VisualFeedbackColor;
        }

        private void UserControlLostFocus(object sender, RoutedEventArgs e)
        {
            LostFocusMethod();
        }

        private void LostFocusMethod()
        {
            // Keeps the hover background while the pointer is still over the control.
            if (IsMouseOver == false)
            {
                textBoxGrid.Background = Brushes.Transparent;
            }
        }

        private void UserControlMouseEnter(object sender, MouseEventArgs e)
        {
            VisualFeedback();
        }

        private void UserControlMouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving cancels a pending press, so releasing elsewhere does not select; the
            // background stays only while the control is focused.
            isLeftButtonDown = false;
            if (isChecked == true)
            {
                ItemSelected(Brushes.Black);
            }
            else
            {
                ItemUnselected(new System.Windows.Media.BrushConverter().ConvertFrom("#0071C5") as SolidColorBrush);
            }
            if (IsFocused == false)
            {
                textBoxGrid.Background = Brushes.Transparent;
            }
        }

        private void TextBoxGridKeyDown(object sender, KeyEventArgs e)
        {
            // These keys only ever check the item, never uncheck it.
            if (e.Key == Key.Return || e.Key == Key.Space)
            {
                this.IsChecked = true;
            }
        }

        private void TextBoxGridMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Restores black on a checked item after the pressed colour.
            if (isChecked == true)
            {
                ItemSelected(Brushes.Black);
            }
            if (isLeftButtonDown == true)
            {
                // Focus is taken before checking. For an unchecked item, LostFocusMethod clears
                // the background unless the pointer is over the control, and setting IsChecked
                // then raises Checked.
                this.Focus();
                if (isChecked == false)
                {
                    LostFocusMethod();
                }
                this.IsChecked = true;
                isLeftButtonDown = false;
            }
        }
    }
}
