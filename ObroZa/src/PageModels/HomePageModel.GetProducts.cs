/*
 * Rebuilds the home page's product list: it resets the service's static query state, fetches
 * filtered products and their total count, copies cached time pairs onto the matching products,
 * and then publishes them.
 */
using ObroZa.Models;
using ObroZa.Services;
using Serenity;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;

namespace ObroZa.PageModels
{
    public partial class HomePageModel : FreshMvvm.FreshBasePageModel
    {
        public async void getproducts()
        {
            Products = new ObservableCollection<Models.Product>();

            // Reset the shared static counters before the query so that the fetch starts over.
            LocalProductService.queryIndex = 0;
            LocalProductService.skip = 0;

            var (prods, count) = await localProductService.GetProducts(ProductFilters.hwy(this), false, 0, 12);
            List<Models.Product> L = prods;
            TotalProducts = count;

            // Products whose resolved id matches a cache key take TotalTime from element 0 and
            // ConsumeTime from element 1. Products with no match keep their own values.
            foreach (var item in HeightCache2.Keys)
                foreach (var i in L)
                    if (ActivationIdResolver.hoi(i) == item)
                    {
                        i.TotalTime = HeightCache2[item][0];
                        i.ConsumeTime = HeightCache2[item][1];
                    }

            // The products are added only after the cached times are applied.
            Products.AddRange(L);
        }
    }
}
