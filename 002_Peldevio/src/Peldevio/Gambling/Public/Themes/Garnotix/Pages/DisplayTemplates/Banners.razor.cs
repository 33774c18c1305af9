/*
 * Builds the banner list for a slider from a CMS page and records whether the user has moved past
 * the first slide. Each non-null Page value rebuilds the list in order: landing-page hero images,
 * banners inside gallery blocks, then one banner per bonus. Both subscriptions end with the
 * component through DisposeWith.
 */
using Microsoft.AspNetCore.Components;
using Peldevio.Gambling.Public.Themes.Basic.Pages.DisplayTemplates;
using Reactive.Bindings;
using System.ComponentModel.DataAnnotations;
using System.Extensions.Collections.Generic;
using System.Reactive.Linq;
using Tjt.AspNetCore.WebAssembly.Animation;
namespace Peldevio.Gambling.Public.Themes.Garnotix.Pages.DisplayTemplates;

public partial class Banners : Sliders
{
    /// <summary>
    /// DistinctUntilChanged means selecting the same index again does not notify subscribers.
    /// </summary>
    private ReactiveProperty<int> SelectedSlide = new(0, ReactivePropertyMode.DistinctUntilChanged);

    [Parameter]
    public Cms.Models.PageBaseDto Page { get; set; }

    /// <summary>
    /// Turns true on the first selected index above 0 and is never reset to false.
    /// </summary>
    private bool AlreadySlided { get; set; }

    private List<Cms.Blocks.BannerBlockDto> PageBanners { get; set; } = new();

    protected override async Task OnInitAsync()
    {
        await base.OnInitAsync();

        SelectedSlide.Subscribe(x =>
        {
            if (!AlreadySlided)
                AlreadySlided = x > 0;
        }).DisposeWith(this);

        this.ObserveParameter(() => Page).Subscribe(x =>
        {
            if (x == null)
                return;

            // Clearing first stops a new page from appending to the previous page's banners.
            PageBanners.Clear();

            if (x is Cms.Pages.LandingPageDto lp)
            {
                if (lp.Hero?.Count > 0)
                {
                    // The index is taken after the image filter, so hero items without an image do
                    // not use up an id.
                    foreach (var (item, index) in lp.Hero.Where(w => w.Image?.HasValue == true).WithIndex())
                    {
                        PageBanners.Add(new Cms.Blocks.BannerBlockDto
                        {
                            Id = $"hero_{index}",
                            Body = item.Image,
                            Title = new Cms.Fields.HtmlFieldDto { Value = item.Title?.Value ?? item.Image.Title },
                            Description = new Cms.Fields.HtmlFieldDto { Value = item.SubTitle?.Value ?? item.Image.Description },
                        });
                    }
                }
            }

            PageBanners.AddRange(x.Blocks.OfType<Cms.Blocks.BannerGalleryBlockDto>().SelectMany(s => s.Items).OfType<Cms.Blocks.BannerBlockDto>());

            foreach (var bonus in Bonuses)
            {
                PageBanners.Add(new()
                {
                    Id = bonus.Id.ToString(),
                    Body = bonus.Content?.Description.Image,
                });
            }

            // Requests a re-render once all three sources are in the list.
            InvokeStateHasChanged();
        }).DisposeWith(this);
    }
}
