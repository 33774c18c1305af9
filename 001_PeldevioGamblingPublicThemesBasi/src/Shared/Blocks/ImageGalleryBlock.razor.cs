/*
 * Code-behind for a gallery block. At init it copies the model's image items that have a body into
 * Items. It also follows the selected slide index through a reactive property and sets a flag the
 * first time a slide past the first is chosen.
 */
using JetBrains.Annotations;
using Microsoft.AspNetCore.Components;
using Peldevio.Gambling.Cms.Blocks;
using Peldevio.Gambling.Public.Themes.Basic.Helpers;
using Reactive.Bindings;
using System.Reactive.Disposables;
using Tjt.AspNetCore.Components.Web;
using Tjt.AspNetCore.WebAssembly.Animation;
using Tjt.AspNetCore.WebAssembly.Theming.Components;

namespace Peldevio.Gambling.Public.Themes.Basic.Shared.Blocks;

[PublicAPI]
public sealed partial class ImageGalleryBlock : BaseDomComponent
{
    /// <summary>
    /// Starts at slide 0. In change-only mode, setting the current index again raises no
    /// notification, so the subscriber sees only real moves.
    /// </summary>
    private ReactiveProperty<int> SelectedSlide = new(0, ReactivePropertyMode.DistinctUntilChanged);

    [Inject] private UrlHelper UrlHelper { get; set; }
    [Parameter] public BannerGalleryBlockDto Model { get; set; }

    private bool AlreadySlided { get; set; }

    private List<ImageBlockDto> Items { get; set; } = new();

    protected override async Task OnInitAsync()
    {
        await base.OnInitAsync();
        SelectedSlide.Subscribe(
            x =>
            {
                if (!AlreadySlided)
                {
                    // This is a one-way latch: once any index above 0 arrives, it stays true even
                    // after returning to 0. Moving 0, 2, 0 leaves it true.
                    AlreadySlided = x > 0;
                }
            }).DisposeWith(this);

        // Items of other types, or with no body value, are dropped. Items may therefore hold fewer
        // entries than Model.Items.
        Items.AddRange(Model.Items.OfType<ImageBlockDto>().Where(w => w.Body.HasValue));
    }
}
