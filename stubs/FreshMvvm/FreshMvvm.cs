// Stand-in for the FreshMvvm package (not served here): the types that the app's files name.
// Their working members come with the start of the app.
using Xamarin.Forms;

namespace FreshMvvm
{
    public interface IPageModelCoreMethods { }

    public abstract class FreshBasePageModel : BindableObject { }

    public interface IFreshIOC { }

    public static class FreshIOC { }

    public static class FreshPageModelResolver { }

    public class FreshNavigationContainer : NavigationPage { }

    public class FreshTabbedNavigationContainer : TabbedPage { }
}
