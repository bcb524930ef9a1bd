// Stand-in for Acr.UserDialogs (not served here): its alerts go to the current page's DisplayAlert.
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Acr.UserDialogs
{
    public class UserDialogs
    {
        public static UserDialogs Instance { get; } = new UserDialogs();

        public Task AlertAsync(string message, string title = null, string okText = null)
            => Application.Current.MainPage.DisplayAlert(title, message, okText);

        public void Alert(string message, string title = null, string okText = null)
            => AlertAsync(message, title, okText);
    }
}
