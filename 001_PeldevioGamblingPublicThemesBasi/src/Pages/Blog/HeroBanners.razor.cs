/*
 * Hero banner carousel that settles its size, keeps only heroes with an image as slides, and
 * tracks slide selection and viewport width. OnInitialized fixes the dimensions first, then
 * OnInitAsync watches the selected slide, filters Hero into PageBanners and re-renders on resize.
 */
using Microsoft.AspNetCore.Components;
using Peldevio.Gambling.Cms.Fields;
using Peldevio.Gambling.Cms.Regions;
using Peldevio.Gambling.Public.Themes.Basic.Shared;
using Reactive.Bindings;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Tjt.AspNetCore.Components.Web.BrowserWindowSize;
using Tjt.AspNetCore.WebAssembly.Animation;
using Tjt.AspNetCore.WebAssembly.Theming.Components;

namespace Peldevio.Gambling.Public.Themes.Basic.Pages.Blog;

public sealed partial class HeroBanners<T> where T : SimpleHeroRegionDto
{
    #region Parameters

    [Parameter] public int? Width { get; set; }
    [Parameter] public int? Height { get; set; }
    [Parameter] public RenderFragment<T>? ChildContent { get; set; }

    [Parameter] public bool AutoCycle { get; set; } = false;

    [Parameter] public List<T> Hero { get; set; } = new();
    [Parameter] public ImageFieldDto PrimaryImage { get; set; } = new();

    /// <summary>
    /// Both default transitions ignore their bool argument and build the same fade-in or fade-out
    /// string.
    /// </summary>
    [Parameter] public Func<bool, string> CustomTransitionEnter { get; set; } = _ => AnimateBook.Build(AnimateBook.FadingEntrances.FadeIn);
    [Parameter] public Func<bool, string> CustomTransitionExit { get; set; } = _ => AnimateBook.Build(AnimateBook.FadingExits.FadeOut);

    #endregion Parameters

    #region Fields

    /// <summary>
    /// Subscribers are notified only when the index actually changes, so reselecting the current
    /// slide does nothing.
    /// </summary>
    private readonly ReactiveProperty<int> SelectedSlide;

    private int? _width;
    private int? _height;
    private bool showBullets = false;

    #endregion Fields

    #region Properties

    [Parameter] public TimeSpan AutoCycleTime { get; set; } = TimeSpan.FromSeconds(3);

    private bool AlreadySlided { get; set; }

    private List<T> PageBanners { get; set; } = new();

    #endregion Properties

    #region ConstructorsDestructors

    public HeroBanners()
    {
        SelectedSlide = new ReactiveProperty<int>(mode: ReactivePropertyMode.DistinctUntilChanged);
    }

    #endregion ConstructorsDestructors

    protected override void OnInitialized()
    {
        // A dimension given alone is kept while the other stays null; 1920 by 640 applies only
        // when neither is given.
        if (Width.HasValue)
            _width = Width.Value;
        if (Height.HasValue)
            _height = Height.Value;
        if (!Width.HasValue && !Height.HasValue)
        {
            _width = 1920;
            _height = 640;
        }

        base.OnInitialized();
    }

    protected override async Task OnInitAsync()
    {
        await base.OnInitAsync();

        SelectedSlide.Subscribe(x =>
        {
            // Latches: e.g. selecting 0 keeps it false, 2 sets it true, and a later 0 leaves it
            // true.
            if (!AlreadySlided)
                AlreadySlided = x > 0;
        })
        .DisposeWith(this);
        // Heroes with a missing or empty image are dropped, so PageBanners can be shorter than
        // Hero.
        if (Hero != null)
            PageBanners.AddRange(Hero.Where(w => w.Image != null && w.Image.HasValue));

        ResizeListener.OnResize(null!)
        .Subscribe(x =>
        {
            // Bullets show only on viewports at most 767.98px wide.
            showBullets = x.MatchMedia("(max-width: 767.98px)");
            InvokeStateHasChanged();
        }).DisposeWith(this);
    }
}
