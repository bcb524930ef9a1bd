/*
 * Resolves the object-storage settings and produces a URL for a stored file, and loads paged
 * content items into the page's list. GenerateUrlAsync fetches a settings JSON file into a
 * platform-specific folder once, reads it, builds an S3 client and hands the derived object key to
 * GenerateUrl. GetCollections either pages through the local LiteDB collection named by sortKey or
 * first replaces that collection with freshly fetched content. Both paths end by appending the
 * page of items to ModulesAndContents.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Amazon;
using Amazon.S3;
using FreshMvvm;
using LiteDB;
using ObroZa.Contracts;
using ObroZa.Models;
using Serenity;
using Serenity.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Serenity.Data;


namespace ObroZa.PageModels
{
    public partial class ProductPageModel : FreshBasePageModel
    {
        public async Task<string> GenerateUrlAsync(string fileKey)
        {
            string s3Json = "";

            // Each branch downloads the settings file only when it is missing, so later calls
            // reuse the cached copy. A failed download shows an alert and returns null instead of
            // a URL.
            if (Device.RuntimePlatform == "PLATFORM_PLACEHOLDER")
            {
                s3Json = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), Constants.S3KeysJson);
                if (!File.Exists(s3Json))
                {
                    try
                    {
                        new WebClient().DownloadFile(new Uri(Constants.S3KeysUrl), s3Json);
                    }
                    catch (Exception ex)
                    {
                        await CoreMethods.DisplayAlert("Alert", ex.Message, "Ok");
                        return null;
                    }
                }
            }
            else if (Device.RuntimePlatform == Device.Android)
            {
                s3Json = Path.Combine(FileSystem.CacheDirectory, Constants.S3KeysJson);
                if (!File.Exists(s3Json))
                {
                    try
                    {
                        new WebClient().DownloadFile(new Uri(Constants.S3KeysUrl), s3Json);
                    }
                    catch (Exception ex)
                    {
                        await CoreMethods.DisplayAlert("Alert", ex.Message, "Ok");
                        return null;
                    }
                }
            }
            else if (Device.RuntimePlatform == Device.iOS || Device.RuntimePlatform == Device.UWP)
            {
                s3Json = Path.Combine(FileSystem.AppDataDirectory, Constants.S3KeysJson);
                if (!File.Exists(s3Json))
                {
                    try
                    {
                        new WebClient().DownloadFile(new Uri(Constants.S3KeysUrl), s3Json);
                    }
                    catch (Exception ex)
                    {
                        await CoreMethods.DisplayAlert("Alert", ex.Message, "Ok");
                        return null;
                    }
                }
            }

            // These inline values are used only on UWP, where the file is not parsed; on every
            // other platform they are replaced by GetJsonInfo.
            Models.s3json setting = new Models.s3json();

            setting.Region = "us-east-1";
            setting.BucketName = "media-bucket-example";
            setting.S3Provider = "DIGITALOCEAN";
            setting.Endpoint = "https://nyc3.digitaloceanspaces.com";
            setting.AccessKey = "YOUR_ACCESS_KEY";
            setting.S3FilePath = "library/example/";
            setting.AccessSecret = "YOUR_ACCESS_SECRET";

            if (Device.RuntimePlatform != Device.UWP)
                setting = DependencyService.Get<IContainerService>().GetJsonInfo(s3Json);

            var config = new AmazonS3Config
            {
                ServiceURL = setting.Endpoint
            };
                
            IAmazonS3 s3Client = new AmazonS3Client(setting.AccessKey, setting.AccessSecret, config);

            string key = "";
            string bucketName = setting.BucketName;
            // Splitting on the region and the bucket name keeps the text after the first match.
            // For "A" + bucketName + "B" with no region present, arrKey[1] is "B". A non-null
            // fileKey must contain one of them, or arrKey[1] is out of range. A null fileKey
            // leaves key empty.
            if (fileKey != null)
            {
                string[] arrKey = fileKey.Split(new[] { setting.Region, bucketName }, StringSplitOptions.None);
                key = arrKey[1];
            }

            var url2 = GenerateUrl(s3Client, bucketName, key);


            return url2;
        }

        public async Task GetCollections(string key, int index, bool isRefresh, int pageIndex, int pageSize)
        {
            contentList = new List<Content>();

            // Cached path: only items of module index, and with a non-empty key only those whose
            // Title contains it, sorted by SortOrder.
            if (!isRefresh)
            {
                using (var reps = new LiteDB.LiteRepository(AppConstants.DatabasePath))
                {
                    if (!string.IsNullOrEmpty(key))
                    {
                        var results = reps.Query<Content>(sortKey).Where(x => x.Title.Contains(key) && x.ModuleId == index).OrderBy(x => x.SortOrder);

                        // TotalPages holds the number of matching items, not a page count.
                        TotalPages = results.Count();

                        // Offset takes an item count, so pageIndex 20 with pageSize 10 yields
                        // matches 21 to 30.
                        contentList = results.Offset(pageIndex).Limit(pageSize).ToList();
                    }
                    else
                    {
                        var results = reps.Query<Content>(sortKey).Where(x => x.ModuleId == index).OrderBy(x => x.SortOrder);

                        TotalPages = results.Count();

                        contentList = results.Offset(pageIndex).Limit(pageSize).ToList();
                    }
                }
            }

            if (isRefresh)
            {
                // With no product path the method returns before touching ModulesAndContents, so
                // nothing is added.
                if (string.IsNullOrEmpty(CurrentProduct.ProductS3FilePath))
                    return;

                string search = CurrentProduct.ProductS3FilePath;
                var list = await productService.GetContentsAsync(search);
                // A null result from the service keeps the empty list, and the cached collection
                // is then left as it was.
                contentList = list ?? contentList;

                using (var reps = new LiteDB.LiteRepository(AppConstants.DatabasePath))
                {
                    try
                    {
                        if (contentList != null && contentList.Count > 0)
                        {
                            // Dropping before inserting makes the collection hold only the latest
                            // fetch, not duplicates of earlier ones.
                            if (reps.Database.CollectionExists(sortKey))
                                reps.Database.DropCollection(sortKey);

                            var rs = reps.Insert<Content>(contentList, sortKey);

                            // Here the count covers every fetched item, across all modules.
                            TotalPages = contentList.Count;

                            var results = reps.Query<Content>(sortKey).Where(x => x.ModuleId == index).OrderBy(x => x.SortOrder);

                            contentList = results.Offset(pageIndex).Limit(pageSize).ToList();
                        }
                    }
                    catch (Exception)
                    {

                    }
                }
            }

            PageSize = CurrentPage + TotalPages;
            foreach (var item in contentList)
            {
                // Only items whose Concurrent is 1 have their progress updated.
                if (item.Concurrent == 1)
                    UpdateContentProgress(item);
            }



            // The page is appended, so the caller must clear ModulesAndContents before reloading
            // from the start.
            ModulesAndContents.AddRange(new ObservableCollection<IViewMapper>(contentList));
        }
    }
}
