/*
 * Handles product actions on the home page: opening a live training session after several checks,
 * pushing the activation page, and filling a detail panel for a product.
 * OnSetupLiveTrainingSelected first checks the device and the start date, then works out the
 * meeting window for meeting types 2 and 3 and either joins the meeting or shows an alert.
 * BuildMessage writes summary text and buttons into the shared layout and then sets Show, so the
 * panel's content is ready before it is shown.
 */
using FreshMvvm;
using System;
using System.Linq;
using System.Text;
using Xamarin.Forms;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using ObroZa.Helpers;
using ObroZa.Models;
using ObroZa.Contracts;
using ObroZa.Pages;
using ObroZa.Services;

namespace ObroZa.PageModels
{
    public partial class HomePageModel : FreshBasePageModel
    {
        /// <summary>
        /// Runs its checks in order and stops at the first one that fails, so a product bound to
        /// another device never reaches the date or meeting checks.
        /// </summary>
        async void OnSetupLiveTrainingSelected(Models.Product product)
        {
            // Compares the product's stored device key with the Id reported by the current device
            // service.
            if ((product.DeviceKey != DependencyService.Get<IDeviceService>().Id()))
            {
                await CoreMethods.DisplayAlert("Cambio de dispositivo", "Este ejercicio está vinculado a otro dispositivo.", "Aceptar");
                return;
            }
            if (!DeviceChecks.hme(DependencyService.Get<IDeviceService>()))
            {
                await CoreMethods.DisplayAlert(StringResources.hlm(23807), StringResources.hlm(23757), StringResources.hlm(23589));
                return;
            }
            // Before the batch start date, only a notice with the start date and start time is
            // shown, and no meeting type is examined.
            if (DateTime.Now < DateTime.Parse(product.ProductBatchStartDate))
            {
                DateTime ProductBatchStartDate = DateTime.Parse(product.ProductBatchStartDate);
                string start_date = ProductBatchStartDate.ToString("yyyy-MM-dd HH:mm:ss");
                await this.CoreMethods.DisplayAlert(StringResources.hlm(23586), string.Format(StringResources.hlm(23568), start_date, product.ProductStartTime), "Aceptar");
            }
            else
            {
                // Only meeting types 2 and 3 have a case, so any other value falls through the
                // switch and nothing happens.
                int meetingType = Convert.ToInt16(product.ProductMeetingType);
                switch (meetingType)
                {
                    case 2:
                    case 3:
                        // Each bound adds a time of day to a batch date, so the window runs from
                        // the start date at ProductStartTime to the end date at ProductEndTime.
                        DateTime start_meet = DateTime.Parse(product.ProductBatchStartDate) + TimeSpan.Parse(product.ProductStartTime);
                        DateTime end_meet = DateTime.Parse(product.ProductBatchEndDate) + TimeSpan.Parse(product.ProductEndTime);
                        // ProductStartTime is parsed on its own here and compared with the current
                        // moment.
                        if (DateTime.Now < DateTime.Parse(product.ProductStartTime))
                        {
                            DateTime meet_date = DateTime.Parse(product.ProductBatchStartDate);
                            string first_date = meet_date.ToString("yyyy-MM-dd HH:mm:ss");
                            meet_date = DateTime.Parse(product.ProductBatchStartDate);
                            string second_date = meet_date.ToString("yyyy-MM-dd HH:mm:ss");
                            await CoreMethods.DisplayAlert(StringResources.hlm(23629), string.Format(StringResources.hlm(9135), product.ProductStartTime, product.ProductEndTime, first_date, second_date), StringResources.hlm(9021));
                        }
                        else
                        if (DateTime.Compare(start_meet, DateTime.Now) != DateTime.Compare(DateTime.Now, end_meet))
                        {
                            await this.CoreMethods.DisplayAlert(StringResources.hlm(9018), StringResources.hlm(9001), StringResources.hlm(8889));
                        }
                        else if (DateTime.Now >= DateTime.Parse(product.ProductStartTime) && DateTime.Now <= DateTime.Parse(product.ProductEndTime))
                        {
                            this.JoinMeeting(product);
                        }
                        else
                        {
                            await this.CoreMethods.DisplayAlert(StringResources.hlm(9018), StringResources.hlm(9001), StringResources.hlm(8889));
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// The true argument asks FreshMvvm to push the activation page model modally.
        /// </summary>
        async void PushNewActivation()
        {
            await this.CoreMethods.PushPageModel<NewActivationPageModel>(true);
        }

        /// <summary>
        /// Fills the shared layout with the product's name, a text block built from five formatted
        /// resource strings, and up to three buttons.
        /// </summary>
        async void BuildMessage(Models.Product product)
        {
            // The context carries this page model and the product, so the button commands bound to
            // its methods act on both.
            var context = new ProductLinkContext();
            context.Page = this;
            context.product = product;
            var msg = new StringBuilder();
            msg.Append(string.Format(StringResources.hlm(20597), SerialKeyProvider.hpw(context.product)));
            msg.Append(string.Format(StringResources.hlm(20504), ProductDurationReader.hye(context.product)));
            msg.Append(string.Format(StringResources.hlm(20489), ProductCodeReader.hyg(context.product)));
            msg.Append(string.Format(StringResources.hlm(20610), ProductNameReader2.hxy(context.product)));
            msg.Append(string.Format(StringResources.hlm(20720), ProductNameProvider2.hyc(context.product)));
            // The link button appears only when ProductNoteChecker.hya returns a non-empty string
            // for the product.
            context.IsLinkEnabled = !string.IsNullOrEmpty(ProductNoteChecker.hya(context.product));
            layout.Content = new StackLayout
            {
                Children = {
                        new Label { Text = product.Name, TextColor = Color.Navy, FontSize=20, FontAttributes=FontAttributes.Bold, Margin = new Thickness(0, 0,0,10) },
                        new Label { Text = msg.ToString(), FontSize=15 },
                        new StackLayout{
                            Orientation=StackOrientation.Horizontal,
                            HorizontalOptions = LayoutOptions.Center,
                            VerticalOptions =LayoutOptions.Center,
                            Children={
                                new Button{
                                    Text = StringResources.hlm(20581), TextColor=Color.Navy, BorderWidth=2,
                                    HeightRequest=60, WidthRequest=80, CornerRadius=2, BorderColor=Color.DodgerBlue,
                                    IsVisible = context.IsLinkEnabled,
                                    Command = new Command(context.OpenProductLink)
                                },
                                new Button{
                                    Text = StringResources.hlm(20575), TextColor=Color.Navy, BorderWidth=2,
                                    HeightRequest=60, WidthRequest=80, CornerRadius=2, BorderColor=Color.DodgerBlue,
                                    IsVisible = context.product.DeviceKey == InitialData.device_key,
                                    Command = new Command(context.HideAndPurchase)
                                },
                                new Button{
                                    Text = StringResources.hlm(20560), TextColor=Color.Navy, BorderWidth=2,
                                    HeightRequest=60, WidthRequest=80, CornerRadius=2, BorderColor=Color.DodgerBlue,
                                    Command = new Command(ResetShow)
                                }
                            }
                        }
                    }
            };
            // Show is set only after layout.Content has been replaced, so the panel appears with
            // the new product's content.
            Show = true;
        }
    }
}
