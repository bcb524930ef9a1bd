using ObroZa.Models;
using ObroZa.Services.RequestProvider;
using ObroZa.Services.Settings;
using Serenity.Services;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ObroZa.Services.Control
{
    /// <summary>
    /// The app versions that the server publishes, from its version route.
    /// </summary>
    public class ControlService : IControlService
    {
        private readonly IRequestProvider _requestProvider;
        private readonly ISettingsService _settingsService;

        public ControlService(IRequestProvider requestProvider, ISettingsService settingsService)
        {
            _requestProvider = requestProvider;
            _settingsService = settingsService;
        }

        public async Task<List<GetAppVersion>> GetLatestVersionAsync()
        {
            var list = await _requestProvider.PostAsync<ListResponse<GetAppVersion>, ListRequest>(AppConstants.BaseUrl + AppConstants.Account_VersionDetails_Url, new ListRequest(), _settingsService.AuthAccessToken);
            return list.Entities;
        }
    }
}
