/*
 * Keeps the home screen's bound product list in step with server actions. After a new activation
 * it reloads the list. When a product is picked for release it sends a serial-key release request,
 * logs analytics, reloads the list and copies cached time figures onto it. It also opens a
 * product's info or video. Products and TotalProducts are shared state that each reload replaces.
 */
using FreshMvvm;
using Newtonsoft.Json;
using ObroZa.Contracts;
using ObroZa.Models;
using ObroZa.Pages;
using ObroZa.Services;
using Serenity;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace ObroZa.PageModels
{
    public partial class HomePageModel : FreshBasePageModel
    {
        public async void AddProduct(NewActivationPageModel dataPageModel)
        {
            // The flag is set before the fetch starts, so it is already true while the list is
            // loading.
            InitialData.IsNewActivation = true;
            (List<ObroZa.Models.Product> getProducts, int totals) = await localProductService.GetProducts("", false, 0, 12);
            // Clear runs only after the fetch returns, so the old items stay visible during the
            // await; Clear then AddRange replaces the list rather than appending to it.
            Products.Clear();
            TotalProducts = totals;
            Products.AddRange(getProducts);
        }

        async void Product_ProductSelect(ObroZa.Models.Product product)
        {
            var device = DependencyService.Get<IDeviceService>();
            // With no IDeviceService registered, the user gets an alert and nothing is sent to the
            // server.
            if (device == null)
            {
                await CoreMethods.DisplayAlert("Error", "Oops something error", "Ok");
                return;
            }

            // The request carries this device's key, type and system info with the product's
            // serial key; PublicIpAddress is sent empty.
            var val = new SerialkeyDeregister()
            {
                DeviceKey = InitialData.device_key,
                DeviceType = device.DeviceType(),
                SerialKey = product.SerialKeySerial,
                SysInfo = device.SysInfo(),
                PublicIpAddress = "",
            };

            try
            {
                // A failed release is reported by the catch below as an alert, and the list is
                // not reloaded.
                SerialkeyDeregister deregistActive = await productService.UnRegisterSerialKey(val, settingsService.AuthAccessToken);
                // A null response or one without a serial key skips only the analytics log; the
                // reload and the success alert still run.
                if (deregistActive != null && deregistActive.SerialKey != null)
                {
                    Guid _uuid = Guid.NewGuid();
                    await localSyncService.PostAnalyticsLog21AndAnalyticsDetails21ByActivationId(_uuid, product.Id);
                }

                // Unlike AddProduct, the list is emptied before the fetch, so it stays empty if
                // GetProducts throws.
                Products.Clear();
                (List<ObroZa.Models.Product> getProducts, int totals) = await localProductService.GetProducts("", true, 0, 12);

                TotalProducts = totals;
                // This clears the key on the tapped instance, not on any of the reloaded items.
                product.DeviceKey = null;
                await Application.Current.MainPage.DisplayAlert("Success", "Please check your email for instructions, thank you.", "Ok");

                // The time figures are kept in HeightCache2 keyed by activation Id, so they
                // survive the reload. It has to be copied onto the freshly loaded products before
                // they are added to the bound list.
                foreach (int serial_key in HeightCache2.Keys)
                    foreach (ObroZa.Models.Product o in getProducts)
                        if (o.Id == serial_key)
                    {
                        // Index 0 holds the total time and index 1 the consumed time, so
                        // HeightCache2[7] = {120, 30} gives product 7 TotalTime 120 and
                        // ConsumeTime 30.
                        o.TotalTime = HeightCache2[serial_key][0];
                        o.ConsumeTime = HeightCache2[serial_key][1];
                    }

                Products.AddRange(getProducts);
            }
            catch (Exception ex)
            {
                await Application.Current.MainPage.DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        private bool Select(ObroZa.Models.Product arg, ObroZa.Models.Product product) => arg.SerialKeySerial == product.SerialKeySerial;

        /// <summary>
        /// Returns true only when hzc returns exactly 1.
        /// </summary>
        private static bool IsCurrentVersion(GetAppVersion version) => VersionChecker.hzc(version) == 1;

        private static StreamStatusResponse ParseStreamStatus(string json) => JsonConvert.DeserializeObject<StreamStatusResponse>(json);

        private static TokenResponse ParseToken(string json) => JsonConvert.DeserializeObject<TokenResponse>(json);

        private void Product_ProductPlaySelect(object sender, EventArgs e)
        {
            // The view is hidden before the info command runs with the tapped product.
            Show = false;
            ProductInfoCommand.Execute(sender as Product);
        }

        private void Product_ProductManualSelect(object sender, EventArgs e)
        {
            var product = sender as ObroZa.Models.Product;
            // The video URL is opened only when InternetOrOffline returns false.
            if (!PlatformManualHtmlPreview.InternetOrOffline())
                Device.OpenUri(new Uri(product.UrlVideoLocation));
        }
    }
}
