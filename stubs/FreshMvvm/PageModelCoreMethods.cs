// Stand-in for the FreshMvvm package (not served here): the core methods a page model calls, written from its callers.
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace FreshMvvm
{
    public interface IPageModelCoreMethods
    {
        Task DisplayAlert(string title, string message, string cancel);
        Task<bool> DisplayAlert(string title, string message, string accept, string cancel);
        Task PushPageModel<T>(bool animate = true) where T : FreshBasePageModel;
        Task PushPageModel<T>(object data, bool modal = false, bool animate = true) where T : FreshBasePageModel;
        Task PopPageModel(bool modal = false, bool animate = true);
        Task PopPageModel(object data, bool modal = false, bool animate = true);
        Task PopToRoot(bool animate = true);
        void SwitchOutRootNavigation(string navigationServiceName);
        Task SwitchSelectedTab<T>() where T : FreshBasePageModel;
    }

    public class PageModelCoreMethods : IPageModelCoreMethods
    {
        readonly Page _page;
        readonly FreshBasePageModel _pageModel;

        public PageModelCoreMethods(Page page, FreshBasePageModel pageModel)
        {
            _page = page;
            _pageModel = pageModel;
        }

        public Task DisplayAlert(string title, string message, string cancel) => _page.DisplayAlert(title, message, cancel);

        public Task<bool> DisplayAlert(string title, string message, string accept, string cancel) => _page.DisplayAlert(title, message, accept, cancel);

        public Task PushPageModel<T>(bool animate = true) where T : FreshBasePageModel => PushPageModel<T>(null, false, animate);

        public async Task PushPageModel<T>(object data, bool modal = false, bool animate = true) where T : FreshBasePageModel
        {
            var page = FreshPageModelResolver.ResolvePageModel<T>(data);
            ((FreshBasePageModel)page.BindingContext).PreviousPageModel = _pageModel;
            await Navigation.PushPage(page, modal, animate);
        }

        public Task PopPageModel(bool modal = false, bool animate = true) => Navigation.PopPage(modal, animate);

        public async Task PopPageModel(object data, bool modal = false, bool animate = true)
        {
            await Navigation.PopPage(modal, animate);
            _pageModel.PreviousPageModel?.ReverseInit(data);
        }

        public Task PopToRoot(bool animate = true) => Navigation.PopToRoot(animate);

        public void SwitchOutRootNavigation(string navigationServiceName)
        {
            Application.Current.MainPage = (Page)FreshIOC.Container.ResolveNavigation(navigationServiceName);
        }

        public Task SwitchSelectedTab<T>() where T : FreshBasePageModel
        {
            var tabs = Ancestors().OfType<TabbedPage>().FirstOrDefault() ?? Application.Current.MainPage as TabbedPage;
            var tab = tabs?.Children.FirstOrDefault(c => (c is NavigationPage n ? n.RootPage : c).BindingContext is T);
            if (tab != null)
                tabs.CurrentPage = tab;
            return Task.CompletedTask;
        }

        IFreshNavigationService _navigation;

        /// <summary>The navigation container that holds this page model's page; once the page is popped, the one that held it last.</summary>
        IFreshNavigationService Navigation => _navigation = Ancestors().OfType<IFreshNavigationService>().FirstOrDefault() ?? _navigation
            ?? throw new System.InvalidOperationException("The page is in no navigation container.");

        System.Collections.Generic.IEnumerable<Element> Ancestors()
        {
            for (Element e = _page; e != null; e = e.Parent)
                yield return e;
        }
    }
}
