/*
 * Replaces the WPF renderer for every Xamarin.Forms Picker, building on the stock PickerRenderer
 * and calling CreateUI when an element is attached and again whenever its Items property changes.
 */
using Xamarin.Forms.Platform.WPF;
using Xamarin.Forms;
using System.Windows.Controls;
using SelectionChangedEventArgs = System.Windows.Controls.SelectionChangedEventArgs;

[assembly: ExportRenderer(typeof(Picker), typeof(ObroZa.WPF.WpfPickerRenderer))]

namespace ObroZa.WPF
{
    public class WpfPickerRenderer : PickerRenderer
    {
        bool _isFirstTime;

        protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
        {
            base.OnElementChanged(e);
            CreateUI();
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            // Only a change to "Items" calls CreateUI again, and the base renderer handles every
            // other property.
            if (e.PropertyName == "Items")
                CreateUI();
        }

        void CreateUI()
        {

        }

        void UpdateItemSource()
        {

        }

        void SelectedIndexChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {

            base.Dispose(disposing);
        }
    }
}
