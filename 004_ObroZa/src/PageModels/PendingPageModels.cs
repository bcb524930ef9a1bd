using FreshMvvm;

namespace ObroZa.PageModels
{
    // The screens that the Home, Offline and product screens open whose page models are not in the
    // build yet (their files stay in the "not yet compiling" group). These empty parts let the pushes
    // build; a push reports the missing page until the real parts come in.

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

    public partial class M3U8PlayVideoPageModel : FreshBasePageModel
    {
    }

    public partial class PlatformPlayVoDByVlcPlayerPageModel : FreshBasePageModel
    {
    }

    public partial class VideoPageModel : FreshBasePageModel
    {
    }

    public partial class MP4PlayVideoPageModel : FreshBasePageModel
    {
    }



}
