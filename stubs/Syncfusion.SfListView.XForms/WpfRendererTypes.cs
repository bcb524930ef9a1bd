// Stand-in for the list view's internal types that its WPF renderer (006) calls (not served here): build only.
// The members 006 names and nothing more; the host never renders through them, and none does any work.
using System;
using System.Resources;
using Xamarin.Forms;

namespace Syncfusion.ListView.XForms
{
    public enum Orientation { Vertical, Horizontal }

    public enum ScrollState { Idle, Dragging, Fling, KineticScroll, Programmatically }

    public enum TouchGesture { Tap, DoubleTap, LongPress }

    public enum VirtualKey { Enter, A, Tab, Left, Right, Up, Down, Home, End, PageUp, PageDown }

    public partial class SfListView
    {
        public bool IsScrollBarVisible { get; set; } = true;
        public Orientation Orientation { get; set; }
        public bool AllowKeyboardNavigation { get; set; }
        public bool IsScrollingEnabled { get; set; } = true;
        public DataTemplate SelectedItemTemplate { get; set; }
        public DataTemplate DragItemTemplate { get; set; }
        public Thickness FocusBorderThickness { get; set; }
        public Color FocusBorderColor { get; set; }
        public Color SelectionBackgroundColor { get; set; }
        public VisualContainer VisualContainer { get; set; }
        public SelectionController SelectionController { get; set; }
        public DragDropController DragDropController { get; set; }
        public AutoScroller AutoScroller { get; set; }
        public SwipeController SwipeController { get; set; }
        public bool IsViewLoaded { get; set; }
        public bool IsNativeScrollViewLoaded { get; set; }
        public bool IsHorizontalRTLViewLoaded { get; set; }

        public void ScrollTo(double offset, bool animated) { }

        public void RaiseListViewLoaded(ListViewLoadedEventArgs args) { }

        public void InvalidateListViewMeasure() { }
    }

    public class ListViewLoadedEventArgs : EventArgs { }

    public class VisualContainer : Layout<View>
    {
        public double TotalExtent { get; set; }
        public double ScrollOffset { get; set; }

        protected override void LayoutChildren(double x, double y, double width, double height) { }
    }

    public class ExtendedScrollView : ScrollView
    {
        public int ScrollBarSize { get; set; }
        public double ScrollPosition { get; set; }
        public double ScrollEndPosition { get; set; }
        public ScrollState CurrentScrollState { get; set; }
    }

    public class ListViewItem : ContentView
    {
        public ListViewItemInfoBase ListViewItemInfo { get; set; }
        public bool IsSelected { get; set; }
        public bool IsBorderSelected { get; set; }
        public bool IsInDragging { get; set; }
        public bool Visibility { get; set; } = true;
        public Rectangle Clip { get; set; }
    }

    public class ListViewItemInfoBase
    {
        public SfListView ListView { get; set; }
        public double SwipeOffset { get; set; }

        public void HandleTouchInteraction(TouchGesture gesture, Point position) { }
    }

    public class ListViewItemInfo : ListViewItemInfoBase { }

    public class LoadMoreIndicator : View
    {
        public Color Color { get; set; }
        public bool IsRunning { get; set; }
    }

    public class SelectionController
    {
        public void HandleKeyInteraction(VirtualKey key, bool isSingleKeyPressed) { }
    }

    public class DragDropController
    {
        public bool IsInDragging { get; set; }
    }

    public class AutoScroller
    {
        public bool IsInAutoScrolling { get; set; }
    }

    public class SwipeController
    {
        public bool IsInSwiping { get; set; }

        public bool HandleItemTapped(ListViewItemInfo itemInfo) => false;
    }

    /// <summary>Gives the "Load More" caption.</summary>
    public interface ILocalizeText
    {
        string GetLocalizeText();
    }

    /// <summary>Measures an item view.</summary>
    public interface IMeasureSize
    {
        Size CalculateSize(SfListView listView, View content, Size viewSize, bool isMeasureInvalidated = false);
    }

    public static class ListViewResourceManager
    {
        public static ResourceManager Manager { get; set; }
    }
}

namespace Syncfusion.ListView.XForms.Control.Helpers
{
    public static class SfListViewHelper
    {
        public static void ProcessAutoOnScroll(SfListView listView) { }
    }
}
