/*
 * Registers this renderer for PlatformViewPdfPage and routes its element-change handling to
 * CallDispatcher.
 */
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Platform.WPF;

[assembly: ExportRenderer(typeof(ObroZa.Pages.PlatformViewPdfPage), typeof(ObroZa.WPF.CustomRenderers.WpfViewPdfPageRenderer))]

namespace ObroZa.WPF.CustomRenderers
{
	public class WpfViewPdfPageRenderer : PageRenderer
	{
		protected override void OnElementChanged(ElementChangedEventArgs<Page> e)
		{
			// Passes the packed arguments, this instance and this method, resolved for the runtime
			// type, to CallDispatcher.
			object[] array = new object[1] { e };
			CallDispatcher.Invoke(1309075, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, base.GetType().TypeHandle), this, array);
		}
	}
}
