/*
 * A page model whose only work happens at construction: resolving it wipes the saved session
 * through the settings service, zeroing tenant and user ids, blanking username, access token and
 * device data, and stamping the last update time.
 */
using FreshMvvm;
using ObroZa.Services.Settings;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ObroZa.PageModels
{
    public class ForceLogoutPageModel : FreshBasePageModel
    {
        readonly ISettingsService settingService;
        public ForceLogoutPageModel(ISettingsService settingsService)
        {
            settingService = settingsService;
            settingService.TenantId = 0;
            settingService.LastUpdateDate = DateTime.Now;
            settingService.Username = string.Empty;
            settingService.AuthAccessToken = string.Empty;
            settingService.DeviceJson = "";
            settingService.UserId = 0;
        }

    }
}
