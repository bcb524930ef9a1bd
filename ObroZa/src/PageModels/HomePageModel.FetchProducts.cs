/*
 * Loads and refreshes the page's product list and handles a user's choice of product.
 * InitiateSearch checks network access and the product's key state, then opens the product, shows
 * a prompt, or deregisters a promo code's serial key and reloads the list. GetMoreProducts clears
 * the search text and reloads the list. Both reload paths reset LocalProductService.queryIndex and
 * skip to 0, request products with arguments 0 and 12, copy timing values from HeightCache2 onto
 * the results, and add them to Products.
 */
using FreshMvvm;
using ObroZa.Contracts;
using ObroZa.Models;
using ObroZa.Services;
using Serenity;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ObroZa.PageModels
{
    public partial class HomePageModel : FreshBasePageModel
    {
        private async Task FetchProducts()
        {
            await localProductService.GetProducts("query", true, 0, 12);
        }

        public async void InitiateSearch(Product product)
        {
            // The paging values are reset before any check, so they stay reset even when the
            // network or key check ends the method early.
            LocalProductService.queryIndex=0;
            LocalProductService.skip=0;

            // The mismatch flag is set only when the product has a device key that differs from
            // this device's key. If either it or IsDuration is set, the product's ErrorDescription
            // is shown and nothing else happens.
            var showingToast = !string.IsNullOrEmpty(product.DeviceKey) && product.DeviceKey != InitialData.device_key;
            var isActiveKey = product.IsDuration;
            if (!DependencyService.Get<IDeviceService>().HasInternetAccess())
            {
                await CoreMethods.DisplayAlert("ObroZa", "Network error!", "close");
                return;

            }
            else if (isActiveKey || showingToast)
            {
                await CoreMethods.DisplayAlert(product.Name, product.ErrorDescription, "close");
                return;
            }
            // IPRVPN and Both products are opened without awaiting, and the type checks below
            // still run afterwards.
            if (product.ProductType == ProductType.IPRVPN || product.ProductType == ProductType.Both)
            {
                OpenProductAsync(product);
            }

            if (product.ProductType == ProductType.SoftwareCode)
            {
                await CoreMethods.DisplayAlert("ObroZa", "You are about to activate a premium internet key, would you like to proceed?", "close");
                return;
            }
            else if (product.ProductType == ProductType.PromoCode && product.DeviceKey != InitialData.device_key)
            {
                var deregister = new SerialkeyDeregister()
                {
                    PublicIpAddress = "1.1.1.1",
                    DeviceType = DependencyService.Get<IDeviceService>().DeviceType(),
                    DeviceKey = InitialData.device_key,
                    SerialKey = product.SerialKeySerial,
                    SysInfo = DependencyService.Get<IDeviceService>().SysInfo()
                };
                try
                {
                    // The deregistration is sent with the stored access token. The analytics log
                    // is posted only when the reply is authorized, but the list is reloaded either
                    // way.
                    var serialkeyDeregister = await productService.UnRegisterSerialKey(deregister, settingsService.AuthAccessToken);

                    if (serialkeyDeregister.IsAuthorized)
                    {
                        await localSyncService.PostAnalyticsLog21AndAnalyticsDetails21ByActivationId(Guid.NewGuid(), product.Id);
                    }

                    // The list is emptied before the new products are awaited, so the view shows
                    // no products while they load.
                    Products.Clear();

                    var totalProducts = await localProductService.GetProducts("", true, 0, 12);

                    var products = totalProducts.Item1;
                    TotalProducts = totalProducts.Item2;
                    // A null DeviceKey makes the mismatch check treat this product as unbound the
                    // next time it is chosen.
                    product.DeviceKey = null;

                    await Application.Current.MainPage.DisplayAlert("Getting Products", "Wait while we get your products.", "close");

                    // Each HeightCache2 entry holds the total time at index 0 and the consumed
                    // time at index 1. Every product whose ProductId equals a key gets both
                    // values.
                    foreach (var key in HeightCache2.Keys)
                    {
                        foreach (var _product in products)
                        {
                            if (_product.ProductId == key)
                            {
                                _product.TotalTime = HeightCache2[key][0];
                                _product.ConsumeTime = HeightCache2[key][1];
                            }
                        }

                    }

                    Products.AddRange(products);
                }
                catch (Exception ex)
                {
                    // A failure in deregistration, analytics or reloading is shown as a "Search
                    // Error" alert with the exception message.
                    await Application.Current.MainPage.DisplayAlert("Search Error", ex.Message, "close");
                }
            }
        }

        public async void GetMoreProducts()
        {
            try 
            { 
                var products = new List<Product>();
                SearchedText = "";


                // Products is replaced with a new collection instead of being cleared.
                Products = new ObservableCollection<Product>();
                LocalProductService.queryIndex=0;
                LocalProductService.skip=0;


                var totalProducts = await localProductService.GetProducts(SearchedText, false, 0, 12);
                products = totalProducts.Item1;
                TotalProducts = totalProducts.Item2;

                foreach (var key in HeightCache2.Keys)
                {
                    foreach (var product in products)
                    {
                        if (product.ProductId == key)
                        {
                            product.TotalTime = HeightCache2[key][0];
                            product.ConsumeTime = HeightCache2[key][1];
                        }
                    }
                }

                Products.AddRange(products);
             }
            catch (Exception ex)
            {
                
            }
        }

    }
}
