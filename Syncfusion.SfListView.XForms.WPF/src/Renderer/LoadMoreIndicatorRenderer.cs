/*
 * Renders the load-more indicator in WPF as an SfBusyIndicator. OnElementChanged builds the
 * indicator from the element's colors and size and sets it as the native control. Later IsRunning,
 * Color and BackgroundColor changes are copied onto it, and disposal releases it.
 */
using System.ComponentModel;
using Syncfusion.Windows.Controls.Notification;
using Xamarin.Forms.Platform.WPF;

[assembly: ExportRenderer(typeof(Syncfusion.ListView.XForms.LoadMoreIndicator), typeof(Syncfusion.ListView.XForms.WPF.Renderer.LoadMoreIndicatorRenderer))]

namespace Syncfusion.ListView.XForms.WPF.Renderer
{
    public class LoadMoreIndicatorRenderer : Xamarin.Forms.Platform.WPF.ViewRenderer<LoadMoreIndicator, System.Windows.FrameworkElement>
    {
        #region Fields

        /// <summary>
        /// Defines the progressRing
        /// </summary>
        private SfBusyIndicator progressRing;

        /// <summary>
        /// Defines the indicator
        /// </summary>
        private LoadMoreIndicator indicator;

        #endregion

        #region Private methods

        /// <summary>
        /// The OnElementChanged
        /// </summary>
        /// <param name="e">The e<see cref="ElementChangedEventArgs{LoadMoreIndicator}"/></param>
        protected override void OnElementChanged(Xamarin.Forms.Platform.WPF.ElementChangedEventArgs<LoadMoreIndicator> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null)
            {
                this.indicator = e.NewElement;
                // A new busy indicator is created for each new element, and the element is kept so
                // property changes can be read from it.
                this.progressRing = new SfBusyIndicator();
                this.progressRing.Foreground = this.indicator.Color.ToBrush();
                this.progressRing.AnimationType = (AnimationTypes)35;
                // The indicator starts busy whatever IsRunning holds, until an IsRunning change
                // arrives.
                this.progressRing.IsBusy = true;
                // The viewbox size is taken from the element's Height and Width at this moment;
                // later size changes are not copied.
                this.progressRing.ViewboxHeight = this.Element.Height;
                this.progressRing.ViewboxWidth = this.Element.Width;
                this.progressRing.Background = this.indicator.BackgroundColor.ToBrush();
                this.SetNativeControl(this.progressRing);
            }
        }

        /// <summary>
        /// The OnElementPropertyChanged
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/></param>
        /// <param name="e">The e<see cref="PropertyChangedEventArgs"/></param>
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            // No indicator exists before a new element arrives or after disposal, so property
            // changes are ignored in those cases.
            if (this.progressRing == null)
            {
                return;
            }

            // Any change to IsRunning is copied to the indicator's busy state.
            if (e.PropertyName == "IsRunning")
            {
                this.progressRing.IsBusy = this.indicator.IsRunning;
            }

            // Color maps to the indicator's Foreground and BackgroundColor maps to Background,
            // each converted to a brush.
            if (e.PropertyName == "Color")
            {
                this.progressRing.Foreground = this.indicator.Color.ToBrush();
            }

            if (e.PropertyName == "BackgroundColor")
            {
                this.progressRing.Background = this.indicator.BackgroundColor.ToBrush();
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // The indicator is released only when disposing is true; clearing the field makes
            // later property changes stop at the null check.
            if (!disposing)
            {
                return;
            }

            if (this.progressRing != null)
            {
                this.progressRing.Dispose();
                this.progressRing = null;
            }
        }

        #endregion
    }
}
