/*
 * Renders each list view item on WPF as a Grid whose first child is a Border, which draws the
 * selection background and focus border, and whose second child is the native view of the item's
 * Forms content. Property changes on the item are copied onto the Grid: visibility, clip,
 * selection, border and z-order while dragging. A left mouse down starts a 400 ms DispatcherTimer.
 * If the timer fires before mouse up, a long press is reported and that mouse up is ignored;
 * otherwise mouse up reports a tap or double tap unless the swipe controller takes it. Cleanup
 * disposes the renderers of old content before new content is shown.
 */
[assembly: Xamarin.Forms.Platform.WPF.ExportRenderer(typeof(Syncfusion.ListView.XForms.ListViewItem), typeof(Syncfusion.ListView.XForms.WPF.ListViewItemRenderer))]

namespace Syncfusion.ListView.XForms.WPF
{
    using global::System;
    using global::System.Windows.Media;
    using global::System.Windows;
    using global::System.Windows.Controls;
    using global::System.Windows.Input;
    using global::System.Linq;
    using global::System.Collections.Generic;
    using Platform = global::Xamarin.Forms.Platform.WPF.Platform;
    using ListViewItem = global::Syncfusion.ListView.XForms.ListViewItem;
    using Syncfusion.ListView.XForms.WPF;
    using System.Windows.Threading;
    using Xamarin.Forms.Platform.WPF;
    using Xamarin.Forms.PlatformConfiguration.WindowsSpecific;

    public class ListViewItemRenderer : global::Xamarin.Forms.Platform.WPF.ViewRenderer<ListViewItem, FrameworkElement>
    {
        /// <summary>
        /// Filled from Element on first read of ListViewItemInfo; once set, it is not read from
        /// Element again.
        /// </summary>
        private ListViewItemInfoBase listViewInfo;
        Border border;
        SfListView listView;
        private DispatcherTimer longPressTimer;
        /// <summary>
        /// Position of the last mouse down relative to Control, reported as the long-press location
        /// when the timer fires.
        /// </summary>
        private Point dragStartLocation;
        /// <summary>
        /// Set by the timer tick so the mouse up that ends a long press does not also report a tap.
        /// </summary>
        private bool isHoldingTriggered;
        Grid grid;
        private bool handleTouch;
        /// <summary>
        /// Forms content currently shown in the grid, kept so its renderers can be disposed when
        /// Content changes.
        /// </summary>
        Xamarin.Forms.VisualElement formsElement;

        ListViewItemInfoBase ListViewItemInfo
        {
            get
            {
                if (listViewInfo == null)
                    listViewInfo = this.Element.ListViewItemInfo;

                return listViewInfo;
            }
        }

        SfListView ListView
        {
            get
            {
                if (listView == null)
                    listView = this.ListViewItemInfo.ListView;

                return listView;
            }
        }

        VisualContainer VisualContainer
        { 
            get
            {
                return listView.VisualContainer;
            }
        }

        SwipeController SwipeController
        {
            get
            {
                return this.ListView.SwipeController;
            }
        }

        /// <summary>
        /// Raises when ListView Item Element changed.
        /// </summary>
        /// <param name="e">The <c>e</c>.</param>
        protected override void OnElementChanged(Xamarin.Forms.Platform.WPF.ElementChangedEventArgs<ListViewItem> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null)
            {
                // Grid and Border are built only for the first element; the Border is child 0, so
                // the content view always sits at index 1 above it.
                if (Control == null)
                {
                    grid = new Grid();
                    border = new Border();
                    grid.Children.Add(border);
                    UpdateContent();
                }

                if ((e.NewElement != null) && (e.NewElement as ListViewItem).IsSelected)
                    this.SetSelection();

                // Z-index -1 keeps the item below its siblings; the IsInDragging branch raises it
                // while dragging.
                Panel.SetZIndex(grid, -1);

                SetNativeControl(grid);

                // Runs on every element change so a reused renderer shows the new content; on the
                // first element it follows the call above, cleaning up and rendering the same
                // content again.
                UpdateContent();
                // WireEvents unsubscribes before subscribing, so repeated element changes never
                // attach the mouse handlers twice.
                WireEvents();
                if (e.NewElement.Visibility == false && Control.Visibility == Visibility.Visible)
                {
                    Control.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Raises when any properties changed for ListViewItem.
        /// </summary>
        /// <param name="sender">The <c>sender</c>.</param>
        /// <param name="e">The <c>e</c>.</param>
        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // A new ItemIndex means the item now stands for another row, so a pending long press
            // is stopped before it can fire for that row; base handling is skipped.
            if (e.PropertyName == "ItemIndex")
            {
                StopLongPressTimer();
                return;
            }
            // When an unswiped item (SwipeOffset 0) is resized, any leftover clip is cleared;
            // setting Clip raises the "Clip" branch below, which removes the native clip.
            if (e.PropertyName == "Height" || e.PropertyName == "Width")
            {
                if (Element.Clip != Xamarin.Forms.Rectangle.Zero)
                {
                    if (this.ListViewItemInfo != null && this.ListViewItemInfo.SwipeOffset == 0)
                        Element.Clip = Xamarin.Forms.Rectangle.Zero;
                }
            }
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == "Content")
                UpdateContent();

            // fix WUX-766 visibility property is changed while scrolling
            if (e.PropertyName == nameof(ListViewItem.Visibility))
            {
                if (Element.Visibility == false)
                    Control.Visibility = Visibility.Collapsed;
                else
                    Control.Visibility = Visibility.Visible;
                return;
            }

            if (e.PropertyName == "Clip")
            {
                if (Element.Clip != Xamarin.Forms.Rectangle.Zero)
                {
                    // Negative clip sizes are clamped to zero because a WPF Rect rejects negative
                    // width or height; for example, Clip (0, 0, -5, 40) becomes Rect (0, 0, 0,
                    // 40).
                    var height = Element.Clip.Height > 0 ? Element.Clip.Height : 0;
                    var width = Element.Clip.Width > 0 ? Element.Clip.Width : 0;
                    Control.Clip = new RectangleGeometry
                    {
                        Rect = new Rect(Element.Clip.X, Element.Clip.Y, width, height)
                    };
                }
                else
                {
                    Control.Clip = null;
                }
                return;
            }

            if (e.PropertyName == "IsSelected" || e.PropertyName == "IsBorderSelected")
            {
                // With a SelectedItemTemplate, selection visuals are left to that template and
                // nothing is drawn here.
                if (ListView == null || ListView.SelectedItemTemplate != null)
                    return;

                if (this.Element.IsSelected == true)
                    this.SetSelection();
                else
                    this.ResetSelection();

                // The focus border keeps the same thickness and only changes color to transparent,
                // so the item's layout does not shift when focus moves.
                if (this.Element.IsBorderSelected == true)
                {
                    this.RenderItemBorder(this.ListView.FocusBorderThickness, this.ListView.FocusBorderColor);
                }
                else
                {
                    this.RenderItemBorder(this.ListView.FocusBorderThickness, Xamarin.Forms.Color.Transparent);
                }
                return;
            }

            // Also runs on any property change while auto-scrolling. A dragged item gets a z-index
            // of the container's child count plus one (20 children give 21), putting it above
            // every other item; otherwise it gets 0.
            if (e.PropertyName == "IsInDragging" || this.ListView.AutoScroller.IsInAutoScrolling)
            {
                if (this.ListView.DragItemTemplate == null)
                {
                    int index = 0;
                    if (this.Element != null && this.Element.IsInDragging)
                    {
                        // The clip is removed while dragging so the whole item stays visible as it
                        // moves.
                        if (Control.Clip != null)
                        {
                            Control.Clip = null;
                        }
                        index = ((Xamarin.Forms.Layout<Xamarin.Forms.View>)this.ListView.VisualContainer).Children.Count + 1;
                    }
                    Panel.SetZIndex(this.Control, index);
                }
            }
        }

        /// <summary>
        /// Invoke when the ListViewItem gets disposed.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            UnWireEvents();
            border = null;
            base.Dispose(disposing);
        }

        void WireEvents()
        {
            // Each call also replaces the timer with a new one at 400 ms; its Tick handler is
            // attached only by StartLongPressTimer.
            UnWireEvents();
            Control.MouseLeftButtonDown += Control_MouseLeftButtonDown;
            Control.MouseLeftButtonUp += Control_MouseLeftButtonUp;

            StopLongPressTimer();
            longPressTimer = new DispatcherTimer();
            longPressTimer.Interval = new TimeSpan(0, 0, 0, 0, 400);
        }

        private void UnWireEvents()
        {
            Control.MouseLeftButtonDown -= Control_MouseLeftButtonDown;
            Control.MouseLeftButtonUp -= Control_MouseLeftButtonUp;
        }

        /// <summary>
        /// Start attaches Tick and Stop detaches it, so each start needs a matching stop to keep a
        /// single handler attached.
        /// </summary>
        void StartLongPressTimer()
        {
            if (longPressTimer != null)
            {
                longPressTimer.Tick += LongPressTimer_Tick;
                longPressTimer.Start();
            }
        }

        void StopLongPressTimer()
        {
            if (longPressTimer != null)
            {
                longPressTimer.Tick -= LongPressTimer_Tick;
                longPressTimer.Stop();
            }
        }

        /// <summary>
        /// Reports the long press at the mouse-down position, then stops the timer so it fires once
        /// for each press.
        /// </summary>
        private void LongPressTimer_Tick(object sender, object e)
        {
            if (this.ListViewItemInfo == null)
                return;
            this.isHoldingTriggered = true;
            this.ListViewItemInfo.HandleTouchInteraction(TouchGesture.LongPress, new Xamarin.Forms.Point(dragStartLocation.X, dragStartLocation.Y));
            this.StopLongPressTimer();
        }

        void RenderItemBorder(Xamarin.Forms.Thickness thickness, Xamarin.Forms.Color brushcolor)
        {
            // HorizontalThickness is Left + Right and VerticalThickness is Top + Bottom; when both
            // are zero, the border is left unchanged.
            if (this.ListView == null || ((thickness.HorizontalThickness == 0) && (thickness.VerticalThickness == 0)))
                return;
            var borderThickness = new System.Windows.Thickness(thickness.Left, thickness.Top, thickness.Right, thickness.Bottom);

            var brush = brushcolor.ToBrush();

            this.border.BorderThickness = borderThickness;
            this.border.BorderBrush = brush;
        }

        void SetSelection()
        {
            border.Background = this.ListView.SelectionBackgroundColor.ToBrush();
        }

        void ResetSelection()
        {
            border.Background = Xamarin.Forms.Color.Transparent.ToBrush();
        }

        /// <summary>
        /// Disposes the renderers of the previous content, then puts the native element of the
        /// current Content at grid index 1. If Content is null, the earlier native element is not
        /// removed.
        /// </summary>
        void UpdateContent()
        {
            if (formsElement != null)
            {
                formsElement.Cleanup();
            }

            formsElement = ((Xamarin.Forms.ContentView)Element).Content;

            if (formsElement != null)
            {
                // Remove previous content if any
                if (grid.Children.Count > 1)
                {
                    // Index 1 is the previous content; index 0 is the Border and must stay.
                    grid.Children.RemoveAt(1);
                }

                // Add content
                var platformElement = Platform.GetOrCreateRenderer(formsElement);
                grid.Children.Add(platformElement.GetNativeElement());
            }
        }

        private void Control_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The flag is reset after the timer starts; the tick runs on the same dispatcher, so
            // it cannot run between these two lines.
            dragStartLocation = e.GetPosition(Control);
            StartLongPressTimer();
            isHoldingTriggered = false;
        }

        private void Control_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // After a long press the mouse up reports nothing; the tick has already stopped the
            // timer.
            if (this.ListViewItemInfo == null || isHoldingTriggered)
                return;

            var position = e.GetPosition(Control);

            // The swipe controller gets the tap first; when it returns true, no tap or double tap
            // is reported.
            if (!this.SwipeController.HandleItemTapped((ListViewItemInfo)this.ListViewItemInfo))
            {
                // Only click counts 1 and 2 are handled; a third quick click reports nothing.
                if (e.ClickCount == 1)
                    this.ListViewItemInfo.HandleTouchInteraction(TouchGesture.Tap, new global::Xamarin.Forms.Point(position.X, position.Y));
                else if (e.ClickCount == 2)
                    this.ListViewItemInfo.HandleTouchInteraction(TouchGesture.DoubleTap, new global::Xamarin.Forms.Point(position.X, position.Y));
            }

            // The timer is stopped on every mouse up, so releasing before 400 ms cancels the long
            // press.
            StopLongPressTimer();
        }
    }

    public static class VisualElementExtensions
    {
        /// <summary>
        /// Throws ArgumentNullException for a null element. It disposes the renderer of each
        /// descendant VisualElement and clears its registration, then does the same for the
        /// element's own renderer.
        /// </summary>
        internal static void Cleanup(this Xamarin.Forms.VisualElement self)
        {
            if (self == null)
            {
                throw new ArgumentNullException("self");
            }

            // The element's own renderer is fetched before the loop and disposed after it, so
            // children are disposed before their parent.
            var disposable = Xamarin.Forms.Platform.WPF.Platform.GetRenderer(self);
            foreach (var element in self.Descendants())
            {
                var child = element as Xamarin.Forms.VisualElement;
                if (child == null)
                    continue;

                var childRenderer = Xamarin.Forms.Platform.WPF.Platform.GetRenderer(child);
                if (childRenderer != null)
                {
                    childRenderer.Dispose();
                    Xamarin.Forms.Platform.WPF.Platform.SetRenderer(child, null);
                }
            }

            if (disposable != null)
            {
                disposable.Dispose();
                Xamarin.Forms.Platform.WPF.Platform.SetRenderer(self, null);
            }
        }
    }

}
