/*
 * Gets the BetConstruct sportsbook URL from the gateway before the first render and stores it in
 * Source. The page's markup uses Source. If the call fails, the error goes to HandleErrorAsync and
 * Source stays unset.
 */
using Flurl.Http;

using Microsoft.AspNetCore.Components;
using Peldevio.Gambling.Public.Themes.Basic.Shared;
using Peldevio.Gaming.Gateway;

namespace Peldevio.Gambling.Public.Themes.Basic.Pages.Sportsbook;

public partial class BetConstruct : BaseView
{
    [Parameter]
    public string GameId { get; set; } = null!;

    [Parameter]
    public string GameName { get; set; } = null!;

    [Parameter]
    public string Provider { get; set; } = null!;

    private string Source { get; set; } = null!;

    private int Height { get; set; }

    protected override async Task OnInitializedAsync()
    {
        try
        {
            // Sends an empty JSON body to gaming/gateway/load-sport/BetConstruct, cancelled
            // through TokenSource. Unlike Atlas, the URL is used as returned, with no path
            // appended.
            var gameInfo = await Http
                .Request("gaming/gateway/load-sport", "Api")
                .AppendPathSegment(nameof(BetConstruct))
                .PostJsonAsync(new { }, completionOption: HttpCompletionOption.ResponseContentRead,
                    cancellationToken: TokenSource.Token)
                .ReceiveJson<GameInfo>();
            Source = gameInfo.Url;
        }
        catch (Exception ex)
        {
            await this.HandleErrorAsync(ex);
        }

        await base.OnInitializedAsync();
    }

    protected override async Task OnFirstAfterRenderAsync()
    {
        await base.OnFirstAfterRenderAsync();
    }
}
