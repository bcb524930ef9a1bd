// Stand-in for the FreshMvvm package (not served here): finds a page model's page by name, written from the app's callers.
using System;
using Xamarin.Forms;

namespace FreshMvvm
{
    public static class FreshPageModelResolver
    {
        /// <summary>
        /// Makes the page model and its page (<c>X.PageModels.NamePageModel</c> → <c>X.Pages.NamePage</c>, in the
        /// page model's assembly), binds them, hands the page model its core methods and calls Init(initData).
        /// </summary>
        public static Page ResolvePageModel<T>(object initData = null) where T : FreshBasePageModel
        {
            var pageModel = (FreshBasePageModel)FreshIOC.Container.Resolve(typeof(T));
            var pageName = typeof(T).FullName.Replace(".PageModels.", ".Pages.");
            pageName = pageName.Substring(0, pageName.Length - "Model".Length);
            var pageType = typeof(T).Assembly.GetType(pageName)
                ?? throw new InvalidOperationException($"No page {pageName} for {typeof(T).Name}.");
            var page = (Page)FreshIOC.Container.Resolve(pageType);
            pageModel.WirePage(page);
            pageModel.Init(initData);
            return page;
        }
    }
}
