using System;
using ObroZa.Models;

namespace ObroZa.PageModels
{
    public partial class AskQueryPageModel
    {
        /// <summary>
        /// Sends the typed query on the content being played, with the signed-in user and the playing position, and
        /// goes back to the start once it is held; a failure is shown and the query stays on the page.
        /// </summary>
        async void Submit()
        {
            try
            {
                if (!NetworkChecks.IsConnected())
                {
                    await CoreMethods.DisplayAlert("Submit Query", Strings.no_internet_access, Strings.ok);
                    return;
                }
                var query = new ContentQuery
                {
                    UserId = _settingsService.UserId,
                    UserName = _settingsService.Username,
                    TenantId = _settingsService.TenantId,
                    ProductId = playMembers.product.ProductId.GetValueOrDefault(),
                    ProductName = playMembers.product.Name,
                    ContentId = playMembers.content.Id.GetValueOrDefault(),
                    ContentName = playMembers.content.Name,
                    Query = Query,
                    QueryTimeStamp = InitialData.timestamp.ToString()
                };
                await _productService.CreateQuery(query, _settingsService.AuthAccessToken);
                await CoreMethods.DisplayAlert("Submit Query", "Your query has been submitted.", Strings.ok);
                await CoreMethods.PopToRoot(true);
            }
            catch (Exception ex)
            {
                await CoreMethods.DisplayAlert("Submit Query Failed!", ex.Message, Strings.ok);
            }
        }
    }
}
