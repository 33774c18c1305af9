/*
 * Hosts a game frame by handing this page's parameters to GameView. Once the frame reports it has
 * loaded, the page listens for browser window messages. A "close_game" message from the game's own
 * origin closes the surrounding dialog, or leaves for the live-casino page when there is no
 * dialog. On narrow screens the first render hides the layout footer. Disposal shows the footer
 * again and detaches the message listener.
 */
#region

using System;
using System.Extensions;
using System.Net.Http;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using BrowserInterop;
using BrowserInterop.Extensions;
using Flurl;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using Microsoft.JSInterop;
using Peldevio.Gambling.Public.Themes.Basic.Pages.DisplayTemplates;
using Peldevio.Gambling.Public.Themes.Basic.Shared;
using Peldevio.Gambling.Cms.Models;
using Peldevio.Gaming.Gateway;
using Tjt.AspNetCore.WebAssembly.Theming.Components;

#endregion

namespace Peldevio.Gambling.Public.Themes.Basic.Pages.Casino.Ezugi;

public class EzugiPage : BasePage, IAsyncDisposable
{
    /// <summary>
    /// Subscription to window messages returned by OnMessage. It is held here so that a later frame
    /// load or disposal can detach it.
    /// </summary>
    private IAsyncDisposable _disposable;
    private WindowInterop window;

    /// <summary>
    /// GameView's FrameLoaded callback is wired to FrameLoaded below, so the message listener is
    /// only set up once the frame reports a loaded game.
    /// </summary>
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<Peldevio.Gambling.Public.Themes.Basic.Pages.DisplayTemplates.GameView>(0);
        __builder.AddAttribute(1, "GameId", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(GameId));
        __builder.AddAttribute(2, "GameName", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(GameName));
        __builder.AddAttribute(3, "FrameLoaded", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<Peldevio.Gaming.Gateway.GameInfo>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Peldevio.Gaming.Gateway.GameInfo>(this, FrameLoaded)));
        __builder.AddAttribute(4, "Provider", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(Provider));
        __builder.AddAttribute(5, "Gateway", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(Gateway));
        __builder.AddAttribute(6, "GatewayType", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Peldevio.Gaming.Gateway.GamingGatewayType>(GatewayType));
        __builder.AddAttribute(7, "FunMode", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(FunMode));
        __builder.CloseComponent();
    }
    [Inject]
    private IJSRuntime JsRuntime { get; set; }

    [Parameter]
    public string GameId { get; set; }

    [Parameter]
    public string GameName { get; set; }

    [Parameter]
    public string Provider { get; set; }

    [Parameter]
    public string Gateway { get; set; }

    [Parameter]
    public bool FunMode { get; set; }

    [Parameter]
    public GamingGatewayType GatewayType { get; set; }

    /// <summary>
    /// Supplied when the page is shown inside a dialog and null otherwise. Its value decides how a
    /// close request is handled.
    /// </summary>
    [CascadingParameter]
    public DialogInstance Dialog { get; set; }

    protected override void OnInitialized()
    {
        // The title falls back to the gateway name when GameName is null. The slug is the current
        // URL path.
        SetPage(new PageInfoDto
        {
            Title = GameName ?? Gateway, Slug = Navigation.CurrentUrl.Path
        });

        base.OnInitialized();
    }

    protected override async Task OnFirstAfterRenderAsync()
    {
        await base.OnFirstAfterRenderAsync();

        // Matches viewports narrower than 480px. Only those get the hide-footer class on the main
        // layout.
        var mobile = await ResizeListener.MatchMedia("(max-width: 479.98px)");
        if (mobile)
        {
            await JSRunner.AddClassAsync(".main-layout", "hide-footer");
        }
    }

    protected async Task FrameLoaded(GameInfo game)
    {
        try
        {
            // Flurl's Root keeps the scheme, host and any port, but no path or trailing slash.
            // That is the same shape as a message event's origin, which is compared against it
            // below.
            var host = new Url(game.Url ?? string.Empty).Root;


            await Task.Delay(1000);
            // A page left within that second is disposed already and attaches no listener.
            if (TokenSource.IsCancellationRequested)
                return;
            window = await JsRuntime.Window();
            // The subscription is kept so disposal can detach the listener; a frame that loads again
            // detaches the previous one first.
            if (_disposable != null)
                await _disposable.DisposeAsync();
            _disposable = await window.OnMessage<JsonElement>(async payload =>
            {
                try
                {
                    // Messages from any other origin are ignored, so only the loaded game's own
                    // frame can trigger a close.
                    if (payload.Origin != host)
                        return;

                    var value = payload.Data;

                    // The payload is turned back into text and parsed as JSON with a string "msg"
                    // property. Data that is not an object, or has no "msg", throws and is caught
                    // below, and the listener stays attached.
                    var msg = JsonNode.Parse(value.ToString())!["msg"]!.GetValue<string>();
                    if (msg == "close_game")
                    {
                        if (Dialog != null)
                        {
                            // Inside a dialog, cancelling it removes the game without changing the
                            // current route.
                            await Dialog.CancelAsync();
                        }
                        else
                        {
                            // With no dialog, the page leaves by navigating to the live-casino
                            // page.
                            await NavigateTo("live-casino");
                        }
                    }
                }
                catch (Exception e)
                {
                    // A failure while handling one message is written to the console and logged,
                    // then swallowed, so later messages are still handled.
                    Console.WriteLine(e);
                    Logger.LogingException(e);
                }

                await Task.CompletedTask;
            });
        }
        catch (Exception e)
        {
            // Catches failures in getting the window or subscribing. In that case no listener is
            // attached.
            Logger.LogingException(e);
        }
    }
    protected override async ValueTask DisposeAsync(bool disposing)
    {
        // The class can only have been added after the first render, so pages that never rendered
        // skip the interop call.
        if (Rendered)
        {
            await JSRunner.RemoveClassAsync(".main-layout", "hide-footer");
        }

        // Detaches the message listener before base disposal, so a late message cannot reach a
        // disposed page.
        if (_disposable != null)
            await _disposable.DisposeAsync();
        await base.DisposeAsync(disposing);
    }
}
