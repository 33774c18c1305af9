/*
 * Profile page for referring friends: on init it loads the "refer-to-a-friend" CMS page, and
 * CopyLink puts a referral link on the clipboard, tagged with the current user's name as the btag
 * query value.
 */
using System.Reactive.Linq;
using Flurl;
using Microsoft.AspNetCore.Components;
using Peldevio.Gambling.Cms.Pages;
using Peldevio.Gambling.Public.Themes.Basic.Pages.Profile;
using Peldevio.Gambling.Public.Themes.Basic.Shared;
using Tjt.AspNetCore.Components.Notifications;
using Tjt.AspNetCore.WebAssembly.Theming.Components;
using Tjt.AspNetCore.WebAssembly.Theming.Navigation;

namespace Peldevio.Gambling.Public.Themes.Garnotix.Pages.Profile;

[Route("/profile/refer-friends")]
public sealed partial class ReferToFriend : BaseReferToFriendPage
{
    private AboutPageDto? Page { get; set; }

    /// <summary>
    /// The notice for a player who has not deposited yet; the text may hold markup.
    /// </summary>
    private string HasNotDepositedTranslation => L["HasNotDeposited"];

    public async Task CopyLink()
    {
        try
        {
            // The link is built from the host of the current URL only, so the current path is not
            // part of it; the JS function returns whether the copy worked.
            bool success = await JSRunner.JsInvokeAsync<bool>("clipboardCopy.copyText",
                Navigation.CurrentUrl.Host.SetQueryParam("btag", CurrentUser.UserName).ToString());

            if (success)
            {
                // When the copy returns false, no notification is shown.
                await NotificationService.Success(L["ReferralCopied"].ToString());
            }
        }
        catch (Exception e)
        {
            await HandleErrorAsync(e);
        }
    }

    protected override async Task OnInitAsync()
    {
        // The page content is loaded before base initialization runs, so Page is set first.
        await LoadAsync();
        await base.OnInitAsync();
    }

    private async Task LoadAsync()
    {
        Page = await PageLoader.LoadPageAsync<AboutPageDto>("refer-to-a-friend", null, TokenSource.Token);
    }
}
