using Newtonsoft.Json;
using ObroZa.Contracts;
using ObroZa.Database;
using ObroZa.Enumerations;
using ObroZa.Exceptions;
using ObroZa.Models;
using ObroZa.Services;
using Serenity;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;

namespace ObroZa.PageModels
{
  public partial class HomePageModel : FreshMvvm.FreshBasePageModel
  {
    async void OnListView_Scrolling(object sender, EventArgs e)
    {
      if (ProductList.Count == 0)
        return;
      var slv = sender as SfListView;
      slv.IsBusy = true;
      // The busy indicator stays visible for this fixed 2.5 second wait before each page is
      // fetched.
      await Task.Delay(2500);

      int previousCount = ProductList.Count;
      int rows = 12;

      // Shrinks the last page to what remains; with 30 total and 24 loaded, rows becomes 6. If the
      // list already holds the total, rows is 0 or negative.
      if (((previousCount + rows) >= TotalProducts))
        rows = TotalProducts - previousCount;
      else
        rows = 12;

      var additionalProducts = await localProductService.GetProducts(searchString, false, previousCount, rows);
      var additionalProductsimpl = additionalProducts;
      // Refreshes the total from the latest fetch, so the next page size uses the current count.
      TotalProducts = additionalProductsimpl.Item2;
      ProductList.AddRange(additionalProductsimpl.Item1);
            
      slv.IsBusy = false;
    }

    async void OnProdcutChanged(Product product)
    {
      if (!DependencyService.Get<IDeviceService>().IsConnectedToInternet())
      {
        await CoreMethods.DisplayAlert(Strings.no_internet_access, Strings.error_view_content, Strings.ok);
        return;
      }

      // A key bound to another device is deregistered before registering this one; an empty key
      // skips this step.
      if (!string.IsNullOrEmpty(product.DeviceKey) && product.DeviceKey != InitialData.device_key)
      {
        ForceDeregister(product);
      }
      // assign default channel for newly registered devices
      int defaultChannel =
        DependencyService.Get<IDeviceService>().IsOSX() ? 2 :
        1;

      var registerData = new SerialkeyRegister
      {
        SerialKey = product.SerialKey,
        DeviceType = (int)DependencyService.Get<IDeviceService>().GetDeviceType(),
        DeviceKey = InitialData.device_key,
        Channel = defaultChannel,
        SysInfo = DependencyService.Get<IDeviceService>().GetSysInfo(),
        PublicIpAddress = ""
      };

      try
      {
        SerialkeyRegister res1 = await productService.RegisterSerialKey(registerData, baseUri: settingsService.ServerUri);

        if (res1.IsValid())
        {
          await localSyncService.GetAndStoreAnalytics21ByActivationId(product.ActivationID);

          // Cleared only after the analytics call returns, so a failed sync leaves the current
          // list on screen.
          ProductList.Clear();

          // Reloads from the first row with a page of 12, so paging restarts and later scrolling
          // continues from the reloaded count.
          var res2 = await localProductService.GetProducts("", true, 0, 12);
          TotalProducts = res2.Item2;
          product.DeviceKey = InitialData.device_key;
          await CoreMethods.DisplayAlert(Strings.register_success_title, Strings.register_success, Strings.ok);

          // Preserve consumed time for listview
          foreach (var knownDeviceKey in ProductCache.Keys)
          {
            foreach (var prod in res2.Item1)
            {
              // Only products whose ActivationID appears as a ProductCache key get their times
              // copied; the freshly loaded list would otherwise show the times as the service
              // returned them.
              if (prod.ActivationID == knownDeviceKey)
              {
                prod.TotalTime = ProductCache[knownDeviceKey][0];
                prod.ConsumeTime = ProductCache[knownDeviceKey][1];
              }
            }
          }

          ProductList.AddRange(res2.Item1);
        }
        else
        {
          await CoreMethods.DisplayAlert(Strings.error_register_title, string.Format(Strings.error_register, product.ProductName), Strings.ok);
        }
      }
      catch (Exception ex)
      {
        // Any failure, including a failed analytics sync, only shows the exception message.
        await CoreMethods.DisplayAlert("Error", ex.Message, Strings.ok);
      }
    }

    async void RowItem_Clicked(Content content, Product product)
    {
      var analyticsModel = localDataService.GetAnalytics21ById(content.ID.Value, (int)content.ContentBlockType, product.ProductKey, product.ActivationID);
      if (analyticsModel == null)
        analyticsModel = new Analytics21();
      var analyticsDetailsModel = localDataService.GetAnalyticsDetailsById(content.ID.Value, (int)content.ContentBlockType, product.ProductKey, product.ActivationID);
      if (analyticsDetailsModel == null)
        analyticsDetailsModel = new AnalyticsDetails21();
      var analyticsConsumedModel = localDataService.WatchTimeInSecondsDebitForProductByActivationId(product.ActivationID);
      var track = new ContentValidationTrackingModel(
        (long)product.ProductID,
        analyticsModel.Downloaded,
        analyticsModel.TrackingLevel,
        analyticsDetailsModel.Watched,
        product.ContentType,
        analyticsModel.RevisionNumber,
        content.ContentId,
        analyticsModel.AssetUrl,
        analyticsDetailsModel.WatchTimeInSeconds,
        (long)product.ParentalControlValue,
        analyticsConsumedModel,
        product.CheckSum);

      // Both totals grow on every click, so repeated opens keep adding the same debit and watch
      // time.
      product.TotalTime += track.WatchTimeInSecondsDebit;
      product.ConsumeTime += track.WatchTimeInSeconds;
    }
  }
}
