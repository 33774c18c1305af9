/*
 * Code-behind for a banner carousel. On initialisation it tracks a mobile breakpoint from window
 * resizes and builds the banner list from Items. It also watches the selected slide index to
 * record whether any slide after the first has been shown.
 */
using System.Extensions;
using System.Reactive.Linq;
using Microsoft.AspNetCore.Components;
using Peldevio.Gambling.Cms.Fields;
using Peldevio.Gambling.Cms.Regions;
using Peldevio.Gambling.Public.Themes.Basic.Shared;
using Reactive.Bindings;
using Tjt.AspNetCore.Components.Web.BrowserWindowSize;
using Tjt.AspNetCore.WebAssembly.Animation;

namespace Peldevio.Gambling.Public.Themes.Garnotix.Pages.DisplayTemplates;

public sealed partial class Ads : BaseView
{
    private readonly ReactiveProperty<int> SelectedSlide;

    [Parameter]
    public List<BannerRegionDto> Items { get; set; } = new();

    [Parameter]
    public int Height { get; set; } = 280;

    [Parameter]
    public int VisibleItemsCount { get; set; } = 1;

    private List<BannerRegionDto> _banners = new();
    private bool AlreadySlided { get; set; } = false;
    private bool IsMobile { get; set; }

    public Ads()
    {
        SelectedSlide = new ReactiveProperty<int>(0, ReactivePropertyMode.DistinctUntilChanged);
    }

    protected override async Task OnInitAsync()
    {
        ResizeListener.OnResize().Subscribe(
            x =>
            {
                IsMobile = x.MatchMedia("(max-width: 767.98px)");
                StateHasChanged();
            }
        ).DisposeWith(this);

        // Items without an image are dropped, and later entries that reuse an image id are
        // skipped, so two items sharing one image give one banner.
        _banners = Items
            .Where(w => w.Image.HasValue)
            .DistinctBy(w => w.Image.Id).ToList();
        await base.OnInitAsync();

        SelectedSlide.Subscribe(
            x =>
            {
                if (!AlreadySlided)
                {
                    // Latching flag: once a slide index above 0 is seen it stays true, even if the
                    // carousel returns to slide 0.
                    AlreadySlided = x > 0;
                }
            }
        ).DisposeWith(this);
    }
}
