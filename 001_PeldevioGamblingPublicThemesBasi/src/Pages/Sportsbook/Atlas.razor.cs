/*
 * Embeds a sportsbook page in an iframe and relays messages between the page and the host app. On
 * initialization it asks the gateway for the game URL, adds an optional "pathname" query value to
 * it, and records the URL's root as the only origin it will accept messages from. After the first
 * render it listens for window messages and maps sign-in, sign-up, location and bet events to a
 * login prompt, a registration modal, a page reload or a user refresh. Resize events set
 * IsDesktop, which picks the layout styles. The message listener is released when the page is
 * disposed.
 */
using BrowserInterop;

using BrowserInterop.Extensions;

using Flurl.Http;
using Flurl;

using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Primitives;
using Microsoft.JSInterop;

using System.Extensions;
using System.Reactive.Disposables;
using System.Text.Json;

using Tjt;
using Tjt.AspNetCore.WebAssembly.Helpers;
using Tjt.AspNetCore.Components.Web.BrowserWindowSize;
using Peldevio.Gambling.Public.Themes.Basic.Pages.Auth;
using Peldevio.Gambling.Public.Themes.Basic.Shared;
using Peldevio.Gambling.Models;
using Peldevio.Gaming.Gateway;
using Microsoft.Extensions.Localization;

namespace Peldevio.Gambling.Public.Themes.Basic.Pages.Sportsbook;

public partial class Atlas : BaseView, IAsyncDisposable
{
    [Inject] private IJSRuntime jsRuntime { get; set; } = null!;

    [Parameter]
    public string GameId { get; set; } = null!;

    [Parameter]
    public string GameName { get; set; } = null!;

    [Parameter]
    public string Provider { get; set; } = null!;

    private string Source { get; set; } = null!;
    /// <summary>
    /// Root of Source, set by LoadSport and compared against each message's Origin. If loading
    /// fails it stays null, so messages that carry an origin are ignored.
    /// </summary>
    private string? Host { get; set; } = null!;

    private string? SelectedPath { get; set; }

    protected bool IsDesktop { get; set; }

    private IAsyncDisposable? _disposable;

    private static readonly NamedParameter[] Navigations =
    {
        new("Sport", "/sportsbook"),
        new("Live", "/live"),
        new("Results", "/results")
    };

    private static readonly NamedParameter[] BetNavigations =
    {
        new("Betslip", "0")
    };

    private WindowInterop window = null!;

    protected override void OnInitialized()
    {
        // A viewport of 768px or wider counts as desktop. StateHasChanged goes through InvokeAsync
        // so the re-render runs on the renderer's context. DisposeWith ties the subscription to
        // this component's lifetime.
        ResizeListener.OnResize()
            .Subscribe(x => { IsDesktop = x.MatchMedia("(min-width: 768px)"); InvokeAsync(StateHasChanged); })
            .DisposeWith(this);

        base.OnInitialized();
    }

    protected override async Task OnInitializedAsync()
    {
        await LoadSport();

        await base.OnInitializedAsync();
    }

    protected override void BuildStyles(StyleBuilder builder)
    {
        // For example, at 400px wide IsDesktop is false. The page is then fixed over the whole
        // viewport and padded down by the app bar height.
        builder.If("min-height:calc(100vh - var(--appbar-height) * 2);" +
            "position:fixed;top:0;right:0;bottom:0;left:0;padding-top:var(--appbar-height)", () => !IsDesktop);
        builder.If("min-height:calc(100vh - var(--appbar-height))", () => IsDesktop);

        base.BuildStyles(builder);
    }

    protected override async Task OnFirstAfterRenderAsync()
    {
        try
        {
            await Task.Delay(1000);
            // A page left within that second is disposed already and attaches no listener.
            if (TokenSource.IsCancellationRequested)
                return;

            window = await jsRuntime.Window();

            // The message closure captures this flag, so the goto below is sent only once, after
            // the iframe has posted its first message from the accepted origin.
            var initialized = false;
            // Read once here. For example, "?goto=/live" is sent to the iframe as a ui:goto
            // message with path "/live".
            var pathname = Navigation.CurrentUrl.QueryParams.FirstOrDefault("goto")?.ToString();

            _disposable = await window.OnMessage<JsonElement>(async payload =>
            {
                try
                {
                    // This runs before the origin check. A message without "action" throws here,
                    // and the catch below logs it.
                    var action = payload.Data.GetProperty("action").ToString();

                    if (payload.Origin != Host)
                        return;

                    if (!initialized)
                    {
                        initialized = true;

                        if (!pathname.IIsNullOrEmpty())
                            await GoTo(pathname);
                    }

                    switch (action)
                    {
                        // The guarded cases must stay above their unguarded twins. A signed-in
                        // user who gets ui:signin or ui:signup reloads the page.
                        case "ui:signin" when !CurrentUser.IsAuthenticated:
                            OpenLogin();
                            break;

                        case "ui:signin":
                            Navigation.Reload();
                            break;

                        case "ui:signup" when CurrentUser.IsAuthenticated:
                            Navigation.Reload();
                            break;

                        case "ui:signup":
                            ModalService.Show<RegisterView>();
                            break;

                        // Both events refresh the user through AppStore, but only when the user is
                        // signed in.
                        case "router:change_location":
                        case "bet:placedSuccess":
                            if (CurrentUser.IsAuthenticated)
                            {
                                await AppStore.RefreshUser();
                            }
                            break;
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogError(ex, "1000");
                }

                await Task.CompletedTask;
            });
        }
        catch (Exception ex)
        {
            Logger.LogingException(ex);
        }

        await base.OnFirstAfterRenderAsync();
    }
    
    private async Task GoTo(string path)
    {
        try
        {
            // Calls the page's postIframeMessage JS function with the iframe id
            // "atlas_sportsbook_iframe", the action payload and "*" as the target origin.
            await jsRuntime.InvokeVoidAsync("postIframeMessage", "atlas_sportsbook_iframe", new
            {
                action = "ui:goto",
                data = new { path }
            }, "*");
        }
        catch (Exception e)
        {
            Logger.LogingException(e);
        }
    }

    private async Task OpenBetSlip(string type)
    {
        try
        {   
            // Uses the same channel as GoTo, but sends the type string as the data of a
            // ui:betslip_open action.
            await jsRuntime.InvokeVoidAsync("postIframeMessage", "atlas_sportsbook_iframe", new
            {
                action = "ui:betslip_open",
                data = type
            }, "*");
        }
        catch (Exception e)
        {
            Logger.LogingException(e);
        }
    }

    protected async Task LoadSport()
    {
        try
        {
            // Sends an empty JSON body to gaming/gateway/load-sport/Atlas. The call is cancelled
            // through TokenSource when the page goes away.
            var gameInfo = await Http
                .Request("gaming/gateway/load-sport", "Api")
                .AppendPathSegment(nameof(Atlas))
                .PostJsonAsync(new { }, completionOption: HttpCompletionOption.ResponseContentRead,
                    cancellationToken: TokenSource.Token)
                .ReceiveJson<GameInfo>();

            var pathname = Navigation.CurrentUrl.QueryParams.FirstOrDefault("pathname")?.ToString();
            // For example, if gameInfo.Url has path /app and pathname is "live", Source ends in
            // /app/live. Host keeps only the scheme, host and port.
            Source = new Url(gameInfo.Url).AppendPathSegment(pathname ?? string.Empty);
            Host = new Url(Source).Root;
        }
        catch (Exception ex)
        {
            // On failure Source and Host keep their earlier values.
            await this.HandleErrorAsync(ex);
        }
    }

    /// <summary>
    /// Walks a dotted path such as "items.0.name". A numeric segment indexes an array. Any other
    /// segment, or a number used on an object, is read as a property name. A missing step, an
    /// out-of-range index or a null step returns default(JsonElement), whose ValueKind is
    /// Undefined.
    /// </summary>
    public static JsonElement GetJsonElement(JsonElement jsonElement, string path)
    {
        if (jsonElement.ValueKind is JsonValueKind.Undefined or JsonValueKind.Null)
            return default(JsonElement);

        foreach (var property in path.Split('.', StringSplitOptions.RemoveEmptyEntries))
        {
            if (int.TryParse(property, out var index) && jsonElement.ValueKind == JsonValueKind.Array)
            {
                jsonElement = jsonElement.EnumerateArray().ElementAtOrDefault(index);

                if (jsonElement.ValueKind is JsonValueKind.Undefined or JsonValueKind.Null)
                    return default(JsonElement);
            }

            else
            {
                jsonElement = jsonElement.ValueKind == JsonValueKind.Object && jsonElement.TryGetProperty(property, out var innerContent)
                    ? innerContent
                    : default(JsonElement);

                if (jsonElement.ValueKind is JsonValueKind.Undefined or JsonValueKind.Null)
                    return default(JsonElement);
            }
        }

        return jsonElement;
    }

    public static string? GetJsonElementValue(JsonElement jsonElement)
    {
        // Undefined and Null become null. Every other kind goes through JsonElement.ToString,
        // which gives a string's raw text.
        return jsonElement.ValueKind is JsonValueKind.Undefined or JsonValueKind.Null
            ? null
            : jsonElement.ToString();
    }

    protected override async ValueTask DisposeAsync(bool disposing)
    {
        // Detaches the window message listener before the base class disposes its own resources.
        if (_disposable != null)
            await _disposable.DisposeAsync();

        await base.DisposeAsync(disposing);
    }

    /// <summary>
    /// Sends the interface call to the base class's public DisposeAsync.
    /// </summary>
    async ValueTask IAsyncDisposable.DisposeAsync()
    {
        await base.DisposeAsync();
    }
}
