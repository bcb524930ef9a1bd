using ObroZa.WPF.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Platform.WPF;

[assembly: ExportRenderer(typeof(ObroZa.Pages.PlatformShopPage), typeof(ObroZa.WPF.CustomRenderers.PlatformWPFShopPageRenderer))]

namespace ObroZa.WPF.CustomRenderers
{
	/// <summary>
	/// Shows the start-up shop as the WPF shop page, whose links act on the page's PlatformShopPageModel.
	/// </summary>
	public class PlatformWPFShopPageRenderer : PageRenderer
	{
		protected override void OnElementChanged(ElementChangedEventArgs<Page> e)
		{
			// Set before the base call, so the base has a native page and makes no plain one.
			if (e.NewElement != null)
				SetNativeControl(new PlatformWPFShopPage { DataContext = e.NewElement.BindingContext });
			base.OnElementChanged(e);
		}
	}
}
