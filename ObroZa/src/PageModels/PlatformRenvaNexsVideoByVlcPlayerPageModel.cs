/*
 * Empty FreshMvvm page model for the VLC player page; it holds no state and adds nothing to its
 * base.
 */
using FreshMvvm;

namespace ObroZa.PageModels
{
#pragma warning disable CA1501 // Avoid excessive inheritance

    public class PlatformRenvaNexsVideoByVlcPlayerPageModel : FreshBasePageModel
#pragma warning restore CA1501 // Avoid excessive inheritance
    {
        public PlatformRenvaNexsVideoByVlcPlayerPageModel()
        {
        }
    }
}
