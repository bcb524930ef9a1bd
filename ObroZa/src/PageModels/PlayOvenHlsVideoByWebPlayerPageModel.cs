/*
 * Drives a page that plays a protected HLS stream through a web player whose address is built and
 * signed on the device. Init turns the navigation data into the current product and its retrieval
 * record, builds the signed player URL and posts a usage log in the background. While the page is
 * shown, a timer repeatedly runs StartTimer, which can clear the URL and stop playback. Leaving
 * the page, going back or failing a check all empty SourceUrl, and ReconnectCommand rebuilds it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Web;

using FreshMvvm;
using Newtonsoft.Json;
using ObroZa.Contracts;
using ObroZa.Helpers;
using ObroZa.Models;
using ObroZa.Services.Settings;
using ObroZa.Utilities;

using Serenity.Services;

using Xamarin.Forms;

namespace ObroZa.PageModels
{
  public class PlayOvenHlsVideoByWebPlayerPageModel : FreshBasePageModel
  {
    string sourceUrl;

    public string SourceUrl
    {
      get { return sourceUrl; }
      set
      {
        // Ordinal comparison means a case-only change still counts as a new URL and notifies the
        // view.
        if (string.Equals(sourceUrl, value, StringComparison.Ordinal))
        {
          return;
        }

        sourceUrl = value;
        RaisePropertyChanged(nameof(SourceUrl));
      }
    }

    Product currentProduct;
    public Product CurrentProduct
    {
      get { return currentProduct; }
      set
      {
        if (Equals(currentProduct, value))
        {
          return;
        }

        currentProduct = value;
        RaisePropertyChanged(nameof(CurrentProduct));
      }
    }

    ProductRetrive productRetrive;
    public ProductRetrive ProductRetrive
    {
      get { return productRetrive; }
      set
      {
        if (Equals(productRetrive, value))
        {
          return;
        }

        productRetrive = value;
        RaisePropertyChanged(nameof(ProductRetrive));
      }
    }

    IList<StreamQuality> resolutionsList;
    public IList<StreamQuality> ResolutionsList
    {
      get { return resolutionsList; }
      set
      {
        if (Equals(ResolutionsList, value))
        {
          return;
        }

        resolutionsList = value;
        RaisePropertyChanged(nameof(ResolutionsList));
      }
    }

    ObservableCollection<string> _Resolutions;
    public ObservableCollection<string> Resolutions
    {
      get { return _Resolutions; }
      set
      {
        if (Equals(Resolutions, value))
        {
          return;
        }

        _Resolutions = value;
        RaisePropertyChanged(nameof(Resolutions));
      }
    }

    string selectedResolution;
    public string SelectedResolution
    {
      get { return selectedResolution; }
      set
      {
        if (string.Equals(selectedResolution, value, StringComparison.Ordinal))
        {
          return;
        }

        selectedResolution = value;
        RaisePropertyChanged(nameof(SelectedResolution));
      }
    }

    readonly IDeviceService deviceService;
    readonly IWebService webService;
    readonly ISettingsService settingsService;
    readonly BCCrypt bcCrypt;
    /// <summary>
    /// Started only in ViewIsAppearing and stopped in ViewIsDisappearing, so the checks run only
    /// while the page is shown.
    /// </summary>
    readonly ShownPageTimer playbackTimer = new ShownPageTimer();

    public PlayOvenHlsVideoByWebPlayerPageModel(ISettingsService settingsService)
    {
      this.settingsService = settingsService;
      deviceService = DependencyService.Get<IDeviceService>();
      // Both lists start empty, so bindings see an empty list rather than null.
      ResolutionsList = new List<StreamQuality>();
      Resolutions = new ObservableCollection<string>();
      bcCrypt = new BCCrypt();
      webService = DependencyService.Get<IWebService>();
    }

    /// <summary>
    /// The playMode value is stored as given; both callers pass 2.
    /// </summary>
    async Task PostUserLog(int playMode)
    {
      try
      {
        // Both the insert and update user ids come from the settings service, and both dates use
        // local time.
        var userLog = new ConfUserLogs
        {
          DisplayName = DisplayNameReader.GetDisplayName(settingsService),
          Email = EmailReader.GetEmail(settingsService),
          Id = Guid.NewGuid(),
          InsertDate = DateTime.Now,
          InsertUserId = UserIdProvider.Get(settingsService),
          IsActive = 1,
          MobileNumber = MobileNumberReader.GetMobileNumber(CurrentProduct),
          PlayMode = playMode,
          ProductName = ProductNameReader.GetProductName(CurrentProduct),
          SerialiKey = InitialData.SERIALKEY,
          TenantId = TenantIdMapper.GetTenantId(CurrentProduct).Value,
          UpdateDate = DateTime.Now,
          UpdateUserId = UserIdProvider.Get(settingsService)
        };

        var saveRequest = new SaveRequest<ConfUserLogs>();
        saveRequest.Entity = userLog;
        var json = JsonConvert.SerializeObject(saveRequest);
        var client = new HttpClient();
        var request = new HttpRequestMessage
        {
          Method = HttpMethod.Post,
          RequestUri = new Uri("https://api.example/Services/ConfUserLogs/Create")
        };
        // TenantIdMapper result is unwrapped with Value, so a missing tenant throws before
        // sending, and the catch below absorbs it.
        request.Headers.Add("TenantId", TenantIdMapper.GetTenantId(CurrentProduct).Value.ToString());
        request.Headers.Add("X-Api-Key", "YOUR_API_KEY");
        request.Content = new StringContent(json)
        {
          Headers = { ContentType = new MediaTypeHeaderValue("application/json") }
        };

        // A non-success status makes EnsureSuccessStatusCode throw, and the empty catch absorbs
        // it, so logging never fails the page.
        using (var response = await client.SendAsync(request))
        {
          response.EnsureSuccessStatusCode();
          _ = response.IsSuccessStatusCode;
        }
      }
      catch
      {
      }
    }

    public override void Init(object initData)
    {
      base.Init(initData);
      if (initData != null)
      {
        // A non-null initData must be PlayMembers or the cast throws; a null initData leaves
        // CurrentProduct null, and then no timer starts.
        var playMmebers = (PlayMembers) initData;
        CurrentProduct = ProductMapper.ToProduct(playMmebers);
        ProductRetrive = ProductRetriveMapper.ToProductRetrive(playMmebers);
        // Needs CurrentProduct and ProductRetrive set first, since BuildSourceUrl reads both.
        SourceUrl = BuildSourceUrl();
        // Once the page appears, StartTimer runs every 10 seconds for as long as it returns true and
        // the page is shown. Returning false stops the timer for good.
        // The log is sent off the UI thread and not awaited, so the page shows without waiting for
        // the server.
        Task.Run(() => PostUserLog(2));
      }
    }

    string BuildSourceUrl()
    {
      // Expiry is 30 seconds after now, in Unix seconds; if now were 1,000,000,000 seconds, this
      // gives 1,000,000,030 and expires becomes 1,000,000,030,000 milliseconds.
      var expiresInt = (long) (DateTime.UtcNow.AddSeconds(30) - new DateTime(1970, 1, 1)).TotalSeconds;
      var expires = expiresInt * 1000;
      // Decrypts the product's stored data into the resource base, and the product id is appended
      // after a slash.
      var key = bcCrypt.AESDecryption(ProductDataMapper.GetProductData(ProductRetrive), GetDecryptionKey(), false);
      var resourceUrl = string.Format("{0}/{1}", key, IdExtractor.GetId(CurrentProduct));
      var accessKeyId = bcCrypt.AESDecryption(AccessKeyMapper.GetAccessKeyData(ProductRetrive),
        GetDecryptionKey(), false);
      var signedPolicy = new signed_policy_url_generator(resourceUrl, accessKeyId, "Policy", "Signature");
      // The generated policy is URL-encoded so it can sit safely as the policy query value.
      var encodedPath = HttpUtility.UrlEncode(signedPolicy.generate(expires));
      var playerUrl = "https://player.example/play";
      var serialKey = InitialData.SERIALKEY;
      return string.Format("{0}?policy={1}&userId={2}", playerUrl, encodedPath, serialKey);
    }

    string GetDecryptionKey()
    {
      return "YOUR_DECRYPTION_KEY";
    }

    bool StartTimer()
    {
      // Only products that are not offline go through the device tier check; a tier above 1 shows
      // an alert, empties the URL and stops the timer.
      if (!OfflineChecker.IsOffline(CurrentProduct))
      {
        var deviceTier = DeviceTierResolver.Resolve(deviceService);
        if (deviceTier > 1)
        {
          base.CoreMethods.DisplayAlert("しばやんパル検索ネット", "予わせｔメゼタン   ランチり   セキさん", "了解");
          SourceUrl = "";
          return false;
        }
      }

      // Every platform other than WPF passes straight through and keeps the timer running.
      if (Device.RuntimePlatform != Device.WPF)
      {
        return true;
      }

      var operatingSystem = Environment.OSVersion;
      var version = operatingSystem.Version;
      // The process scan runs only on Windows NT with version 6.1; any other version returns true.
      if (operatingSystem.Platform != PlatformID.Win32NT || version.Major != 6 || version.Minor != 1)
      {
        return true;
      }

      foreach (var process in Process.GetProcesses())
      {
        // Titles are lower-cased first, so a window titled "Recorder OBS" matches, shows the
        // warning, empties the URL and stops the timer.
        if (process.MainWindowTitle.ToLower().Contains("obs"))
        {
          base.CoreMethods.DisplayAlert("Warning", "Please close the recording software to continue playback.", "了解");
          SourceUrl = "";
          return false;
        }
      }

      return true;
    }

    protected override void ViewIsAppearing(object sender, EventArgs e)
    {
      base.ViewIsAppearing(sender, e);
      // Called on every appearance, before the timer starts.
      deviceService.SetSecure("");
      if (CurrentProduct != null)
      {
        // StartTimer decides on each tick whether playback may go on.
        playbackTimer.Start(StartTimer);
      }
    }

    protected override void ViewIsDisappearing(object sender, EventArgs e)
    {
      // Clearing the URL first makes any bound player lose its source before the timer stops.
      SourceUrl = "";
      playbackTimer.Stop();
      base.ViewIsDisappearing(sender, e);
    }

    public Command BackCommand
    {
      get
      {
        // A new Command is created on each read; it empties the URL before popping the page.
        return new Command(async () =>
        {
          SourceUrl = "";
          await CoreMethods.PopPageModel(true, true);
        });
      }
    }

    public Command OpenChatv1Command
    {
      get { return new Command(OpenChatv1); }
    }

    public Command OpenChatv2Command
    {
      get { return new Command(OpenChatv2); }
    }

    public Command ReconnectCommand
    {
      get { return new Command(ReconnectAsync); }
    }

    async void ReconnectAsync()
    {
      // A fresh URL gets a new 30-second expiry, then a new usage log is awaited.
      SourceUrl = BuildSourceUrl();
      await PostUserLog(2);
    }

    void OpenChatv1()
    {
      // When chat is unavailable the command does nothing.
      if (ChatAvailability.IsUnavailable())
      {
        return;
      }

      webService.OpenChatv1(ProductRetrive);
    }

    void OpenChatv2()
    {
      if (ChatAvailabilityV2.IsUnavailable())
      {
        return;
      }

      // Reads IdExtractor's result with Value, so a product without an id throws here.
      webService.OpenChatv2(IdExtractor.GetId(CurrentProduct).Value.ToString(), UserIdProvider.Get(settingsService).ToString());
    }
  }
}
