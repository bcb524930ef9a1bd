using Syncfusion.Windows.Shared;
using ObroZa.Contracts;

namespace ObroZa.WPF.PageModels
{
    /// <summary>
    /// Empty page model that inherits change notification from NotificationObject.
    /// </summary>
    public class TaggingListPageModel : NotificationObject
    {
        public TaggingListPageModel()
        {

        }
    }
}
