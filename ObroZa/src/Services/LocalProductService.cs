/*
 * Caches each user's products, and each product's modules and contents, in LiteDB collections and
 * serves them in pages. A refresh downloads the full list from the product service, drops and
 * recreates the collection, and re-queries the page. Otherwise each read first queries the local
 * collection when the device is offline or no refresh is asked for. Product paging keeps its
 * position in the static skip and queryIndex fields, which all instances share, so each
 * LoadProducts call continues where the last one stopped. GetModules fills a page with modules
 * first and gives any remaining slots to GetContents.
 */
using LiteDB;
using MonkeyCache.LiteDB;
using Newtonsoft.Json;
using ObroZa.Contracts;
using ObroZa.Models;
using ObroZa.Services.Products;
using ObroZa.Services.Settings;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ObroZa.Services
{
    public class LocalProductService : ILocalProductService
    {
        private readonly IDeviceService _deviceService;
        private readonly IProductService _productService;
        private readonly ISettingsService _settingsService;
        /// <summary>
        /// Refreshed from settings at the start of both GetProducts overloads. LoadProducts reads
        /// it without refreshing, so it filters by the user id stored by the last GetProducts call,
        /// or 0 before any call.
        /// </summary>
        private int userId = 0;
        /// <summary>
        /// Offset inside the GroupId currently being paged. LoadProducts advances it and resets it
        /// when a group runs out.
        /// </summary>
        public static int skip = 0;       
        /// <summary>
        /// GroupId that LoadProducts is reading. It moves from 0 upward, and paging stops once it
        /// reaches 4.
        /// </summary>
        public static int queryIndex = 0;
        /// <summary>
        /// Collection name fixed from the user id at construction, while queries filter by the user
        /// id read at call time.
        /// </summary>
        private readonly string _collection;

        public LocalProductService(IProductService productService, ISettingsService settingsService)
        {
            // Taken from the Xamarin DependencyService rather than the constructor, and used only
            // for the internet-access checks.
            _deviceService = DependencyService.Get<IDeviceService>();
            _collection = "Product_" + Preferences.UserId(settingsService);
            _productService = productService;
            _settingsService = settingsService;
        }

        /// <summary>
        /// Load the current user's products for the given device key.
        /// </summary>
        public async Task<List<Product>> GetProducts(string deviceKey)
        {
            // The rest of the method runs after a 1 ms delay, but the LiteDB query itself is
            // synchronous.
            await Task.Delay(1);
            using var _storeCollection = new LiteRepository(LiteDBService.GetLiteDb(), null);
            userId = Preferences.UserId(_settingsService);

            // Returns every matching product, sorted by title, with no paging.
            return _storeCollection.Query<Product>(_collection).Where(x => x.UserId == userId && x.DeviceKey == deviceKey).OrderBy(x => x.ProductTitle).ToList();
        }

        /// <summary>
        /// Paging ignores the skip argument and uses the static skip and queryIndex fields, which
        /// LoadProducts advances. The returned int is the user's total product count.
        /// </summary>
        public async Task<(List<Product>, int)> GetProducts(string filter = "", bool forceRefresh = false, int skip = 0, int take = 12)
        {
            List<Product> datas = new List<Product>();
            string activatedDevice = Preferences.ActivatedDevice(_settingsService);
            int total = 0;

            userId = Preferences.UserId(_settingsService);

            // Reads locally when offline or when no refresh is requested.
            if (!_deviceService.HasInternetAccess() || !forceRefresh)
            {
                using (var _storeCollection = new LiteRepository(LiteDBService.GetLiteDb(), null))
                {
                    try
                    {
                        // Counts all of the user's products across every group and ignores the
                        // filter, so it can exceed the number of filtered matches.
                        total = _storeCollection.Query<Product>(_collection).Where(x => x.UserId == userId).Count();
                        datas = await LoadProducts(take, filter);
                    }
                    catch (Exception ex)
                    {
                        // Shows the exception message as the alert title and the stack trace as
                        // its body.
                        await Application.Current.MainPage.DisplayAlert(ex.Message, ex.StackTrace, "");
                    }
                }
            }

            // Downloads on a forced refresh, or when the local read found nothing, but never while
            // a filter is set.
            if ((datas.Count == 0 || forceRefresh) && string.IsNullOrEmpty(filter))
            {
                using (var _storeCollection = new LiteRepository(LiteDBService.GetLiteDb(), null))
                {
                    try
                    {
                        datas = await _productService.GetActivatedProducts(activatedDevice);

                        if (datas.Count > 0)
                        {
                            foreach (var product in datas)
                            {
                                // Every downloaded product goes into group 0. Because the
                                // collection is dropped first, groups 1 to 3 hold nothing after a
                                // download.
                                product.GroupId = 0;
                            }

                            // Dropping before inserting leaves only the fresh list, so products
                            // the server no longer returns disappear locally.
                            if (_storeCollection.Database.CollectionExists(_collection))
                                _storeCollection.Database.DropCollection(_collection);

                            var insertedCount = _storeCollection.Insert<Product>(datas, _collection);

                            total = _storeCollection.Query<Product>(_collection).Where(x => x.UserId == userId).Count();
                            // Resets the shared paging state so the reload starts at the first
                            // page of group 0.
                            LocalProductService.skip = queryIndex = 0;
                            datas = await LoadProducts(take, filter);
                        }
                    }
                    catch { }
                }
            }

            return (datas, total);
        }

        /// <summary>
        /// Load products from local storage
        /// </summary>
        public async Task<List<Product>> LoadProducts(int take, string filter)
        {
            var _storeCollection = new LiteRepository(LiteDBService.GetLiteDb(), null);
            // An empty filter matches every title, because Contains("") is true.
            var query = _storeCollection.Query<Product>(_collection).Where(x => x.UserId == userId && x.GroupId == queryIndex && x.ProductTitle.Contains(filter));
            query.OrderByDescending(x => x.ValidFrom);

            var count = query.Count();
            // Count becomes the number of matches left in this group after the current offset.
            count -= skip;

            // The group cannot fill the page. Example: group 0 has 20 matches, skip 12, take 12.
            // Count is 8, so 8 products are returned, take drops to 4, and the call recurses into
            // group 1 from offset 0.
            if (count < take)
            {
                var products = query.Offset(skip).Limit(count).ToList();
                take -= count;
                skip = 0;
                queryIndex++;

                // Stops after group 3, even if the page is still short.
                if (queryIndex >= 4)
                    return products;

                var anotherList = await LoadProducts(take, filter);
                products.AddRange(anotherList);
                return products;
            }

            // Example: skip 0 and take 12 in a group of 30 returns items 0 to 11 and leaves skip
            // at 12 for the next call.
            var offset = skip;
            skip += take;
            return query.Offset(offset).Limit(take).ToList();
        }

        /// <summary>
        /// Load modules for the content distribution.
        /// </summary>
        public async Task<(List<IViewMapper>, int, int)> GetModules(int productId, string moduleListS3Path, string contentS3Path, int moduleId = 0, string filter = "", bool forceRefresh = false, int skip = 0, int take = 12, int parentId = 0)
        {
            int moduleTotal = 0;
            int contentToal = 0;
            int totalRecords = 0;

            List<IViewMapper> list = new List<IViewMapper>();
            List<Module> modules = new List<Module>();

            string _moduleCollection = "Module_" + productId; ;
            string _contentCollection = "Content_" + productId;

            if (!_deviceService.HasInternetAccess() || !forceRefresh)
            {
                using (var _storeCollection = new LiteRepository(LiteDBService.GetLiteDb(), null))
                {

                    if (string.IsNullOrEmpty(filter))
                    {
                        // Both totals use parentId: modules whose ParentId equals it, and contents
                        // whose ModuleId equals it.
                        moduleTotal = _storeCollection.Query<Module>(_moduleCollection).Where(x => x.ParentId == parentId).OrderBy(x => x.SortOrder).Count();
                        contentToal = _storeCollection.Query<Content>(_contentCollection).Where(x => x.ModuleId == parentId).OrderBy(x => x.SortOrder).Count();
                        modules = _storeCollection.Query<Module>(_moduleCollection).Where(x => x.ParentId == parentId).OrderBy(x => x.SortOrder).Offset(skip).Limit(take).ToList();
                    }
                    else
                    {
                        // With a filter, only titles that start with it are counted and paged.
                        moduleTotal = _storeCollection.Query<Module>(_moduleCollection).Where(x => x.Title.StartsWith(filter) && x.ParentId == parentId).OrderBy(x => x.SortOrder).Count();
                        contentToal = _storeCollection.Query<Content>(_contentCollection).Where(x => x.Title.StartsWith(filter) && x.ModuleId == parentId).OrderBy(x => x.SortOrder).Count();
                        modules = _storeCollection.Query<Module>(_moduleCollection).Where(x => x.Title.StartsWith(filter) && x.ParentId == parentId).OrderBy(x => x.SortOrder).Offset(skip).Limit(take).ToList();
                    }
                }
            }

            if (forceRefresh && string.IsNullOrEmpty(moduleListS3Path) == false)
            {
                // If the download yields null, the locally read modules are kept.
                modules = await _productService.GetModulesAsync(moduleListS3Path) ?? modules;

                using (var _storeCollection = new LiteRepository(LiteDBService.GetLiteDb(), null))
                {
                    try
                    {
                        if (!(modules is null) && modules.Count > 0)
                        {
                            if (_storeCollection.Database.CollectionExists(_moduleCollection))
                            {
                                _storeCollection.Database.DropCollection(_moduleCollection);
                            }
                            var inserted = _storeCollection.Insert<Module>(modules, _moduleCollection);

                            // The total becomes the count of all downloaded modules, not just
                            // those under parentId.
                            moduleTotal = modules.Count;
                            // Re-reads the requested page from the rebuilt collection, without the
                            // title filter.
                            modules = _storeCollection.Query<Module>(_moduleCollection).Where(x => x.ParentId == parentId).OrderBy(x => x.SortOrder).Offset(skip).Limit(take).ToList();
                        }
                    }
                    catch(Exception ex) { }
                }
            }

            totalRecords = moduleTotal + contentToal;

            List<IViewMapper> results = new List<IViewMapper>();

            // Contents are added only when the modules are exhausted by this page and the page
            // still has room. Example: 15 modules, skip 12, take 12 gives 3 modules, and 15 <= 15
            // with 3 < 12.
            if (contentToal > 0 && (moduleTotal <= (skip + modules.Count) && modules.Count < take))
            {
                // The skip is moved into content coordinates. Example: 15 modules, skip 24 becomes
                // content offset 9; a page that still holds modules starts at content 0.
                if (skip >= moduleTotal)
                {
                    skip -= moduleTotal;
                }
                else
                {
                    skip = 0;
                }

                // Example: 3 modules on the page leaves 9 slots for contents.
                var contentTake = take - modules.Count;

                // Contents are fetched for moduleId, while the count above used parentId.
                var (contentResults, totalContents) = await GetContents(productId, contentS3Path, filter, forceRefresh, skip, contentTake, moduleId);
                results = contentResults;
                // The content total reported to the caller is the one GetContents returns.
                contentToal = totalContents;
            }
            totalRecords = moduleTotal + contentToal;

            // Modules always precede contents in the combined page.
            list.AddRange(modules);
            list.AddRange(results);

            return (list, moduleTotal, contentToal);
        }

        /// <summary>
        /// Load contents for the content distribution.
        /// </summary>
        private async Task<(List<IViewMapper>, int)> GetContents(int productId, string contentS3Path, string filter = "", bool forceRefresh = false, int skip = 0, int take = 12, int moduleId = 0)
        {
            List<Content> datas = new List<Content>();

            string _contentCollection = "Content_" + productId;
            int total = 0;

            // Same local-first rule as products: offline, or no refresh requested.
            if (!_deviceService.HasInternetAccess() || !forceRefresh)
            {
                using (LiteRepository _contentdb = new LiteRepository(LiteDBService.GetLiteDb(), null))
                {
                    if (string.IsNullOrEmpty(filter))
                    {
                        var resultDatas = _contentdb.Query<Content>(_contentCollection).Where(x => x.ModuleId == moduleId).OrderBy(x => x.SortOrder);
                        total = resultDatas.Count();
                        datas = resultDatas.Offset(skip).Limit(take).ToList();
                    }
                    else
                    {
                        var resultDatas = _contentdb.Query<Content>(_contentCollection).Where(x => x.Title.StartsWith(filter) && x.ModuleId == moduleId).OrderBy(x => x.SortOrder);
                        total = resultDatas.Count();
                        datas = resultDatas.Offset(skip).Limit(take).ToList();
                    }
                }
            }

            if (forceRefresh)
            {
                // A forced refresh without a content path returns an empty page and a total of 0,
                // discarding any local results.
                if (string.IsNullOrEmpty(contentS3Path))
                    return (new List<IViewMapper>(), 0);

                // If the download yields null, the local page read above is kept.
                datas = await _productService.GetContentsAsync(contentS3Path) ?? datas;

                using (LiteRepository _contentdb = new LiteRepository(LiteDBService.GetLiteDb(), null))
                {
                    try
                    {
                        if (!(datas is null) && datas.Count > 0)
                        {
                            if (_contentdb.Database.CollectionExists(_contentCollection))
                            {
                                _contentdb.Database.DropCollection(_contentCollection);
                            }
                            var inserted = _contentdb.Insert<Content>(datas, _contentCollection);

                            // The total is the number of all downloaded contents, across every
                            // module.
                            total = datas.Count;
                            // Re-reads the page for moduleId from the rebuilt collection, without
                            // the title filter.
                            datas = _contentdb.Query<Content>(_contentCollection).Where(x => x.ModuleId == moduleId).OrderBy(x => x.SortOrder).Offset(skip).Limit(take).ToList();
                        }
                    }
                    catch (Exception ex) { }
                }
            }

            List<IViewMapper> list = new List<IViewMapper>();
            list.AddRange(datas);

            return (list, total);
        }
    }
}
