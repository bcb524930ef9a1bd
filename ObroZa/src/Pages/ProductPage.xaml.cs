using ObroZa.Models;
using ObroZa.PageModels;
using Xamarin.Forms;

namespace ObroZa.Pages
{
    public partial class ProductPage : ContentPage
    {
        public ProductPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The list asks again whether more items can be loaded whenever the total changes.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (BindingContext is ProductPageModel pageModel)
                pageModel.PropertyChanged += (sender, e) =>
                {
                    if (e.PropertyName == "PageSize")
                        pageModel.LoadMoreItemsCommand.ChangeCanExecute();
                };
        }

        /// <summary>
        /// A module opens its modules and contents; a content opens its details.
        /// </summary>
        void OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (!(BindingContext is ProductPageModel pageModel))
                return;
            if (e.Item is Module module)
                pageModel.UnTappedCommand.Execute(module);
            else
                pageModel.ItemClickedCommand.Execute(e.Item);
        }
    }
}
