// Stand-in for Acr.UserDialogs (not served here): the dialog entry the app's files name.
namespace Acr.UserDialogs
{
    public static class UserDialogs { }
}
