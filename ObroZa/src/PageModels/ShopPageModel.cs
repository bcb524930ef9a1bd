/*
 * Holds the address the shop page loads: the shop link for the current channel at first, then the
 * cart link after a page pushed from here returns.
 */
using FreshMvvm;
using ObroZa.Services.Settings;
using ObroZa.Pages;

namespace ObroZa.PageModels;

public class ShopPageModel : FreshBasePageModel
{
    string sourceUrl;

    private readonly ISettingsService settingsService;
    public string SourceUrl
    {
        get
        {
            return sourceUrl;
        }
        set
        {
            // Equal values return early, so bound views get no change notice.
            if (sourceUrl == value)
                return;
            sourceUrl = value;
            RaisePropertyChanged(nameof(SourceUrl));
        }
    }

    public ShopPageModel(ISettingsService settingsService)
    {
        this.settingsService = settingsService;
        SourceUrl = $"{ObroZa.Urls.Shop}?channelId={settingsService.Channel.ChannelId}";
    }

    public override void ReverseInit(object returnedData)
    {
        base.ReverseInit(returnedData);
        // Returned data is unused; any return switches to the cart.
        SourceUrl = $"{Urls.Cart}?channelId={settingsService.Channel.ChannelId}";
    }
}
