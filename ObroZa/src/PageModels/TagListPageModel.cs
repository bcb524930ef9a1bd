using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

using ObroZa.Helpers;
using ObroZa.Database;
using ObroZa.Models;

using FreshMvvm;
using ObroZa.Services.RequestProvider;
using ObroZa.Services.Settings;
using ObroZa.Services.Products;
using MonkeyCache.LiteDB;
using Xamarin.Forms.Internals;


namespace ObroZa.PageModels
{
    /// <summary>
    /// Page model for a tag list with search. ContentTags is the list that changes on screen, and
    /// ContentTagsList is the source each search filters, so narrowing the results never loses
    /// tags.
    /// </summary>
    public class TagListPageModel :FreshBasePageModel
    {
        private readonly ILocalDataService localdataService;
        private readonly ISettingsService _settingsService;
        private readonly IProductService _productService;
        private List<ContentTag> contentTags;
        private List<ContentTag> contentTagsList;
        private string searchedTag;
        private PlayMembers _playMembers;
        private bool isRunning;
        public List<ContentTag> ContentTags { get => contentTags;
            set {
                // Static object.Equals on lists compares references, so assigning a new list with
                // the same contents still raises PropertyChanged, but re-assigning the same
                // instance does not.
                if (Equals(ContentTags, value))
                    return;
                contentTags = value;
                RaisePropertyChanged(nameof(ContentTags));
            }
        }
        public List<ContentTag> ContentTagsList { get => contentTagsList;
            set {
                if (Equals(ContentTagsList, value))
                    return;
                contentTagsList = value;
                RaisePropertyChanged(nameof(ContentTagsList));

            }
        }

        public string SearchedTag { get => searchedTag;
            set {
                // Ordinal comparison is case-sensitive, so changing only the case of the term (for
                // example "tag" to "Tag") still stores the new text and raises a change.
                if (string.Equals(searchedTag, value, StringComparison.Ordinal))
                    return;
                searchedTag = value ;
                RaisePropertyChanged(nameof(SearchedTag));

            }
        }

        public PlayMembers playMembers { get => _playMembers;
            set {
                if (Equals(_playMembers, value))
                    return;
                _playMembers = value;
                base.RaisePropertyChanged(nameof(playMembers));
            }
        }

        public bool IsRunning { get => isRunning;
            set {

                if (isRunning == value)
                    return;
                isRunning = value;
                RaisePropertyChanged(nameof(IsRunning));
            }
        }

        /// <summary>
        /// The services are only stored here. Nothing is loaded until Init runs.
        /// </summary>
        public TagListPageModel( ISettingsService settingsService, IProductService productService, ILocalDataService localDataService)
        {
            _settingsService = settingsService;
            localdataService = localDataService;
            _productService = productService;
        }
        /// <summary>
        /// The signed-in user's tags, as the server holds them; the full list stays in ContentTagsList.
        /// A failed request is shown in an alert, since Init is async void.
        /// </summary>
        public override async void Init(object initData)
        {
            base.Init(initData);
            try
            {
                // The request is sent with the access token and user id read from settings at the
                // time Init runs.
                ContentTags = await _productService.ListTag(_settingsService.AuthAccessToken, _settingsService.UserId);
            }
            catch (Exception ex)
            {
                await CoreMethods.DisplayAlert("Error", ex.Message, "OK");
                // Returning here skips the copy below, so ContentTagsList keeps whatever value it
                // had before the failed request.
                return;
            }
            // Both properties now refer to the same list instance. Searches assign new lists built
            // by ToList, so this shared list is never modified by filtering.
            ContentTagsList = ContentTags;
        }

        /// <summary>
        /// Each read of this property builds a new Command around GoBack.
        /// </summary>
        public Command BackCommand => new Command(GoBack);
        private async void GoBack()
        {
            // This returns to the root of the navigation stack, not just the previous page.
            await CoreMethods.PopToRoot();
        }


        public Command SearchContentCommand => new Command(SearchButtonAction);
        private void SearchButtonAction()
        {
            // A null or empty term shows the full list again.
            if (string.IsNullOrEmpty(SearchedTag)) {

                ContentTags = ContentTagsList;
                return;
            }

            // Matching uses each tag's ToString text, lowercased on both sides, so case is
            // ignored. Each search filters the full list, ContentTagsList.
            ContentTags = ContentTagsList.Where(o => o.ToString().ToLower().Contains(SearchedTag.ToLower())).ToList();
        }
    }
}
