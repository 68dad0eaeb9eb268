using MetroIntelGenericUIFramework.Common;
using MetroIntelGenericUIFramework.Common.Delegates;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace MetroIntelGenericUIFramework.UserControls
{
    /// <summary>
    /// Interaction logic for Header.xaml
    /// </summary>
    public partial class Header
    {
        /// <summary>
        /// Used twice: as the star height of the title row in single-header layout, and as the gap
        /// kept between the two title viewboxes. Example: with a 30-high app title, the menu title
        /// is capped at 27.5.
        /// </summary>
        private const double MenuTitleMarginValue = 2.5;
        /// <summary>
        /// Set only by AddMenu when a menu is present. While it is zero, presses on the title menu
        /// are handled as title-bar presses.
        /// </summary>
        private int menuItemsCount;
        private int _titleBarClickCount;
        /// <summary>
        /// Stamped by the TitleBarClickCount setter, so it holds the time of the last count
        /// assignment rather than of the last click.
        /// </summary>
        private DateTime _lastTitleBarCountSetTime;
        private MenuItemClickDelegate _menuSelectionchanged;

        /// <summary>
        /// MinMaxStyle Dependency Property
        /// </summary>
        public static readonly DependencyProperty MinMaxStyleProperty =
            DependencyProperty.RegisterAttached("MinMaxStyle", typeof(UC_MinMaxClose.MinMaxButtonStyle), typeof(Header),
                                                new FrameworkPropertyMetadata(default(UC_MinMaxClose.MinMaxButtonStyle), FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>
        /// Gets or sets the MinMaxClose style.
        /// </summary>
        /// <value>The MinMaxClose style.</value>
        public UC_MinMaxClose.MinMaxButtonStyle MinMaxStyle
        {
            get
            {
                return GetMinMaxStyle(this);
            }
            set
            {
                SetMinMaxStyle(this, value);
                // Keeps the static style on UC_MinMaxClose in step with this property.
                UC_MinMaxClose.appliedStyle = value;
            }
        }

        /// <summary>
        /// Gets the min max style.
        /// </summary>
        /// <param name="obj">The native window.</param>
        /// <returns>MinMax Button style</returns>
        public static UC_MinMaxClose.MinMaxButtonStyle GetMinMaxStyle(DependencyObject obj)
        {
            return (UC_MinMaxClose.MinMaxButtonStyle)obj.GetValue(MinMaxStyleProperty);
        }

        /// <summary>
        /// Sets the min max style.
        /// </summary>
        /// <param name="obj">The native window.</param>
        /// <param name="value">The style.</param>
        public static void SetMinMaxStyle(DependencyObject obj, UC_MinMaxClose.MinMaxButtonStyle value)
        {
            UC_MinMaxClose.appliedStyle = value;
            obj.SetValue(MinMaxStyleProperty, value);
        }
        /// <summary>
        /// Every assignment restarts the double-click timing window, including an assignment of the
        /// same value.
        /// </summary>
        private int TitleBarClickCount
        {
            get { return _titleBarClickCount; }
            set
            {
                _titleBarClickCount = value;
                _lastTitleBarCountSetTime = DateTime.Now;
            }
        }

        /// <summary>
        /// IsMenuPresent Dependency Property
        /// </summary>
        public static readonly DependencyProperty IsMenuPresentProperty =
            DependencyProperty.Register("IsMenuPresent", typeof(bool), typeof(Header),
                new FrameworkPropertyMetadata());

        // Using a DependencyProperty as the backing store for IsSingleHeader.
        public static DependencyProperty IsSingleHeaderProperty =
            DependencyProperty.Register("IsSingleHeader", typeof(bool), typeof(Header),
            new FrameworkPropertyMetadata());

        // Sets whether the Header is To display only Title label
        public bool IsMenuPresent
        {
            get => (bool)this.GetValue(IsMenuPresentProperty);
            set => this.SetValue(IsMenuPresentProperty, value);
        }

        // To re-size header control in Single title
        public bool IsSingleHeader
        {
            get => (bool)this.GetValue(IsSingleHeaderProperty);
            set
            {
                // Bindings and styles write the value without calling this setter, which is why
                // HeaderLoaded applies the layout again.
                this.SetValue(IsSingleHeaderProperty, value);
                if (value)
                {
                    SetSingleHeaderProperties();
                }
                else
                {
                    SetHeaderProperties();
                }
            }
        }

        // Using a DependencyProperty as the backing store for IsBackArrowCollapsed.
        public static DependencyProperty IsBackArrowCollapsedProperty =
            DependencyProperty.Register("IsBackArrowCollapsed", typeof(bool), typeof(Header),
            new FrameworkPropertyMetadata());

        // Based on this, to show or hide the back arrow
        public bool IsBackArrowCollapsed
        {
            get => (bool)this.GetValue(IsBackArrowCollapsedProperty);
            set => this.SetValue(IsBackArrowCollapsedProperty, value);
        }

        // Sets the options to be shown in header
        public ObservableCollection<MenuItem> MenuOptions { get; set; }

        // Sets the currently selected index of the menu
        public int SelectedIndex
        {
            get => (int)this.GetValue(SelectedIndexProperty);
            set => this.SetValue(SelectedIndexProperty, value);
        }

        // Sets the name to the title of the page
        public string PageTitle
        {
            get => (string)this.GetValue(PageTitleProperty);
            set
            {
                this.SetValue(PageTitleProperty, value);
                // Only this setter copies the title to the text block; values set through the
                // property system reach it when either layout method runs.
                Applicationtitle.Text = value;
            }
        }

        // Using a DependencyProperty as the backing store for SelectedIndex.
        public static DependencyProperty SelectedIndexProperty =
            DependencyProperty.Register("SelectedIndex", typeof(int), typeof(Header),
                new FrameworkPropertyMetadata());

        // Using a DependencyProperty as the backing store for Title.
        public static DependencyProperty PageTitleProperty =
            DependencyProperty.Register("PageTitle", typeof(string), typeof(Header),
                new FrameworkPropertyMetadata());

        // New routed event raised when menu items are clicked
        public static readonly RoutedEvent MenuSelectedEvent = EventManager.RegisterRoutedEvent("MenuSelectionChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(Header));

        // Event Handler for Required Event.
        public event RoutedEventHandler MenuSelected
        {
            add { AddHandler(MenuSelectedEvent, value); }
            remove { RemoveHandler(MenuSelectedEvent, value); }
        }

        // New routed event for MouseClickedEvent on main page click
        public static readonly RoutedEvent MainPageClickEvent = EventManager.RegisterRoutedEvent("MainPageClicked", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(Header));

        // Event Handler for Required Event.
        public event RoutedEventHandler MainPageClick
        {
            add { AddHandler(MainPageClickEvent, value); }
            remove { RemoveHandler(MainPageClickEvent, value); }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Header"/> class.
        /// </summary>
        public Header()
        {
            InitializeComponent();
            Back_Arrow.Visibility = Visibility.Collapsed;
            Applicationtitle.Visibility = Visibility.Visible;
            MenuOptions = new ObservableCollection<MenuItem>();

            // Only these two exact culture names switch to right-to-left; every other culture uses
            // left-to-right.
            if (System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "ar-SA" ||
                System.Threading.Thread.CurrentThread.CurrentUICulture.Name == "he-IL")
            {
                this.FlowDirection = FlowDirection.RightToLeft;
                Applicationtitle.FlowDirection = FlowDirection.RightToLeft;
                TitleMenu.FlowDirection = FlowDirection.RightToLeft;
                itemContainerStyleMenu.FlowDirection = FlowDirection.RightToLeft;
                Back_Arrow.FlowDirection = FlowDirection.RightToLeft;
                // Mirrors the image around its centre, so it flips in place instead of shifting
                // off by its own width.
                Header_Image.RenderTransformOrigin = new Point(.5, .5);
                var flip = new ScaleTransform { ScaleX = -1 };
                Header_Image.RenderTransform = flip;
            }
            else
            {
                this.FlowDirection = FlowDirection.LeftToRight;
                Applicationtitle.FlowDirection = FlowDirection.LeftToRight;
                TitleMenu.FlowDirection = FlowDirection.LeftToRight;
                itemContainerStyleMenu.FlowDirection = FlowDirection.LeftToRight;
            }

        }

        /// <summary>
        /// Handles the Loaded event of the Header control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void HeaderLoaded(object sender, RoutedEventArgs e)
        {
            if (IsSingleHeader)
            {
                SetSingleHeaderProperties();
            }
            else
            {
                SetHeaderProperties();
            }
        }

        /// <summary>
        /// Sets the header properties.
        /// </summary>
        private void SetHeaderProperties()
        {
            // Equal stars give the two rows half the height each.
            TitleGrid.RowDefinitions[1].Height = new GridLength(1.5, GridUnitType.Star);
            TitleGrid.RowDefinitions[0].Height = new GridLength(1.5, GridUnitType.Star);
            TitleGrid.Margin = new Thickness(0);
            Applicationtitle.Margin = new Thickness(10, 0, 0, 0);
            Applicationtitle.Text = PageTitle;
            // The back arrow can appear only in the full header. Single-header layout always hides
            // it.
            Back_Arrow.Visibility = !IsBackArrowCollapsed ? Visibility.Visible : Visibility.Collapsed;

            // With no items the menu keeps its current tab-stop state, and the title block keeps
            // its text.
            if (itemContainerStyleMenu.Items.Count > 0)
            {
                TitleMenu.SetValue(KeyboardNavigation.IsTabStopProperty, true);
                itemContainerStyleMenu.SetValue(KeyboardNavigation.IsTabStopProperty, true);
                TitleBlock.Text = itemContainerStyleMenu.Items.OfType<MenuItem>().First().Header.ToString();
            }
        }

        /// <summary>
        /// Sets the single header properties.
        /// </summary>
        private void SetSingleHeaderProperties()
        {
            // 0.5 against 2.5 stars gives the title row 2.5 / 3, about 83% of the height.
            TitleGrid.RowDefinitions[1].Height = new GridLength(0.5, GridUnitType.Star);
            TitleGrid.RowDefinitions[0].Height = new GridLength(MenuTitleMarginValue, GridUnitType.Star);
            TitleGrid.Margin = new Thickness(0, 20, 0, 5);
            Applicationtitle.Text = PageTitle;
            Back_Arrow.Visibility = Visibility.Collapsed;
            TitleMenu.SetValue(KeyboardNavigation.IsTabStopProperty, false);
            itemContainerStyleMenu.SetValue(KeyboardNavigation.IsTabStopProperty, false);
        }

        /// <summary>
        /// Adds Menu Options
        /// </summary>
        /// <param name="menuOptionTitles">List of option to be added</param>
        /// <param name="pageName">Page name to be set</param>
        /// <param name="menuOptionSelected">Delegate for handling</param>
        public void AddMenu(ObservableCollection<string> menuOptionTitles, string pageName, MenuItemClickDelegate menuOptionSelected)
        {
            // Empty strings are removed from the caller's own collection. The index steps back so
            // the entry that shifts into the freed slot is checked too. Example: "A","","","B"
            // becomes "A","B". Null and whitespace entries are kept.
            if (menuOptionTitles == null) return;
            for(int i = 0; i < menuOptionTitles.Count; i++)
            {
                if(menuOptionTitles[i] == "")
                {
                    menuOptionTitles.RemoveAt(i);
                    i--;
                }
            }

            // When no menu is present, the titles and delegate are ignored and menuItemsCount
            // keeps its old value.
            if (IsMenuPresent)
            {
                TitleBlock.Visibility = Visibility.Visible;
                TitleMenu.Visibility = Visibility.Visible;
                itemContainerStyleMenu.Items.Clear();
                itemContainerStyleMenu.Header = pageName;
                menuItemsCount = menuOptionTitles.Count;

                // Tag holds the item's position in the filtered list. MenuItemClick passes that
                // index to the delegate. Automation IDs follow the same index, as in "MenuItem_0".
                for (int i = 0; i < menuOptionTitles.Count; i++)
                {
                    var item = new MenuItem
                    {
                        Header = menuOptionTitles[i],
                        Tag = i,
                        Foreground = Brushes.White
                    };
                    itemContainerStyleMenu.Items.Add(item);
                    AutomationProperties.SetAutomationId(item, "MenuItem_" + i);
                }

                // An empty menu is taken out of the tab order so keyboard focus skips it.
                if (menuOptionTitles.Count == 0)
                {
                    TitleMenu.SetValue(KeyboardNavigation.IsTabStopProperty, false);
                    itemContainerStyleMenu.SetValue(KeyboardNavigation.IsTabStopProperty, false);
                }

                TitleBlock.Text = menuOptionTitles.Count != 0 ? menuOptionTitles[0] : string.Empty;
                _menuSelectionchanged = menuOptionSelected;
            }
            else
            {
                TitleBlock.Visibility = Visibility.Collapsed;
                TitleMenu.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Handles Click event of row panel template menu item
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void MenuItemClick(object sender, RoutedEventArgs e)
        {
            var item = sender as MenuItem;
            bool eventHandled;
            if (item != null)
            {
                // SelectedIndex changes before the delegate runs and whatever it returns. The
                // shown title changes only when the delegate returns true.
                SelectedIndex = (int)item.Tag;
                if (_menuSelectionchanged != null)
                {
                    eventHandled = _menuSelectionchanged(((int)item.Tag));
                    if (eventHandled)
                    {
                        TitleBlock.Text = item.Header.ToString();
                    }
                }
            }

            // The routed event is raised on every click, even when the delegate declined the
            // selection or the sender is not a MenuItem.
            var newEventArgs = new RoutedEventArgs(MenuSelectedEvent) { Source = this };
            RaiseEvent(newEventArgs);
            // Clearing focus in the scope keeps keyboard focus from staying on the menu after a
            // choice.
            var scope = FocusManager.GetFocusScope(this);
            FocusManager.SetFocusedElement(scope, null);
            e.Handled = true;
        }

        /// <summary>
        /// Mains the page click handler.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void MainPageClickHandler(object sender, RoutedEventArgs e)
        {
            var newEventArgs = new RoutedEventArgs(MainPageClickEvent) { Source = this };
            RaiseEvent(newEventArgs);
            FocusManager.SetFocusedElement(System.Windows.Application.Current.MainWindow, System.Windows.Application.Current.MainWindow);
            e.Handled = true;
        }

        /// <summary>
        /// Title bar mouse double click.
        /// </summary>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void TitleBarMouseDoubleClick(RoutedEventArgs e)
        {
            var window = Window.GetWindow(this);
            if (window != null)
                window.WindowState = (window.WindowState == System.Windows.WindowState.Maximized)
                    ? WindowState.Normal
                    : WindowState.Maximized;
            // Runs even when the control is not inside a window.
            MinMaxCloseUserControl.ChangeMaxButtonContent();
        }

        /// <summary>
        /// Title bar mouse down.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        private void TitleBarMouseDown(object sender, MouseButtonEventArgs e)
        {
            var window = Window.GetWindow(this);
            // A single press starts the timing window that a following double-click is measured
            // against.
            if (e.ClickCount == 1)
            {
                TitleBarClickCount = 1;
            }

            if (e.ClickCount == 2 && e.LeftButton == MouseButtonState.Pressed)
            {
                // WPF's own double-click is accepted only within 750 ms of the last count
                // assignment. Example: a press at 0 ms and a double-click at 600 ms toggle
                // maximize. At 900 ms the second press counts as a new single press.
                TitleBarClickCount = (DateTime.Now - _lastTitleBarCountSetTime <= TimeSpan.FromMilliseconds(750)) ? 2 : 1;
            }

            if (TitleBarClickCount > 1)
            {
                TitleBarMouseDoubleClick(e);
            }

            else if (TitleBarClickCount == 1)
            {

                // A maximized window is not dragged at once. Restoring waits for the mouse to
                // move, so a plain click leaves it maximized.
                if (window.WindowState == WindowState.Maximized)
                {
                    MouseMove += TitleBarMouseMove;
                }
                else if (WindowState.Maximized != window.WindowState &&
                         e.RightButton != MouseButtonState.Pressed &&
                         e.MiddleButton != MouseButtonState.Pressed &&
                         e.LeftButton == MouseButtonState.Pressed)
                {
                    window.DragMove();
                }
            }
        }

        /// <summary>
        /// Title bar mouse move.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseEventArgs"/> instance containing the event data.</param>
        private void TitleBarMouseMove(object sender, MouseEventArgs e)
        {
            // Unsubscribes first so the restore runs once per press, whether or not the buttons
            // still match.
            MouseMove -= TitleBarMouseMove;
            var window = System.Windows.Application.Current.MainWindow;
            var bUsePrcnt = true;
            var fActWidth = ActualWidth;
            var point = e.GetPosition(null);


            if (e.RightButton != MouseButtonState.Pressed &&
                e.MiddleButton != MouseButtonState.Pressed &&
                e.LeftButton == MouseButtonState.Pressed &&
                window.WindowState == WindowState.Maximized)
            {
                // The screen is found from the maximized bounds, before restoring, so the window
                // is placed on the monitor it was maximized on.
                var screen = System.Windows.Forms.Screen.FromRectangle(new System.Drawing.Rectangle((int)window.Left, (int)window.Top,
                                                                 (int)window.Width, (int)window.Height));
                window.WindowState = WindowState.Normal;
                MinMaxCloseUserControl.ChangeMaxButtonContent();
                var preWidth = ActualWidth;
                var rPoint = point.X;
                // fActWidth is the header width while maximized. The ratio places the cursor the
                // same share of the way across the restored window.
                var prcnt = rPoint / fActWidth;
                var left = rPoint;
                double dbOffsetWidth = 0, dbOffsetHeight = 0;

                WindowPositionOffset(ref dbOffsetWidth, ref dbOffsetHeight, screen);

                // Near the right edge the restored window is aligned to the monitor's right side.
                // Example: maximized width 1920, restored 800, cursor X 1600, offset 0 gives diff
                // 320 and left 1120. The window ends at 1920, and the cursor is still 320 from its
                // right edge.
                if (prcnt > 0.7)
                {
                    var diff = fActWidth - rPoint + dbOffsetWidth;
                    left = point.X - (preWidth - diff);
                    bUsePrcnt = left >= point.X;
                }
                else if (prcnt < 0.3)
                {
                    left = 0 + dbOffsetWidth;
                    bUsePrcnt = (left + preWidth) <= point.X;
                }

                // Middle case. Example: cursor X 960 of 1920, restored 800 gives left 960 - 0.5 *
                // 800 = 560, so the cursor stays at the window's centre.
                if (bUsePrcnt) left = point.X - (prcnt * preWidth) + dbOffsetWidth;

                window.Left = left;
                // The restored window snaps to the top of that monitor.
                window.Top = dbOffsetHeight;
                window.DragMove();
            }
        }

        private void WindowPositionOffset(ref double dbOffsetWidth,
                                          ref double dbOffsetHeight,
                                          System.Windows.Forms.Screen screen)
        {
            // dmSize must hold the marshalled size of the structure before the call reads into it.
            var dm = new Utils.DEVMODE { dmSize = (short)Marshal.SizeOf(typeof(Utils.DEVMODE)) };
            var szDeviceName = screen.DeviceName;

            Utils.EnumDisplaySettings(szDeviceName, -1, ref dm);

            // The monitor's position fields become the offsets that move the window onto that
            // monitor.
            dbOffsetWidth = dm.dmPositionX;
            dbOffsetHeight = dm.dmPositionY;
        }

        /// <summary>
        /// MenuItem Key Down Event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The KeyboardEventArguments</param>
        private void MenuItemKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                // Escape with the submenu closed closes the main window. With it open, Escape only
                // closes the submenu.
                if (!itemContainerStyleMenu.IsSubmenuOpen)
                {
                    var window = System.Windows.Application.Current.MainWindow;
                    window.Close();
                }
                itemContainerStyleMenu.IsSubmenuOpen = false;
                e.Handled = true;
            }
            else if (e.Key == Key.Tab && itemContainerStyleMenu.IsSubmenuOpen)
            {
                // Tab closes an open submenu and marks the key handled, so Tab does not move on to
                // the next control.
                itemContainerStyleMenu.IsSubmenuOpen = false;
                FocusManager.SetFocusedElement(TitleMenu, System.Windows.Application.Current.MainWindow);
                e.Handled = true;
            }
            else if (e.Key == Key.System || e.Key == Key.Space)
            {
                // While the submenu is open, Alt-combination and Space keys are swallowed so it
                // stays open. Otherwise focus in the main window is cleared.
                if (itemContainerStyleMenu.IsSubmenuOpen)
                {
                    itemContainerStyleMenu.IsSubmenuOpen = true;
                    e.Handled = true;
                }
                else
                {
                    FocusManager.SetFocusedElement(System.Windows.Application.Current.MainWindow, null);
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Windowsize changed event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The SizeChangedEventArgs</param>
        private void HeaderSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Size changes also come from maximize and restore done outside the title bar, so the
            // max button is refreshed here as well.
            MinMaxCloseUserControl.ChangeMaxButtonContent();
        }

        /// <summary>
        ///Handles TitleMenu_PreviewMouseDown
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void TitleMenu_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // With no menu items, the menu area acts as part of the title bar for dragging and
            // double-click maximize.
            if (menuItemsCount == 0)
            {
                TitleBarMouseDown(sender, e);
            }
        }


        /// <summary>
        /// Handles event on grid's title section sizeChanged
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void TitleGridSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The guard keeps MaxHeight from going to zero or below when the app title is smaller
            // than the gap.
            if (appTitleViewBox.ActualHeight > MenuTitleMarginValue)
            {
                menuTitleViewBox.MaxHeight = appTitleViewBox.ActualHeight - MenuTitleMarginValue;
            }
        }
    }
}
