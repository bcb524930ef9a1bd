/*
 * Declares the product and content calls: activated products, content and module lists, serial key
 * register and deregister, stream status, VOD and one-time tokens, queries and tags, user logs,
 * exam responses and course percentage. Most take an auth token; modules and contents can also be
 * fetched from URLs, counted per product id, or set from a JSON path.
 */
using ObroZa.Models;
using System.Collections.Generic;
using System.Threading.Tasks;
using Serenity.Services;
using ObroZa.Database;

namespace ObroZa.Services.Products
{
    public interface IProductService
    {
        Task<List<Product>> GetActivatedProducts(string token);

        Task<List<Content>> GetContentList(int productId, string token, int UserId);

        Task<EntityObject<Products3FileDetails>> GetVersionDetails(string token);

        Task<SerialkeyRegister> RegisterSerialKey(SerialkeyRegister serialkeyRegister, string token);

        Task<SerialkeyDeregister> UnRegisterSerialKey(SerialkeyDeregister serialkeyDeregister, string token);

        Task<StreamStatusResponse> PublishStreamStatus(StreamStatusRequest getPublishstatus, string token);

        Task<string> VodToken(Vod vod, string token);

        Task<string> subOnetimeToken(TokenRequest tokenRequest, string token);

        Task<string> CreateQuery(ContentQuery productname, string token);

        Task<string> CreateTag(ContentTag contentTag, string token);

        Task<List<ContentTag>> ListTag(string token, int UserId);

        Task<string> confuserlogcreate(ConfUserlog confUserlog, string Token);

        Task<int> confuserlogupdate(ConfUserlog confUserlog, string Token);

        Task<ProductRetrive> ProductResponse(ProductRetrive productRetrive, string token);

        Task<ExamAttemptList> AddExamResponse(GotoexamRequest gotoexamRequest, string token);

        Task<List<Module>> GetModulesAsync(string moduleListUrl);

        Task<List<Content>> GetContentsAsync(string contentListUrl);
        /// <summary>
        /// These two counts are the only synchronous members, each returning an int for a product
        /// id.
        /// </summary>
        int GetModulesDbCount(int productId);
        int GetContentsDbCount(int productId);

        Task SetModules(int productId, string jsonPath);

        Task SetContents(int productId, string jsonPath);

        /// <summary>
        /// forceRefresh defaults to false, so callers get the non-forced path unless they ask for
        /// it.
        /// </summary>
        Task<ProductRetrive> GetProductRetrieve(int productId, string token, bool forceRefresh = false);
        Task<SaveResponse> UpdateCoursePercetage(string token, double percent, long id);
    }
}
