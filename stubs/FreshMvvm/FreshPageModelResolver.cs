// Stand-in for the FreshMvvm package (not served here): finds a page model's page by name, written from the app's callers.
using System;
using Xamarin.Forms;

namespace FreshMvvm
{
    public static class FreshPageModelResolver
    {
        /// <summary>
        /// Makes the page model and its page (<c>X.PageModels.NamePageModel</c> → <c>X.Pages.NamePage</c>, and a page
        /// model not named <c>…PageModel</c> → the page of its own name in <c>X.Pages</c>, in the page model's assembly),
        /// hands the page model its page and core methods, calls Init(initData) and then binds the page to the page model.
        /// </summary>
        public static Page ResolvePageModel<T>(object initData = null) where T : FreshBasePageModel
        {
            var pageModel = (FreshBasePageModel)FreshIOC.Container.Resolve(typeof(T));
            var pageName = typeof(T).FullName.Replace(".PageModels.", ".Pages.");
            if (pageName.EndsWith("PageModel"))
                pageName = pageName.Substring(0, pageName.Length - "Model".Length);
            var pageType = typeof(T).Assembly.GetType(pageName)
                ?? throw new InvalidOperationException($"No page {pageName} for {typeof(T).Name}.");
            var page = (Page)FreshIOC.Container.Resolve(pageType);
            pageModel.WirePage(page);
            pageModel.Init(initData);
            page.BindingContext = pageModel;
            return page;
        }
    }
}
