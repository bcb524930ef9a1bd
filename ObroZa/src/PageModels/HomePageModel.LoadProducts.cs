/*
 * Reloads the product list and handles a tap on a product. LoadProducts clears the bound Products
 * collection and resets the static counters on LocalProductService. It then fetches the products,
 * copies timer values from HeightCache2 onto them and adds them to the list. ButtonClicked resets
 * the same counters and may force deregistration when the product holds another device's key. It
 * stops when there is no internet or the product is unpaid, opens products in states 1, 2 or 4,
 * and registers the serial key for state 3 products with no device key.
 */
using System;
using System.Collections.Generic;
using FreshMvvm;
using Newtonsoft.Json;
using ObroZa.Contracts;
using ObroZa.Pages;
using ObroZa.Models;
using ObroZa.Services;
using Serenity;
using Xamarin.Forms;

namespace ObroZa.PageModels
{
    public partial class HomePageModel : FreshBasePageModel
    {
        /// <summary>
        /// Rebuilds the whole list from local storage, or from the server when asked to refresh, so
        /// items added earlier are dropped before the new page is added.
        /// </summary>
        public async void LoadProducts(bool forceRefresh = false)
        {
            var products = new List<Product>();
            Products.Clear();
            // Both counters are static, so they are shared by every caller and are reset here
            // before GetProducts runs.
            LocalProductService.queryIndex = 0;
            LocalProductService.skip = 0;

            // The tuple's Item1 is the product list and Item2 is the total count stored in
            // TotalProducts.
            var result = await this.localProductService.GetProducts("", forceRefresh);
            products = result.Item1;
            TotalProducts = result.Item2;


            // Timer entries are matched by activation Id; a product with no entry keeps the times
            // it was loaded with.
            foreach (var productCode in HeightCache2.Keys)
            {
                foreach (var item in products)
                {
                    if (item.Id == productCode)
                    {
                        // Index 0 goes to TotalTime and index 1 to ConsumeTime, so an entry of
                        // [120, 45] gives TotalTime 120 and ConsumeTime 45; every product with a
                        // duplicate Id is updated.
                        item.TotalTime = HeightCache2[productCode][0];
                        item.ConsumeTime = HeightCache2[productCode][1];
                    }
                }
            }


            // Items are added only after the overlay, so the bound list shows the replaced times.
            Products.AddRange(products);
        }
        public async void ButtonClicked(Product product)
        {
            LocalProductService.queryIndex = 0;
            LocalProductService.skip = 0;

            // This key check runs before the connection check, so ForceDeregister is reached even
            // when the device is offline.
            if (!String.IsNullOrEmpty(Helper.GetIndividualizedDeviceKey(product)))
            {
                if (Helper.GetIndividualizedDeviceKey(product) != InitialData.device_key)
                    ForceDeregister(product);
            }

            if (!DependencyService.Get<IDeviceService>().HasInternetAccess())
            {

                await CoreMethods.DisplayAlert(AppResources.Warning, AppResources.CheckConnectionWifi, AppResources.OK);
                return;
            }

            if (!Helper.IsProductPaid(product))
            {
                await CoreMethods.DisplayAlert(AppResources.Sorry, AppResources.NotPaid, AppResources.OK);
                return;
            }
            // OpenProductAsync is not awaited, so the method goes on to the state 3 check without
            // waiting for it.
            if (Helper.GetStateProduct(product) == 4 || Helper.GetStateProduct(product) == 1 || Helper.GetStateProduct(product) == 2)
                OpenProductAsync(product);

            if (Helper.GetStateProduct(product) == 3)
            {
                if (String.IsNullOrEmpty(Helper.GetIndividualizedDeviceKey(product)))
                {

                    // Channel is 1 by default and 2 on an iOS device.
                    int platform = 1;
                    if (DependencyService.Get<IDeviceService>().SysInfo().ToLower().Contains("ios"))
                    {
                        platform = 2;
                    }


                    var serialkeyRegister = new SerialkeyRegister();
                    serialkeyRegister.DeviceType = DependencyService.Get<IDeviceService>().DeviceType();
                    serialkeyRegister.DeviceKey = InitialData.device_key;
                    serialkeyRegister.Channel = platform;
                    serialkeyRegister.SysInfo = DependencyService.Get<IDeviceService>().SysInfo();
                    serialkeyRegister.SerialKey = Helper.GetLicenseKey(product);
                    serialkeyRegister.PublicIpAddress = "";
                    try
                    {
                        var result = await productService.RegisterSerialKey(serialkeyRegister, ActivationKeys.GetActivationKey(this.settingsService));
                        // A null result, or an ExternalId that differs from the stored
                        // registration, reloads the list and shows the activation warning. A
                        // result with no stored registration to compare falls through to the
                        // message below.
                        if (result is null || (product.SerialkeyRegister != null && product.SerialkeyRegister.ExternalId != result.ExternalId))
                        {
                            await localSyncService.GetAndStoreAnalytics21ByActivationId(product.Id);
                            Products.Clear();

                            var products = new List<Product>();

                            // The counters were already reset at the top of ButtonClicked, and
                            // GetProducts is called here with its default arguments.
                            var job = await this.localProductService.GetProducts();
                            products = job.Item1;
                            TotalProducts = job.Item2;
                            // Only the tapped product instance gets this device's key; the freshly
                            // loaded items are left as returned.
                            product.DeviceKey = InitialData.device_key;
                            await CoreMethods.DisplayAlert(AppResources.Warning, AppResources.NeedActivation, AppResources.OK);

                            foreach (var productCode in HeightCache2.Keys)
                            {
                                foreach (var item in products)
                                {
                                    if (item.Id == productCode)
                                    {
                                        item.TotalTime = HeightCache2[productCode][0];
                                        item.ConsumeTime = HeightCache2[productCode][1];
                                    }
                                }
                            }
                            Products.AddRange(products);
                            return;


                        }

                    }
                    catch (Exception e)
                    {
                        // Any failure is shown to the user and
                        // ends the click.
                        await CoreMethods.DisplayAlert(AppResources.Error, e.Message, AppResources.OK);
                        return;
                    }


                    // Reached after a registration result that does not trigger the reload, and
                    // shows the product's name in the device limit message.
                    await CoreMethods.DisplayAlert(AppResources.Informacion, String.Format(AppResources.MaxDevices, Helper.GetNameProduct(product)), AppResources.OK);
                    return;
                }
            }
        }
    }
}
