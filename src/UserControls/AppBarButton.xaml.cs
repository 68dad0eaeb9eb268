/*
 * Wraps one styled Button in a user control and gives that button four state images (rest,
 * mouse-over, pressed, disabled) as resources under fixed keys on the button itself. The
 * enum-driven constructor picks the images from this control's own resources, and the collection
 * constructor takes them from the caller in order. A click on the inner button is turned into
 * AppBar.AppButtonClickEvent with this control as Source, so handlers attached through
 * AppBar.AppButtonClick receive the AppBarButton rather than the inner Button. The parameterless
 * constructor builds no inner button, and AppBar.AddButtonAt uses such instances to fill empty
 * slots.
 */
namespace MetroIntelGenericUIFramework.UserControls
{
    using System;
    using System.Collections.ObjectModel;
    using System.Windows;
    using System.Windows.Automation;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;

    /// <summary>
    /// Interaction logic for AppBarButton.xaml.
    /// </summary>
    public partial class AppBarButton : UserControl
    {
        #region Enums
        /// <summary>
        /// The AppBarButtonType enum.
        /// </summary>
        public enum AppBarButtonType
        {
            /// <summary>
            ///  apply button.
            /// </summary>
            apply,

            /// <summary>
            /// cancel button.
            /// </summary>
            cancel,

            /// <summary>
            ///  delete button.
            /// </summary>
            delete,

            /// <summary>
            /// help button.
            /// </summary>
            help,

            /// <summary>
            /// rename button.
            /// </summary>
            rename,

            /// <summary>
            /// save button.
            /// </summary>
            save,

            /// <summary>
            ///restoredefaults button.
            /// </summary>
            restoredefaults,

            /// <summary>
            /// savereport button.
            /// </summary>
            savereport,

            /// <summary>
            /// zoom button.
            /// </summary>
            zoom,

            /// <summary>
            ///to import.
            /// </summary>
            import,

            /// <summary>
            ///to export.
            /// </summary>
            export,

            /// <summary>
            /// default button.
            /// </summary>
            defaultbutton
        }
        #endregion

        #region Declared Variables

        /// <summary>
        ///The button instance.
        /// </summary>
        private readonly Button _button;

        /// <summary>
        /// tag for appbarbutton.
        /// </summary>
        private string tagName;
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets or sets the tag name.
        /// </summary>
        /// <value>AppBarButton container's TagName.</value>
        public string TagName
        {
            // A plain backing-field read and write with no change notification; it is separate
            // from the control's Tag, which the captioned constructors set to the caption.
            get
            {
                return this.tagName;
            }

            set
            {
                this.tagName = value;
            }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AppBarButton" /> class.
        /// </summary>
        public AppBarButton()
        {
            // Only the XAML is loaded here: _button stays null and no click handler is wired, so
            // an instance made this way never raises AppButtonClickEvent.
            InitializeComponent();
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="AppBarButton" /> class.
        /// </summary>
        /// <param name="caption">The caption.</param>
        /// <param name="type">The type.</param>
        public AppBarButton(string caption, AppBarButtonType type)
        {
            // InitializeComponent must run first, because the switch below reads this.Resources
            // and the button is added to AppBarButtonGrid, both of which come from the XAML.
            this.InitializeComponent();
            // The caption is both the visible content and the inner button's Tag; if
            // "AppBarButtonStyle" is not found, TryFindResource returns null and the cast leaves
            // the button with no explicit style.
            this._button = new Button { Content = caption, Tag = caption, Visibility = Visibility.Visible, Style = (Style)this.TryFindResource("AppBarButtonStyle") };
            // Tag is set on the outer control too, so code holding the AppBarButton can read the
            // caption without reaching the private inner button.
            this.Tag = caption;
            // This handler is what connects the inner button's click to AppBar's routed event.
            this._button.Click += this.AppButton_Click;
            // Every enum member has a case, so each defined type gets all four keys; a value cast
            // from an undefined number matches no case and adds no image resources.
            switch (type)
            {
                case AppBarButtonType.apply:
                    // The same four keys are used in every case so a single button style can refer
                    // to them; the ResourceDictionary indexer gives null for a missing source key,
                    // and that null is stored as the image.
                    this._button.Resources.Add("restImage", this.Resources["applyrestImage"]);
                    this._button.Resources.Add("mouseoverImage", this.Resources["applymouseoverImage"]);
                    this._button.Resources.Add("pressedImage", this.Resources["applypressedImage"]);
                    this._button.Resources.Add("disabledImage", this.Resources["applydisableImage"]);
                    // The automation ID differs per type, which lets UI automation tell the
                    // buttons apart even when their captions are localized.
                    AutomationProperties.SetAutomationId(this._button, "AppBarButton_Apply");
                    break;
                case AppBarButtonType.cancel:
                    this._button.Resources.Add("restImage", this.Resources["cancelrestImage"]);
                    this._button.Resources.Add("mouseoverImage", this.Resources["cancelmouseoverImage"]);
                    this._button.Resources.Add("pressedImage", this.Resources["cancelpressedImage"]);
                    this._button.Resources.Add("disabledImage", this.Resources["canceldisableImage"]);
                    AutomationProperties.SetAutomationId(this._button, "AppBarButton_Cancel");
                    break;
                case AppBarButtonType.delete:
                    this._button.Resources.Add("restImage", this.Resources["deleterestImage"]);
                    this._button.Resources.Add("mouseoverImage", this.Resources["deletemouseoverImage"]);
                    this._button.Resources.Add("pressedImage", this.Resources["deletepressedImage"]);
                    this._button.Resources.Add("disabledImage", this.Resources["deletedisableImage"]);
                    AutomationProperties.SetAutomationId(this._button, "AppBarButton_Delete");
                    break;
                case AppBarButtonType.help:
                    this._button.Resources.Add("restImage", this.Resources["helprestImage"]);
                    this._button.Resources.Add("mouseoverImage", this.Resources["helpmouseoverImage"]);
                    this._button.Resources.Add("pressedImage", this.Resources["helppressedImage"]);
                    this._button.Resources.Add("disabledImage", this.Resources["helpdisableImage"]);
                    AutomationProperties.SetAutomationId(this._button, "AppBarButton_Help");
                    break;
                case AppBarButtonType.rename:
                    this._button.Resources.Add("restImage", this.Resources["renamerestImage"]);
                    this._button.Resources.Add("mouseoverImage", this.Resources["renamemouseoverImage"]);
                    this._button.Resources.Add("pressedImage", this.Resources["renamepressedImage"]);
                    this._button.Resources.Add("disabledImage", this.Resources["renamedisableImage"]);
                    AutomationProperties.SetAutomationId(this._button, "AppBarButton_Rename");
                    break;
                // The source keys here start with "restore", not the enum name "restoredefaults".
                case AppBarButtonType.restoredefaults:
                    this._button.Resources.Add("restImage", this.Resources["restorerestImage"]);
                    this._button.Resources.Add("mouseoverImage", this.Resources["restoremouseoverImage"]);
                    this._button.Resources.Add("pressedImage", this.Resources["restorepressedImage"]);
                    this._button.Resources.Add("disabledImage", this.Resources["restoredisableImage"]);
                    AutomationProperties.SetAutomationId(this._button, "AppBarButton_Restore_Defaults");
                    break;
                case AppBarButtonType.save:
                    this._button.Resources.Add("restImage", this.Resources["saverestImage"]);
                    this._button.Resources.Add("mouseoverImage", this.Resources["savemouseoverImage"]);
                    this._button.Resources.Add("pressedImage", this.Resources["savepressedImage"]);
                    this._button.Resources.Add("disabledImage", this.Resources["savedisableImage"]);
                    AutomationProperties.SetAutomationId(this._button, "AppBarButton_Save");
                    break;
                case AppBarButtonType.savereport:
                    this._button.Resources.Add("restImage", this.Resources["savereportrestImage"]);
                    this._button.Resources.Add("mouseoverImage", this.Resources["savereportmouseoverImage"]);
                    this._button.Resources.Add("pressedImage", this.Resources["savereportpressedImage"]);
                    this._button.Resources.Add("disabledImage", this.Resources["savereportdisableImage"]);
                    AutomationProperties.SetAutomationId(this._button, "AppBarButton_Save_Report");
                    break;
                case AppBarButtonType.zoom:
                    this._button.Resources.Add("restImage", this.Resources["zoomrestImage"]);
                    this._button.Resources.Add("mouseoverImage", this.Resources["zoommouseoverImage"]);
                    this._button.Resources.Add("pressedImage", this.Resources["zoompressedImage"]);
                    this._button.Resources.Add("disabledImage", this.Resources["zoomdisableImage"]);
                    AutomationProperties.SetAutomationId(this._button, "AppBarButton_Zoom");
                    break;
                case AppBarButtonType.import:
                    this._button.Resources.Add("restImage", this.Resources["importrestImage"]);
                    this._button.Resources.Add("mouseoverImage", this.Resources["importmouseoverImage"]);
                    this._button.Resources.Add("pressedImage", this.Resources["importpressedImage"]);
                    this._button.Resources.Add("disabledImage", this.Resources["importdisableImage"]);
                    AutomationProperties.SetAutomationId(this._button, "AppBarButton_Import");
                    break;
                case AppBarButtonType.export:
                    this._button.Resources.Add("restImage", this.Resources["exportrestImage"]);
                    this._button.Resources.Add("mouseoverImage", this.Resources["exportmouseoverImage"]);
                    this._button.Resources.Add("pressedImage", this.Resources["exportpressedImage"]);
                    this._button.Resources.Add("disabledImage", this.Resources["exportdisableImage"]);
                    AutomationProperties.SetAutomationId(this._button, "AppBarButton_Export");
                    break;
                // defaultbutton reuses the apply images and differs from apply only in its
                // automation ID.
                case AppBarButtonType.defaultbutton:
                    this._button.Resources.Add("restImage", this.Resources["applyrestImage"]);
                    this._button.Resources.Add("mouseoverImage", this.Resources["applymouseoverImage"]);
                    this._button.Resources.Add("pressedImage", this.Resources["applypressedImage"]);
                    this._button.Resources.Add("disabledImage", this.Resources["applydisableImage"]);
                    AutomationProperties.SetAutomationId(this._button, "AppBarButton_Default");
                    break;
            }

            // The button joins the visual tree only after its resources are filled in, so its
            // style finds all four images when it is first applied.
            this.AppBarButtonGrid.Children.Add(this._button);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AppBarButton" /> class.
        /// </summary>
        /// <param name="caption">The caption.</param>
        /// <param name="imagesforButton">The images for button.</param>
        public AppBarButton(string caption, ObservableCollection<ImageSource> imagesforButton)
        {
            // Same setup as the enum constructor, except that no automation ID is assigned.
            this.InitializeComponent();
            this._button = new Button { Content = caption, Tag = caption, Visibility = Visibility.Visible, Style = (Style)this.TryFindResource("AppBarButtonStyle") };
            this.Tag = caption;
            this._button.Click += this.AppButton_Click;

            // A null collection throws here; more than four images are accepted, but only the
            // first four are used.
            if (imagesforButton.Count < 4)
            {
                //// Fill rest of the slots with default images, in a copy of the caller's collection
                imagesforButton = new ObservableCollection<ImageSource>(imagesforButton);
                // The shortfall is fixed before the loop because Count grows as images are added;
                // with 1 image, count is 3 and the collection ends with 4.
                int count = 4 - imagesforButton.Count;
                for (int i = 0; i < count; i++)
                {
                    // Padding always uses the apply rest image; with 2 images supplied, the
                    // pressed and disabled states both show it, and an empty collection gets it in
                    // all four slots.
                    imagesforButton.Add((ImageSource)this.Resources["applyrestImage"]);
                }
            }

            // Position fixes the meaning: index 0 rest, 1 mouse-over, 2 pressed, 3 disabled.
            this._button.Resources.Add("restImage", imagesforButton[0]);
            this._button.Resources.Add("mouseoverImage", imagesforButton[1]);
            this._button.Resources.Add("pressedImage", imagesforButton[2]);
            this._button.Resources.Add("disabledImage", imagesforButton[3]);

            // As in the enum constructor, the button is attached only after its four image
            // resources exist.
            this.AppBarButtonGrid.Children.Add(this._button);
        }
        #endregion

        #region Private Events
        /// <summary>
        /// Raise AppButtonClick event from AppButton instance.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">The RoutedEventArgs instance containing the event data.</param>
        private void AppButton_Click(object sender, RoutedEventArgs e)
        {
            // Source is set to this control so listeners see the AppBarButton, whose Tag holds the
            // caption, instead of the inner Button; the event bubbles up to an AppBar ancestor.
            RoutedEventArgs newEventArgs = new RoutedEventArgs(AppBar.AppButtonClickEvent) { Source = this };
            ////Raise a new AppButtonClickEvent to the parent control
            this.RaiseEvent(newEventArgs);

            ////To remove existing focus
            DependencyObject scope = FocusManager.GetFocusScope(this);
            // Clearing the focused element of the focus scope after raising the event means the
            // clicked button does not keep keyboard focus once handlers have run.
            FocusManager.SetFocusedElement(scope, null);
        }
        #endregion
    }
}
