using ObroZa.PageModels;
using Xamarin.Forms;

namespace ObroZa.Pages
{
    public partial class HomePage : ContentPage
    {
        /// <summary>
        /// Set by the screens that change the activated products; the next time this page appears
        /// it reloads them.
        /// </summary>
        public static bool Refresh;

        public HomePage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (Refresh && BindingContext is HomePageModel pageModel)
            {
                Refresh = false;
                pageModel.ReverseInit(true);
            }
        }

        void OnProductTapped(object sender, ItemTappedEventArgs e) => (BindingContext as HomePageModel)?.TappedCommand.Execute(e.Item);
    }
}
