/*
 * Lists other posts from an archive next to the current post. The list is rebuilt whenever the
 * Archive or Page parameter changes, and VisibleCount follows the browser width.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Peldevio.Gambling.Cms.Models;
using Peldevio.Gambling.Public.Themes.Basic.Shared;
using Tjt.AspNetCore.Components.Web.BrowserWindowSize;

namespace Peldevio.Gambling.Public.Themes.Basic.Pages.Blog;

public partial class ArchiveHistoryView : BaseView
{
    private int VisibleCount = 2;

    [Parameter] public PostArchiveDto<PostInfoDto>? Archive { get; set; }

    [Parameter] public PostBaseDto? Page { get; set; }

    private List<PostInfoDto>? ShownArchive { get; set; }

    protected override async Task OnInitAsync()
    {
        ResizeListener.OnResize().Subscribe(x =>
        {
            // At widths up to 1199.98px one item is visible, otherwise two; StateHasChanged
            // re-renders with the new count.
            VisibleCount =
                x.MatchMedia("(max-width: 1199.98px)") ? 1 : 2;

            StateHasChanged();
        }).DisposeWith(this);

        this.ObserveParameter(() => (Archive, Page))
            .Where(w => w is { Page: not null, Archive: not null })
            .SubscribeAsync(async x =>
            {
                // Skips the current post by Id and keeps at most 15 of the rest in archive order.
                ShownArchive = Archive.Posts.Where(a => a.Id != Page.Id).Take(15).ToList();
                await InvokeStateHasChanged();
            })
            .DisposeWith(this);
        await base.OnInitAsync();
    }
}
