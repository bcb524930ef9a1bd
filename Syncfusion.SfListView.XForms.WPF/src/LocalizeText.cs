using Syncfusion.ListView.XForms.WPF;


[assembly: Xamarin.Forms.Dependency(typeof(Syncfusion.ListView.XForms.WPF.LocalizeText))]

namespace Syncfusion.ListView.XForms.WPF
{
    // This interface help to localize text in any language which is a implement in provided sample.
    internal class LocalizeText : ILocalizeText
    {
        public string GetLocalizeText()
        {
            // Returns the caption from SfListViewResources, which falls back to "Load More" when
            // no localized entry is found.
            return SfListViewResources.LoadMoreText;
        }
    }
}
