/*
 * Page model with no state or behaviour beyond its FreshMvvm base.
 */
using FreshMvvm;

namespace ObroZa.PageModels
{
    public class WelsatroMediaPageModel : FreshBasePageModel
    {
        public WelsatroMediaPageModel()
        {
        }
    }
}
