/*
 * A label control with a tooltip button. Clicking the button raises ToolTipClicked, so that the
 * tooltips associated with the control through IClickable can be opened, and then clears focus.
 * IsToolTipEnabled shows or collapses the button, and SetLabelFontSize sizes the text from the
 * main window's height through Utils.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MetroIntelGenericUIFramework.Common;

namespace MetroIntelGenericUIFramework.UserControls
{
    /// <summary>
    /// Interaction logic for IntelLabelControl.xaml
    /// </summary>
    public partial class IntelLabelControl : UserControl, IClickable
    {
        #region Properties

        public static readonly DependencyProperty IsToolTipEnabledProperty = DependencyProperty.Register("IsToolTipEnabled",
            typeof(bool), typeof(Header), new FrameworkPropertyMetadata());

        public bool IsToolTipEnabled
        {
            get { return (bool)GetValue(IsToolTipEnabledProperty); }
            set
            {
                SetValue(IsToolTipEnabledProperty, value);
                this.btnTooltip.Visibility = value == true ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        #endregion

        #region Constructor
        public IntelLabelControl()
        {
            InitializeComponent();
            // Under the he-IL UI culture the button keeps left-to-right flow, so its content is
            // laid out left to right whatever the control's own direction.
            if(System.Threading.Thread.CurrentThread.CurrentUICulture.Name== "he-IL")
            {
                this.btnTooltip.FlowDirection = FlowDirection.LeftToRight;
            }
            // Set through the property wrapper so that the button's visibility is updated along
            // with the value.
            this.IsToolTipEnabled = true;
        }
        #endregion

        #region Custom Events
        /// <summary>
        /// A Custom Named Event, takes a delegate of the type RoutedEventHandler
        /// </summary>
        public event RoutedEventHandler ToolTipClicked;
        #endregion

        #region Private methods
        private void OnButtonClicked(object sender, RoutedEventArgs e)
        {
            if (ToolTipClicked != null)
            {
                ToolTipClicked(this, e);
            }
            // After the click, keyboard focus is cleared within the control's focus scope, so the
            // button does not stay focused.
            DependencyObject scope = FocusManager.GetFocusScope(this);
            FocusManager.SetFocusedElement(scope, null);
        }


        /// <summary>
        /// Sets the dynamic label font size
        /// </summary>
        public void SetLabelFontSize()
        {
            // Example: a window 600 high gives 600 × 0.025 = 15. A window 1200 high gives 30,
            // which is clamped to 24. With no main window the size is 12.
            this.text.FontSize = 
                 Utils.GetDynamicFontSize(DefaultTextFontSize.ScaleValue, DefaultTextFontSize.MinFont, DefaultTextFontSize.MaxFont);
        }
        #endregion
    }
}
