using Microsoft.AppCenter.Crashes;
using ObroZa.Contracts;
using ObroZa.Models;
using ObroZa.Services.Settings;
using ObroZa.Services.Products;
using ObroZa.WPF.Services;
using ObroZa.Database;
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using Xamarin.Forms;

namespace ObroZa.WPF.Pages
{
    /// <summary>
    /// Interaction logic for QueryPage.xaml
    /// </summary>
    public partial class QueryPage : Window
    {
        public string Query
        {
            get
            {
                return this.textboxquery.Text;
            }
            set
            {
                this.textboxquery.Text = value;
            }
        }

        private ILocalDataService _localDataService;
        private SettingsService p;
        private readonly DeviceService w;

        /// <summary>
        /// The services are resolved once, when the window is constructed. The null checks always
        /// pass because the fields start out as null.
        /// </summary>
        public QueryPage()
        {
            this.InitializeComponent();
            p = new SettingsService();

            if (_localDataService == null)
            {
                _localDataService = FreshMvvm.FreshIOC.Container.Resolve<ILocalDataService>();
            }

            w = new DeviceService();

            if (_productService == null)
            {
                _productService = FreshMvvm.FreshIOC.Container.Resolve<IProductService>();
            }
        }

        IProductService _productService;
        private string _idXamarin;

        /// <summary>
        /// Every outcome closes the window: no internet, success, or failure.
        /// </summary>
        private async void OK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The internet check runs first, so nothing is sent while offline.
                if (!Xamarin.Forms.DependencyService.Get<IDeviceService>().HasInternetAccess())
                {
                    MessageBox.Show("Positive Train Control Base requires an activated license and an internet connection.", "No Internet Connection");
                    this.Close();
                    return;
                }

                // Apart from the typed text, the product, content and timestamp come from shared
                // InitialData. They describe whatever was opened most recently.
                var query = new ContentQuery()
                {
                    UserId = p.UserId,
                    UserName = p.Username,
                    TenantId = p.TenantId,
                    ProductId = InitialData.ProductId,
                    ProductName = InitialData.ProductName,
                    ContentId = InitialData.ContentId,
                    ContentName = InitialData.ContentName,
                    Query = textboxquery.Text,
                    QueryTimeStamp = InitialData.timestamp.ToString()
                };

                // The query is sent with the stored access token. The success message appears only
                // after the call has completed.
                await _productService.CreateQuery(query, p.AuthAccessToken);
                MessageBox.Show("Your query has been submitted.", "Submit Query");
                this.Close();
			}
            catch (Exception ex)
            {
                // Any failure shows only the exception message, and then the window closes, so the
                // typed text is lost.
                MessageBox.Show(ex.Message, "Submit Query Failed!");
                this.Close();
            }
        }

		private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }   
    }
}
