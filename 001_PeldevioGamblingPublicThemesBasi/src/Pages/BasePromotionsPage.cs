/*
 * Lists the bonus promotions. The CMS page is loaded through PageLoader and rendered first, and
 * then the bonus list is fetched from the "bonuses" API. That list is cached in StateService under
 * the PromotionListDto name. Selecting a promotion navigates by its Id.
 */
using Flurl.Http;
using Microsoft.AspNetCore.Components;
using Peldevio.Gambling.Bonuses.Dtos;
using Peldevio.Gambling.Cms.Pages;
using Peldevio.Gambling.Public.Themes.Basic.Shared;
using Tjt.AspNetCore.Components;
using Tjt.AspNetCore.Components.Web;

namespace Peldevio.Gambling.Public.Themes.Basic.Pages;

public abstract class BasePromotionsPage : BasePage
{
    /// <summary>
    /// Null until the bonus request completes.
    /// </summary>
    protected List<BonusTemplateDto>? Bonuses;

    protected StandardPageDto Page { get; set; } = new();

    protected override async Task OnInitAsync()
    {
        await LoadAsync();
        await base.OnInitAsync();
    }

    private async Task LoadAsync()
    {
        Page = await PageLoader.LoadPageAsync<StandardPageDto>(TokenSource.Token);

        // Renders the CMS content before the bonus request finishes.
        StateHasChanged();

        Bonuses = await StateService.GetOrAddValue(nameof(PromotionListDto)
                                                     , async () => (await Http.Request("bonuses", "Api").GetJsonAsync<PromotionListDto>(HttpCompletionOption
                                                                                                                                            .ResponseContentRead,
                                                                                                                                        TokenSource.Token))
                                                          .Bonuses);
    }

    /// <summary>
    /// A relative path: Id 7 gives "promotion/7".
    /// </summary>
    private void GoToPromotion(BonusTemplateDto promo) => Navigation.NavigateTo($"promotion/{promo.Id}");
}
