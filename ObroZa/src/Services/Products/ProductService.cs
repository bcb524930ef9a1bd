/*
 * Wraps the app's server calls for products, activations, serial keys, stream tokens, content
 * queries, tags, user logs, exam attempts and course progress. Most calls post Serenity list or
 * save requests, with a token, to AppConstants.BaseUrl plus an endpoint path through the injected
 * request provider. It also caches modules, contents and product-retrieve records in a local
 * LiteDB file at AppConstants.DatabasePath, with one collection per product named by a prefix plus
 * the product id. SetModules and SetContents fill the collections that GetModulesDbCount and
 * GetContentsDbCount later count. GetProductRetrieve reads its own collection when the device is
 * offline. Several methods catch every exception and return a default value instead.
 */
using LiteDB;
using Newtonsoft.Json.Linq;
using ObroZa.Contracts;
using ObroZa.Database;
using ObroZa.Models;
using ObroZa.PageModels;
using ObroZa.Services.RequestProvider;
using ObroZa.Services.Settings;
using Serenity;
using Serenity.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ObroZa.Services.Products
{
    public class ProductService : IProductService
    {
        private readonly IRequestProvider _requestProvider;
        private readonly ILocalDataService _localDataService;
        private readonly ISettingsService _settingsService;

        public ProductService(IRequestProvider requestProvider
            , ISettingsService settingsService
            , ILocalDataService localDataService)
        {
            _requestProvider = requestProvider;
            _localDataService = localDataService;
            _settingsService = settingsService;
        }

        /// <summary>
        /// Issues a plain GET against the full URL passed in, with no token, and deserializes the
        /// body straight into a module list; SetModules calls it to get the data it caches.
        /// </summary>
        public async Task<List<Module>> GetModulesAsync(string moduleListUrl)
        {
            return await _requestProvider.GetAsync<List<Module>>(moduleListUrl);
        }

        public async Task<List<Content>> GetContentsAsync(string contentListUrl)
        {
            return await _requestProvider.GetAsync<List<Content>>(contentListUrl);
        }

        /// <summary>
        /// Asks for detail columns from the first row onward, and the server filters by exact match
        /// on both the activation id and the user id; only the Entities list of the response is
        /// returned.
        /// </summary>
        public async Task<List<Content>> GetContentList(int productId, string token, int UserId)
        {
            ListRequest listRequest = new ListRequest();
            listRequest.ColumnSelection = ColumnSelection.Details;
            listRequest.Skip = 0;
            listRequest.EqualityFilter = new Dictionary<string, object>
            {
                {"Activation_Id", productId },
                {"User_Id", UserId }
            };

            var list = await _requestProvider.PostAsync<ListResponse<Content>, ListRequest>(AppConstants.BaseUrl + AppConstants.Activation_DetailList_Url, listRequest, token);
            return list.Entities;
        }

        /// <summary>
        /// Same request shape as GetContentList but without an equality filter, so which
        /// activations come back depends only on the server and the token.
        /// </summary>
        public async Task<List<Product>> GetActivatedProducts(string token)
        {
            ListRequest listRequest = new ListRequest();
            listRequest.ColumnSelection = ColumnSelection.Details;
            listRequest.Skip = 0;
            var list = await _requestProvider.PostAsync<ListResponse<Product>, ListRequest>(AppConstants.BaseUrl + AppConstants.Activation_List_Url, listRequest, token);
            return list.Entities;
        }
        public async Task<EntityObject<Products3FileDetails>> GetVersionDetails(string token)
        {
            // Sends an empty EntityObject as the body; the version details arrive in the
            // response's entity.
            return await _requestProvider.PostAsync<EntityObject<Products3FileDetails>>(AppConstants.BaseUrl + AppConstants.Account_VersionDetails_Url, new EntityObject<Products3FileDetails>(), token);
        }

        /// <summary>
        /// Unwraps the server's EntityObject and returns its Entity, or null when the response
        /// carries none.
        /// </summary>
        public async Task<SerialkeyRegister> RegisterSerialKey(SerialkeyRegister serialkeyRegister, string token)
        {
            var response = await _requestProvider.PostAsync<EntityObject<SerialkeyRegister>, SerialkeyRegister>(AppConstants.BaseUrl + AppConstants.Account_RegisterSerialKey_Url, serialkeyRegister, token, string.Empty);

            SerialkeyRegister serialkeyRegisterResponse = null;
            if (response.Entity != null)
            {
                serialkeyRegisterResponse = response.Entity;
            }

            return serialkeyRegisterResponse;
        }

        /// <summary>
        /// Mirrors RegisterSerialKey against the deregister endpoint, returning the response entity
        /// or null.
        /// </summary>
        public async Task<SerialkeyDeregister> UnRegisterSerialKey(SerialkeyDeregister serialkeyDeregister, string token)
        {
            var response = await _requestProvider.PostAsync<EntityObject<SerialkeyDeregister>, SerialkeyDeregister>(AppConstants.BaseUrl + AppConstants.Account_DeRegisterSerialKey_Url, serialkeyDeregister, token, string.Empty);

            SerialkeyDeregister serialkeyDeregisterResponse = null;
            if (response.Entity != null)
            {
                serialkeyDeregisterResponse = response.Entity;
            }

            return serialkeyDeregisterResponse;
        }

        /// <summary>
        /// Starts from a new, empty response so that any exception from the post still gives the
        /// caller a non-null object rather than a throw.
        /// </summary>
        public async Task<StreamStatusResponse> PublishStreamStatus(StreamStatusRequest streamStatusRequest, string token)
        {
            StreamStatusResponse response = new StreamStatusResponse();
            try
            {
                response = await _requestProvider.PostAsync<StreamStatusResponse, StreamStatusRequest>(AppConstants.BaseUrl + AppConstants.Content_PublisherStreamStatus_Url, streamStatusRequest, token, string.Empty);
            }
            catch
            {
            }
            return response;
        }

        /// <summary>
        /// Returns the raw string body from the play-token endpoint, or an empty string if the call
        /// throws.
        /// </summary>
        public async Task<string> VodToken(Vod vod, string token)
        {
            string response = "";
            try
            {
                response = await _requestProvider.PostAsync<string, Vod>(AppConstants.BaseUrl + AppConstants.Content_PlayToken_Url, vod, token, string.Empty);
            }
            catch
            {
            }
            return response;
        }

        public async Task<string> subOnetimeToken(TokenRequest tokenRequest, string token)
        {
            string response = "";
            try
            {
                // Builds a fresh request that copies only StreamId, so no other field set on the
                // argument is sent; the endpoint is the same one VodToken uses.
                var request = new TokenRequest();
                request.StreamId = tokenRequest.StreamId;
                response = await _requestProvider.PostAsync<string, TokenRequest>(AppConstants.BaseUrl + AppConstants.Content_PlayToken_Url, request, token, string.Empty);
            }
            catch
            {
            }
            return response;
        }

        /// <summary>
        /// Wraps the entity in a Serenity SaveRequest and returns the id of the created record as
        /// text.
        /// </summary>
        public async Task<string> CreateQuery(ContentQuery productname, string token)
        {
            var request = new SaveRequest<ContentQuery>();
            request.Entity = productname;
            var response = await _requestProvider.PostAsync<Serenity.Services.SaveResponse, SaveRequest<ContentQuery>>(AppConstants.BaseUrl + AppConstants.ContentQuery_Url, request, token);
            return response.EntityId.ToString();
        }

        public async Task<string> CreateTag(ContentTag contentTag, string token)
        {
            var request = new SaveRequest<ContentTag>();
            request.Entity = contentTag;

            var response = await _requestProvider.PostAsync<Serenity.Services.SaveResponse, SaveRequest<ContentTag>>(AppConstants.BaseUrl + AppConstants.ContentTags_Create_Url, request, token);
            return response.EntityId.ToString();
        }

        /// <summary>
        /// Lists detail columns for tags whose User_Id equals the given id, starting at the first
        /// row.
        /// </summary>
        public async Task<List<ContentTag>> ListTag(string token, int UserId)
        {
            ListRequest listRequest = new ListRequest();
            listRequest.ColumnSelection = ColumnSelection.Details;
            listRequest.Skip = 0;
            listRequest.EqualityFilter = new Dictionary<string, object>()
            {
                {"User_Id", UserId }
            };

            var list = await _requestProvider.PostAsync<ListResponse<ContentTag>, ListRequest>(AppConstants.BaseUrl + AppConstants.ContentTags_List_Url, listRequest, token);
            return list.Entities;
        }

        /// <summary>
        /// Creates a user log record and returns the new entity id as a string; confuserlogupdate
        /// posts the same wrapper to the update endpoint.
        /// </summary>
        public async Task<string> confuserlogcreate(ConfUserlog confUserlog, string Token)
        {
            var request = new SaveRequest<ConfUserlog>();
            request.Entity = confUserlog;
            var response = await _requestProvider.PostAsync<Serenity.Services.SaveResponse, SaveRequest<ConfUserlog>>(AppConstants.BaseUrl + AppConstants.ConfUserLog_Url, request, Token);
            return response.EntityId.ToString();
        }
        public async Task<int> confuserlogupdate(ConfUserlog confUserlog, string Token)
        {
            var request = new SaveRequest<ConfUserlog>();
            request.Entity = confUserlog;
            var response = await _requestProvider.PostAsync<Serenity.Services.SaveResponse, SaveRequest<ConfUserlog>>(AppConstants.BaseUrl + AppConstants.ConfUserLog_Update_Url, request, Token);
            // Convert.ToInt32 turns the object-typed EntityId into an int; a null id gives 0, and
            // a value outside the int range throws OverflowException.
            return Convert.ToInt32(response.EntityId);
        }

        /// <summary>
        /// Posts the ProductRetrive as the body and returns the unwrapped entity;
        /// GetProductRetrieve builds the request with only EntityId set.
        /// </summary>
        public async Task<ProductRetrive> ProductResponse(ProductRetrive productRetrive, string token)
        {
            var response = await _requestProvider.PostAsync<EntityObject<ProductRetrive>, ProductRetrive>(AppConstants.BaseUrl + AppConstants.Product_Retrieve_Url, productRetrive, token);
            return response.Entity;
        }

        /// <summary>
        /// On any exception the caller gets a new, empty ExamAttemptList rather than an exception.
        /// </summary>
        public async Task<ExamAttemptList> AddExamResponse(GotoexamRequest gotoexamRequest, string token)
        {
            ExamAttemptList response = new ExamAttemptList();
            try
            {
                response = await _requestProvider.PostAsync<ExamAttemptList, GotoexamRequest>(AppConstants.BaseUrl + AppConstants.TheoryExam_Url, gotoexamRequest, token, "");
            }
            catch
            {
            }
            return response;
        }

        /// <summary>
        /// Opens the database for this call alone and disposes it afterwards. The collection name
        /// is the prefix plus the id, so product 12 reads "modules12", which SetModules writes.
        /// </summary>
        public int GetModulesDbCount(int productId)
        {
            string collectionName = "modules" + productId;
            int collectionCount = 0;
            using (var repository = new LiteRepository(AppConstants.DatabasePath))
            {

                var activationDetailsQuery = repository.Query<Module>(collectionName);
                collectionCount = activationDetailsQuery.Count();
            }
            return collectionCount;
        }

        /// <summary>
        /// Same counting as GetModulesDbCount, on the "contents" collection that SetContents fills,
        /// e.g. "contents12".
        /// </summary>
        public int GetContentsDbCount(int productId)
        {
            string collectionName = "contents" + productId;
            int collectionCount = 0;
            using (var repository = new LiteRepository(AppConstants.DatabasePath))
            {

                var activationDetailsQuery = repository.Query<Content>(collectionName);
                collectionCount = activationDetailsQuery.Count();
            }
            return collectionCount;
        }

        /// <summary>
        /// Downloads the module list from jsonPath and replaces the product's cached collection.
        /// Any exception from the download or the database is swallowed, so the caller cannot tell
        /// whether the cache was updated.
        /// </summary>
        public async Task SetModules(int productId, string jsonPath)
        {
            string collectionName = "modules" + productId;
            try
            {
                List<Module> modules = await GetModulesAsync(jsonPath);

                using (var repository = new LiteRepository(AppConstants.DatabasePath))
                {
                    // A null or empty download leaves the existing cache untouched rather than
                    // wiping it.
                    if (modules != null && modules.Count > 0)
                    {
                        if (repository.Database.CollectionExists(collectionName))
                        {
                            // The whole collection is dropped before the insert, so modules
                            // missing from the new list do not linger from an earlier download.
                            repository.Database.DropCollection(collectionName);
                        }
                        repository.Insert<Module>(modules, collectionName);
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Same replace-on-non-empty logic as SetModules, applied to contents under the "contents"
        /// prefix.
        /// </summary>
        public async Task SetContents(int productId, string jsonPath)
        {
            string collectionName = "contents" + productId;
            try
            {
                List<Content> contents = await GetContentsAsync(jsonPath);
                using (var repository = new LiteRepository(AppConstants.DatabasePath))
                {
                    if (contents != null && contents.Count > 0)
                    {
                        if (repository.Database.CollectionExists(collectionName))
                        {
                            repository.Database.DropCollection(collectionName);
                        }
                        int retCode = repository.Insert<Content>(contents, collectionName);

                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Fetches a product's details. When the device has internet access, it posts to the server
        /// and rewrites the "productretrive" plus id collection with the result. Otherwise it
        /// returns the first cached record, or null if there is none.
        /// </summary>
        public async Task<ProductRetrive> GetProductRetrieve(int productId, string token, bool forceRefresh = false)
        {
            string collectionName = null;
            ProductRetrive productRetrive = null;
            try
            {
                collectionName = "productretrive" + productId;
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    // productRetrive is still null at this point, so on the online path the server
                    // is always queried.
                    if ((productRetrive == null) || (forceRefresh))
                    {
                        productRetrive = await ProductResponse(new ProductRetrive() { EntityId = productId.ToString() }, token);
                        using (var repository = new LiteRepository(AppConstants.DatabasePath))
                        {
                            // A failure while writing the cache is caught here, so the freshly
                            // fetched record is still returned.
                            try
                            {
                                if (repository.Database.CollectionExists(collectionName))
                                {
                                    repository.Database.DropCollection(collectionName);
                                }
                                repository.Insert(productRetrive, collectionName);
                            }
                            catch (Exception ex)
                            {
                            }

                        }
                    }
                }
                else if (productRetrive == null)
                {
                    using (var repository = new LiteRepository(AppConstants.DatabasePath))
                    {
                        // Offline, only the first document of the collection is used; the online
                        // path leaves one record in it by dropping the collection before each
                        // insert.
                        var activationRetriveQuery = repository.Query<ProductRetrive>(collectionName);
                        productRetrive = activationRetriveQuery.FirstOrDefault();
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return productRetrive;
        }


        /// <summary>
        /// Updates only the completion percentage of the record with the given id: the entity is a
        /// JObject holding that single field. For example, percent 75.5 and id 42 send Entity
        /// {"completion_percentage":75.5} with EntityId 42.
        /// </summary>
        public async Task<Serenity.Services.SaveResponse> UpdateCoursePercetage(string token, double percent, long id)
        {
            var request = new SaveRequest<Newtonsoft.Json.Linq.JObject>();
            var dict = new Newtonsoft.Json.Linq.JObject();

            dict.Add("completion_percentage", percent);
            request.EntityId = id;
            request.Entity = dict;

            // The Serenity SaveResponse is returned unchanged, and exceptions from the post reach
            // the caller.
            Serenity.Services.SaveResponse response = await _requestProvider.PostAsync<Serenity.Services.SaveResponse, Serenity.Services.SaveRequest<Newtonsoft.Json.Linq.JObject>>(AppConstants.BaseUrl + AppConstants.UpdateCourseCompletionPercentage, request, token);
            return response;
        }
    }
}
