/*
 * Registers a WPF renderer for SfListView that gives the list focus when the left mouse button is
 * pressed on it and turns preview key presses into selection-controller key interactions. The
 * mouse and key handlers are hooked in OnElementChanged when a new element arrives and removed in
 * Dispose, and both of these reach Control. Keys are handled only while the list has a selection
 * controller and allows keyboard navigation. Each supported key is mapped to a VirtualKey, checked
 * by CheckActualVirtualKey against the held modifiers, forwarded with a flag that marks plain or
 * combined presses, and then marked handled. Background colour changes skip the base handler and
 * are applied directly as a brush.
 */
[assembly: Xamarin.Forms.Platform.WPF.ExportRenderer(typeof(Syncfusion.ListView.XForms.SfListView), typeof(Syncfusion.ListView.XForms.WPF.SfListViewControlRenderer))]

namespace Syncfusion.ListView.XForms.WPF
{
    using Xamarin.Forms.Platform.WPF;
    using global::System.Windows.Input;
    using Forms = global::Xamarin.Forms;
    using Syncfusion.ListView.XForms.WPF;
    using Platform = global::Xamarin.Forms.Platform.WPF.Platform;

    /// <summary>
    /// Renderer for the list container that takes focus on a click and turns key presses into
    /// selection commands.
    /// </summary>
    internal class SfListViewControlRenderer : LayoutRenderer
    {
        /// <summary>
        /// Returns the sf list view control.
        /// </summary>
        internal SfListView ListView
        {
            // Returns null when the element is not an SfListView, since the cast uses as.
            get { return this.Element as SfListView; }
        }

        #region Override Methods

        /// <summary>
        /// Called when element disposed. 
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Removes the mouse and key handlers added by WireEvents before the base renderer is
            // disposed.
            UnWireEvents();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Called when element changed.
        /// </summary>
        /// <param name="e">Information about the element changed.</param>
        protected override void OnElementChanged(ElementChangedEventArgs<global::Xamarin.Forms.Layout> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement != null)
            {
                // Only a non-null new element gets the mouse and key handlers.
                this.WireEvents();
            }
        }

        /// <summary>
        /// called on the property changed.
        /// </summary>
        /// <param name="sender">The instance that has executed the method.</param>
        /// <param name="e">Information about the event.</param>
        protected override void OnElementPropertyChanged(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
        {
            // "Renderer" is handled too so the background is applied once the native control
            // exists.
            if (e.PropertyName == Forms.VisualElement.BackgroundColorProperty.PropertyName ||
                e.PropertyName == "Renderer")
            {
                // The base handler is not called for these two property names, so this branch must
                // set the brush itself.
                this.Control.Background = this.Element.BackgroundColor.ToBrush();
            }
            else
                base.OnElementPropertyChanged(sender, e);
        }

        #endregion

        #region private methods

        /// <summary>
        /// Reads the keyboard state at the moment of the call; HasFlag tests one bit, so this is
        /// also true when other modifiers are held along with Shift.
        /// </summary>
        private static bool CheckShiftKeyPressed()
        {
            // If shift key is pressed down.
            if (Keyboard.Modifiers.HasFlag(ModifierKeys.Shift))
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// Like the Shift check, this is true for Ctrl alone or for Ctrl together with other
        /// modifiers.
        /// </summary>
        private static bool CheckControlKeyPressed()
        {
            // If ctrl key is pressed down.
            if (Keyboard.Modifiers.HasFlag(ModifierKeys.Control))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Alt is checked only so that CheckActualVirtualKey can reject Alt combinations; no key
        /// accepts Alt.
        /// </summary>
        private static bool CheckAltKeyPressed()
        {
            // If alt key is pressed down.
            if (Keyboard.Modifiers.HasFlag(ModifierKeys.Alt))
            {
                return true;
            }
            return false;
        }

        // WireEvents hooks up events.
        private void WireEvents()
        {
            Control.MouseLeftButtonDown += SfListViewControlRenderer_PointerPressed;
            // PreviewKeyDown tunnels, so the list sees keys before elements inside it do, and a
            // key marked handled here does not reach them.
            Control.PreviewKeyDown += Control_KeyDown;
        }

        // This method un-wire all the event.
        private void UnWireEvents()
        {
            Control.MouseLeftButtonDown -= SfListViewControlRenderer_PointerPressed;
            Control.PreviewKeyDown -= Control_KeyDown;
        }

        /// <summary>
        /// This event is raised on PointerPressed.
        /// </summary>
        private void SfListViewControlRenderer_PointerPressed(object sender, MouseButtonEventArgs e)
        {
            // Focus is required for the list to receive the PreviewKeyDown events that drive
            // keyboard navigation.
            Element.Focus();
            // Marked handled so the click stops here after the list takes focus.
            e.Handled = true;
        }


        /// <summary>
        /// This event is raised on when key pressed.
        /// </summary>
        private void Control_KeyDown(object sender, KeyEventArgs e)
        {
            if (this.Element != null && this.ListView != null && this.ListView.SelectionController != null && this.ListView.AllowKeyboardNavigation)
            {
                // Starts true; CheckActualVirtualKey sets it to false for an accepted modifier
                // combination. For example, Shift+Down is forwarded as (Down, false).
                var isSingleKeyPressed = true;
                switch (e.Key)
                {
                    // Only the keys listed in this switch are considered; any other key falls
                    // through and is left unhandled for other elements.
                    case Key.Space:
                        // Space is passed to the selection controller as Enter.
                        VirtualKey key13 = VirtualKey.Enter;
                        if (CheckActualVirtualKey(key13, ref isSingleKeyPressed))
                        {
                            this.ListView.SelectionController.HandleKeyInteraction(key13, isSingleKeyPressed);
                            e.Handled = true;
                        }
                        break;
                    // A plain A is forwarded with true and Ctrl+A with false; Alt+A fails the
                    // check and is not handled.
                    case Key.A:
                        VirtualKey key12 = VirtualKey.A;
                        if (CheckActualVirtualKey(key12, ref isSingleKeyPressed))
                        {
                            this.ListView.SelectionController.HandleKeyInteraction(key12, isSingleKeyPressed);
                            e.Handled = true;
                        }
                        break;
                    case Key.Tab:
                        VirtualKey key7 = VirtualKey.Tab;
                        if (CheckActualVirtualKey(key7, ref isSingleKeyPressed))
                        {
                            // Shift+Tab is sent as Tab with isSingleKeyPressed false.
                            this.ListView.SelectionController.HandleKeyInteraction(VirtualKey.Tab, isSingleKeyPressed);
                            // The key is marked handled only when it is forwarded, so a rejected
                            // combination keeps its normal focus movement.
                            e.Handled = true;
                        }
                        break;
                    // Shift+Left is forwarded with false; Ctrl+Left and Alt+Left fail the check
                    // and are left unhandled.
                    case Key.Left:
                        VirtualKey key2 = VirtualKey.Left;
                        if (CheckActualVirtualKey(key2, ref isSingleKeyPressed))
                        {
                            this.ListView.SelectionController.HandleKeyInteraction(key2, isSingleKeyPressed);
                            e.Handled = true;
                        }
                        break;
                    case Key.Right:
                        VirtualKey key3 = VirtualKey.Right;
                        if (CheckActualVirtualKey(key3, ref isSingleKeyPressed))
                        {
                            this.ListView.SelectionController.HandleKeyInteraction(key3, isSingleKeyPressed);
                            e.Handled = true;
                        }
                        break;
                    // Down and Up are forwarded whatever the list's orientation; the selection
                    // controller receives the raw direction.
                    case Key.Down:
                        VirtualKey key0 = VirtualKey.Down;
                        if (CheckActualVirtualKey(key0, ref isSingleKeyPressed))
                        {
                            this.ListView.SelectionController.HandleKeyInteraction(key0, isSingleKeyPressed);
                            e.Handled = true;
                        }
                        break;
                    case Key.Up:
                        VirtualKey key1 = VirtualKey.Up;
                        if (CheckActualVirtualKey(key1, ref isSingleKeyPressed))
                        {
                            this.ListView.SelectionController.HandleKeyInteraction(key1, isSingleKeyPressed);
                            e.Handled = true;
                        }
                        break;
                    // Home, End, PageUp and PageDown have no accepted combination, so they are
                    // forwarded only when no Shift, Ctrl or Alt is held; Shift+Home, for example,
                    // is not handled.
                    case Key.Home:
                        VirtualKey key8 = VirtualKey.Home;
                        if (CheckActualVirtualKey(key8, ref isSingleKeyPressed))
                        {
                            this.ListView.SelectionController.HandleKeyInteraction(key8, isSingleKeyPressed);
                            e.Handled = true;
                        }
                        break;
                    case Key.End:
                        VirtualKey key9 = VirtualKey.End;
                        if (CheckActualVirtualKey(key9, ref isSingleKeyPressed))
                        {
                            this.ListView.SelectionController.HandleKeyInteraction(key9, isSingleKeyPressed);
                            e.Handled = true;
                        }
                        break;
                    case Key.PageUp:
                        VirtualKey key10 = VirtualKey.PageUp;
                        if (CheckActualVirtualKey(key10, ref isSingleKeyPressed))
                        {
                            this.ListView.SelectionController.HandleKeyInteraction(key10, isSingleKeyPressed);
                            e.Handled = true;
                        }
                        break;
                    case Key.PageDown:
                        VirtualKey key11 = VirtualKey.PageDown;
                        if (CheckActualVirtualKey(key11, ref isSingleKeyPressed))
                        {
                            this.ListView.SelectionController.HandleKeyInteraction(key11, isSingleKeyPressed);
                            e.Handled = true;
                        }
                        break;
                }
            }
        }


        /// <summary>
        /// Returns true for plain keys and for the supported modifier combinations: Shift+Tab,
        /// Ctrl+A and Shift+arrow; isSingleKeyPressed is set to false for those combinations. Any
        /// other combination returns false and the key is not handled.
        /// </summary>
        private bool CheckActualVirtualKey(VirtualKey key, ref bool isSingleKeyPressed)
        {
            // With no modifier held, the method returns true and leaves isSingleKeyPressed as
            // true.
            if (CheckShiftKeyPressed() || CheckControlKeyPressed() || CheckAltKeyPressed())
            {
                var orientation = this.ListView.Orientation;
                // Only Shift is tested here, so Ctrl+Shift+Tab also passes with false.
                if (key == VirtualKey.Tab && CheckShiftKeyPressed())
                {
                    isSingleKeyPressed = false;
                    return true;
                }
                // Ctrl+Shift+A also passes, because Shift is not tested in this check.
                if (key == VirtualKey.A && CheckControlKeyPressed())
                {
                    isSingleKeyPressed = false;
                    return true;
                }
                // Ctrl+Shift+Down likewise passes with false, since only the Shift bit is checked.
                if ((key == VirtualKey.Down || key == VirtualKey.Up || key == VirtualKey.Left || key == VirtualKey.Right) && CheckShiftKeyPressed())
                {
                    isSingleKeyPressed = false;
                    return true;
                }
                // Reached for any other combination, such as Alt+Down or Ctrl+Home, which leaves
                // the key unhandled.
                return false;
            }
            return true;
        }
    }
    #endregion
}
