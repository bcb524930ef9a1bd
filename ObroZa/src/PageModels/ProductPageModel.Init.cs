/*
 * Sets up and refreshes the product page. Init stores the product it is given, looks up filter and
 * sort names from its activation id, and loads the first twelve entries. ReverseInit drills into a
 * returned module by resetting paging and pushing it onto the module stack, or otherwise opens the
 * returned object as content. LoadMore fetches the next slice of the current module.
 */
using System;
using System.Threading.Tasks;
using FreshMvvm;
using ObroZa.Models;
using Xamarin.Essentials;

namespace ObroZa.PageModels
{
    public partial class ProductPageModel : FreshBasePageModel
    {
        public override async void Init(object initData)
        {
            base.Init(initData);

            if (initData != null)
            {
                CurrentProduct = (Product)initData;
                IsBusy = true;

                filterText = ModuleCollectionNames.Get(ActivationIdResolver.GetActivationId(CurrentProduct));
                sortKey = ContentCollectionNames.Get(ActivationIdResolver.GetActivationId(CurrentProduct));

                await LoadModules("", 0, false, 0, 12);

                IsBusy = false;
            }
        }

        public override async void ReverseInit(object returnedData)
        {
            // The type match is exact, so a subclass of Module goes to the content branch.
            if (typeof(Module) == returnedData.GetType())
            {
                CurrentModule = (Module)returnedData;

                // The list and paging counters are reset so the new module's results start at
                // offset zero.
                ModulesAndContents.Clear();

                PageSize = 0;

                CurrentPage = 0;
                TotalPages = 0;

                ModuleStack.Add(CurrentModule);

                await LoadModules(SearchedText, CurrentModule.Id, false, 0, 12);
            }
            else
            {
                await RunOperationAsync(returnedData);
            }
        }

        private async Task RunOperationAsync(object item)
        {
            // Anything that is not a Content becomes null, and then neither branch runs.
            SelectedContent = item as Content;

            if (SelectedContent?.IsContentUrlAvailable == true)
            {
                await IsContentDownloadedAsync(SelectedContent);
            }
            else if (SelectedContent?.IsStreamUrl == true)
            {
                await ValidateContentAction(SelectedContent);
            }
        }

        private async void LoadMore()
        {
            IsBusy = true;

            int offset = ModulesAndContents.Count;
            // Clamps the last page: with PageSize 30 and 24 items loaded, 24 + 12 ≥ 30 gives count
            // 6; with 12 loaded it stays 12.
            int count = offset + 12 >= PageSize ? PageSize - offset : 12;

            await LoadModules(SearchedText, CurrentModule.Id, false, offset, count);

            IsBusy = false;
        }

        private async Task<ProductRetrive> ProductResponse(string id)
        {
            string url = string.Format("{0}{1}?entityId={2}", ApiBaseUrlProvider.GetBaseUrl(), AppConstants.Product_Retrieve_Url, id);
            ProductRetrive pR = new ProductRetrive();
            pR.EntityId = id;
            // The entity id goes in the request body together with the stored activation key.
            ProductRetrive everything = await productService.ProductResponse(pR, ActivationKeys.GetActivationKey(settingsService));
            return everything;
        }
    }
}
