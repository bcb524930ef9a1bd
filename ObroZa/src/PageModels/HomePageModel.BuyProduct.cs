/*
 * Decides what happens when a product is chosen for purchase, and opens a product's discussion
 * page. BuyProduc runs a fixed chain of checks (payment platform, purchasability, end date,
 * payment mode, subscription flag), and the first one that matches shows an alert and usually
 * stops. After that, comma-separated tags in ForeignProductCode and the kind of device set a
 * status code that decides between pushing ProductPageModel and showing a refusal alert. Along the
 * way it stores the product's module and content structure through productService when nothing is
 * stored yet. ShowNotification builds a discussion query string from the stored session values and
 * the product, then pushes ShowDiscussionPageModel.
 */
using System;
using System.Linq;
using FreshMvvm;
using ObroZa.Contracts;
using ObroZa.Models;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ObroZa.PageModels
{
    public partial class HomePageModel : FreshBasePageModel
    {
        /// <summary>
        /// async void, so the caller cannot await it and any exception escapes to the
        /// synchronization context rather than to the caller.
        /// </summary>
        private async void BuyProduc(Product product)
        {
            // The platform checks come before the IsPurchashable check, so a product on platform
            // 2, 4 or 5 always gets its platform alert, even when it is not purchasable.
            if (product.PaymentPlatform == 2)
            {
                await CoreMethods.DisplayAlert(Resx.Resources.AppName, Resx.Resources.ObroZa, Resx.Resources.OK);
                return;
            }
            else if (product.PaymentPlatform == 4)
            {
                await CoreMethods.DisplayAlert("Paddle", Resx.Resources.PaddlePurchase, Resx.Resources.OK);
                return;
            }
            else if (product.PaymentPlatform == 5)
            {
                await CoreMethods.DisplayAlert(Resx.Resources.Flow, Resx.Resources.FlowPurchase, Resx.Resources.OK);
                return;
            }
            else if (!product.IsPurchashable)
            {

                await CoreMethods.DisplayAlert(Resx.Resources.MessageErrorTitle, $"{product.Name} não possui requisitos para compra. {product.EndAt}", Resx.Resources.OK);
                return;
            }
            else if (product.EndAt != null)
            {
                // This branch shows an alert but does not return, so the checks below still run.
                // TimeSpan.Days truncates: an end 2 days 20 hours away is reported as 2, and an
                // end already past gives zero or a negative number.
                var now = DateTime.Now;
                var diff = product.EndAt.Value - now;

                var dateNow = diff.Days;
                await CoreMethods.DisplayAlert("Oferta por tempo limitado", $"Você ainda pode comprar \"{product.Name}\" por {dateNow} dia(s).", Resx.Resources.OK);

            }

            if (product.PaymentMode == "PayAtDelivery")
            {
                await CoreMethods.DisplayAlert("Pagamento", $"{product.Name} deve ser pago após a entrega do material.", Resx.Resources.OK);
                return;
            }

            if (product.IsSuscriptionOnly)
            {
                await CoreMethods.DisplayAlert("Atenção", "Você deve adquir o seu plano para baixar o Material.", Resx.Resources.OK);
                return;
            }

            // A null code becomes an empty array, so no tag matches. Tags must match a whole
            // comma-separated piece exactly, and spaces around commas are not trimmed.
            var words = product.ForeignProductCode?.Split(',') ?? new string[] { };
            var Refound = words.Contains("#habMobRefound");
            // 0 means no tag applies. The refund tag (1) overrides everything else. On the app the
            // result is 4 or 2, and off the app only 2 or 0 can be set.
            var statusCash = 0;

            if (Refound)
            {
                statusCash = 1;
            }
            else if (UtilityService.IsApp(Xamarin.Forms.DependencyService.Get<IDeviceService>()))
            {
                if (words.Contains("#tag-placeholder-a"))
                {
                    statusCash = 4;
                }
                else
                {
                    statusCash = 2;
                }
            }
            else if (words.Contains("#tag-placeholder-b"))
            {
                statusCash = 2;
            }

            int oldCountModules = productService.GetModulesDbCount(product.Id);
            int oldCountContents = productService.GetContentsDbCount(product.Id);

            // On the web, a product with no stored modules or contents stops here. On other
            // devices the structure is saved first, and the flow goes on.
            if (oldCountModules + oldCountContents == 0 && UtilityService.IsWeb(Xamarin.Forms.DependencyService.Get<IDeviceService>()))
            {
                  await CoreMethods.DisplayAlert("Baixando produto ...", "Este produto ainda está baixando o material, tente novamente mais tarde.", Resx.Resources.OK);
                  return;
            } else if (oldCountModules + oldCountContents == 0){
                
                 // grava o a estrutura base desse produto, caso o usuário compre mais tarde, usaremos esse cache para saber as contagens de módulos e conteúdos
                await productService.SetModules(product.Id, product.ProductModuleS3FilePath);
                await productService.SetContents(product.Id, product.ProductS3FilePath);
            }

            // Status 1 opens the product page on any device, skipping the device-specific rules
            // below.
            if (statusCash == 1)
            {
                await CoreMethods.PushPageModel<ProductPageModel>(product, true);
                return;
            }

            if (UtilityService.IsApp(Xamarin.Forms.DependencyService.Get<IDeviceService>()))
            {
                // On the app only status 2 opens the product, so a product carrying the first tag
                // (status 4) is refused here.
                if (statusCash != 2)
                {
                    await CoreMethods.DisplayAlert("Atenção", "Produto Indisponível para compra.", Resx.Resources.OK);
                    return;
                }
                else
                {
                    await CoreMethods.PushPageModel<ProductPageModel>(product, true);
                    return;
                }
            }
            else
            {
                // Off the app the check accepts 4 or 2, but only 2 can be set above, so an
                // untagged product (0) gets the message that the content is in the app.
                if (statusCash != 4 && statusCash != 2)
                {
                    await CoreMethods.DisplayAlert("Atenção", "O conteúdo estará disponível no aplicativo.", Resx.Resources.OK);
                    return;
                }
                else
                {
                    await CoreMethods.PushPageModel<ProductPageModel>(product, true);
                    return;
                }
            }
        }


        private async void ShowNotification(Product product)
        {
            var sessionId = settingsService.AuthAccessToken;
            var userId = settingsService.UserId;
            var userName = settingsService.Username;
            var email = settingsService.Email;
            var appId = 156;
            var locale = await settingsService.GetValueOrDefaultLocale();
            var displayName = settingsService.DisplayName ?? settingsService.Username;
            // Only the display name is URL-encoded. The other values go into the query string
            // exactly as stored.
            displayName = System.Web.HttpUtility.UrlEncode(displayName);
            // .Value throws InvalidOperationException when BlogHeaderId is null.
            var discussions = product.BlogHeaderId.Value;
            var destination = string.Format("Discussions?Id={0}&UserId={1}&UserName={2}&Email={3}&AppId={4}&DiscussionCode={5}&Locale={6}&Name={7}", sessionId, userId, userName, email, appId, discussions, locale, displayName);
            await CoreMethods.PushPageModel<ShowDiscussionPageModel>(destination, false);
        }
    }
}
