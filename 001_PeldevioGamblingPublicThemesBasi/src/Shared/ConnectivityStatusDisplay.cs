/*
 * Starts the real-time hub connection after the first render and restarts it whenever the
 * authentication state changes, so a fresh connection is opened after each sign-in or sign-out. On
 * the first render it also registers a navigation-changing handler, which is disposed together
 * with the component. The component renders no markup of its own.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

using OneOf.Types;

using System;
using System.Reactive.Disposables;
using System.Threading.Tasks;

using Tjt.AspNetCore.Components;
using Tjt.AspNetCore.WebAssembly.RealTimeNotifier.Transport;
using Tjt.AspNetCore.WebAssembly.Theming.Components;

namespace Peldevio.Gambling.Public.Themes.Basic.Shared;

public class ConnectivityStatusDisplay: BaseAuthenticationStateChangedComponent
{
    [Inject]
    private Stores.IAppStore AppStore { get; set; } = null!;

    [Inject]
    private PageLayout PageLayout { get; set; } = null!;

    [Inject]
    private Hubs.IReactiveHub ConnectionProvider { get; set; } = null!;

    protected string Status { get; private set; } = null!;

    protected bool Disconnected { get; private set; }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
    }

    protected override async Task OnFirstAfterRenderAsync()
    {
        // Runs before every in-app navigation. It empties the breadcrumb trail and clears the
        // store's current page, so the next route starts without anything left over from the
        // previous one.
        Navigation.RegisterLocationChangingHandler(x =>
                                                   {
                                                       PageLayout.BreadcrumbItems.Clear();
                                                       AppStore.SetPage<Cms.Models.RoutedContentBaseDto>(null);
                                                       return new ValueTask();
                                                   })
                  .DisposeWith(this);
        // The hub starts only after the navigation handler is in place, and the base first-render
        // hook runs once the start has completed.
        await ConnectionProvider.Start();
        await base.OnFirstAfterRenderAsync();
    }

    private void Initialize()
    {
        Status = "Connecting...";
        Disconnected = true;
    }

    private void OnStatusChange(ConnectionInfo connectionInfo)
    {
        switch (connectionInfo.ConnectionStatus)
        {
            case ConnectionStatus.Preparing:
            case ConnectionStatus.Connecting:
                Status = "Connecting...";
                Disconnected = true;

                break;
            case ConnectionStatus.Connected:
            case ConnectionStatus.Opened:
                Status = "Connected";
                Disconnected = false;

                break;
            case ConnectionStatus.Reconnecting:
                Status = "Reconnecting...";
                Disconnected = true;

                break;
            case ConnectionStatus.Closed:
                Status = "Disconnected";
                Disconnected = true;

                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    protected override async Task AuthenticationChanged()
    {
        // Stop is awaited first and any exception it throws is dropped, so Start still runs when
        // stopping fails.
        try
        {
            await ConnectionProvider.Stop();
        }
        catch (Exception)
        {
        }

        // The base authentication handling runs only after the new connection has started.
        await ConnectionProvider.Start();
        await base.AuthenticationChanged();
    }
}
