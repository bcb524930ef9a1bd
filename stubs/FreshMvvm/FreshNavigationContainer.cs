// Stand-in for the FreshMvvm package (not served here): the navigation and tabbed containers, written from the app's callers.
using System.Threading.Tasks;
using Xamarin.Forms;

namespace FreshMvvm
{
    /// <summary>What the core methods push and pop through; a named container is found by SwitchOutRootNavigation.</summary>
    public interface IFreshNavigationService
    {
        Task PushPage(Page page, bool modal, bool animate);
        Task PopPage(bool modal, bool animate);
        Task PopToRoot(bool animate);
    }

    public class FreshNavigationContainer : NavigationPage, IFreshNavigationService
    {
        /// <summary>Registers the container under its name, which SwitchOutRootNavigation looks up.</summary>
        public FreshNavigationContainer(Page page, string navigationContainerName) : base(page)
        {
            if (navigationContainerName != null)
                FreshIOC.Container.RegisterNavigation(navigationContainerName, this);
            Popped += (sender, e) => RaisePageWasPopped(e.Page);
        }

        static void RaisePageWasPopped(Page page) => (page.BindingContext as FreshBasePageModel)?.RaisePageWasPopped();

        /// <summary>A modal container's pages are popped with it, however the modal page goes.</summary>
        void OnModalPopped(object sender, ModalPoppedEventArgs e)
        {
            if (e.Modal != this)
                return;
            Application.Current.ModalPopped -= OnModalPopped;
            foreach (var page in Navigation.NavigationStack)
                RaisePageWasPopped(page);
        }

        /// <summary>A modal page comes in a container of its own, so that it can push further pages.</summary>
        public Task PushPage(Page page, bool modal, bool animate)
        {
            if (!modal)
                return Navigation.PushAsync(page, animate);
            var container = new FreshNavigationContainer(page, null);
            Application.Current.ModalPopped += container.OnModalPopped;
            return Application.Current.MainPage.Navigation.PushModalAsync(container, animate);
        }

        public Task PopPage(bool modal, bool animate)
        {
            var appNavigation = Application.Current.MainPage.Navigation;
            if (modal && appNavigation.ModalStack.Count > 0)
                return appNavigation.PopModalAsync(animate);
            return Navigation.NavigationStack.Count > 1 ? Navigation.PopAsync(animate) : Task.CompletedTask;
        }

        public Task PopToRoot(bool animate) => Navigation.PopToRootAsync(animate);
    }

    public class FreshTabbedNavigationContainer : TabbedPage, IFreshNavigationService
    {
        public FreshTabbedNavigationContainer(string navigationServiceName)
        {
            FreshIOC.Container.RegisterNavigation(navigationServiceName, this);
        }

        /// <summary>Adds a tab, in call order, holding the page model's page in a navigation container of its own.</summary>
        public Page AddTab<T>(string title, string icon, object data = null) where T : FreshBasePageModel
        {
            var page = FreshPageModelResolver.ResolvePageModel<T>(data);
            var tab = new FreshNavigationContainer(page, null) { Title = title };
            if (icon != null)
                tab.IconImageSource = icon;
            Children.Add(tab);
            return page;
        }

        IFreshNavigationService CurrentTab => (IFreshNavigationService)CurrentPage;

        public Task PushPage(Page page, bool modal, bool animate) => CurrentTab.PushPage(page, modal, animate);

        public Task PopPage(bool modal, bool animate) => CurrentTab.PopPage(modal, animate);

        public Task PopToRoot(bool animate) => CurrentTab.PopToRoot(animate);
    }
}
