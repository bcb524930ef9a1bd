/*
 * Provides an empty subclass of the Xamarin.Forms Image control that adds no behaviour.
 */
namespace SampleBrowser.SfListView
{
    public class SfImage : Xamarin.Forms.Image
    {
        public SfImage()
        {

        }
    }
}
