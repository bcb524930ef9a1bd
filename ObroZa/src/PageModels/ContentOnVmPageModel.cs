/*
 * Page model with no state or behaviour beyond its FreshMvvm base.
 */
using FreshMvvm;

namespace ObroZa.PageModels
{
    public class ContentOnVmPageModel : FreshBasePageModel
    {
        public ContentOnVmPageModel()
        {
        }
    }
}
