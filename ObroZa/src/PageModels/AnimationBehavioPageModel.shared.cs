/*
 * Holds the view state for a page that receives a Product as its navigation data. Init marks the
 * page busy and stores that product. Each setter raises a change notification only when the new
 * value differs, so bound views refresh just on real changes. Both commands return the navigation
 * stack to its root page without reading the product, the query or the injected services.
 */
using ObroZa.Pages;

namespace ObroZa.PageModels
{
    using Models;
    using ObroZa.FormsVideoLibrary;
    using ObroZa.Services.Navigation;
    using ObroZa.Services.Products;
    using ObroZa.Services.RequestProvider;
    using ObroZa.Services.Settings;
    using System;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using FreshMvvm;
    using Xamarin.Forms;

    public class CommentPageModel : FreshBasePageModel
    {
        private bool _isRunning;
        private readonly ISettingsService _settingsService;
        private readonly IProductService _productService;
        private string _query;
        private string _title;
        private VideoPlayer _videoPlayer;
        private Product _product;

        private PlayMembers _playMembers;
        public bool IsRunning
        {
            get => _isRunning;
            set
            {
                // No event is raised when the value is unchanged, so assigning true while already
                // true is silent.
                if (_isRunning == value)
                    return;

                _isRunning = value;
                RaisePropertyChanged(nameof(IsRunning)); ;
            }
        }

        public string Query
        {
            get => _query;
            set
            {
                // Ordinal comparison is case-sensitive and treats null and "" as different, so
                // either swap still notifies.
                if (string.Equals(_query, value, StringComparison.Ordinal))
                    return;

                _query = value;
                RaisePropertyChanged();
            }
        }
        public string Title
        {
            get => _title;
            set
            {
                if (string.Equals(_title, value, StringComparison.Ordinal))
                    return;

                _title = value;
                RaisePropertyChanged(nameof(Title));
            }
        }



        public VideoPlayer videoPlayer
        {
            get => _videoPlayer;
            set
            {
                // The static Equals copes with null on either side and otherwise uses the type's
                // own Equals, so re-assigning the same instance raises nothing.
                if (Equals(_videoPlayer, value))
                    return;

                _videoPlayer = value;
                RaisePropertyChanged(nameof(videoPlayer));
            }
        }


        public Product Product
        {
            get => _product;
            set
            {
                if (Equals(_product, value))
                    return;

                _product = value;
                base.RaisePropertyChanged();
                RaisePropertyChanged(nameof(Product)); 
            }
        }
        public PlayMembers playMembers
        {
            get => _playMembers;
            set
            {
                if (Equals(_playMembers, value))
                    return;

                _playMembers = value;
                base.RaisePropertyChanged();
                RaisePropertyChanged(nameof(playMembers));
            }
        }

        public CommentPageModel(ISettingsService settingsService, IProductService productService)
        {
            _settingsService = settingsService;
            _productService = productService;
        }

        public override void Init(object initData)
        {
            base.Init(initData);
            // The busy flag is set before Product, so bindings see it change first.
            IsRunning = true;
            // The cast throws InvalidCastException if the navigation data is any other type. Null
            // passes through and, since Product starts null, raises no event.
            Product = (Product)initData;
        }


        /// <summary>
        /// Because this is expression-bodied, each read builds a new Command.
        /// </summary>
        public Command SubmitCommand => new Command(async () =>
        {
            await CoreMethods.PopToRoot();
        });
       
        public Command CancelCommand => new Command(async () => await CoreMethods.PopToRoot());
    }
}
