/*
 * Collects a tag name typed by the user and saves it as a new content tag. OK_Click checks
 * internet access through the Xamarin.Forms DependencyService, then builds a ContentTag from the
 * stored user settings, the static InitialData product and content values, and the text box. It
 * sends the tag with the access token. Each path through OK_Click (no connection, success or
 * exception) shows a message box and then closes the window, and No_Click closes without saving.
 */
using FreshMvvm;
using ObroZa.Contracts;
using ObroZa.Database;
using ObroZa.Models;
using ObroZa.Services.Products;
using ObroZa.Services.RequestProvider;
using ObroZa.Services.Settings;
using ObroZa.WPF.Services;
using System;
using System.Windows;
using System.Windows.Controls;
using Xamarin.Forms;

namespace ObroZa.WPF.Pages
{
    /// <summary>
    /// Interaction logic for TaggingPage.xaml
    /// </summary>
    public partial class TaggingPage : System.Windows.Window
    {
        private ILocalDataService _localDataService;
        private readonly SettingsService settings;
        private IProductService _productService;
        private IRequestProvider _requestProvider;
        private readonly DeviceService _deviceService;
        public string TagName { get; set; }
        private string _decryptedsource;
        public TaggingPage()
        {
            InitializeComponent();
            settings = new SettingsService();
           
            if (_localDataService == null)
                _localDataService = FreshMvvm.FreshIOC.Container.Resolve<ILocalDataService>();
            _deviceService = new DeviceService();
            if (_productService == null)
                _productService = FreshMvvm.FreshIOC.Container.Resolve<IProductService>();
        }

        private async void OK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!DependencyService.Get<IDeviceService>().HasInternetAccess())
                {
                    MessageBox.Show("No Internet Found!", "ObroZa");
                    this.Close();
                    return;
                }

                // The tag name is taken exactly as typed, and an empty text box is not rejected
                // here.
                ContentTag item = new ContentTag{ UserId = settings.UserId,
                UserName = settings.Username, TenantId = settings.TenantId,
                ProductId = InitialData.ProductId, ProductName = InitialData.ProductName,
                ContentId = InitialData.ContentId,ContentName = InitialData.ContentName,
                TagName = textboxtags.Text,TagTimeStamp = InitialData.timestamp.ToString()};

                // Awaiting the call means a failed request jumps to the catch block before the
                // success message can appear.
                await _productService.CreateTag(item, settings.AuthAccessToken);
               
                MessageBox.Show("Tag saved.", "ObroZa");
                this.Close();

            }
            catch(Exception exc)
            {
                // The window closes after any error, so the typed tag name is discarded and the
                // user must reopen the page to retry.
                MessageBox.Show(exc.Message, "ObroZa");
                this.Close();
            }

        }

        private void No_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
