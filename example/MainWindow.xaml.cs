/*
 * Builds a demo window whose constructor sets up each framework control and sends their callbacks
 * to one status text through Show. It sets titles and menus on both headers, gives the lists, tabs
 * and combo box their items and a starting selection, then fills the app bar and animates its
 * apply button. The bool-returning callbacks hand a result back to their control; only
 * MenuListClicked ever returns false.
 */
using System.Collections.ObjectModel;
using System.Windows;
using MetroIntelGenericUIFramework.UserControls;

namespace MetroIntelGenericUIFramework.Example
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml: sets each control going through its public calls.
    /// </summary>
    public partial class MainWindow : Window
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="MainWindow"/> class.
        /// </summary>
        public MainWindow()
        {
            // Must run first: it creates the named controls used below.
            InitializeComponent();

            header.PageTitle = "Display";
            header.IsMenuPresent = true;
            header.AddMenu(new ObservableCollection<string> { "Display", "Media", "Power" }, "Pages", HeaderMenuClicked);
            header.MainPageClick += (sender, e) => Show("Header: main page");
            // Appends to whatever Show last wrote instead of replacing it.
            header.MenuSelected += (sender, e) => status.Text += " (menu selected)";

            intelHeader.PageTitle = "Media";
            intelHeader.IsMenuPresent = true;
            intelHeader.AddMenu(new ObservableCollection<string> { "Display", "Media", "Power" }, "Pages", HeaderMenuClicked, 1);

            horizontalList.Init("Scaling", new ObservableCollection<string> { "Maintain", "Full screen", "Center" }, 2, "Full screen", item => Show("Horizontal list: " + item));
            menuList.Init(new ObservableCollection<string> { "Colors", "Gamma", "Locked" }, "Colors", MenuListClicked);
            tabControl.Init(3, new ObservableCollection<string> { "Display", "Media", "Power" }, "Display", item => Show("Tab: " + item));
            subTabList.Init(3, new ObservableCollection<string> { "General", "Color", "Multiple displays" }, "General", SubTabClicked);
            comboBox.Init("Refresh rate", new ObservableCollection<string> { "60 Hz", "75 Hz" }, "60 Hz", item => Show("Combo box: " + item));

            // Kept in a variable so the same instance that goes into the bar can be passed to
            // StartAnimateButton.
            AppBarButton apply = new AppBarButton("Apply", AppBarButton.AppBarButtonType.apply);
            appBar.AddButtons(new ObservableCollection<AppBarButton>
            {
                apply,
                new AppBarButton("Cancel", AppBarButton.AppBarButtonType.cancel),
                new AppBarButton("Help", AppBarButton.AppBarButtonType.help)
            });
            // Casts the event source to AppBarButton before reading its Tag, so a source of
            // another type throws InvalidCastException.
            appBar.AppButtonClick += (sender, e) => Show("App bar: " + ((AppBarButton)e.Source).Tag);
            appBar.StartAnimateButton(apply);

            badge.SetAppHugBadgeDescription("3 updates");
        }

        #endregion

        #region Delegates

        private bool HeaderMenuClicked(int index)
        {
            Show("Header menu: " + index);
            return true;
        }

        private bool MenuListClicked(string item)
        {
            // For "Locked" this shows "Menu list: Locked refused" and returns false; for "Gamma"
            // it shows "Menu list: Gamma" and returns true.
            Show("Menu list: " + item + (item == "Locked" ? " refused" : string.Empty));
            return item != "Locked";
        }

        private void SubTabClicked(string title)
        {
            // Selects the clicked title in the list before the status text changes.
            subTabList.Select(title);
            Show("Sub tab: " + title);
        }

        private void Show(string text)
        {
            // Overwrites the status, so only the latest message stays.
            status.Text = text;
        }

        #endregion
    }
}
