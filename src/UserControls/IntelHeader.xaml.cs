/*
 * Implements a window header control that shows a page title, an optional drop-down page menu, a
 * back arrow and the min/max/close buttons, and lets its own area act as the window's title bar.
 * Callers fill the menu through AddMenu, which stores a callback; MenuItemClick later asks that
 * callback whether to accept a choice and then raises the bubbling MenuSelected event. The layout
 * is picked by IsSingleHeader and applied on load and through that property's setter. Mouse
 * presses on the header drag, maximize or restore the window. They use a click counter and
 * timestamp kept across presses, plus a one-shot MouseMove handler that pulls a maximized window
 * out under the cursor.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Runtime.InteropServices;
using System.Windows.Automation;
using MetroIntelGenericUIFramework.Common.Delegates;
using System.Threading;

namespace MetroIntelGenericUIFramework.UserControls
{
    /// <summary>
    /// Interaction logic for IntelHeader.xaml
    /// </summary>
    public partial class IntelHeader : UserControl
    {
        #region Constructor

        #region Header Attach Properties

        /// <summary>
        /// MinMaxStyle Dependency Property
        /// </summary>
        public static readonly DependencyProperty MinMaxStyleProperty = DependencyProperty.RegisterAttached("MinMaxStyle", typeof(UC_MinMaxClose.MinMaxButtonStyle), typeof(IntelHeader), new FrameworkPropertyMetadata(default(UC_MinMaxClose.MinMaxButtonStyle)
                                                                                            , FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>
        /// Set the type of Min Max Close button
        /// </summary>
        public UC_MinMaxClose.MinMaxButtonStyle MinMaxStyle
        {
            get
            {
                // The property is registered with Inherits, so with no local value this returns
                // the value set on the nearest ancestor.
                return GetMinMaxStyle(this);
            }
            set
            {
                // SetMinMaxStyle also writes the static UC_MinMaxClose.appliedStyle, so that field
                // holds the last style set on any header.
                SetMinMaxStyle(this, value);
                UC_MinMaxClose.appliedStyle = value;
            }
        }

        /// <summary>
        /// Get MinMaxStyle
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static UC_MinMaxClose.MinMaxButtonStyle GetMinMaxStyle(DependencyObject obj)
        {
            // With no local or inherited value this returns the enum's default from the metadata.
            return (UC_MinMaxClose.MinMaxButtonStyle)obj.GetValue(MinMaxStyleProperty);
        }
        /// <summary>
        /// Set MinMaxStyle
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="value"></param>
        public static void SetMinMaxStyle(DependencyObject obj, UC_MinMaxClose.MinMaxButtonStyle value)
        {
            // appliedStyle is a static field, so every header shares this one value and the last
            // call wins.
            UC_MinMaxClose.appliedStyle = value;
            obj.SetValue(MinMaxStyleProperty, value);
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the title bar click count
        /// </summary>
        private int TitleBarClickCount
        {
            get
            {
                return _titleBarClickCount;
            }
            set
            {
                _titleBarClickCount = value;
                // Every assignment stamps the time, and TitleBarMouseDown compares against this
                // stamp for its 750 ms window, so any write restarts that window.
                this._lastTitleBarCountSetTime = DateTime.Now;
            }
        }
        /// <summary>
        /// IsMenuPresent Dependency Property
        /// </summary>
        public static readonly DependencyProperty IsMenuPresentProperty = DependencyProperty.Register("IsMenuPresent",
              typeof(bool), typeof(IntelHeader), new FrameworkPropertyMetadata());

        /// <summary>
        /// AddMenu reads this to decide whether to build and show the menu or to hide the title
        /// block and menu, so it needs its value before AddMenu is called.
        /// </summary>
        public bool IsMenuPresent
        {
            get { return (bool)GetValue(IsMenuPresentProperty); }
            set { SetValue(IsMenuPresentProperty, value); }
        }
        /// <summary>
        /// IsSingleHeader Dependency Property
        /// </summary>
        public static DependencyProperty IsSingleHeaderProperty = DependencyProperty.Register("IsSingleHeader",
            typeof(bool), typeof(IntelHeader), new FrameworkPropertyMetadata());

        public bool IsSingleHeader
        {
            get { return (bool)GetValue(IsSingleHeaderProperty); }
            // The layout switch runs only when this CLR setter is used; values set through
            // SetValue or a binding take effect in HeaderLoaded, which applies the same choice
            // when the control loads.
            set
            {
                SetValue(IsSingleHeaderProperty, value);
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

        /// <summary>
        ///IsBackArrowCollapsed Dependency Property
        /// </summary>
        public static DependencyProperty IsBackArrowCollapsedProperty = DependencyProperty.Register("IsBackArrowCollapsed",
            typeof(bool), typeof(IntelHeader), new FrameworkPropertyMetadata());

        /// <summary>
        /// SetHeaderProperties reads this to set the back arrow's visibility;
        /// SetSingleHeaderProperties hides the arrow whatever this holds.
        /// </summary>
        public bool IsBackArrowCollapsed
        {
            get { return (bool)GetValue(IsBackArrowCollapsedProperty); }
            set { SetValue(IsBackArrowCollapsedProperty, value); }
        }
        /// <summary>
        /// MenuOptionsProperty for Menu's item source
        /// </summary>
        public ObservableCollection<MenuItem> MenuOptions
        {
            get;
            set;
        }

        /// <summary>
        /// SelectedIndex Dependency Property
        /// </summary>
        public static DependencyProperty SelectedIndexProperty = DependencyProperty.Register(
            "SelectedIndex", typeof(int), typeof(IntelHeader), new FrameworkPropertyMetadata());

        /// <summary>
        /// AddMenu clamps this to 0 when out of range, MenuItemClick sets it from the clicked
        /// item's Tag, and SetHeaderProperties uses it to pick the TitleBlock text.
        /// </summary>
        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set
            {
                SetValue(SelectedIndexProperty, value);
            }
        }

        /// <summary>
        /// PageTitle Dependency Property
        /// </summary>
        public static DependencyProperty PageTitleProperty = DependencyProperty.Register("PageTitle",
            typeof(string), typeof(IntelHeader), new FrameworkPropertyMetadata());

        public string PageTitle
        {
            get
            {
                return (string)GetValue(PageTitleProperty);
            }
            set
            {
                SetValue(PageTitleProperty, value);
                // Copies the title into the TextBlock at once; both layout methods copy PageTitle
                // again, which covers values that did not pass through this setter.
                Applicationtitle.Text = value;
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Builds the XAML tree, hides the back arrow until a layout method decides otherwise,
        /// creates an empty MenuOptions and sets flow direction from the current UI culture.
        /// </summary>
        public IntelHeader()
        {
            InitializeComponent();
            Back_Arrow.Visibility = Visibility.Collapsed;
            Applicationtitle.Visibility = Visibility.Visible;
            this.MenuOptions = new ObservableCollection<MenuItem>();

            // Only these two culture names switch the header to right-to-left; every other name
            // gets left-to-right.
            if (Thread.CurrentThread.CurrentUICulture.Name == "ar-SA" ||
                Thread.CurrentThread.CurrentUICulture.Name == "he-IL")
            {
                this.FlowDirection = FlowDirection.RightToLeft;
                Applicationtitle.FlowDirection = FlowDirection.RightToLeft;
                TitleMenu.FlowDirection = FlowDirection.RightToLeft;
                itemContainerStyleMenu.FlowDirection = FlowDirection.RightToLeft;
                Back_Arrow.FlowDirection = FlowDirection.RightToLeft;
                // A centre origin of (0.5, 0.5) makes ScaleX = -1 mirror the image in place; about
                // the default (0, 0) origin it would flip past its left edge and out of its slot.
                Header_Image.RenderTransformOrigin = new Point(0.5, 0.5);
                ScaleTransform flipTrans = new ScaleTransform();
                flipTrans.ScaleX = -1;
                Header_Image.RenderTransform = flipTrans;
            }
            else
            {
                this.FlowDirection = FlowDirection.LeftToRight;
                Applicationtitle.FlowDirection = FlowDirection.LeftToRight;
                TitleMenu.FlowDirection = FlowDirection.LeftToRight;
                itemContainerStyleMenu.FlowDirection = FlowDirection.LeftToRight;
            }
        }
        #endregion

        #endregion

        #region Private Events

        /// <summary>
        /// Sets the page properties when loaded
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HeaderLoaded(object sender, RoutedEventArgs e)
        {
            // Applying the layout here, once the visual tree exists, covers an IsSingleHeader
            // value that was set before loading without going through the CLR setter.
            if (IsSingleHeader)
            {
                this.SetSingleHeaderProperties();
            }
            else
            {
                this.SetHeaderProperties();
            }
        }
        /// <summary>
        /// Sets header properties
        /// </summary>
        private void SetHeaderProperties()
        {
            // Two equal star rows split TitleGrid's height 50/50, against about 83/17 in the
            // single-header layout.
            TitleGrid.RowDefinitions[1].Height = new GridLength(1.5D, GridUnitType.Star);
            TitleGrid.RowDefinitions[0].Height = new GridLength(1.5D, GridUnitType.Star);
            TitleGrid.Margin = new Thickness(0);
            Applicationtitle.Margin = new Thickness(10, 0, 0, 0);
            Applicationtitle.Text = PageTitle;
            this.Back_Arrow.Visibility = !IsBackArrowCollapsed ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            // With no menu items, the tab-stop settings and the TitleBlock text are left as they
            // were.
            if (itemContainerStyleMenu.Items.Count > 0)
            {
                TitleMenu.SetValue(System.Windows.Input.KeyboardNavigation.IsTabStopProperty, true);
                itemContainerStyleMenu.SetValue(System.Windows.Input.KeyboardNavigation.IsTabStopProperty, true);
                          
                // Example: with three items, SelectedIndex 2 shows the third header, and -1 or 3
                // falls back to the first. The range check counts all Items while the lookup
                // counts only MenuItem entries; the two agree when every item is a MenuItem, as
                // AddMenu creates them.
                if (SelectedIndex >= 0 && SelectedIndex < itemContainerStyleMenu.Items.Count)
                {
                    TitleBlock.Text = itemContainerStyleMenu.Items.OfType<MenuItem>().ElementAt(SelectedIndex).Header.ToString();

                }
                else
                {
                    TitleBlock.Text = itemContainerStyleMenu.Items.OfType<MenuItem>().First().Header.ToString();
                }
            }
        }


        /// <summary>
        /// Used both as the title row's star weight in the single-header layout and as a pixel gap
        /// in TitleGridSizeChanged.
        /// </summary>
        private const Double MenuTitleMarginValue = 2.5;
        /// <summary>
        /// Sets single header properties
        /// </summary>
        private void SetSingleHeaderProperties()
        {
            // Weights 0.5 and 2.5 give row 0 a share of 2.5/3, about 83% of the height.
            TitleGrid.RowDefinitions[1].Height = new GridLength(.5D, GridUnitType.Star);
            TitleGrid.RowDefinitions[0].Height = new GridLength(MenuTitleMarginValue, GridUnitType.Star);
            TitleGrid.Margin = new Thickness(0, 20, 0, 5);
            Applicationtitle.Text = PageTitle;
            this.Back_Arrow.Visibility = Visibility.Collapsed;
            // Takes the menu out of tab order in this layout, undoing what SetHeaderProperties and
            // AddMenu turn on.
            TitleMenu.SetValue(System.Windows.Input.KeyboardNavigation.IsTabStopProperty, false);
            itemContainerStyleMenu.SetValue(System.Windows.Input.KeyboardNavigation.IsTabStopProperty, false);
        }

        #endregion

        #region Public Methods/Delegates

        /// <summary>
        /// Holds the item count from the last AddMenu call made while IsMenuPresent was true;
        /// TitleMenu_PreviewMouseDown treats zero as no menu.
        /// </summary>
        int menuItemsCount = 0;
        /// <summary>
        /// Adds Menus to Header based on Data
        /// </summary>
        public void AddMenu(ObservableCollection<String> menuOptionTitles, string pageName, MenuItemClickDelegate menuOptionSelected, int menuItemIndex = 0)
        {
            // A null list changes nothing, not even visibility.
            if (menuOptionTitles == null)
            {
                return;
            }
            // Removes empty strings from the caller's own collection. Stepping i back after
            // RemoveAt rechecks the item that slid into slot i, so ["A", "", "", "B"] ends as
            // ["A", "B"]. Only "" is removed; null entries stay.
            for (int i = 0; i < menuOptionTitles.Count; i++)
            {
                if (menuOptionTitles[i] == "")
                {
                    menuOptionTitles.RemoveAt(i);
                    i--;
                }
            }
            // When false, the list is still cleaned but no items are built, the callback is not
            // stored and menuItemsCount keeps its old value.
            if (IsMenuPresent)
            {
                TitleBlock.Visibility = Visibility.Visible;
                TitleMenu.Visibility = Visibility.Visible;
                // Clearing first makes repeated calls replace the items rather than append to
                // them.
                itemContainerStyleMenu.Items.Clear();                
                itemContainerStyleMenu.Header = pageName;
                this.menuItemsCount = menuOptionTitles.Count;
                for (int i = 0; i < menuOptionTitles.Count; i++)
                {
                    // Tag holds the item's position; MenuItemClick casts it back to int to report
                    // the choice.
                    MenuItem menuItem = new MenuItem() { Header = menuOptionTitles[i], Tag = i, Foreground = Brushes.White };
                    itemContainerStyleMenu.Items.Add(menuItem);
                    // Automation ids follow position: MenuItem_0, MenuItem_1 and so on.
                    AutomationProperties.SetAutomationId(menuItem, "MenuItem_" + i);
                }

                // An empty menu leaves tab order. A non-empty one makes only
                // itemContainerStyleMenu a tab stop here; TitleMenu is turned on by
                // SetHeaderProperties.
                if (menuOptionTitles.Count == 0)
                {
                    TitleMenu.SetValue(System.Windows.Input.KeyboardNavigation.IsTabStopProperty, false);
                    itemContainerStyleMenu.SetValue(System.Windows.Input.KeyboardNavigation.IsTabStopProperty, false);
                }
                else
                {
                    itemContainerStyleMenu.SetValue(System.Windows.Input.KeyboardNavigation.IsTabStopProperty, true);
                }
                // Only values from 1 to Count-1 are kept; 0, negatives and values that are too
                // large all become 0. Example: with 3 titles, 2 selects the third and 5 selects
                // the first.
                if (menuItemIndex < menuOptionTitles.Count && menuItemIndex > 0)
                {
                    SelectedIndex = menuItemIndex;
                }
                else
                {
                    SelectedIndex = menuItemIndex = 0;
                }
                // With no titles the text is cleared; otherwise menuItemIndex is already clamped
                // to a valid index.
                TitleBlock.Text = menuOptionTitles.Count != 0 ? menuOptionTitles[menuItemIndex] : string.Empty;
                // Replaces any earlier callback; MenuItemClick calls it with the chosen item's
                // index.
                this._menuSelectionchanged = menuOptionSelected;
            }
            else
            {
                TitleBlock.Visibility = Visibility.Collapsed;
                TitleMenu.Visibility = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Menu Option Change Event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItemClick(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            if (menuItem != null)
            {
                // SelectedIndex is updated before the callback runs and whatever it returns; only
                // the title text waits for the callback's approval.
                this.SelectedIndex = (Int32)menuItem.Tag;

                if (this._menuSelectionchanged != null)
                {
                    // A true return accepts the change and shows the new header; false leaves the
                    // previous title showing.
                    Boolean isMenuChanged = this._menuSelectionchanged((Int32)menuItem.Tag);
                    if (isMenuChanged)
                    {
                        TitleBlock.Text = menuItem.Header.ToString();
                    }
                }
            }
            // MenuSelected is raised after every click that reaches here, whether or not the
            // sender was a MenuItem or the callback accepted it, and it bubbles to the header's
            // ancestors.
            RoutedEventArgs eventArgs = new RoutedEventArgs(IntelHeader.MenuSelectedEvent)
            {
                Source = this
            };
            this.RaiseEvent(eventArgs);

            // Clearing the focused element of the header's focus scope takes logical focus off the
            // menu after a choice.
            DependencyObject scope = FocusManager.GetFocusScope(this);
            FocusManager.SetFocusedElement(scope, null);
            e.Handled = true;
        }
        #endregion

        #region Routed Events

        /// <summary>
        /// Underling Routed Event
        /// </summary>
        public static readonly RoutedEvent MenuSelectedEvent = EventManager.RegisterRoutedEvent(
            "MenuSelectionChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(IntelHeader));

        /// <summary>
        /// Exposed Menu Selected Event
        /// </summary>
        public event RoutedEventHandler MenuSelected
        {
            // The routed event is registered as MenuSelectionChanged; handlers added here receive
            // it with Source set to the header.
            add { AddHandler(IntelHeader.MenuSelectedEvent, value); }
            remove { RemoveHandler(IntelHeader.MenuSelectedEvent, value); }
        }

        /// <summary>
        /// Main Page Click Underling Routed Event
        /// </summary>
        public static readonly RoutedEvent MainPageClickEvent = EventManager.RegisterRoutedEvent(
           "MainPageClicked", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(IntelHeader));

        /// <summary>
        /// Exposed Main Page Click Event
        /// </summary>
        public event RoutedEventHandler MainPageClick
        {
            // Same pattern for the routed event registered as MainPageClicked, raised by
            // MainPageClickHandler.
            add { AddHandler(IntelHeader.MainPageClickEvent, value); }
            remove { RemoveHandler(IntelHeader.MainPageClickEvent, value); }
        }
        /// <summary>
        /// Click event for Main Page Arrow
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainPageClickHandler(object sender, RoutedEventArgs e)
        {
            RoutedEventArgs eventArgs = new RoutedEventArgs(IntelHeader.MainPageClickEvent)
            {
                Source = this
            };
            this.RaiseEvent(eventArgs);
            // After ancestors have seen the event, the main window becomes the focused element of
            // its own focus scope.
            FocusManager.SetFocusedElement(Application.Current.MainWindow, Application.Current.MainWindow);
            e.Handled = true;
        }

        #endregion

        #region Private Properties

        /// <summary>
        /// Value holding the number of times the titlebar was clicked.
        /// </summary>
        private int _titleBarClickCount;

        /// <summary>
        /// Holds when we set the _titleBarClickCount
        /// </summary>
        private DateTime _lastTitleBarCountSetTime;

        /// <summary>
        /// Holds MenuItemClickDelegate instance
        /// </summary>
        private MenuItemClickDelegate _menuSelectionchanged;

        #endregion

        #region Title Bar Events

        /// <summary>
        /// Handles the TitleBar MouseDoubleClick Event. This mimics the functionality of the title bar.
        /// </summary>
        /// <param name="e"></param>
        private void TitleBarMouseDoubleClick(RoutedEventArgs e)
        {
            // When no hosting window is found the state is left alone, but the max button is still
            // refreshed.
            Window mainWindow = Window.GetWindow(this);
            if (mainWindow != null)
            {
                // Any state other than Maximized, Minimized included, goes to Maximized; Maximized
                // goes back to Normal.
                if (WindowState.Maximized != mainWindow.WindowState)
                {
                    mainWindow.WindowState = WindowState.Maximized;

                }
                else
                {
                    mainWindow.WindowState = WindowState.Normal;
                }
            }
            this.MinMaxCloseUserControl.ChangeMaxButtonContent();

        }

        /// <summary>
        /// Handles the TitleBar Mouse Down Event.
        /// Note: It handle Left Button only.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TitleBarMouseDown(object sender, MouseButtonEventArgs e)
        {
            Window mainWindow = Window.GetWindow(this);
            // A single click records a count of 1 and stamps the time through the
            // TitleBarClickCount setter.
            if (e.ClickCount == 1)
            {
                this.TitleBarClickCount = 1;
            }

            // A double click counts as 2 only within 750 ms of the stamp from its first click.
            // Example: clicks 400 ms apart give 2 and toggle maximize, while a gap over 750 ms
            // gives 1 and acts as a fresh press. With a ClickCount of 3 or more, neither branch
            // runs and the previous count is reused.
            if (e.ClickCount == 2 && e.LeftButton == MouseButtonState.Pressed)
            {
                this.TitleBarClickCount = (DateTime.Now - this._lastTitleBarCountSetTime) <= TimeSpan.FromMilliseconds(750) ?
                   2 : 1;

            }

            if (this.TitleBarClickCount > 1)
            {
                this.TitleBarMouseDoubleClick(e);
            }
            else if (this.TitleBarClickCount == 1)
            {

                // A maximized window is not dragged directly. The next mouse move goes to
                // TitleBarMouseMove, which restores the window under the cursor before dragging
                // it.
                if (mainWindow.WindowState == WindowState.Maximized)
                {
                    this.MouseMove += TitleBarMouseMove;
                }
                else if ((WindowState.Maximized != mainWindow.WindowState) && (e.RightButton != MouseButtonState.Pressed) && (e.MiddleButton != MouseButtonState.Pressed))
                {
                    // Handle the window move
                    if (e.LeftButton == MouseButtonState.Pressed)
                    {
                        // DragMove runs only while the left button alone is down, and it returns
                        // when the button is released.
                        mainWindow.DragMove();
                    }
                }
            }
        }

        /// <summary>
        /// Handles the MouseMove event.
        /// In case of maximized window this will be used as a work around to
        /// force the window to be restored to normal. IF not after the drop
        /// the window settings are normal but it is painted as maximized.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TitleBarMouseMove(object sender, MouseEventArgs e)
        {
            // Unsubscribing first makes this run once per press; a later press on a maximized
            // window subscribes it again.
            this.MouseMove -= TitleBarMouseMove;
            Window mainWindow = Application.Current.MainWindow;
            Boolean windowPositionCorrect = true;
            // The width is read while the window is still maximized, to turn the cursor's X into a
            // fraction of the title bar.
            Double titleBarWidth = ActualWidth;
            // The position is taken relative to the window before the restore changes its size.
            Point mousePos = e.GetPosition(null);
            if (e.RightButton != MouseButtonState.Pressed && e.MiddleButton != MouseButtonState.Pressed && e.LeftButton == MouseButtonState.Pressed && mainWindow.WindowState == WindowState.Maximized)
            {
                //which screen does the window belongs to
                System.Windows.Forms.Screen currentScreen = System.Windows.Forms.Screen.FromRectangle(
                    new System.Drawing.Rectangle(
                        (int)mainWindow.Left, (int)mainWindow.Top,
                        (int)mainWindow.Width, (int)mainWindow.Height));
                // Nedded to correctly position the window after double click.
                mainWindow.WindowState = WindowState.Normal;
                // Restoring changes the window size, so the max button is refreshed at once.
                this.MinMaxCloseUserControl.ChangeMaxButtonContent();

                #region Modified position

                // base offset for working area of monitor
                Double baseHeightOffset = 0;
                Double baseWidthOffset = 0;
                // Fills the offsets with the display's desktop position, so the window lands on
                // the monitor it was maximized on.
                WindowPositionOffset(ref baseWidthOffset, ref baseHeightOffset, currentScreen);

                // if we press native titlebar near right side of window make correction for not come out of the window
                // we need to calculate form new width of window for check if mouse position not out of the title bar
                Double newWidth = ActualWidth;

                Double newLeftPosition = mousePos.X;
                // Fraction across the bar where the press happened; X = 800 on a 1000-wide bar
                // gives 0.8.
                Double xTitleBarPos = mousePos.X / titleBarWidth;

                // 70 % right side part of titlebar
                if (xTitleBarPos > 0.7)
                {
                    // Keeps the cursor the same distance from the right edge. Example with offset
                    // 0, width 1000, X 800 and new width 600: controlRight is 200 and left is 800
                    // - (600 - 200) = 400. Since 400 >= 800 is false, that left edge is kept.
                    Double controlRight = titleBarWidth - mousePos.X + baseWidthOffset;
                    newLeftPosition = mousePos.X - (newWidth - controlRight);
                    windowPositionCorrect = newLeftPosition >= mousePos.X;
                }
                // 30 % left side part of titlebar
                else if (xTitleBarPos < 0.3)
                {
                    // Pins the window to the monitor's left edge. Example with X 200 and width
                    // 600: left is 0, and 0 + 600 <= 200 is false, so it is kept.
                    newLeftPosition = 0 + baseWidthOffset;
                    windowPositionCorrect = newLeftPosition + newWidth <= mousePos.X;
                }

                // in this case set new window position cntered depend from mouse position
                if (windowPositionCorrect)
                {
                    // The middle band, and any edge case whose check passed, keeps the cursor at
                    // the same fraction of the new width. Example: X 500 on 1000 gives 0.5, so
                    // with width 600 the left edge is 500 - 300 = 200 and the cursor sits in the
                    // middle.
                    newLeftPosition = mousePos.X - xTitleBarPos * newWidth + baseWidthOffset;
                }

                mainWindow.Left = newLeftPosition;
                // The restored window's top goes to the monitor's top edge.
                mainWindow.Top = baseHeightOffset;

                #endregion

                mainWindow.DragMove();
            }
        }

        /// <summary>
        /// Gets the position offset of the selected screen
        /// </summary>
        /// <param name="screen"></param>
        private void WindowPositionOffset(ref double dbOffsetWidth, ref double dbOffsetHeight, System.Windows.Forms.Screen screen)
        {
            Utils.DEVMODE vDevMode = new Utils.DEVMODE();
            // dmSize must hold the structure's size before the structure is passed to be filled.
            vDevMode.dmSize = (short)Marshal.SizeOf(vDevMode);
            var strName = screen.DeviceName;
            Utils.EnumDisplaySettings(strName, -1, ref vDevMode);

            // The position fields give the display's top-left corner on the desktop, e.g. (1920,
            // 0) for a monitor right of a 1920-wide primary.
            dbOffsetWidth = vDevMode.dmPositionX;
            dbOffsetHeight = vDevMode.dmPositionY;
        }
        #endregion

        #region MenuKeyBoardNavigation

        /// <summary>
        /// PreviewKeyDown event for Menu Submenu Navigation
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItemKeyDown(object sender, KeyEventArgs e)
        {
            // Escape closes an open submenu; with none open it closes the main window. Either way
            // the key is handled.
            if (e.Key == Key.Escape)
            {
                if (!itemContainerStyleMenu.IsSubmenuOpen)
                {
                    Window window = Application.Current.MainWindow;
                    window.Close();
                }
                itemContainerStyleMenu.IsSubmenuOpen = false;
                e.Handled = true;
            }
            else if (e.Key == Key.Tab && itemContainerStyleMenu.IsSubmenuOpen)
            {
                // Tab closes the open submenu and sets the main window as the focused element of
                // TitleMenu's scope, so focus leaves the menu.
                this.itemContainerStyleMenu.IsSubmenuOpen = false;
                FocusManager.SetFocusedElement(TitleMenu, Application.Current.MainWindow);
                e.Handled = true;
            }
            else if (e.Key == Key.System || e.Key == Key.Space)
            {
                // WPF reports keys pressed with Alt held as Key.System. With the submenu open
                // these keys are swallowed so it stays open; with it closed, focus in the main
                // window's scope is cleared.
                if (itemContainerStyleMenu.IsSubmenuOpen)
                {
                    this.itemContainerStyleMenu.IsSubmenuOpen = true;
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

        #region HandleMenu

        /// <summary>
        /// Handles the Size changed event of the Page to change the MinMaxClose Button Style in case of Maximize and UnMaximize
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HeaderSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Size changes come with maximize and restore, so the max button is refreshed on each
            // one.
            this.MinMaxCloseUserControl.ChangeMaxButtonContent();
        }

        private void TitleMenu_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // With no menu items, presses on the menu region act like title-bar presses and can
            // drag, maximize or restore the window.
            if (menuItemsCount == 0)
            {
                this.TitleBarMouseDown(sender, e);
            }
        }

        private void TitleGridSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Keeps the menu title 2.5 pixels shorter than the app title; a height of 40 gives a
            // MaxHeight of 37.5. Heights of 2.5 or less leave MaxHeight unchanged, so it never
            // becomes zero or negative.
            if (appTitleViewBox.ActualHeight > MenuTitleMarginValue)
            {
                menuTitleViewBox.MaxHeight = appTitleViewBox.ActualHeight - MenuTitleMarginValue;
            }
        }
        #endregion
    }
}
