using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace MetroIntelGenericUIFramework.UserControls
{
    /// <summary>
    /// Interaction logic for AppHugBadgeControl.xaml
    /// </summary>
    public partial class AppHugBadgeControl : UserControl
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AppHugBadgeControl"/> class.
        /// </summary>
        public AppHugBadgeControl()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Public Method

        /// <summary>
        /// Sets the App Hug Badge Description.
        /// </summary>
        /// <param name="description">The description.</param>
        public void SetAppHugBadgeDescription(string description)
        {
            // Flow direction is chosen again on every call from the current UI culture, and only
            // ar-SA and he-IL give right-to-left. The control, grid and text block are set in both
            // branches, so a later call can switch back.
            if (Thread.CurrentThread.CurrentUICulture.Name == "ar-SA" || Thread.CurrentThread.CurrentUICulture.Name == "he-IL")
            {
                this.FlowDirection = FlowDirection.RightToLeft;
                AppBadgeGrid.FlowDirection = FlowDirection.RightToLeft;
                tBlock.FlowDirection = FlowDirection.RightToLeft;
            }
            else
            {
                this.FlowDirection = FlowDirection.LeftToRight;
                AppBadgeGrid.FlowDirection = FlowDirection.LeftToRight;
                tBlock.FlowDirection = FlowDirection.LeftToRight;
            }
            
            tBlock.Text = description;
        }

        #endregion
    }
}
