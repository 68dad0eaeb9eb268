namespace MetroIntelGenericUIFramework.UserControls
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;

    /// <summary>
    /// Interaction logic for AppBar.xaml.
    /// </summary>
    public partial class AppBar : UserControl
    {
        #region Declared Fields

        /// <summary>
        /// The AppButtonClickEvent RoutedEvent.
        /// </summary>
        public static readonly RoutedEvent AppButtonClickEvent = EventManager.RegisterRoutedEvent("AppButtonClick", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(AppBar));

        /// <summary>
        /// The story board instance.
        /// </summary>
        private Storyboard _sb;

        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="AppBar" /> class.
        /// </summary>
        public AppBar()
        {
            InitializeComponent();

            ////set the buttoncontainer flowdirection to LeftToRight for controls that are mirrored.
            ////(RightToLeft), so that the buttons inside the container do not get mirrored.
            if(Thread.CurrentThread.CurrentUICulture.Name == "ar-SA" || Thread.CurrentThread.CurrentUICulture.Name == "he-IL")
            {
                // Only the exact names ar-SA and he-IL match. Other right-to-left cultures leave
                // the container's flow direction as inherited.
                AppBarButtonContainer.FlowDirection = FlowDirection.LeftToRight;
            }
        }
        #endregion

        #region Public Events

        /// <summary>
        /// Occurs when [app button click].
        /// </summary>
        public event RoutedEventHandler AppButtonClick
        {
            add
            {
                // Handlers are attached to this control. AppBarButton raises this event with
                // bubbling, so clicks from buttons inside it arrive here with the AppBarButton as
                // source.
                this.AddHandler(AppButtonClickEvent, value);
            }

            remove
            {
                this.RemoveHandler(AppButtonClickEvent, value);
            }
        }
        #endregion

        #region Public Method

        /// <summary>
        /// Adds the buttons.
        /// </summary>
        /// <param name="appBarButtons">The AppBarButton instances.</param>
        public void AddButtons(ObservableCollection<AppBarButton> appBarButtons)
        {
            // A null list, or one holding any button already present, is ignored as a whole, and
            // no button of the batch is added.
            if (null == appBarButtons || appBarButtons.Any(t => this.AppBarButtonContainer.Children.Contains(t)))
            {
                return;
            }

            int buttonsCount = this.AppBarButtonContainer.Children.Count + appBarButtons.Count;
            // Fewer than 4 buttons in total keep 7 columns; from 4 on there is one more column
            // than buttons. Example: 3 present + 2 new = 5 buttons, giving 6 columns.
            this.AppBarButtonContainer.Columns = buttonsCount < 4 ? 7 : buttonsCount + 1;

            foreach (AppBarButton button in appBarButtons)
            {
                this.AppBarButtonContainer.Children.Add(button);
            }
        }

        /// <summary>
        /// Adds the button.
        /// </summary>
        /// <param name="appbarbutton">The appbarbutton.</param>
        public void AddButton(AppBarButton appbarbutton)
        {
            if (null == appbarbutton || this.AppBarButtonContainer.Children.Contains(appbarbutton))
            {
                return;
            }

            // The count is taken before the add. Up to 4 existing children keep 7 columns; from 5,
            // each new button adds a column. Example: 5 children and 7 columns become 8 columns.
            if (this.AppBarButtonContainer.Children.Count <= 4)
            {
                this.AppBarButtonContainer.Columns = 7;
            }
            else
            {
                this.AppBarButtonContainer.Columns += 1;
            }

            this.AppBarButtonContainer.Children.Add(appbarbutton);
        }

        /// <summary>
        /// Adds the button at.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="appbarbutton">The appbarbutton.</param>
        public void AddButtonAt(int index, AppBarButton appbarbutton)
        {
            if (this.AppBarButtonContainer.Children.Contains(appbarbutton) || null == appbarbutton || index < 0)
            {
                return;
            }

            ////Default number of available spaces = 7;
            if (this.AppBarButtonContainer.Children.Count < 4)
            {
                this.AppBarButtonContainer.Columns = 7;
            }
            else
            {
                this.AppBarButtonContainer.Columns += 1;
            }

            // When the index is past the end, blank AppBarButtons fill the gap so that Insert gets
            // a valid position. The loop leaves max(Columns, index + 1) - 1 children. Example:
            // with 2 children, 7 columns and index 5, it adds 4 blanks and then inserts at 5.
            if (index > this.AppBarButtonContainer.Children.Count)
            {
                for (int i = this.AppBarButtonContainer.Children.Count + 1; i < Math.Max(this.AppBarButtonContainer.Columns, index + 1); i++)
                {
                    AppBarButton button = new AppBarButton();
                    this.AppBarButtonContainer.Children.Add(button);
                }
            }

            this.AppBarButtonContainer.Children.Insert(index, appbarbutton);
        }

        /// <summary>
        /// Removes the button.
        /// </summary>
        /// <param name="appbarbutton">The appbarbutton.</param>
        public void RemoveButton(AppBarButton appbarbutton)
        {
            if (!this.AppBarButtonContainer.Children.Contains(appbarbutton))
            {
                return;
            }

            // Columns shrink only while more than 5 children exist before the removal; smaller
            // bars keep their column count.
            if (this.AppBarButtonContainer.Children.Count > 5)
            {
                this.AppBarButtonContainer.Columns -= 1;
            }

            this.AppBarButtonContainer.Children.Remove(appbarbutton);
        }

        /// <summary>
        /// Clears all.
        /// </summary>
        public void ClearAppBar()
        {
            // The storyboard is stopped first so it does not keep running on a button that is
            // being removed.
            this.StopAnimateButton();
            this.AppBarButtonContainer.Children.Clear();
        }

        /// <summary>
        /// Disables the button.
        /// </summary>
        /// <param name="button">The AppBarButton instance to be disabled.</param>
        public void DisableButton(AppBarButton button)
        {
            button.IsEnabled = false;
        }

        /// <summary>
        /// Enables the button.
        /// </summary>
        /// <param name="button">The AppBarButton instance to be enabled.</param>
        public void EnableButton(AppBarButton button)
        {
            button.IsEnabled = true;
        }

        /// <summary>
        /// Start the Animation.
        /// </summary>
        /// <param name="button">The AppBarButton instance to be animated.</param>
        public void StartAnimateButton(AppBarButton button)
        {
            if (!button.IsEnabled)
            {
                // A disabled button is enabled before it is animated, even if the storyboard
                // resource is then not found.
                this.EnableButton(button);
            }

            // _sb is replaced on every call, so StopAnimateButton stops only the storyboard from
            // the latest call.
            this._sb = this.TryFindResource("NavigationButtonStoryBoard") as Storyboard;

            if (null == this._sb)
            {
                return;
            }

            this._sb.SetValue(Storyboard.TargetProperty, button);
            this._sb.SetValue(Storyboard.TargetNameProperty, button.Name);
            this._sb.Begin();
        }

        /// <summary>
        /// Stops the Animate button.
        /// </summary>
        public void StopAnimateButton()
        {
            if (null == this._sb)
            {
                return;
            }

            this._sb.Stop();
        }
        #endregion
    }
}
