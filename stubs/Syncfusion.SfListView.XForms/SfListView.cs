// Stand-in for Syncfusion.SfListView.XForms (not served here): the list view as a plain Xamarin.Forms view.
using Xamarin.Forms;

namespace Syncfusion.ListView.XForms
{
    public partial class SfListView : Xamarin.Forms.ListView
    {
        public static readonly BindableProperty IsBusyProperty = BindableProperty.Create(nameof(IsBusy), typeof(bool), typeof(SfListView), false);

        /// <summary>
        /// Shown while more items are being loaded.
        /// </summary>
        public bool IsBusy
        {
            get => (bool)GetValue(IsBusyProperty);
            set => SetValue(IsBusyProperty, value);
        }
    }
}
