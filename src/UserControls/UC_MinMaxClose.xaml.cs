using System.Windows;
using System.Windows.Controls;

namespace MetroIntelGenericUIFramework.UserControls
{
    /// <summary>
    /// Interaction logic for UC_MinMaxClose.xaml: the minimize, maximize/restore and close buttons of the title bar.
    /// </summary>
    public partial class UC_MinMaxClose : UserControl
    {
        #region Enums

        /// <summary>
        /// Which of the buttons show.
        /// </summary>
        public enum MinMaxButtonStyle
        {
            /// <summary>
            /// Minimize, maximize/restore and close.
            /// </summary>
            MinMaxClose,

            /// <summary>
            /// Minimize and close.
            /// </summary>
            MinClose,

            /// <summary>
            /// Close only.
            /// </summary>
            Close
        }

        #endregion

        #region Public Fields

        /// <summary>
        /// The style that the control applies when it loads; the headers' MinMaxStyle sets it.
        /// </summary>
        public static MinMaxButtonStyle appliedStyle;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="UC_MinMaxClose"/> class.
        /// </summary>
        public UC_MinMaxClose()
        {
            InitializeComponent();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Shows maximize or restore on the middle button, to match the window's state.
        /// </summary>
        public void ChangeMaxButtonContent()
        {
            Window window = Window.GetWindow(this);
            // The window is null while the control is not yet in a window, and then the content
            // stays as it is.
            if (window != null)
            {
                // The content is "2" while the window is maximized and "1" in any other state.
                MaxButton.Content = window.WindowState == WindowState.Maximized ? "2" : "1";
            }
        }

        #endregion

        #region Private Events

        private void MinMaxCloseLoaded(object sender, RoutedEventArgs e)
        {
            // appliedStyle is static and shared by every instance. It is read only here, so it
            // must be set before the control loads. Collapsed keeps hidden buttons from taking any
            // space.
            MinButton.Visibility = appliedStyle == MinMaxButtonStyle.Close ? Visibility.Collapsed : Visibility.Visible;
            MaxButton.Visibility = appliedStyle == MinMaxButtonStyle.MinMaxClose ? Visibility.Visible : Visibility.Collapsed;
            // This brings the middle button in line with the window's starting state.
            ChangeMaxButtonContent();
        }

        private void MinButtonClick(object sender, RoutedEventArgs e)
        {
            Window.GetWindow(this).WindowState = WindowState.Minimized;
        }

        private void MaxButtonClick(object sender, RoutedEventArgs e)
        {
            Window window = Window.GetWindow(this);
            // Only this handler updates the content after a click. A state change made some other
            // way shows the new state only after ChangeMaxButtonContent is called again.
            window.WindowState = window.WindowState == WindowState.Maximized ? WindowState.Normal : WindowState.Maximized;
            ChangeMaxButtonContent();
        }

        private void CloseButtonClick(object sender, RoutedEventArgs e)
        {
            Window.GetWindow(this).Close();
        }

        #endregion
    }
}
