using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows.Resources;
using System.Windows.Markup;
using MetroIntelGenericUIFramework.Common;
using System.Windows.Media;
using System.IO;
using System;
using System.Linq;

namespace MetroIntelGenericUIFramework.CustomControls
{
    /// <summary>
    /// Class that represents tooltip manager
    /// </summary>
    public class ToolTipManager
    {
        /// <summary>
        /// Enumeration of default ShowDuration values
        /// </summary>
        public enum ToolTipDuration
        {
            /// <summary>
            /// 7.5 seconds
            /// </summary>
            SHORT = 7500,

            /// <summary>
            /// 10 seconds
            /// </summary>
            NORMAL = 10000,

            /// <summary>
            /// 15 seconds
            /// </summary>
            MEDIUM = 15000,

            /// <summary>
            /// 20 seconds
            /// </summary>
            LONG = 20000
        }

        /// <summary>
        /// Enum to define whether to use String Length based algo for tooltip duration
        /// calculation or default value passed as a default argument for ShowDurationProperty
        /// DependencyProperty. 
        /// </summary>
        public enum ToolTipDurationOptions
        {
            /// <summary>
            /// Default WPF tooltip durationin the manager
            /// </summary>
            WPF_DEFAULT,

            /// <summary>
            /// String length based algo
            /// </summary>
            STRINGLEN_BASED_ALGO
        }

        #region DEFAULT VALUES

        /// <summary>
        /// Default value for the Tooltip Show Duration.
        /// </summary>
        public static int DefaultTooltipShowDurationTime = 10000; //10 Seconds as Default

        /// <summary>
        /// Denotes whether the Tooltip show duration is set.
        /// </summary>
        public static bool bIsTooltipDurationSet = false;

        /// <summary>
        /// The element whose Tooltip show duration was set last.
        /// </summary>
        private static readonly WeakReference TooltipDurationSetElement = new WeakReference(null);

        #endregion DEFAULT VALUES

        /// <summary>
        /// Denotes if schema should use String length based algo to calculate
        /// tooltip duration.
        /// </summary>
        public static ToolTipDurationOptions TooltTipDurationOption = ToolTipDurationOptions.WPF_DEFAULT;

        /// <summary>
        /// Default value for the tooltip vertical offset.
        /// </summary>
        public static double DefaultVerticalOffsetValue = 5d;

        /// <summary>
        /// ToolTip attached DependencyProperty
        /// </summary>
        public static DependencyProperty ToolTipProperty = DependencyProperty.RegisterAttached("ToolTip", typeof(object), typeof(ToolTipManager), new PropertyMetadata(OnToolTipChanged));

        /// <summary>
        /// Retrieves the ToolTip attached property value 
        /// </summary>
        /// <returns>The ToolTop attached property value</returns>
        public static object GetToolTip(FrameworkElement el)
        {
            return el.GetValue(ToolTipProperty);
        }

        /// <summary>
        /// Modifies the ToolTip attached property value 
        /// </summary>
        /// <remarks>Use this method to set ToolTip property from code behind.</remarks>
        public static void SetToolTip(FrameworkElement el, object value)
        {
            el.SetValue(ToolTipProperty, value);
        }

        /// <summary>
        /// Modifies the ToolTip and ShowDuration attached property value 
        /// </summary>
        /// <remarks>Use this method to set ToolTip and ShowDuration property from code behind.</remarks>
        public static void SetToolTipWithDuration(FrameworkElement el, object value, ToolTipDuration toolTipDuration)
        {
            SetToolTip(el, value);
            // The duration is set after the tooltip, so the explicit value overwrites any
            // length-based value that OnToolTipChanged just chose.
            SetShowDuration(el, (int)toolTipDuration);
        }

        /// <summary>
        /// InitialShowDelay attached DependencyProperty
        /// </summary>
        /// <seealso cref="ToolTipService.InitialShowDelay"/>
        public static DependencyProperty InitialShowDelayProperty = DependencyProperty.RegisterAttached("InitialShowDelay", typeof(int), typeof(ToolTipManager), new PropertyMetadata(0, OnInitialShowDelayChanged));

        /// <summary>
        /// Retrieves the InitialShowDelay attached property value 
        /// </summary>
        /// <returns>The ToolTop attached property value</returns>
        /// <seealso cref="ToolTipService.GetInitialShowDelay"/>
        public static int GetInitialShowDelay(FrameworkElement el)
        {
            return (int)el.GetValue(InitialShowDelayProperty);
        }

        /// <summary>
        /// Modifies the InitialShowDelay attached property value 
        /// </summary>
        /// <seealso cref="ToolTipService.SetInitialShowDelay"/>
        public static void SetInitialShowDelay(FrameworkElement el, int value)
        {
            el.SetValue(InitialShowDelayProperty, value);
        }

        /// <summary>
        /// ShowDuration attached DependencyProperty
        /// </summary>
        /// <seealso cref="ToolTipService.ShowDuration"/>
        public static DependencyProperty ShowDurationProperty = DependencyProperty.RegisterAttached("ShowDuration", typeof(int), typeof(ToolTipManager), new PropertyMetadata(DefaultTooltipShowDurationTime, OnShowDurationChanged));

        /// <summary>
        /// Retrieves the ShowDuration attached property value 
        /// </summary>
        /// <returns>The ToolTop attached property value</returns>
        /// <seealso cref="ToolTipService.GetShowDuration"/>
        public static int GetShowDuration(FrameworkElement el)
        {
            return (int)el.GetValue(ShowDurationProperty);
        }

        /// <summary>
        /// Modifies the ShowDuration attached property value 
        /// </summary>
        /// <seealso cref="ToolTipService.SetShowDuration"/>
        public static void SetShowDuration(FrameworkElement el, int value)
        {
            el.SetValue(ShowDurationProperty, value);
        }

        /// <summary>
        /// Style attached DependencyProperty
        /// </summary>
        public static DependencyProperty StyleProperty = DependencyProperty.RegisterAttached("Style", typeof(Style), typeof(ToolTipManager), new PropertyMetadata(OnStyleChanged));

        /// <summary>
        /// Retrieves the Style attached property value 
        /// </summary>
        /// <returns>The ToolTip attached property value</returns>
        public static Style GetStyle(FrameworkElement el)
        {
            return (Style)el.GetValue(StyleProperty);
        }

        /// <summary>
        /// Modifies the Style attached property value 
        /// </summary>
        public static void SetStyle(FrameworkElement el, Style value)
        {
            el.SetValue(StyleProperty, value);
        }

        /// <summary>
        /// IsEnabled attached DependencyProperty
        /// </summary>
        /// <seealso cref="ToolTipService.IsEnabled"/>
        public static DependencyProperty IsEnabledProperty = DependencyProperty.RegisterAttached("IsEnabled", typeof(bool), typeof(ToolTipManager), new PropertyMetadata(false, OnIsEnabledChanged));

        /// <summary>
        /// Retrieves the IsEnabled attached property value 
        /// </summary>
        /// <returns>The ToolTop attached property value</returns>
        /// <seealso cref="ToolTipService.GetIsEnabled"/>
        public static bool GetIsEnabled(FrameworkElement el)
        {
            return (bool)el.GetValue(IsEnabledProperty);
        }

        /// <summary>
        /// Modifies the IsEnabled attached property value 
        /// </summary>
        /// <seealso cref="ToolTipService.SetIsEnabled"/>
        public static void SetIsEnabled(FrameworkElement el, bool value)
        {
            el.SetValue(IsEnabledProperty, value);
        }

        /// <summary>
        /// Placement attached DependencyProperty
        /// </summary>
        /// <seealso cref="ToolTipService.Placement"/>
        public static DependencyProperty PlacementProperty = DependencyProperty.RegisterAttached("Placement", typeof(PlacementMode), typeof(ToolTipManager), new PropertyMetadata(PlacementMode.Absolute, OnPlacementChanged));

        /// <summary>
        /// Retrieves the Placement attached property value 
        /// </summary>
        /// <returns>The ToolTop attached property value</returns>
        public static PlacementMode GetPlacement(FrameworkElement el)
        {
            return (PlacementMode)el.GetValue(PlacementProperty);
        }

        /// <summary>
        /// Modifies the Placement attached property value 
        /// </summary>
        /// <seealso cref="ToolTipService.SetPlacement"/>
        public static void SetPlacement(FrameworkElement el, PlacementMode value)
        {
            el.SetValue(PlacementProperty, value);
        }

        /// <summary>
        /// PlacementTarget attached DependencyProperty
        /// </summary>
        /// <seealso cref="ToolTipService.PlacementTarget"/>
        public static DependencyProperty PlacementTargetProperty = DependencyProperty.RegisterAttached("PlacementTarget", typeof(UIElement), typeof(ToolTipManager), new PropertyMetadata(OnPlacementTargetChanged));

        /// <summary>
        /// Retrieves the PlacementTarget attached property value 
        /// </summary>
        /// <returns>The ToolTop attached property value</returns>
        /// <seealso cref="ToolTipService.GetPlacementTarget"/>
        public static UIElement GetPlacementTarget(FrameworkElement el)
        {
            return (UIElement)el.GetValue(PlacementTargetProperty);
        }

        /// <summary>
        /// Modifies the PlacementTarget attached property value 
        /// </summary>
        /// <seealso cref="ToolTipService.SetPlacementTarget"/>
        public static void SetPlacementTarget(FrameworkElement el, UIElement value)
        {
            el.SetValue(PlacementTargetProperty, value);
        }

        /// <summary>
        /// This is a custom dependency property used for avoiding tooltip misalignment
        /// due to system display settings. 
        /// This is used for horizontal offset from Clickable for Absolute Placement.
        /// Only specified from the client. 96dpi is the internal tooltip placement 
        /// measurement unit.
        /// </summary>
        public static DependencyProperty TooltipHorizontalOffsetProperty = DependencyProperty.RegisterAttached(
        "TooltipHorizontalOffset",
        typeof(double),
        typeof(ToolTipManager),
        new PropertyMetadata(OnHorizontalOffsetChanged));

        /// <summary>
        /// Retrieves the ToolTipHorizontalOffset attached property value.
        /// Only specified by the client. 96dpi is the internal tooltip placement 
        /// measurement unit.
        /// </summary>
        /// <returns>The ToolTipHorizontalOffset attached property value</returns>
        /// <seealso cref="ToolTipManager.TooltipHorizontalOffsetProperty"/>
        /// <seealso cref="ToolTipService.SetHorizontalOffset"/>
        public static double GetTooltipHorizontalOffset(FrameworkElement el)
        {
            return (double)el.GetValue(TooltipHorizontalOffsetProperty);
        }

        /// <summary>
        /// Modifies the TooltipHorizontalOffset attached property value 
        /// Only specified by the client. 96dpi is the internal tooltip placement 
        /// measurement unit.
        /// </summary>
        /// <seealso cref="ToolTipManager.TooltipHorizontalOffsetProperty"/>
        /// <seealso cref="ToolTipService.SetHorizontalOffset"/>
        public static void SetTooltipHorizontalOffset(FrameworkElement el, double value)
        {
            el.SetValue(TooltipHorizontalOffsetProperty, value);
        }

        /// <summary>
        /// VerticalOffset attached DependencyProperty
        /// This is a custom dependency property used for avoiding tooltip misalignment
        /// due to system display settings. 
        /// This is used for vertical offset from Clickable for Absolute Placement.
        /// Only specified from the client. 96dpi is the internal tooltip placement 
        /// measurement unit.
        /// </summary>
        public static DependencyProperty TooltipVerticalOffsetProperty = DependencyProperty.RegisterAttached(
        "TooltipVerticalOffset",
        typeof(double),
        typeof(ToolTipManager),
        new PropertyMetadata(DefaultVerticalOffsetValue, OnVerticalOffsetChanged));

        /// <summary>
        /// Retrieves the ToolTipVerticalOffset attached property value.
        /// Only specified by the client. 96dpi is the internal tooltip placement 
        /// measurement unit.
        /// </summary>
        /// <returns>The ToolTipVerticalOffset attached property value</returns>
        /// <seealso cref="ToolTipManager.TooltipVerticalOffsetProperty"/>
        /// <seealso cref="ToolTipService.SetHorizontalOffset"/>
        public static double GetTooltipVerticalOffset(FrameworkElement el)
        {
            return (double)el.GetValue(TooltipVerticalOffsetProperty);
        }

        /// <summary>
        /// Modifies the TooltipVerticalOffset attached property value 
        /// Only specified by the client. 96dpi is the internal tooltip placement 
        /// measurement unit.
        /// </summary>
        /// <seealso cref="ToolTipManager.TooltipVerticalOffsetProperty"/>
        /// <seealso cref="ToolTipService.SetHorizontalOffset"/>
        public static void SetTooltipVerticalOffset(FrameworkElement el, double value)
        {
            el.SetValue(TooltipVerticalOffsetProperty, value);
        }

        /// <summary>
        /// AssociatedClickableName attached DependencyProperty
        /// </summary>
        public static DependencyProperty AssociatedClickableNameProperty = DependencyProperty.RegisterAttached("AssociatedClickableName", typeof(string), typeof(ToolTipManager), new PropertyMetadata(OnAssociatedClickableNameChanged));

        /// <summary>
        /// This dictionary maps each control to the actual IClickable control reference
        /// This will be used for control its tooltip display behavior when in a raw dot type mode.
        /// The control is the key.
        /// </summary>
        private static readonly Dictionary<FrameworkElement, IClickable> Clickables = new Dictionary<FrameworkElement, IClickable>();

        /// <summary>
        /// This is a dictionary that keeps track of all the tooltip currently in the display
        /// with their parent window reference. This will be used to cleanup events when the
        /// window is closed.
        /// </summary>
        private static readonly Dictionary<ToolTip, Window> ToolTipWindows = new Dictionary<ToolTip, Window>();

        /// <summary>
        /// This dictionary is used for foe keeping track of the timers that are associated with 
        /// individual tooltip. This will be used for cleaning up the timer when the individual tooltip
        /// closes
        /// </summary>
        private static readonly Dictionary<ToolTip, DispatcherTimer> Timers = new Dictionary<ToolTip, DispatcherTimer>();

        /// <summary>
        /// Retrieves the AssociatedClickableName attached property value 
        /// </summary>
        /// <returns>The ToolTop attached property value</returns>
        public static string GetAssociatedClickableName(FrameworkElement el)
        {
            return (string)el.GetValue(AssociatedClickableNameProperty);
        }

        /// <summary>
        /// Modifies the AssociatedClickableName attached property value 
        /// </summary>
        public static void SetAssociatedClickableName(FrameworkElement el, string val)
        {
            el.SetValue(AssociatedClickableNameProperty, val);
        }

        /// <summary>
        /// AutomationId attached DependencyProperty
        /// </summary>
        public static DependencyProperty AutomationId = DependencyProperty.RegisterAttached("AutomationId", typeof(string), typeof(ToolTipManager), new PropertyMetadata(OnAutomationIdChanged));

        /// <summary>
        /// Retrieves the AutomationId attached property value
        /// </summary>
        public static string GetAutomationId(FrameworkElement el)
        {
            return (string)el.GetValue(AutomationId);
        }

        /// <summary>
        /// Modifies the AutomationId attached property value 
        /// </summary>
        public static void SetAutomationId(FrameworkElement el, string value)
        {
            el.SetValue(AutomationId, value);
        }

        /// <summary>
        /// Handles AutomationId property change
        /// </summary>
        private static void OnAutomationIdChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FrameworkElement target = d as FrameworkElement;
            // This only updates a tooltip that already exists. If no tooltip exists yet,
            // OnToolTipChanged copies the automation id when it builds one, so the two properties
            // can be set in either order.
            ToolTip tIP = ToolTipService.GetToolTip(target) as ToolTip;
            if (tIP == null)
            {
                return;
            }

            if (target != null)
            {
                object oAutomationId = target.GetValue(ToolTipManager.AutomationId);
                if (oAutomationId != null)
                {
                    tIP.SetValue(System.Windows.Automation.AutomationProperties.AutomationIdProperty, oAutomationId);
                }
            }         
        }

        /// <summary>
        /// Handles ToolTip property change
        /// </summary>
        private static void OnToolTipChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FrameworkElement target = d as FrameworkElement;
            // A new ToolTip is built on every content change, so the automation id, style and
            // service settings are applied again each time. Any tooltip opened before this keeps
            // its own entries in Timers and ToolTipWindows until it closes.
            ToolTip tIP = new ToolTip();            
            if (target != null)
            {
                object oAutomationId = target.GetValue(ToolTipManager.AutomationId);
                if (oAutomationId != null)
                {
                    tIP.SetValue(System.Windows.Automation.AutomationProperties.AutomationIdProperty, oAutomationId);
                }

                tIP.SetValue(ToolTip.ContentProperty, e.NewValue);

                // The length-based duration runs only when that option is chosen, the content is
                // not null, and no ShowDuration was just set on this same element. For example,
                // content whose text is 150 characters long gets NORMAL (10000 ms): under 120
                // gives SHORT, 120 to 179 NORMAL, 180 to 269 MEDIUM, and 270 or more LONG.
                if (!(bIsTooltipDurationSet && target == TooltipDurationSetElement.Target) && (ToolTipDurationOptions.STRINGLEN_BASED_ALGO == TooltTipDurationOption) && null != e.NewValue)
                {
                    if (e.NewValue.ToString().Length < 120)
                    {
                        SetShowDuration(target, (int)ToolTipDuration.SHORT);
                    }
                    else if (e.NewValue.ToString().Length >= 120 && e.NewValue.ToString().Length < 180)
                    {
                        SetShowDuration(target, (int)ToolTipDuration.NORMAL);
                    }
                    else if (e.NewValue.ToString().Length >= 180 && e.NewValue.ToString().Length < 270)
                    {
                        SetShowDuration(target, (int)ToolTipDuration.MEDIUM);
                    }
                    else
                    {
                        SetShowDuration(target, (int)ToolTipDuration.LONG);
                    }
                }

                // With no Style attached, GetDefaultStyle parses the XAML resource again on each
                // tooltip change. Nothing is cached.
                Style tooltipStyle = target.GetValue(ToolTipManager.StyleProperty) as Style
                    ?? GetDefaultStyle();
                tIP.SetValue(ToolTip.StyleProperty, tooltipStyle);

                // Change callbacks never fire for unset defaults, so the current values are copied
                // here. Placement defaults to Absolute and IsEnabled to false. With IsEnabled
                // false the tooltip does not open on hover, but OpenToolTip sets IsOpen directly
                // and so still opens it.
                ToolTipService.SetPlacement(target, (PlacementMode)target.GetValue(PlacementProperty));
                ToolTipService.SetIsEnabled(target, (bool)target.GetValue(IsEnabledProperty));

                ToolTipService.SetToolTip(target, tIP);

                //Re-entry time for the tooltip
                ToolTipService.SetInitialShowDelay(target, (int)target.GetValue(InitialShowDelayProperty));

                //Vertical offset is the height of the tooltip to be located from the reference clickable
                ToolTipService.SetVerticalOffset(target, (double)target.GetValue(TooltipVerticalOffsetProperty));

                //Set to default value after the tooltip value is set.
                bIsTooltipDurationSet = false;
            }
        }

        /// <summary>
        /// Event handler that handles InitialShowDelay attached property change
        /// </summary>
        private static void OnInitialShowDelayChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FrameworkElement target = d as FrameworkElement;
            if (target != null)
            {
                // This forwards the value to ToolTipService, and only on a change.
                target.SetValue(ToolTipService.InitialShowDelayProperty, e.NewValue);
            }
        }

        /// <summary>
        /// Event handler that handles ShowDuration attached property change
        /// </summary>
        private static void OnShowDurationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // This is set on every real change of the value. It is not set for the metadata
            // default, because change callbacks don't run for defaults.
            bIsTooltipDurationSet = true;
            // A weak reference is used, so this static field never keeps the last element alive.
            // The check in OnToolTipChanged then compares against null once that element is
            // collected.
            TooltipDurationSetElement.Target = d;
            FrameworkElement target = d as FrameworkElement;
            if (target != null)
            {
                // The duration is copied to ToolTipService. OpenToolTip reads this attached value
                // to set its own close timer.
                target.SetValue(ToolTipService.ShowDurationProperty, e.NewValue);
            }
        }

        /// <summary>
        /// Event handler that handles style changed event
        /// </summary>
        private static void OnStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // This changes the style of a tooltip that already exists. A Style set earlier is
            // picked up when OnToolTipChanged builds the tooltip.
            ToolTip toolTip = ToolTipService.GetToolTip(d) as ToolTip;
            if (toolTip != null)
            {
                toolTip.SetValue(ToolTip.StyleProperty, e.NewValue);
            }
        }

        /// <summary>
        /// Event handler that handles IsEnabled property changed event
        /// </summary>
        private static void OnIsEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FrameworkElement target = d as FrameworkElement;
            if (target != null)
            {
                target.SetValue(ToolTipService.IsEnabledProperty, e.NewValue);
            }
        }

        /// <summary>
        /// Event handler that handles Placement property changed event
        /// </summary>
        private static void OnPlacementChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FrameworkElement target = d as FrameworkElement;
            if (target != null)
            {
                target.SetValue(ToolTipService.PlacementProperty, e.NewValue);
            }
        }

        /// <summary>
        /// Event handler that handles PlacementTarget property changed event
        /// </summary>
        private static void OnPlacementTargetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FrameworkElement target = d as FrameworkElement;
            if (target != null)
            {
                target.SetValue(ToolTipService.PlacementTargetProperty, e.NewValue);
            }
        }

        /// <summary>
        /// Event handler that handles IsOpen property changed event
        /// </summary>
        private static void OnIsOpenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FrameworkElement target = d as FrameworkElement;
            if (target != null)
            {
                target.SetValue(ToolTipService.IsOpenProperty, e.NewValue);
            }
        }

        private static void OnHorizontalOffsetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FrameworkElement target = d as FrameworkElement;
            if (target != null)
            {
                // The offset is forwarded to ToolTipService. GetHorizontalOffset adds it on top of
                // the clickable position when placement is Absolute.
                target.SetValue(ToolTipService.HorizontalOffsetProperty, e.NewValue);
            }
        }

        private static void OnVerticalOffsetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FrameworkElement target = d as FrameworkElement;
            if (target != null)
            {
                // The offset is forwarded to ToolTipService. GetVerticalOffset adds it on top of
                // the clickable position when placement is Absolute.
                target.SetValue(ToolTipService.VerticalOffsetProperty, e.NewValue);
            }
        }

        /// <summary>
        /// Handles associated clickable name DP change.
        /// </summary>
        /// <remarks>
        /// Normally we would set ToolTipEvent.TargetName DP, but we also need to deal
        /// with clicking on a non-Clickable based control.
        /// </remarks>
        private static void OnAssociatedClickableNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            string newControlName = e.NewValue as string;
            if (null != newControlName)
            {
                FrameworkElement frameworkElement = (FrameworkElement)d;
                // FindName can only resolve the name once the element's name scope is loaded, so
                // the lookup is deferred to OnControlLoaded.
                if (false == frameworkElement.IsLoaded)
                {
                    //we need to wait for all our controls on the screen to load before calling FindName()
                    frameworkElement.Loaded += new RoutedEventHandler(OnControlLoaded);
                }
                else
                {
                    // The element itself counts as the clickable when its own Name equals the
                    // given name.
                    IClickable clickable = ((frameworkElement.Name == newControlName) ? frameworkElement : frameworkElement.FindName(newControlName)) as IClickable;
                    if (null != clickable)
                    {
                        // The indexer overwrites any earlier mapping, so a changed name or a
                        // reload replaces the clickable and never throws on a duplicate key.
                        Clickables[frameworkElement] = clickable;
                        // Removing before adding keeps exactly one Unloaded handler, however often
                        // the name changes or the element reloads.
                        frameworkElement.Unloaded -= new RoutedEventHandler(OnControlUnloaded);
                        frameworkElement.Unloaded += new RoutedEventHandler(OnControlUnloaded);
                        // Removing before adding keeps exactly one click handler per clickable,
                        // even when several elements share that clickable.
                        clickable.ToolTipClicked -= new RoutedEventHandler(OnClickableClicked);
                        clickable.ToolTipClicked += new RoutedEventHandler(OnClickableClicked);
                    }
                }                
            }
        }

        /// <summary>
        /// Double checks that our Name was mapped correctly. Should only call if Name != null.
        /// </summary>
        private static void OnControlLoaded(object sender, RoutedEventArgs e)
        {
            FrameworkElement frameworkElement = (FrameworkElement)sender;
            // The handler detaches itself, so it maps the clickable once per load.
            // OnControlUnloaded hooks it again for the next load.
            frameworkElement.Loaded -= new RoutedEventHandler(OnControlLoaded);
            string controlName = frameworkElement.GetValue(ToolTipManager.AssociatedClickableNameProperty) as string;

            if (null != controlName)
            {
                // This is the same lookup as in OnAssociatedClickableNameChanged. A name that
                // resolves to no IClickable leaves the element unmapped.
                IClickable clickable = ((frameworkElement.Name == controlName) ? frameworkElement : frameworkElement.FindName(controlName)) as IClickable;
                if (null != clickable)
                {
                    Clickables[frameworkElement] = clickable;
                    frameworkElement.Unloaded -= new RoutedEventHandler(OnControlUnloaded);
                    frameworkElement.Unloaded += new RoutedEventHandler(OnControlUnloaded);
                    clickable.ToolTipClicked -= new RoutedEventHandler(OnClickableClicked);
                    clickable.ToolTipClicked += new RoutedEventHandler(OnClickableClicked);
                }
            }
        }

        /// <summary>
        /// Releases the clickable of an element that unloads; OnControlLoaded maps it again when the element loads.
        /// </summary>
        private static void OnControlUnloaded(object sender, RoutedEventArgs e)
        {
            FrameworkElement frameworkElement = (FrameworkElement)sender;
            frameworkElement.Unloaded -= new RoutedEventHandler(OnControlUnloaded);
            // Dropping the entry stops an unloaded element from being opened by clicks and lets it
            // be collected.
            Clickables.Remove(frameworkElement);
            // The Loaded hook restores the mapping if the element is shown again.
            frameworkElement.Loaded += new RoutedEventHandler(OnControlLoaded);
        }

        /// <summary>
        /// Opens the tool tips of the framework elements the clicked clickable is attached to.
        /// </summary>
        private static void OnClickableClicked(object sender, RoutedEventArgs e)
        {
            // One clickable may be mapped to several elements, and each of those elements gets its
            // tooltip toggled. ToList takes a snapshot, because closing tooltips runs
            // OnToolTipClosed, which changes the other dictionaries.
            Clickables.Where(p => p.Value == (sender as IClickable)).ToList()
               .ForEach(p =>
                {
                    CloseOpenToolTips(p.Key);
                    OpenToolTip(p.Key);
                });
        }

        /// <summary>
        /// Close the other tool tips of the specified element's parent window
        /// </summary>
        private static void CloseOpenToolTips(FrameworkElement frameworkElement)
        {
            Window parent = frameworkElement.GetParent<Window>();
            if (null != parent)
            {   //close the other open tool tips on the parent window
                // The element's own tooltip is left out, so OpenToolTip can still see whether it
                // is open and toggle it closed.
                ToolTipWindows.Where(p => object.Equals(p.Value, parent) && p.Key != ToolTipService.GetToolTip(frameworkElement)).ToList()
                    .ForEach(p => p.Key.IsOpen = false);
            }
        }

        /// <summary>
        /// Opens a tool tip for the specified clickable.
        /// </summary>
        private static void OpenToolTip(FrameworkElement el)
        {            
            ToolTip ttp = ToolTipService.GetToolTip(el) as ToolTip;
            if (null != ttp)
            {
                // A second click on an open tooltip closes it and does not reopen it.
                if (ttp.IsOpen)
                {   //close tool tip if it's currently open
                    ttp.IsOpen = false;
                    return;
                }

                ttp.Placement = ToolTipService.GetPlacement(el);
                ttp.PlacementTarget = el;

                // The element is always a key in Clickables here, because OnClickableClicked takes
                // it from that dictionary.
                ttp.HorizontalOffset = GetHorizontalOffset(Clickables[el],
                    ttp, ToolTipService.GetHorizontalOffset(el));

                ttp.VerticalOffset = GetVerticalOffset(Clickables[el],
                    ttp, ToolTipService.GetVerticalOffset(el));

                int transitionTime = (int)el.GetValue(ToolTipManager.ShowDurationProperty);
                
                // A ShowDuration of int.MaxValue means no close timer is made. Such a tooltip
                // closes only on a window event or another click.
                if (int.MaxValue != transitionTime)
                {   //ShowDuration is the time in ms to display the tool tip
                    DispatcherTimer closeTimer = new DispatcherTimer
                    {
                        Interval = TimeSpan.FromMilliseconds(transitionTime)
                    };

                    closeTimer.Tick += new EventHandler(OnTooltipTimerTick);

                    // The handler is removed before it is added, so reopening the same tooltip
                    // never attaches OnToolTipClosed twice.
                    ttp.Closed -= new RoutedEventHandler(OnToolTipClosed);
                    ttp.Closed += new RoutedEventHandler(OnToolTipClosed);

                    // Each tooltip has at most one timer. The old one is stopped and unhooked
                    // before it is replaced, so it cannot close the tooltip early.
                    if (Timers.ContainsKey(ttp))
                    {
                        SafelyRemoveTimer(ttp);
                    }
                    Timers[ttp] = closeTimer;
                    closeTimer.Start();
                }

                //events must be attached to the tool tip's window or else preventing tooltip close issues
                Window parentWindow = el.GetParent<Window>();
                if (null != parentWindow)
                {                    
                    // The window is recorded so that SafelyRemoveWindowEvents can later detach
                    // these handlers from the right window.
                    ToolTipWindows[ttp] = parentWindow;
                    parentWindow.PreviewMouseDown += new MouseButtonEventHandler(OnWindowMouseDown);
                    parentWindow.KeyDown += new KeyEventHandler(OnWindowKeyDown);
                    parentWindow.SizeChanged += new SizeChangedEventHandler(OnWindowSizeChanged);
                    parentWindow.PreviewKeyDown += new KeyEventHandler(OnWindowKeyDown);
                }                
                // The tooltip is opened last, after placement, offsets and timer are set, so it
                // appears in its final position.
                ttp.IsOpen = true;
                
            }
        }

        private static double GetVerticalOffset(IClickable clickable,
            ToolTip ttp, double extraOffset)
        {
            // The DPI comes from the main window, not from the clickable's own window.
            PresentationSource source = PresentationSource.FromVisual(Application.Current.MainWindow);
            if (null != source && source.CompositionTarget != null)
            {
                // TransformToDevice.M22 is the vertical device scale, so this gives the device
                // DPI. For example, at 150% scaling M22 is 1.5, which gives 144.
                double dpiIndepedentVal = 96 * source.CompositionTarget.TransformToDevice.M22;
                if ((ttp.Placement == PlacementMode.Absolute) &&
                    (clickable is FrameworkElement))
                {
                    FrameworkElement frameWorkEl = (FrameworkElement)clickable;
                    // PointToScreen returns device pixels for the clickable's bottom-right corner.
                    // Scaling by 96 / DPI turns it into 96-DPI units for Absolute placement. For
                    // example, a Y of 600 at 144 DPI becomes 600 * 96 / 144 = 400, and the extra
                    // offset is then added.
                    return frameWorkEl.PointToScreen(new Point
                        (frameWorkEl.ActualWidth, frameWorkEl.ActualHeight)).Y * 96 / dpiIndepedentVal
                        + extraOffset;
                }
            }
            // When placement is not Absolute, the clickable is not a FrameworkElement, or the main
            // window has no presentation source, only the extra offset is returned.
            return extraOffset;
        }

        private static double GetHorizontalOffset(IClickable clickable,
            ToolTip ttp, double extraOffset)
        {
            PresentationSource source = PresentationSource.FromVisual(Application.Current.MainWindow);
            if (null != source && source.CompositionTarget != null)
            {
                // This is the same conversion as GetVerticalOffset, but it uses M11, the
                // horizontal device scale, and the X coordinate.
                double dpiIndepedentVal = 96 * source.CompositionTarget.TransformToDevice.M11;
                if ((ttp.Placement == PlacementMode.Absolute) &&
                    (clickable is FrameworkElement))
                {
                    FrameworkElement frameWorkEl = (FrameworkElement)clickable;
                    return frameWorkEl.PointToScreen(new Point
                        (frameWorkEl.ActualWidth, frameWorkEl.ActualHeight)).X * 96 / dpiIndepedentVal
                        + extraOffset;
                }
            }
            return extraOffset;

        }

        /// <summary>
        /// Event handler for when the window is clicked
        /// </summary>
        /// <remarks>
        /// Closes all window-associated tool tips
        /// </remarks>
        private static void OnWindowMouseDown(object sender, MouseButtonEventArgs e)
        {
            Window ttpWindow = (Window)sender;
            // The handler detaches itself, so one mouse press closes this window's tooltips once.
            // OpenToolTip hooks it again on the next open.
            ttpWindow.PreviewMouseDown -= new MouseButtonEventHandler(OnWindowMouseDown);
            ToolTipWindows.Where(p => object.Equals(p.Value, ttpWindow)).ToList()
                .ForEach(p => p.Key.IsOpen = false);
        }

        /// <summary>
        /// Event handler for a global key down on the window
        /// </summary>
        /// <remarks>
        /// Closes all window-associated tool tips
        /// </remarks>
        private static void OnWindowKeyDown(object sender, KeyEventArgs e)
        {
            Window ttpWindow = (Window)sender;
            // Only PreviewKeyDown is detached here. KeyDown stays hooked until
            // SafelyRemoveWindowEvents runs.
            ttpWindow.PreviewKeyDown -= new KeyEventHandler(OnWindowKeyDown);

            // The snapshot lets the Closed handlers remove entries from ToolTipWindows while the
            // tooltips are closed.
            ToolTipWindows.Where(p => object.Equals(p.Value, ttpWindow)).ToList()
                .ForEach(p => p.Key.IsOpen = false);
        }

        /// <summary>
        /// Event handler for when a window is resized
        /// </summary>
        /// <remarks>
        /// Closes all window-associated tool tips
        /// </remarks>
        private static void OnWindowSizeChanged(object sender, SizeChangedEventArgs e)
        {
            Window ttpWindow = (Window)sender;
            // The handler detaches itself after one resize of the window.
            ttpWindow.SizeChanged -= new SizeChangedEventHandler(OnWindowSizeChanged);

            ToolTipWindows.Where(p => object.Equals(p.Value, ttpWindow)).ToList()
                .ForEach(p => p.Key.IsOpen = false);
        }

        private static void OnTooltipTimerTick(object sender, EventArgs e)
        {
            DispatcherTimer tmr = (DispatcherTimer)sender;
            // The timer is stopped and unhooked first, so it fires only once.
            tmr.Stop();
            tmr.Tick -= new EventHandler(OnTooltipTimerTick);

            if (Timers.ContainsValue(tmr))
            {
                Timers
                    .Where(p => p.Value == tmr)
                    .Select(p => p.Key)
                    .ToList()
                    .ForEach(ttp =>
                    {
                        // The timer and window handlers are removed before the tooltip is closed.
                        SafelyRemoveTimer(ttp);                        

                        //the window events will cause tooltips to close too soon,
                        //so it's ok when they're still open                        
                        SafelyRemoveWindowEvents(ttp);                       

                        // OnToolTipClosed is detached before IsOpen is cleared, so it does not run
                        // again for entries that were just removed.
                        ttp.Closed -= new RoutedEventHandler(OnToolTipClosed);
                        ttp.IsOpen = false;
                    });                
            }
        }

        /// <summary>
        /// Releases resources when the tool tip closes.
        /// </summary>
        private static void OnToolTipClosed(object sender, RoutedEventArgs e)
        {
            ToolTip ttp = (ToolTip)sender;            
            // Timer and window entries are removed here only for tooltips that still have a timer.
            // This happens on a manual close before the timer ticks.
            if (Timers.ContainsKey(ttp))
            {
                SafelyRemoveTimer(ttp);

                //the window events will cause tooltips to close too soon,
                //so it's ok when they're still open
                SafelyRemoveWindowEvents(ttp);                
            }
            // Closed is detached every time, and OpenToolTip attaches it again on the next open.
            ttp.Closed -= new RoutedEventHandler(OnToolTipClosed);            
        }

        private static void SafelyRemoveTimer(ToolTip ttp)
        {
            // The caller must make sure the tooltip has a timer, because the indexer throws
            // KeyNotFoundException otherwise.
            Timers[ttp].Stop();
            Timers[ttp].Tick -= new EventHandler(OnTooltipTimerTick);
            Timers.Remove(ttp);
        }

        private static void SafelyRemoveWindowEvents(ToolTip ttp)
        {
            // This does nothing when the tooltip has no window entry, so it is fine to call more
            // than once.
            if (ToolTipWindows.ContainsKey(ttp))
            {
                // Each handler that OpenToolTip attached is removed, KeyDown and PreviewKeyDown
                // included, before the entry is dropped.
                ToolTipWindows[ttp].PreviewMouseDown -= new MouseButtonEventHandler(OnWindowMouseDown);
                ToolTipWindows[ttp].PreviewKeyDown -= new KeyEventHandler(OnWindowKeyDown);
                ToolTipWindows[ttp].KeyDown -= new KeyEventHandler(OnWindowKeyDown);
                ToolTipWindows[ttp].SizeChanged -= new SizeChangedEventHandler(OnWindowSizeChanged);
                ToolTipWindows.Remove(ttp);
            }
        }

        public static object LoadFromXaml(Uri uri)
        {
            StreamResourceInfo sri = Application.GetResourceStream(uri);
            // Returns null when no resource stream is obtained. Otherwise the whole stream is read
            // and parsed as loose XAML.
            if ((sri != null) && (sri.Stream != null))
            {
                using (StreamReader reader = new StreamReader(sri.Stream))
                {
                    // Each call parses the file again and returns new objects.
                    return XamlReader.Parse(reader.ReadToEnd());
                }
            }

            return null;
        }

        /// <summary>
        /// Retrieves the default tooltip style from ToolTip.xaml
        /// </summary>
        private static Style GetDefaultStyle()
        {
            // The resource must parse to a ResourceDictionary. If it does not, resourceDictionary
            // is null and the lookups below throw.
            var resourceDictionary = LoadFromXaml(new Uri(@"/MetroIntelGenericUIFramework;component/Styles/ToolTip.xaml", UriKind.Relative)) as ResourceDictionary;
            // The ItalicToolTip key is used only when the UI culture's Windows language name is
            // one of these five. Every other culture gets DefaultToolTip.
            if (System.Threading.Thread.CurrentThread.CurrentUICulture.ThreeLetterWindowsLanguageName == "CHT" ||
                    System.Threading.Thread.CurrentThread.CurrentUICulture.ThreeLetterWindowsLanguageName == "CHS" ||
                    System.Threading.Thread.CurrentThread.CurrentUICulture.ThreeLetterWindowsLanguageName == "JPN" ||
                    System.Threading.Thread.CurrentThread.CurrentUICulture.ThreeLetterWindowsLanguageName == "KOR" ||
                    System.Threading.Thread.CurrentThread.CurrentUICulture.ThreeLetterWindowsLanguageName == "THA")
            {
                // If the key is missing or the value is not a Style, the result is null, and the
                // tooltip's Style is then set to null.
                return resourceDictionary["ItalicToolTip"] as Style;
            }
            return resourceDictionary["DefaultToolTip"] as Style;
        }
    }
}
