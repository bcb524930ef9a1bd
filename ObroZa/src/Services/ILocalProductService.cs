/*
 * Declares product loading by device key, or by filter with paging and an optional forced refresh.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ObroZa.Models;

namespace ObroZa.Services
{
    public interface ILocalProductService
    {
        Task<List<Product>> GetProducts(string deviceKey);
        /// <summary>
        /// Defaults: empty filter, no forced refresh, first 12 items.
        /// </summary>
        Task<(List<Product>, int)> GetProducts(string filter = "", bool forceRefresh = false, int skip = 0, int take = 12);
        Task<List<Product>> LoadProducts(int take, string filter);
    }
}
