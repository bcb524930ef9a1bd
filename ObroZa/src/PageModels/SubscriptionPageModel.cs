/*
 * Checks whether the stored customer GUID can still obtain a token and, if so, signs the user in.
 * The command sends that GUID to the nop auth service for a token, then passes the token to the
 * identity service to fetch user data. Only an active user gets the token and profile fields
 * written to settings, the login flag raised, and navigation switched to the main stack.
 */
namespace ObroZa.PageModels;

#region Using(s)

using FreshMvvm;
using ObroZa.Models;
using ObroZa.NopModels.QuareFen;
using ObroZa.NopServices;
using ObroZa.Services.Identity;
using ObroZa.Services.Navigation;
using ObroZa.Services.Settings;
using Serenity.Services;
using Xamarin.Forms;

#endregion

public class SubscriptionPageModel : FreshBasePageModel
{
    #region :: Private Members ::
    private readonly IIdentityService _identityService;
    private readonly INopAuthService _nopAuthService;
    private readonly ISettingsService _settingsService;
    private readonly INavigationService _navigationService;
    #endregion

    #region Constructor(s)
    public SubscriptionPageModel(ISettingsService settingsService,
                                 IIdentityService identityService,
                                 INopAuthService nopAuthService,
                                 INavigationService navigationService)
    {
        _identityService = identityService;
        _settingsService = settingsService;
        _navigationService = navigationService;
        _nopAuthService = nopAuthService;
    }
    #endregion

    protected override void ViewIsAppearing(object sender, System.EventArgs e)
    {
        base.ViewIsAppearing(sender, e);
    }

    protected override void ViewIsDisappearing(object sender, System.EventArgs e)
    {
        base.ViewIsDisappearing(sender, e);
    }

    /// <summary>
    /// The expression-bodied property builds a new Command each time it is read, and the async
    /// lambda runs when the command executes.
    /// </summary>
    public Command CheckSubscriptionCommand => new(async () =>
    {
        var request = new GenerateTokenRequest();
        request.NopGuid = _settingsService.NopCustomerGuid;
        var result = await _nopAuthService.GetToken(request);

        if (null != result)
        {
            var tokenModel = result.Token;
            // A non-null result whose token is missing or empty ends the command with no alert and
            // no navigation.
            if (!string.IsNullOrEmpty(tokenModel?.Token))
            {
                var tenantData = await _identityService.GetUserData(tokenModel.Token);
                // The login date is stored before the active check, so it changes even when the
                // user turns out to be inactive.
                _settingsService.LoginDate = System.DateTime.UtcNow;

                var userInfo = tenantData.Entity;

                if (userInfo.IsActive)
                {
                    _settingsService.Email = userInfo.Email;
                    _settingsService.AuthAccessToken = tokenModel.Token;
                    InitialData.IsLogin=true;
                    
                    _settingsService.UserId = userInfo.UserId;
                    _settingsService.TenantId = userInfo.TenantId;
                    _settingsService.MobilePhoneNumber = userInfo.MobilePhoneNumber;
                    _settingsService.ServerDate = System.DateTime.UtcNow;
                    _settingsService.IsActive = userInfo.IsActive;
                    _settingsService.DisplayName = userInfo.DisplayName;
                    _settingsService.LastUpdateDate = System.DateTime.Now;
                    _settingsService.Username = userInfo.Username;
                    // Navigation runs last, after every setting has been stored.
                    _navigationService.SwitchNavigation(Enums.ENavigationStacks.Main, this);
                }
            }
        }
        else
        {
            // Reached only when the auth service returns null, not for an empty token or an
            // inactive user.
            await CoreMethods.DisplayAlert("Error", "Message", "OK");
        }
    });
}
