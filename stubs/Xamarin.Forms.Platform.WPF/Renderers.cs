// Plain stand-in for Xamarin.Forms.Platform.WPF (not served here): build only. The renderer bases, the export
// attribute and the platform's renderer lookups that the WPF head (005) and the list-view renderer (006) name;
// nothing here draws or registers anything.
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Xamarin.Forms.Platform.WPF.Controls;

namespace Xamarin.Forms.Platform.WPF
{
    /// <summary>Attaches a renderer to the Forms type it renders.</summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target) { }
    }

    public interface IVisualElementRenderer : IDisposable
    {
        FrameworkElement GetNativeElement();
    }

    public class ElementChangedEventArgs<TElement> : EventArgs
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }

        public TElement NewElement { get; }
    }

    public class VisualElementRenderer<TElement, TNativeElement> : IVisualElementRenderer
        where TElement : VisualElement where TNativeElement : FrameworkElement
    {
        public TElement Element { get; private set; }

        public TNativeElement Control { get; private set; }

        public FrameworkElement GetNativeElement() => Control;

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e) { }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e) { }

        protected void SetNativeControl(TNativeElement control) => Control = control;

        protected virtual void Appearing() { }

        protected virtual void Disappearing() { }

        public void Dispose() => Dispose(true);

        protected virtual void Dispose(bool disposing) { }
    }

    public class ViewRenderer<TElement, TNativeElement> : VisualElementRenderer<TElement, TNativeElement>
        where TElement : View where TNativeElement : FrameworkElement
    {
    }

    public class PageRenderer : VisualElementRenderer<Page, FormsContentPage> { }

    public class FrameRenderer : ViewRenderer<Frame, Border> { }

    public class PickerRenderer : ViewRenderer<Picker, ComboBox> { }

    public class ScrollViewRenderer : ViewRenderer<ScrollView, ScrollViewer> { }

    public class LayoutRenderer : ViewRenderer<Layout, Panel>
    {
        /// <summary>
        /// Given as a VisualElement: the list view stand-in that 006 renders with this class is a ListView, not a
        /// Layout, and 006 casts the element to it.
        /// </summary>
        public new VisualElement Element => base.Element;
    }

    /// <summary>The platform's renderer lookups.</summary>
    public static class Platform
    {
        public static IVisualElementRenderer GetOrCreateRenderer(VisualElement element) => null;

        public static IVisualElementRenderer GetRenderer(VisualElement element) => null;

        public static void SetRenderer(VisualElement element, IVisualElementRenderer renderer) { }
    }

    public static class ConvertExtensions
    {
        public static System.Windows.Media.Brush ToBrush(this Color color) =>
            new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)(color.A * 255), (byte)(color.R * 255), (byte)(color.G * 255), (byte)(color.B * 255)));
    }

    public static class ElementExtensions
    {
        /// <summary>The nearest ancestor of type T, or null.</summary>
        public static T FindParentOfType<T>(this Element element) where T : Element
        {
            for (var parent = element?.Parent; parent != null; parent = parent.Parent)
                if (parent is T found)
                    return found;
            return null;
        }
    }
}
