using Syncfusion.UI.Xaml.Grid;
using Syncfusion.Windows.Shared;
using Syncfusion.UI.Xaml.TreeGrid;
using Syncfusion.UI.Xaml.TreeGrid.Filtering;
using ObroZa.Contracts;

namespace ObroZa.WPF.PageModels
{
    /// <summary>
    /// Empty page model that inherits change notification from NotificationObject.
    /// </summary>
    public class TaggingPageModel : NotificationObject
    {
        public TaggingPageModel()
        {

        }
    }
}
