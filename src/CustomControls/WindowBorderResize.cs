using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;

namespace MetroIntelGenericUIFramework.CustomControls
{
    /// <summary>
    /// Interaction logic for the window border resize template.
    /// </summary>
    public partial class WindowBorderResize : ResourceDictionary
    {
        #region Declared Enums
        /// <summary>
        /// Resize Direction Enum.
        /// </summary>
        public enum ResizeDirection
        {
            /// <summary>
            /// Resize Direction West.
            /// </summary>
            West = 1,

            /// <summary>
            /// Resize Direction East.
            /// </summary>
            East = 2,

            /// <summary>
            /// Resize Direction North.
            /// </summary>
            North = 3,

            /// <summary>
            /// Resize Direction North West.
            /// </summary>
            NorthWest = 4,

            /// <summary>
            /// Resize Direction North East.
            /// </summary>
            NorthEast = 5,

            /// <summary>
            /// Resize Direction South.
            /// </summary>
            South = 6,

            /// <summary>
            /// Resize Direction South West.
            /// </summary>
            SouthWest = 7,

            /// <summary>
            /// Resize Direction South East.
            /// </summary>
            SouthEast = 8,
        }
        #endregion

        #region Declared Constants
        /// <summary>
        /// The WM_SYS COMMAND constant.
        /// </summary>
        private const int WM_SYSCOMMAND = 0x112;

        /// <summary>
        /// The SC size constant.
        /// </summary>
        private const int ScSize = 0xF000;
        #endregion

        #region Dll Import Methods
        /// <summary>
        /// Sends the message.
        /// </summary>
        /// <param name="hWnd">The h WND.</param>
        /// <param name="msg">The MSG.</param>
        /// <param name="wParam">The w param.</param>
        /// <param name="lParam">The l param.</param>
        /// <returns>The result of the message processing.</returns>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr SendMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);
        #endregion

        #region Private Events

        /// <summary>
        /// Drag Bordor Window Method.
        /// </summary>
        /// <param name="handle">handle of the window.</param>
        /// <param name="resizeDirection">resizing direction specified as an enum.</param>
        private void DragBorderWindow(IntPtr handle, ResizeDirection resizeDirection)
        {
            // This acts only while the left button is still down. If the button has already been
            // released, nothing is sent.
            if (Mouse.LeftButton == MouseButtonState.Pressed)
            {
                // SC_SIZE plus a direction code in the low bits starts the system sizing loop. The
                // enum values 1 to 8 are that direction code, so they must not be renumbered.
                // Example: SouthEast gives 0xF000 + 8 = 0xF008. SendMessage returns only when that
                // loop has ended.
                SendMessage(
                    handle, //// hwnd
                    WM_SYSCOMMAND, //// uMsg
                    (IntPtr)(ScSize + (int)resizeDirection), //// wParam
                    IntPtr.Zero); //// lParam
                // This is sent only after the sizing loop has returned. 514 is WM_LBUTTONUP, sent
                // straight to the window so it receives a button release for the press that
                // started the drag.
                SendMessage(
                    handle, //// hWnd
                    514, //// WM_LBUTTONUP
                    IntPtr.Zero, //// wParam
                    IntPtr.Zero); //// lParam
            }
        }

        /// <summary>
        /// Start Resizing From North Event.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">The MouseButtonEventArgs instance containing the event data.</param>
        private void ResizeFromNorth(object sender, MouseButtonEventArgs e)
        {
            // The sender must be a FrameworkElement, or the cast throws. Only elements inside a
            // Window's template have that Window as TemplatedParent; anywhere else the press is
            // ignored.
            Window window = ((FrameworkElement)sender).TemplatedParent as Window;
            if (window != null)
            {
                // The handle is read at press time, when the window is already shown.
                // WindowInteropHelper gives IntPtr.Zero before the native window exists.
                WindowInteropHelper interopHelper = new WindowInteropHelper(window);
                this.DragBorderWindow(interopHelper.Handle, ResizeDirection.North);
            }
        }

        /// <summary>
        /// Start Resizing From East Event.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">The MouseButtonEventArgs instance containing the event data.</param>
        private void ResizeFromEast(object sender, MouseButtonEventArgs e)
        {
            // This follows the same pattern as ResizeFromNorth. Only the direction differs, and
            // each handler must pass its own edge's value.
            Window window = ((FrameworkElement)sender).TemplatedParent as Window;
            if (window != null)
            {
                WindowInteropHelper interopHelper = new WindowInteropHelper(window);
                this.DragBorderWindow(interopHelper.Handle, ResizeDirection.East);
            }
        }

        /// <summary>
        /// Start Resizing From West Event.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">The MouseButtonEventArgs instance containing the event data.</param>
        private void ResizeFromWest(object sender, MouseButtonEventArgs e)
        {
            Window window = ((FrameworkElement)sender).TemplatedParent as Window;
            if (window != null)
            {
                WindowInteropHelper interopHelper = new WindowInteropHelper(window);
                this.DragBorderWindow(interopHelper.Handle, ResizeDirection.West);
            }
        }

        /// <summary>
        /// Start Resizing From South Event.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">The MouseButtonEventArgs instance containing the event data.</param>
        private void ResizeFromSouth(object sender, MouseButtonEventArgs e)
        {
            Window window = ((FrameworkElement)sender).TemplatedParent as Window;
            if (window != null)
            {
                WindowInteropHelper interopHelper = new WindowInteropHelper(window);
                this.DragBorderWindow(interopHelper.Handle, ResizeDirection.South);
            }
        }

        /// <summary>
        /// Start Resizing From North East Event.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">The MouseButtonEventArgs instance containing the event data.</param>
        private void ResizeFromNorthEast(object sender, MouseButtonEventArgs e)
        {
            // Corner handlers pass the combined codes 4, 5, 7 and 8, so both adjoining edges move
            // at once.
            Window window = ((FrameworkElement)sender).TemplatedParent as Window;
            if (window != null)
            {
                WindowInteropHelper interopHelper = new WindowInteropHelper(window);
                this.DragBorderWindow(interopHelper.Handle, ResizeDirection.NorthEast);
            }
        }

        /// <summary>
        /// Start Resizing From North West Event.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">The MouseButtonEventArgs instance containing the event data.</param>
        private void ResizeFromNorthWest(object sender, MouseButtonEventArgs e)
        {
            Window window = ((FrameworkElement)sender).TemplatedParent as Window;
            if (window != null)
            {
                WindowInteropHelper interopHelper = new WindowInteropHelper(window);
                this.DragBorderWindow(interopHelper.Handle, ResizeDirection.NorthWest);
            }
        }

        /// <summary>
        /// Start Resizing From South East Event.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">The MouseButtonEventArgs instance containing the event data.</param>
        private void ResizeFromSouthEast(object sender, MouseButtonEventArgs e)
        {
            Window window = ((FrameworkElement)sender).TemplatedParent as Window;
            if (window != null)
            {
                WindowInteropHelper interopHelper = new WindowInteropHelper(window);
                this.DragBorderWindow(interopHelper.Handle, ResizeDirection.SouthEast);
            }
        }

        /// <summary>
        /// Start Resizing From South West Event.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">The MouseButtonEventArgs instance containing the event data.</param>
        private void ResizeFromSouthWest(object sender, MouseButtonEventArgs e)
        {
            Window window = ((FrameworkElement)sender).TemplatedParent as Window;
            if (window != null)
            {
                WindowInteropHelper interopHelper = new WindowInteropHelper(window);
                this.DragBorderWindow(interopHelper.Handle, ResizeDirection.SouthWest);
            }
        }
        #endregion
    }
}
