using System.Collections.Specialized;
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

        /// <summary>
        /// The product info card is shown in the page's card frame; the list asks again whether more
        /// products can be loaded whenever the list or the total changes.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (BindingContext is HomePageModel pageModel)
            {
                pageModel.SetLabel(InfoCard);
                void ListChanged(object sender, NotifyCollectionChangedEventArgs e) => pageModel.LoadMoreItemsCommand.ChangeCanExecute();
                pageModel.Products.CollectionChanged += ListChanged;
                pageModel.PropertyChanged += (sender, e) =>
                {
                    if (e.PropertyName == nameof(HomePageModel.Products))
                        pageModel.Products.CollectionChanged += ListChanged;
                    if (e.PropertyName == nameof(HomePageModel.TotalProducts) || e.PropertyName == nameof(HomePageModel.Products))
                        pageModel.LoadMoreItemsCommand.ChangeCanExecute();
                };
            }
        }

        void OnProductTapped(object sender, ItemTappedEventArgs e) => (BindingContext as HomePageModel)?.TappedCommand.Execute(e.Item);
    }
}
