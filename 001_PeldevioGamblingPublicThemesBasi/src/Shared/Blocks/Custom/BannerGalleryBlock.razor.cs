/*
 * Renders a CMS banner gallery as an auto-cycling carousel with one slide per gallery item, each
 * showing a cover image sized through the image URL. Items are copied from Model during
 * initialisation, and BuildRenderTree reads only that list. The carousel's selected index is bound
 * both ways to SelectedSlide. A subscription on SelectedSlide sets AlreadySlided once any slide
 * after the first is shown, and that flag decides whether the first slide fades in.
 */
using Flurl;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Peldevio.Gambling.Cms.Blocks;
using Peldevio.Gambling.Public.Themes.Basic.Helpers;
using Reactive.Bindings;
using Tjt.AspNetCore.WebAssembly.Animation;
using Tjt.AspNetCore.WebAssembly.Theming.Components;

namespace Peldevio.Gambling.Public.Themes.Basic.Shared.Blocks.Custom;

public sealed class BannerGalleryBlock : BaseDomComponent
{
    [Inject] private UrlHelper UrlHelper {get;set;} = null!;
    /// <summary>
    /// Only ever moves from false to true. Once set, slide 0 gets the fade-in like every other
    /// slide. For example, a sequence of 0, 1, 0 fades slide 0 in on the return.
    /// </summary>
    bool AlreadySlided { get; set; }
    List<BlockDto> Items { get; set; } = new ();
    /// <summary>
    /// DistinctUntilChanged means assigning the same index again notifies no subscribers.
    /// </summary>
    private ReactiveProperty<int> SelectedSlide;

    public BannerGalleryBlock()
    {
        SelectedSlide = new ReactiveProperty<int>(0, ReactivePropertyMode.DistinctUntilChanged);
    }
    
    [Parameter] public BannerGalleryBlockDto Model { get; set; }

    protected override async Task OnInitAsync()
    {
        await base.OnInitAsync();
        // Runs on each distinct index the carousel reports through SelectedIndexChanged.
        SelectedSlide.Subscribe(x =>
        {
            if (!AlreadySlided)
                AlreadySlided = x > 0;
        }).DisposeWith(this);

        // Rendering iterates Items, not Model.Items, so the slides reflect the item list as it was
        // copied here.
        Items.AddRange(Model.Items);
    }

    /// <summary>
    /// Appends width and height query parameters to the image URL. For example, a resolved URL
    /// gains ?width=1920&amp;height=640, which matches the 3:1 banner area.
    /// </summary>
    private string ImageSource(ImageBlockDto block)
        => UrlHelper.ToImageUrl(block.Body.Media.PublicUrl).SetQueryParams(new { width = 1920, height = 640 });

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", ClassNames + " text-white");
        // With no items only the empty wrapper div is rendered, and no carousel is created.
        if (Items.Count > 0)
        {
            builder.OpenComponent<Carousel<string>>(2);
            builder.AddAttribute(3, "class", "h-full");
            builder.AddAttribute(4, "AutoCycle", true);
            builder.AddAttribute(5, "AutoCycleTime", TimeSpan.FromSeconds(3));
            builder.AddAttribute(6, "ShowBullets", true);
            builder.AddAttribute(7, "BulletsClass", "-mt-6");
            builder.AddAttribute(8, "Style", "flex-direction:column");
            builder.AddAttribute(9, "ShowArrows", false);
            // SelectedIndex and SelectedIndexChanged form a two-way binding: the carousel reports
            // changes into SelectedSlide, and the next render passes the stored value back.
            builder.AddAttribute(10, "SelectedIndex", SelectedSlide.Value);
            builder.AddAttribute(11, "SelectedIndexChanged",
                EventCallback.Factory.Create<int>(this, value => SelectedSlide.Value = value));
            // The carousel calls this once per bullet with whether it is the active one. The
            // active bullet is drawn larger and fully opaque.
            builder.AddAttribute(12, "BulletTemplate", (RenderFragment<bool>)(active => bulletBuilder =>
            {
                bulletBuilder.OpenElement(13, "div");
                bulletBuilder.AddAttribute(14, "class",
                    "mx-0.5 rounded-full " + (active ? "w-3 h-3 bg-appbar-text" : "w-2.5 h-2.5 bg-appbar-text/80"));
                bulletBuilder.CloseElement();
            }));
            builder.AddAttribute(15, "ChildContent", (RenderFragment<bool>)(_ => slidesBuilder =>
            {
                slidesBuilder.OpenElement(16, "div");
                // Every slide uses the same grid area, so all slides stack in one cell and an
                // exiting slide can fade out over the entering one without shifting the layout.
                slidesBuilder.AddAttribute(17, "class", "grid h-full w-full place-items-stretch");
                for (var i = 0; i < Items.Count; i++)
                {
                    // media is declared inside the loop body, so each slide's content lambda
                    // captures its own item rather than the shared loop counter.
                    var index = i;
                    var media = Items[index];
                    slidesBuilder.OpenComponent<CarouselItem>(18);
                    slidesBuilder.AddAttribute(19, "Color", "transparent");
                    slidesBuilder.AddAttribute(20, "Class", "h-full w-full !relative");
                    slidesBuilder.AddAttribute(21, "Style", "grid-area: 1 / 1 / 2 / 2;");
                    slidesBuilder.AddAttribute(22, "Transition", CarouselTransition.Custom);
                    // The first slide has no enter animation until the user or auto-cycle has
                    // moved past it, so the gallery appears without a fade on first display.
                    slidesBuilder.AddAttribute(23, "CustomTransitionEnter",
                        !AlreadySlided && index == 0 ? "" : AnimateBook.Build(AnimateBook.FadingEntrances.FadeIn));
                    slidesBuilder.AddAttribute(24, "CustomTransitionExit",
                        AnimateBook.Build(AnimateBook.FadingExits.FadeOut));
                    slidesBuilder.AddAttribute(25, "ChildContent", (RenderFragment)(itemBuilder =>
                    {
                        // The banner check must come first. ImageSource takes an ImageBlockDto, so
                        // a banner also matches the image pattern and would otherwise take the
                        // image branch. Items of any other type leave the slide empty.
                        if (media is BannerBlockDto banner)
                        {
                            itemBuilder.OpenElement(26, "div");
                            itemBuilder.AddAttribute(27, "class", "flex flex-col");
                            // A banner with no body still renders its empty flex container.
                            if (banner.Body.HasValue)
                            {
                                itemBuilder.OpenComponent<Image>(28);
                                itemBuilder.AddAttribute(29, "Class", "h-full");
                                itemBuilder.AddAttribute(30, "Src", ImageSource(banner));
                                itemBuilder.AddAttribute(31, "ObjectFit", ObjectFit.Cover);
                                itemBuilder.AddAttribute(32, "Title", banner.Body.Media.Title);
                                itemBuilder.AddAttribute(33, "Alt", banner.Body.Media.AltText);
                                itemBuilder.CloseComponent();
                            }
                            itemBuilder.CloseElement();
                        }
                        else if (media is ImageBlockDto image)
                        {
                            itemBuilder.OpenComponent<Image>(34);
                            itemBuilder.AddAttribute(35, "Class", "h-full");
                            itemBuilder.AddAttribute(36, "Src", ImageSource(image));
                            itemBuilder.AddAttribute(37, "ObjectFit", ObjectFit.Cover);
                            itemBuilder.AddAttribute(38, "Title", image.Body.Media.Title);
                            itemBuilder.AddAttribute(39, "Alt", image.Body.Media.AltText);
                            itemBuilder.CloseComponent();
                        }
                    }));
                    // Keys each slide by item Id so Blazor keeps slide instances matched to items
                    // across re-renders. Ids must be unique within the list, since Blazor rejects
                    // duplicate sibling keys.
                    slidesBuilder.SetKey(media.Id);
                    slidesBuilder.CloseComponent();
                }
                slidesBuilder.CloseElement();
            }));
            builder.CloseComponent();
        }
        builder.CloseElement();
    }
}
