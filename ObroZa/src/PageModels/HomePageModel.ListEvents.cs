/*
 * Pages the product list as it scrolls, registers a selected product's serial key for this device,
 * and adds a clicked content's watch time to its product. All three share the Products collection:
 * paging appends to it, and a successful registration clears and reloads it. TotalProducts caps
 * how far paging goes and is refreshed by each fetch. The countedContents set lets each content
 * row add its time at most once.
 */
using Newtonsoft.Json;
using ObroZa.Contracts;
using ObroZa.Database;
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
      // Paging only extends a list that already holds a first page.
      if (Products.Count == 0)
        return;
      var slv = sender as SfListView;
      // A scroll that comes while a page is still being fetched adds nothing, so no page is
      // added twice.
      if (slv.IsBusy)
        return;
      // Busy is set before the 2.5-second wait, so scrolls during the wait and the fetch are also
      // dropped; it is cleared once the rows are added.
      slv.IsBusy = true;
      await Task.Delay(2500);

      int previousCount = Products.Count;
      int rows = 12;

      // The last page is cut to what remains: with 30 shown and 35 in total, rows becomes 5; with
      // 24 shown and 100 in total, it stays 12.
      if (((previousCount + rows) >= TotalProducts))
        rows = TotalProducts - previousCount;
      else
        rows = 12;

      // The next page starts at the current count, so rows already shown are not fetched again.
      var additionalProducts = await localProductService.GetProducts(SearchedText, false, previousCount, rows);
      var additionalProductsimpl = additionalProducts;
      // The total comes back with every page, so the next cap uses the latest count.
      TotalProducts = additionalProductsimpl.Item2;
      Products.AddRange(additionalProductsimpl.Item1);
            
      slv.IsBusy = false;
    }

    async void OnProdcutChanged(Product product)
    {
      // Registration needs the service, so without internet access the user gets an alert and
      // nothing changes.
      if (!DependencyService.Get<IDeviceService>().HasInternetAccess())
      {
        await CoreMethods.DisplayAlert(Strings.no_internet_access, Strings.error_view_content, Strings.ok);
        return;
      }

      // A product already held by another device key is deregistered first; an empty key skips
      // this.
      if (!string.IsNullOrEmpty(product.DeviceKey) && product.DeviceKey != InitialData.device_key)
      {
        ForceDeregister(product);
      }
      // assign default channel for newly registered devices
      int defaultChannel =
        DependencyService.Get<IDeviceService>().SysInfo().ToLower().Contains("ios") ? 2 :
        1;

      var registerData = new SerialkeyRegister
      {
        SerialKey = product.SerialKeySerial,
        DeviceType = DependencyService.Get<IDeviceService>().DeviceType(),
        DeviceKey = InitialData.device_key,
        Channel = defaultChannel,
        SysInfo = DependencyService.Get<IDeviceService>().SysInfo(),
        PublicIpAddress = ""
      };

      try
      {
        SerialkeyRegister res1 = await productService.RegisterSerialKey(registerData, settingsService.AuthAccessToken);

        if (res1.IsAuthorized)
        {
          await localSyncService.GetAndStoreAnalytics21ByActivationId(product.Id);

          // After registering, the list restarts from its first 12 rows with no search text, and
          // TotalProducts is reset to match.
          Products.Clear();

          var res2 = await localProductService.GetProducts("", true, 0, 12);
          TotalProducts = res2.Item2;
          // Storing this device's key means a later selection of the same product skips the forced
          // deregistration.
          product.DeviceKey = InitialData.device_key;
          await CoreMethods.DisplayAlert(Strings.register_success_title, Strings.register_success, Strings.ok);

          // Preserve consumed time for listview
          foreach (var knownDeviceKey in HeightCache2.Keys)
          {
            foreach (var prod in res2.Item1)
            {
              // Only products whose activation Id appears as a HeightCache2 key get their times
              // copied; the freshly loaded list would otherwise show the times as the service
              // returned them.
              if (prod.Id == knownDeviceKey)
              {
                // Index 0 of the cached pair is the total time and index 1 the consumed time.
                prod.TotalTime = HeightCache2[knownDeviceKey][0];
                prod.ConsumeTime = HeightCache2[knownDeviceKey][1];
              }
            }
          }

          // Rows are added only after their times are copied, so they appear with the preserved
          // values.
          Products.AddRange(res2.Item1);
        }
        else
        {
          await CoreMethods.DisplayAlert(Strings.error_register_title, string.Format(Strings.error_register, product.Name), Strings.ok);
        }
      }
      catch (Exception ex)
      {
        // Any exception from registration or reloading ends in an alert showing its message.
        await CoreMethods.DisplayAlert("Error", ex.Message, Strings.ok);
      }
    }

    /// <summary>Contents already added to their product's totals.</summary>
    readonly HashSet<Content> countedContents = new HashSet<Content>();

    async void RowItem_Clicked(Content content, Product product)
    {
      // HashSet.Add returns false for a content already in the set, which stops a repeat count.
      if (!countedContents.Add(content))
        return;
      // Missing analytics records are replaced with new empty models, so the tracking model always
      // gets values to read.
      var analyticsModel = localDataService.GetAnalytics21ById(content.Id.Value, content.ProductId, product.UserId, product.Id);
      if (analyticsModel == null)
        analyticsModel = new Analytics21();
      var analyticsDetailsModel = localDataService.GetAnalyticsDetailsById(content.Id.Value, content.ProductId, product.UserId, product.Id);
      if (analyticsDetailsModel == null)
        analyticsDetailsModel = new AnalyticsDetails21();
      var analyticsConsumedModel = localDataService.WatchTimeInSecondsDebitForProductByActivationId(product.Id);
      var track = new ContentValidationTrackingModel(
        product.SerialKeyOpens,
        analyticsModel.AdditionalOpens,
        analyticsModel.ConsumedOpens,
        analyticsDetailsModel.OpensDetails,
        product.SerialKeyWatchTime,
        analyticsModel.AdditionalWatchTime,
        content.DurationInSeconds,
        analyticsModel.ConsumedWatchTime,
        analyticsDetailsModel.WatchTimeInSecondsDetails,
        product.SerialKeyTotalAllowedDuration,
        analyticsConsumedModel,
        product.SerialKeyEWatchTimeType);

      // Each content adds its debit and watch time once; a second click on its row returns above.
      product.TotalTime += track.WatchTimeInSecondsDebitTotal;
      product.ConsumeTime += track.WatchTimeInSecondsFromContent;
    }
  }
}
