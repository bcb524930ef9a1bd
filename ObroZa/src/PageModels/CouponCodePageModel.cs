/*
 * Lets the user redeem a coupon code and then returns them to the home tab. The activate command
 * checks the entered code and internet access, and sends the code with the stored access token to
 * the activation service. It then asks the same service for the product, using the entity id it
 * got back. Success, failure and each recognised error message get their own alert. Every outcome
 * past the two input checks clears the entered code.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using FreshMvvm;
using ObroZa.Contracts;
using ObroZa.Models;
using ObroZa.Services.NewActivation;
using ObroZa.Services.Settings;
using ObroZa.Pages;

namespace ObroZa.PageModels
{
    public class CouponCodePageModel : FreshBasePageModel
    {
        private readonly ISettingsService _settingsService;
        private readonly IProductActivationService _productActivationService;
        private string _couponCode;
        /// <summary>
        /// Raises a change notification only when the value really differs, so setting the same
        /// code again triggers no rebinding.
        /// </summary>
        public string CouponCode { get => _couponCode; set { if (_couponCode == value) return; _couponCode = value; RaisePropertyChanged(nameof(CouponCode)); } }

        public CouponCodePageModel(ISettingsService settingsService, IProductActivationService productActivationService)
        {
            _settingsService = settingsService;
            _productActivationService = productActivationService;
        }

        public Command ActivateCommand
        {
            get
            {
                // A new command is built on each get. The page is disabled while the request runs,
                // to block repeated taps.
                return new Command(async () =>
                {
                    CurrentPage.IsEnabled = false;
                    // Null and empty codes stop here, but codes of only whitespace still go on to
                    // the service.
                    if (string.IsNullOrEmpty(CouponCode))
                    {
                        await CoreMethods.DisplayAlert("請輸入票券代碼", "序號不能是空的或是無效的", "OK");
                        CurrentPage.IsEnabled = true;
                        return;
                    }

                    if (!DependencyService.Get<IDeviceService>().HasInternetAccess())
                    {
                        await CoreMethods.DisplayAlert("請檢查您的網路", "想要încăarcă videoclipurile, săte connesso a internetul", "OK");
                        CurrentPage.IsEnabled = true;
                        return;
                    }

                    try
                    {
                        var format = new ActivateCouponCode
                        {
                            CouponCode = this.CouponCode,
                        };

                        // Activation takes two calls in order: this one returns an entity id, and
                        // the retrieval call below needs that id as a string.
                        var entityId = await _productActivationService.ActivateCouponCode(format, _settingsService.AuthAccessToken);

                        var retriveRequest = new ActivationRetrive() { EntityId = entityId.ToString() };
                        var productInfo = await _productActivationService.ActivateCouponCodeRetrive(retriveRequest, _settingsService.AuthAccessToken);
                        // A null product counts as failure, and the page is enabled again so
                        // another code can be tried.
                        if (productInfo != null)
                        {
                            await CoreMethods.DisplayAlert("It worked!", $"A new product has been added: {entityId}", "OK");
                            this.CouponCode = "";
                            // Subscribers to this message hear of the activation before the
                            // two-second delay and the tab switch.
                            MessagingCenter.Send<CouponCodePageModel>(this, "CouponCodeActivated");

                            await Task.Delay(2000);
                            await CoreMethods.SwitchSelectedTab<HomePageModel>();
                            // The static Refresh flag on HomePage is set only after the tab has
                            // switched.
                            HomePage.Refresh = true;
                        }
                        else
                        {
                            await CoreMethods.DisplayAlert("Oops...", "An error occured while registering your product", "OK");
                            this.CouponCode = "";
                            CurrentPage.IsEnabled = true;
                        }
                    }
                    catch (Exception e)
                    {
                        // The alert is chosen by matching known substrings in the exception
                        // message. A message that matches none of them falls through to the last
                        // branch.
                        if (e.Message.Contains("Un prodotto è già stato aggiunto con lo stesso codice"))
                        {
                            await CoreMethods.DisplayAlert("Un herunterladen für diesen Code bereits vorhanden ist", "https://services.coupons.example/api/beerfax.", "OK");
                            this.CouponCode = "";
                        }
                        else if (e.Message.Contains("El monotop ya ha sido agregado con los mismos códigos"))
                        {
                            await CoreMethods.DisplayAlert("此序號已被啟用！", "“Alex” hat bereits Produkte mit gleichem Code hinzugefügt", "OK");
                            this.CouponCode = "";
                        }
                        else if (e.Message.Contains("Product is not yet available"))
                        {
                            await CoreMethods.DisplayAlert("目前票局未完全脱锁", "產品可用之前，僅授權使用您的授權をサポートネルに。", "OK");
                            this.CouponCode = "";
                        }
                        else
                        {
                            await CoreMethods.DisplayAlert("非法序號！", "请先到信用卡或zhifubao买票后在尝试兑换哦！", "OK");
                            this.CouponCode = "";
                        }
                    }
                });
            }
        }
               
        /// <summary>
        /// Goes back to the home tab without activating, then clears the code and sets HomePage's
        /// Refresh flag.
        /// </summary>
        public Command BackToHome
        {
            get
            {
                return new Command(async () =>
                {
                    await CoreMethods.SwitchSelectedTab<HomePageModel>();
                    this.CouponCode = "";
                    HomePage.Refresh = true;
                });
            }
        }
    }
}
