/*
 * Renders the list view's scroll view on a WPF ScrollViewer and keeps the viewer's offset in step
 * with the shared element's ScrollPosition and the container's ScrollOffset. OnElementChanged sets
 * the scroll bar visibility and wires the viewer and content events, and Dispose removes them. A
 * position change made on the element moves the viewer after a layout pass. Mouse wheel input over
 * the content is clamped, applied directly and recorded as ScrollEndPosition. ScrollChanged stores
 * the last viewer offsets, and LayoutUpdated keeps trying to raise the list's loaded event until
 * the list reports its native viewer as loaded.
 */
using Syncfusion.ListView.XForms.Control.Helpers;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Xamarin.Forms.Platform.WPF;

[assembly: ExportRenderer(typeof(Syncfusion.ListView.XForms.ExtendedScrollView), typeof(Syncfusion.ListView.XForms.WPF.ExtendedScrollViewRenderer))]

namespace Syncfusion.ListView.XForms.WPF
{
    using ScrollView = System.Windows.Controls.ScrollViewer;

    internal class ExtendedScrollViewRenderer : Xamarin.Forms.Platform.WPF.ScrollViewRenderer
    {
        /// <summary>
        /// Viewer offsets captured on the last ScrollChanged; ScrollTo acts only while the viewer's
        /// current offsets still equal both of these values.
        /// </summary>
        private double previousVerticalOffset;
        private double previousHorizontalOffset;

        public ExtendedScrollViewRenderer()
        {
        }

        #region Properties

        /// <summary>
        /// Casts the element's content to VisualContainer, so content of any other type throws
        /// InvalidCastException here; the wheel, loaded and position handlers read ScrollOffset or
        /// TotalExtent through it.
        /// </summary>
        internal VisualContainer Container
        {
            get
            {
                return (VisualContainer)Element.Content;
            }
        }

        /// <summary>
        /// TransformToVisual returns a GeneralTransform, so a transform of another kind makes this
        /// cast throw.
        /// </summary>
        internal MatrixTransform ContentTransform
        {
            get
            {
                return (MatrixTransform)ScrollView.TransformToVisual(ScrollView.Content as FrameworkElement);
            }
        }

        /// <summary>
        /// Null when the element's parent is not an SfListView; ScrollChanged, LayoutUpdated and
        /// RaiseLoaded test for that case.
        /// </summary>
        internal SfListView ListView
        {
            get
            {
                return Element.Parent as SfListView;
            }
        }

        /// <summary>
        /// Alias for the platform Control, the native WPF viewer this renderer drives.
        /// </summary>
        internal ScrollView ScrollView
        {
            get
            {
                return Control;
            }
        }

        private ExtendedScrollView ExtendedScrollView
        {
            get
            {
                return Element as ExtendedScrollView;
            }
        }

        #endregion Properties

        #region Protected methods

        protected override void OnElementChanged(Xamarin.Forms.Platform.WPF.ElementChangedEventArgs<Xamarin.Forms.ScrollView> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement != null)
            {
                // Hidden, unlike Disabled, still lets the viewer scroll, so wheel and programmatic
                // offsets keep working without visible bars.
                if (!this.ListView.IsScrollBarVisible)
                {
                    this.ScrollView.HorizontalScrollBarVisibility = System.Windows.Controls.ScrollBarVisibility.Hidden;
                    this.ScrollView.VerticalScrollBarVisibility = System.Windows.Controls.ScrollBarVisibility.Hidden;
                }
                else
                {
                    // Reports the system scroll bar width to the shared element, truncated to int,
                    // so 17.0 becomes 17.
                    this.ExtendedScrollView.ScrollBarSize = (int)SystemParameters.VerticalScrollBarWidth;
                }

                // Keeps the viewer out of keyboard tab navigation.
                this.Control.IsTabStop = false;

                SfListViewResources.SetResource();
                this.WireEvents();
            }
        }
        protected override void OnElementPropertyChanged(
            object sender,
            PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            // Only ScrollPosition changes are handled; extent is the element's size along the
            // list's orientation and scrollPosition is its ScrollY or ScrollX on the same axis.
            if (e.PropertyName == nameof(this.ExtendedScrollView.ScrollPosition))
            {
                double extent = this.ListView.Orientation == Orientation.Vertical
                                      ? this.ExtendedScrollView.Height
                                      : this.ExtendedScrollView.Width;

                double scrollPosition = this.ListView.Orientation == Orientation.Vertical
                                      ? this.ExtendedScrollView.ScrollY
                                      : this.ExtendedScrollView.ScrollX;

                // During a drag without auto-scrolling the move is marked Programmatically.
                // Otherwise it counts as KineticScroll only when the content is longer than the
                // viewport and ScrollPosition differs from the axis value, e.g. TotalExtent 1000,
                // Height 400, ScrollPosition 250, ScrollY 200. In any other case the state is left
                // unchanged.
                if (this.ListView.DragDropController.IsInDragging && !this.ListView.AutoScroller.IsInAutoScrolling)
                {
                    this.ExtendedScrollView.CurrentScrollState = ScrollState.Programmatically;
                }
                else if (this.Container.TotalExtent > extent && ExtendedScrollView.ScrollPosition != scrollPosition)
                {
                    this.ExtendedScrollView.CurrentScrollState = ScrollState.KineticScroll;
                }

                // The layout pass runs before the offset is applied, so the viewer works against
                // the current content size when it keeps the offset within its scrollable range.
                if (this.ListView.Orientation == Orientation.Vertical)
                {
                    this.ScrollView.UpdateLayout();
                    this.ScrollView.ScrollToVerticalOffset(this.ExtendedScrollView.ScrollPosition);
                }
                else
                {
                    this.ScrollView.UpdateLayout();
                    this.ScrollView.ScrollToHorizontalOffset(this.ExtendedScrollView.ScrollPosition);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Handlers are detached before the base renderer's disposal runs.
            this.UnWireEvents();
            base.Dispose(disposing);
        }

        #endregion Protected methods

        #region Events

        /// <summary>
        /// Vertical lists return without marking the event handled, so the viewer's own wheel
        /// scrolling applies. While dragging or swiping, the wheel event is swallowed entirely.
        /// </summary>
        private void Container_PointerWheelChanged(object sender, MouseWheelEventArgs e)
        {
            if (this.ListView.Orientation == Orientation.Vertical)
            {
                return;
            }

            if (this.ListView.DragDropController.IsInDragging || this.ListView.SwipeController.IsInSwiping)
            {
                e.Handled = true;
                return;
            }

            bool isVertical = this.ListView.Orientation == Orientation.Vertical;
            bool isHeightRequest = this.ListView.HeightRequest == this.Container.TotalExtent;
            bool isWidthRequest = this.ListView.WidthRequest == this.Container.TotalExtent;
            // Largest reachable offset is TotalExtent minus the viewport size, e.g. 1000 - 400 =
            // 600.
            double maxScrollOffset = this.Container.TotalExtent - (isVertical ? this.ExtendedScrollView.Height : this.ExtendedScrollView.Width);

            // A list whose requested size along its axis equals TotalExtent returns here without
            // handling the event.
            if ((isHeightRequest & isVertical) || (isWidthRequest && !isVertical))
            {
                return;
            }

            // A positive Delta lowers the offset: ScrollOffset 300 with Delta 120 gives 180. The
            // value is then clamped to 0..maxScrollOffset, so ScrollOffset 550 with Delta -120
            // gives 670, which clamps to 600.
            int e_delta = e.Delta;
            double verticalOffset = this.Container.ScrollOffset - e_delta;
            double currentScrollOffset = isVertical ? this.ScrollView.VerticalOffset : this.ScrollView.HorizontalOffset;

            verticalOffset = verticalOffset < 0 ? 0 : verticalOffset;
            verticalOffset = (verticalOffset) > maxScrollOffset ? maxScrollOffset : verticalOffset;

            // When the viewer already sits at the clamped target, for example at either end, the
            // event is consumed without changing the state or scrolling.
            if (verticalOffset == currentScrollOffset)
            {
                e.Handled = true;
                return;
            }

            // Marks the wheel scroll as KineticScroll and lets the list run its on-scroll
            // processing before the viewer offset changes.
            this.ExtendedScrollView.CurrentScrollState = ScrollState.KineticScroll;

            SfListViewHelper.ProcessAutoOnScroll(this.ListView);

            if (this.ListView.Orientation == Orientation.Vertical)
            {
                this.ScrollView.ScrollToVerticalOffset(verticalOffset);
            }
            else
            {
                this.ScrollView.ScrollToHorizontalOffset(verticalOffset);
            }
            
            // Records the clamped target, the value passed to the viewer, as where this scroll
            // ends.
            this.ExtendedScrollView.ScrollEndPosition = verticalOffset;

            // Handling the event stops the viewer from also scrolling by its default wheel step.
            e.Handled = true;
        }

        /// <summary>
        /// Acts only when the viewer's offsets equal those saved on the last ScrollChanged and the
        /// content is longer than the list along its orientation. It then passes the offset for
        /// that axis to the list's ScrollTo, with false.
        /// </summary>
        private void ScrollTo(double horizontalOffset, double verticalOffset, int scrollFactor = 7)
        {
            double currentScrollOffset = this.Container.ScrollOffset;

            if (this.ScrollView.VerticalOffset == this.previousVerticalOffset && this.ScrollView.HorizontalOffset == this.previousHorizontalOffset)
            {
                if (this.ListView.Orientation == Orientation.Horizontal && ((Xamarin.Forms.VisualElement)this.ListView).Width < this.ListView.VisualContainer.TotalExtent)
                {
                    // To animate item while swiping at edge item and scroll viewer don't scroll completely
                    if (currentScrollOffset != horizontalOffset)
                    {
                        // In the Programmatically state, the distance from the current offset is
                        // stretched by scrollFactor. Current 100 and target 98 give 98 - 7 * 2 =
                        // 84; current 100 and target 103 give 103 + 21 = 124. The result is not
                        // clamped here.
                        if (this.ExtendedScrollView.CurrentScrollState == ScrollState.Programmatically)
                        {
                            // While scroll the listview up, it will reach 0 but it will neglect decimal point values
                            // while scroll the listview down, it will reach exact max point.
                            // Hence the following statements are added in order to address the listview scrolling up. 
                            if (currentScrollOffset > horizontalOffset)
                            {
                                horizontalOffset = horizontalOffset - (scrollFactor * (currentScrollOffset - horizontalOffset));
                            }
                            else
                            {
                                horizontalOffset = horizontalOffset + (scrollFactor * (horizontalOffset - currentScrollOffset));
                            }
                        }
                    }

                    this.ListView.ScrollTo(horizontalOffset, false);
                }
                else if (this.ListView.Orientation == Orientation.Vertical && ((Xamarin.Forms.VisualElement)this.ListView).Height < this.ListView.VisualContainer.TotalExtent)
                {
                    // To animate item while swiping at edge item and scroll viewer don't scroll completely
                    if (currentScrollOffset != verticalOffset)
                    {
                        // Applies the same stretching as the horizontal branch, this time to
                        // verticalOffset.
                        if (this.ExtendedScrollView.CurrentScrollState == ScrollState.Programmatically)
                        {
                            // While scroll the listview up, it will reach 0 but it will neglect decimal point values
                            // while scroll the listview down, it will reach exact max point.
                            // Hence the following statements are added in order to address the listview scrolling up. 
                            if (currentScrollOffset > verticalOffset)
                            {
                                verticalOffset = verticalOffset - (scrollFactor * (currentScrollOffset - verticalOffset));
                            }
                            else
                            {
                                verticalOffset = verticalOffset + (scrollFactor * (verticalOffset - currentScrollOffset));
                            }
                        }
                    }

                    this.ListView.ScrollTo(verticalOffset, false);
                }
            }
        }

        /// <summary>
        /// On every scroll change, records the viewer's offsets for ScrollTo to compare against and
        /// sets the list's IsHorizontalRTLViewLoaded flag.
        /// </summary>
        private void ScrollView_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            this.previousHorizontalOffset = this.ScrollView.HorizontalOffset;
            this.previousVerticalOffset = this.ScrollView.VerticalOffset;

            if (this.ListView != null)
            {
                this.ListView.IsHorizontalRTLViewLoaded = true;
            }
        }

        /// <summary>
        /// On load, applies any nonzero container ScrollOffset to the viewer along the list's axis,
        /// so an offset the container already holds is shown once the viewer loads.
        /// </summary>
        private void ScrollView_Loaded(object sender, RoutedEventArgs e)
        {
            double contentOffset = Container.ScrollOffset;

            if (contentOffset != 0)
            {
                if (this.ListView.Orientation == Orientation.Vertical)
                {
                    this.ScrollView.ScrollToVerticalOffset(contentOffset);
                }
                else
                {
                    this.ScrollView.ScrollToHorizontalOffset(contentOffset);
                }
            }
        }

        /// <summary>
        /// Declared async void, so the LayoutUpdated caller does not wait for it and does not
        /// receive its exceptions. While the native viewer is not loaded but the view is, it queues
        /// the loaded event on the dispatcher, plus a remeasure if scrolling is disabled.
        /// </summary>
        private async void RaiseLoaded()
        {
            if (this.ListView == null)
            {
                return;
            }

            // Here we checking IsNativeScrollViewLoaded and IsViewLoaded because when initializing the ScrollView
            // the LayoutUpdated event will be invoked.
            if (!this.ListView.IsNativeScrollViewLoaded && this.ListView.IsViewLoaded)
            {
                // The event is queued on the viewer's dispatcher, so its handlers run on the UI
                // thread.
                await this.ScrollView.Dispatcher.InvokeAsync(
                  () =>
                    {
                        // Element is checked again inside the queued callback, because the
                        // callback runs later, when the renderer may no longer be attached.
                        if (this.Element != null)
                        {
                            this.ListView.RaiseListViewLoaded(new ListViewLoadedEventArgs());
                        }

                        if (!this.ListView.IsScrollingEnabled)
                        {
                            this.ListView.InvalidateListViewMeasure();
                        }

                        return;
                    });
            }
            else if (this.ListView.VisualContainer != null && !this.ListView.IsScrollingEnabled && this.ListView.Height != this.ListView.VisualContainer.TotalExtent)
            {
                this.ListView.InvalidateListViewMeasure();
            }
        }

        /// <summary>
        /// Runs on every layout pass and calls RaiseLoaded until the list reports
        /// IsNativeScrollViewLoaded, so RaiseLoaded can run several times before then.
        /// </summary>
        private void ScrollView_LayoutUpdated(object sender, object e)
        {
            if (this.ListView != null && !this.ListView.IsNativeScrollViewLoaded)
            {
                this.RaiseLoaded();
            }
        }

        /// <summary>
        /// Returns early when there is no viewer, and skips the wheel handler when the viewer has
        /// no content, mirroring what WireEvents attached.
        /// </summary>
        private void UnWireEvents()
        {
            if (this.ScrollView == null)
            {
                return;
            }

            this.ScrollView.ScrollChanged -= this.ScrollView_ScrollChanged;
            this.ScrollView.Loaded -= this.ScrollView_Loaded;
            this.ScrollView.LayoutUpdated -= this.ScrollView_LayoutUpdated;

            if (this.ScrollView.Content == null)
            {
                return;
            }

            (this.ScrollView.Content as FrameworkElement).MouseWheel -= this.Container_PointerWheelChanged;
        }

        /// <summary>
        /// Called from OnElementChanged; the wheel handler is attached through a cast, so the
        /// viewer's content is expected to be a FrameworkElement.
        /// </summary>
        private void WireEvents()
        {
            this.ScrollView.ScrollChanged += this.ScrollView_ScrollChanged;
            this.ScrollView.Loaded += this.ScrollView_Loaded;
            this.ScrollView.LayoutUpdated += this.ScrollView_LayoutUpdated;
            (this.ScrollView.Content as FrameworkElement).MouseWheel += this.Container_PointerWheelChanged;
        }

        #endregion Events
    }
}
