/*
 * Page model with no state or behaviour; its constructor is empty.
 */
using System.Net.Http;

using Xamarin.Essentials;
namespace ObroZa.PageModels
{
    public class AppUpdatePageModel : FreshMvvm.FreshBasePageModel
    {
        public AppUpdatePageModel()
        {
        }
    }
}
