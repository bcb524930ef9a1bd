using Syncfusion.Windows.Shared;
using ObroZa.Contracts;

namespace ObroZa.WPF.PageModels
{
    /// <summary>
    /// Empty page model. NotificationObject supplies property change notification for later
    /// bindings.
    /// </summary>
    public class QueryPageModel : NotificationObject
    {
        public QueryPageModel()
        {

        }
    }
}
