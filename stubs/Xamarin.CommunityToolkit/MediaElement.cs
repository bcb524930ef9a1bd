// Stand-in for Xamarin.CommunityToolkit (not served here): the media element as a plain Xamarin.Forms view.
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.UI.Views
{
    public class MediaElement : View { }
}
