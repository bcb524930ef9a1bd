/*
 * Gives ShopForgotPasswordPage its own WPF renderer type, which behaves exactly like the base
 * PageRenderer.
 */
using BrariNix.WPF.Pages;
using ObroZa.CustomControls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.WPF;

[assembly: ExportRenderer(typeof(ObroZa.Pages.ShopForgotPasswordPage), typeof(BrariNix.WPF.CustomRenderers.PlatformWPFShopForgotPasswordPageRenderer))]

namespace BrariNix.WPF.CustomRenderers
{
    /// <summary>
    /// The assembly attribute above makes Xamarin.Forms use this class for every
    /// ShopForgotPasswordPage rendered on WPF.
    /// </summary>
    public class PlatformWPFShopForgotPasswordPageRenderer : Xamarin.Forms.Platform.WPF.PageRenderer
    {
        /// <summary>
        /// Adds nothing to the base renderer's element setup.
        /// </summary>
        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Page> e)
        {
            base.OnElementChanged(e);
        }
    }
}
