/*
 * Abstract base for bonus sliders. It tracks two width breakpoints from the browser resize stream
 * and loads the bonus templates for its `Kind` (null is treated as All) through `StateService`,
 * and the HTTP fetch behind it is memory-cached for 60 seconds. `OpenDeposit` sends guests to the
 * login dialog and opens the payment modal in deposit mode for signed-in players.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using Flurl.Http;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Caching.Memory;
using Peldevio.Gambling.Bonuses.Dtos;
using Peldevio.Gambling.Enums;
using Peldevio.Gambling.Public.Themes.Basic.Pages.Modals;
using Peldevio.Gambling.Public.Themes.Basic.Shared;
using Peldevio.Payment.Gateway;
using Tjt.AspNetCore.Components.Web.BrowserWindowSize;
using Tjt.AspNetCore.Components.Web.Http;
using Tjt.AspNetCore.WebAssembly.Theming.Components;
using Tjt.Payment.Gateway.WebAssembly;

namespace Peldevio.Gambling.Public.Themes.Basic.Pages.DisplayTemplates;

public abstract class Sliders : BaseView
{
    [Parameter] public BonusKind? Kind { get; set; }
    protected List<BonusTemplateDto> Bonuses = new();
    protected bool IsDesktop { get; set; }
    protected bool IsMobile { get; set; }

    protected override void OnInitialized()
    {
        ResizeListener.OnResize()
            .Subscribe(x =>
            {
                // At 600 px, both flags are false: widths from 480 to 767.98 px count as neither
                // desktop nor mobile. The .98 bound keeps exactly 480 px out of the mobile range.
                IsDesktop = x.MatchMedia("(min-width: 768px)");
                IsMobile = x.MatchMedia("(max-width: 479.98px)");

                // `InvokeAsync` moves the re-render onto the component's dispatcher, because the
                // resize callback runs outside Blazor's render flow.
                InvokeAsync(StateHasChanged);
            })
            .DisposeWith(this);
        
        base.OnInitialized();
    }

    protected override async Task OnInitAsync()
    {
        await LoadSlidersAsync();
        await base.OnInitAsync();
    }

    protected virtual async Task LoadSlidersAsync()
    {
        // The state key includes Kind, so each slider gets the list of its own Kind.
        Bonuses = await StateService.GetOrAddValue($"PromotionListDto/{Kind ?? BonusKind.All}", async () =>
        {
            // The factory requests bonuses/{kind}. With Kind null the path segment is All,
            // matching the state key, so both levels of caching use the same identity.
            var result = await Http
                .Request("bonuses")
                .AppendPathSegment(Kind ?? BonusKind.All)
                .ApplyMemoryCaching(new MemoryCacheEntryOptions
                {
                    AbsoluteExpirationRelativeToNow = TimeSpan.FromSeconds(60)
                })
                .GetJsonAsync<PromotionListDto>(HttpCompletionOption.ResponseContentRead, TokenSource.Token);

            return result.Bonuses;
        });
    }

    protected async Task OpenDeposit()
    {
        // Guests get the login dialog, as a deposit needs a player.
        if (!CurrentUser.IsAuthenticated)
        {
            await OpenLogin();
            return;
        }
        // The title is left empty because `PaymentModal` draws its own localized title from
        // `Action`.
        await ShowDialogAsync<PaymentModal>(string.Empty, new DialogParameters()
        {
            [nameof(PaymentModal.Action)] = PaymentAction.Deposit
        });
    }
}
