using FreshMvvm;

namespace ObroZa.PageModels
{
    // The screens that the Home and Offline tabs open whose page models are not in the build yet
    // (their files stay in the "not yet compiling" group). These empty parts let the pushes build;
    // a push reports the missing page until the real parts come in.

    public partial class ProductPageModel : FreshBasePageModel
    {
    }

    public partial class ViewPdfPageModel : FreshBasePageModel
    {
    }

    public partial class BrowserPageModel : FreshBasePageModel
    {
    }

    public partial class PlatformRenvaNexxVideoByNativePlayerPageModel : FreshBasePageModel
    {
    }

    public partial class PlatformRenvaNexxVideoByVlcPlayerPageModel : FreshBasePageModel
    {
    }
}
