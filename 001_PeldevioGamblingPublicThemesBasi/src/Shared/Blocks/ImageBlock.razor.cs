/*
 * Blazor code-behind for an image block that builds its image URL once, by resizing the model's
 * image with MediaHelper (argument 1110) and converting the result through UrlHelper.
 */
using Microsoft.AspNetCore.Components;
using Peldevio.Gambling.Cms.Blocks;
using Peldevio.Gambling.Public.Themes.Basic.Helpers;

namespace Peldevio.Gambling.Public.Themes.Basic.Shared.Blocks;

public sealed partial class ImageBlock
{
    [Inject]
    public MediaHelper MediaHelper { get; set; } = null!;

    [Inject]
    private UrlHelper UrlHelper { get; set; } = null!;

    [Parameter]
    public ImageBlockDto Model { get; set; } = null!;

    private string Url { get; set; } = null!;

    /// <summary>
    /// Runs once per component instance, so Url reflects the Model supplied at first
    /// initialization.
    /// </summary>
    protected override void OnInitialized()
    {
        Url = UrlHelper.ToImageUrl(MediaHelper.ResizeImage(Model, 1110));

        base.OnInitialized();
    }

}
