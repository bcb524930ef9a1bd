/*
 * Shows a window that lists the current user's content tags and records which one is selected. The
 * constructor builds the settings, resolves the local data and product services from the FreshIOC
 * container, and subscribes to Loaded. The Loaded handler awaits the tag list from the product
 * service using the stored token and user id, then binds it to the list view. Selection changes
 * copy the chosen row into SelectedItem, and the back button closes the window.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using FreshMvvm;
using ObroZa.Contracts;
using ObroZa.Database;
using ObroZa.Models;
using ObroZa.Services.Products;
using ObroZa.Services.Settings;
using ObroZa.WPF.Services;

namespace ObroZa.WPF.Pages
{
    /// <summary>
    /// Interaction logic for TaggingListPage.xaml
    /// </summary>
    public partial class TaggingListPage : Window
    {
        private readonly ILocalDataService _localDataService;
        private readonly SettingsService settings;
        private readonly DeviceService _deviceService;
        private List<ContentTag> _contentTags;
        private List<ContentTag> _contenttagslist;
        private readonly IProductService _productService;
        private ContentTag _selectedItem;
        private int _contentId;

        public List<ContentTag> ContentTags
        { get { return _contentTags; }
            set { _contentTags = value; }
        }
        public List<ContentTag> ContentTagsList
        {
            get { return _contenttagslist; }
            set { _contenttagslist = value; }
        }
        public ContentTag SelectedItem
        {
            get { return _selectedItem; }
            set { _selectedItem = value; }
        }
        public int ContentId
        {
            get { return _contentId; }
            set { _contentId = value; }
        }
        public TaggingListPage()
        {
            InitializeComponent();
            settings = new SettingsService();
            if (_localDataService == null)
                _localDataService = FreshMvvm.FreshIOC.Container.Resolve<ILocalDataService>();
            _deviceService = new DeviceService();
            if (_productService == null)
                _productService = FreshMvvm.FreshIOC.Container.Resolve<IProductService>();
            Loaded += TaggingListPage_Loaded;
          
        }

        /// <summary>
        /// Runs on every Loaded event, fetching the list with the stored access token and user id;
        /// a failed request is caught and reported here, since the handler is async void.
        /// </summary>
        private async void TaggingListPage_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                ContentTags = await _productService.ListTag(settings.AuthAccessToken, settings.UserId);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message);
                // Returning here leaves ItemsSource untouched, so the list keeps its previous
                // contents, which are empty on the first load.
                return;
            }
            // Both properties now refer to the same list instance, so a change made through one is
            // visible through the other.
            ContentTagsList = ContentTags;
            // A plain List does not raise collection change notifications, so later edits to it
            // only show after ItemsSource is assigned again.
            tagListView.ItemsSource = ContentTagsList;

        }

        private void back_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void LV_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The as casts give null when the sender is not a ListView or the selection is
            // cleared, so SelectedItem becomes null in those cases.
            ContentTag listView = (sender as ListView)?.SelectedItem as ContentTag;
            SelectedItem = listView;
        }
    }
}
