/*
 * Posts the game parameters to the gateway load-game endpoint after the first render, then either
 * sends the browser to the returned URL or sets it as the frame source and re-renders; when the
 * frame loads, the parent receives the loaded GameInfo.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Tjt.AspNetCore.Components;
using Flurl.Http;
using Peldevio.Gaming.Gateway;

namespace Peldevio.Gambling.Public.Themes.Basic.Pages.DisplayTemplates;

public partial class GameView
{
	[Parameter]
	public string? GameId { get; set; }
	
	[Parameter]
	public string? GameName { get; set; }

	[Parameter]
	public string? Provider { get; set; }

	[Parameter]
	public string? Gateway { get; set; }

	[Parameter]
	public bool FunMode { get; set; }

	[Parameter]
	public bool Lobby { get; set; }

	[Parameter]
	public GamingGatewayType GatewayType { get; set; }

	[Parameter]
	public EventCallback<GameInfo> FrameLoaded { get; set; }

	private string? Source { get; set; }
	/// <summary>
	/// Null until the load call succeeds.
	/// </summary>
	private GameInfo GameInfo { get; set; } = null!;

	protected override async Task OnFirstAfterRenderAsync() 
    {
        try
        {
			GameInfo = await Http
				.Request("gaming/gateway/load-game", "Api")
				.PostJsonAsync(new
				{ 
					Gateway, 
					GameId, 
					Lobby, 
					Provider, 
					GatewayType, 
					FunMode 
				}, cancellationToken: TokenSource.Token)
				.ReceiveJson<GameInfo>();
			
			if (GameInfo.Redirect) 
			{ 
				// Passing true forces a full page load to the game URL instead of in-app routing.
				Navigation.NavigateTo(GameInfo.Url, true);
            }
			else
			{
				Source = GameInfo.Url;
				// Needed because this runs after rendering; otherwise the new Source would not
				// show.
				await InvokeStateHasChanged();
			}
		}
		catch (Exception ex)
        {
            // Errors, including cancellation through TokenSource, go here, and the base call below
            // still runs.
            await HandleErrorAsync(ex);
        }

		await base.OnFirstAfterRenderAsync();
	}

	private async Task IFrameLoaded(ProgressEventArgs e)
	{
		if (FrameLoaded.HasDelegate) 
		{
			await FrameLoaded.InvokeAsync(GameInfo);
		}
	}
}
