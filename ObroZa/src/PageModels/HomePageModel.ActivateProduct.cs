/*
 * Checks a product's unblock counters with the activation service and, if the user confirms, sends
 * an unblock request built from device details, then reloads the product list. The async void
 * method runs in order: connectivity check, counter lookup, dialog, request, analytics refresh,
 * reload of the first page of products, and copying of cached times from HeightCache2 into the
 * reloaded items before they are added to Products.
 */
#region

using System;
using System.Collections.Generic;
using FreshMvvm;
using ObroZa.Contracts;
using ObroZa.Models;
using ObroZa.NopModels.QuareFen;
using ObroZa.Pages;
using ObroZa.Services;
using Serenity;
using Serenity.Data;
using Serenity.Services;
using Xamarin.Forms;

#endregion

namespace ObroZa.PageModels
{
    public partial class HomePageModel : FreshBasePageModel
    {
        private async void ActivateProduct(Product product)
        {
            // Checked first so that neither service call is attempted offline.
            var notConnectedNetwork = !DependencyService.Get<IDeviceService>().HasInternetAccess();

            if (notConnectedNetwork)
            {
                await this.CoreMethods.DisplayAlert(StringResources.hlm(22831), StringResources.hlm(22806),
                    StringResources.hlm(22876));

                return;
            }

            var studentUnblockData = new StudentUnblockData
                { ActivationId = product.Id };

            // Both service calls pass the activation key read from settingsService.
            var studentUnblockDataResult =
                await this.productActivationService.GetStudentUnblockData(ActivationKeys.GetActivationKey(this.settingsService),
                    studentUnblockData);

            var expireDays = studentUnblockDataResult.StudentUnblockCount - studentUnblockDataResult.StudentUnblockCountConsumed;

            var maximumDays = studentUnblockDataResult.StudentUnblockCount;

            // Remaining equals the full count only while nothing has been consumed; for example, a
            // count of 5 with 1 consumed gives 4 < 5 and returns silently.
            if (expireDays < maximumDays)
            {
                return;
            }

            var unblock = false;

            // The chosen button text also decides the branch, because the checks below compare
            // against the same resources.
            var dayOrdDays =
                expireDays > maximumDays ? StringResources.hlm(24083) : StringResources.hlm(22854);

            if (dayOrdDays.Equals(StringResources.hlm(22854)))
            {
                await this.CoreMethods.DisplayAlert(StringResources.hlm(24070),
                    string.Format(StringResources.hlm(24150), product.Name, product.ProductTitle),
                    StringResources.hlm(22854));

                return;
            }

            if (dayOrdDays.Equals(StringResources.hlm(24083)))
            {
                // The two-button dialog returns true only when the first (accept) button is
                // pressed.
                unblock = await this.CoreMethods.DisplayAlert(StringResources.hlm(24070),
                    string.Format(StringResources.hlm(24150), product.Name, product.ProductTitle),
                    StringResources.hlm(24083), StringResources.hlm(22854));
            }

            if (!unblock)
            {
                return;
            }

            var unablockProducts = new UnablockAndRegisterSerialKey();

            unablockProducts.DeviceKey = InitialData.device_key;

            // Channel is 2 on an iOS device and 1 otherwise, as for an activation.
            var channel = DependencyService.Get<IDeviceService>().SysInfo().ToLower().Contains("ios") ? 2 : 1;

            unablockProducts.SysInfo =
                DependencyService.Get<IDeviceService>().SysInfo();
            unablockProducts.ActivationId = product.Id;
            unablockProducts.Channel = channel;
            // A device type that is not numeric is sent as 0.
            unablockProducts.DeviceType =
                int.TryParse(DependencyService.Get<IDeviceService>().DeviceType(), out var deviceType) ? deviceType : 0;

            try
            {
                UnablockAndRegisterSerialKeyResponce result;

                result =
                    await this.productActivationService.UnablockAndRegisterSerialKey(unablockProducts,
                        ActivationKeys.GetActivationKey(this.settingsService));

                // When the response does not report the serial as used, the method returns without
                // refreshing anything.
                if (!result.IsSerialUsed())
                {
                    return;
                }

                await this.localSyncService.GetAndStoreAnalytics21ByActivationId(product.Id);

                // Products is cleared here, so a failure further on leaves the bound list empty.
                Products.Clear();

                var products = new List<Product>();

                // Reads the first 12 active products with an empty filter; Item2 is the total
                // count.
                var activeProducts =
                    await this.localProductService.GetProducts("", true, 0, 12);

                products = activeProducts.Item1;

                this.TotalProducts = activeProducts.Item2;

                product.DeviceKey = null;

                await this.CoreMethods.DisplayAlert(StringResources.hlm(23990), StringResources.hlm(23967),
                    StringResources.hlm(22854));

                var dict = HeightCache2;

                // For each cached entry, index 0 is the total time and index 1 the consumed time,
                // and they are copied onto the item with the same Id.
                foreach (var key in dict.Keys)
                {
                    foreach (var item in products)
                    {
                        if (item.Id == key)
                        {
                            item.TotalTime = dict[key][0];
                            item.ConsumeTime = dict[key][1];
                        }
                    }
                }

                // The items are added only after their times are filled in, so the list receives
                // complete items.
                Products.AddRange(products);
                products = null;
            }
            catch (Exception ex)
            {
                // Any exception from the request or the refresh is shown with its own message.
                await this.CoreMethods.DisplayAlert(StringResources.hlm(24016), ex.Message, StringResources.hlm(22876));
            }
        }
    }
}
