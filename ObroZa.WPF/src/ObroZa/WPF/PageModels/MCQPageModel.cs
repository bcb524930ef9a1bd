using ObroZa.Models;
using ObroZa.PageModels;
using Syncfusion.Windows.Shared;

namespace ObroZa.WPF.PageModels
{
    public class MCQPageModel : NotificationObject
    {
        public int ProductId { get; set; }
        public string Name { get; set; }
        public string Title { get; set; }
        public int ContentKey { get; set; }
        public int Id { get; set; }
        public int ExamId { get; set; }

        public void McqContentDetail(ContentDetail ContentDetails)
        {
            // Each call adds another handler, and a repeat call with the same ContentDetail makes
            // it handle every change twice.
            this.PropertyChanged += ContentDetails.OnPropertyChanged;
        }
    }
}
