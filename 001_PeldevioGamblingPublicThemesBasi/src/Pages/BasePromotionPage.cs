/*
 * Shows one bonus promotion picked by the Slug route parameter. A missing slug marks the page not
 * found before loading. LoadAsync reads the bonus template through StateService or the API, sets
 * Bonus, clears NotFound and publishes page metadata through SetPage. Later Slug changes reload
 * through the parameter observer, while the user's balance currency is tracked separately in
 * Currency. A not-found response sets NotFound and stores a null for that slug.
 */
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using Flurl.Http;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Caching.Memory;
using Peldevio.Gambling.Bonuses.Dtos;
using Peldevio.Gambling.Cms.Fields;
using Peldevio.Gambling.Cms.Models;
using Peldevio.Gambling.Public.Themes.Basic.Shared;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Tjt.AspNetCore.Components;
using Tjt.AspNetCore.Components.Web.Http;
using Tjt.AspNetCore.Components.Web;
using Tjt.ExceptionHandling;

namespace Peldevio.Gambling.Public.Themes.Basic.Pages;

public abstract class BasePromotionPage : BasePage
{
    /// <summary>
    /// Set only after a successful load; SetPage reads it.
    /// </summary>
    protected BonusTemplateDto Bonus    = default!;
    /// <summary>
    /// Currency of the latest non-null user balance.
    /// </summary>
    protected string?            Currency;

    [Parameter]
    public string? Slug { get; set; }

    protected override void OnInitialized()
    {
        // Checked before base initialization runs.
        if (string.IsNullOrEmpty(Slug))
        {
            NotFound = true;
        }

        base.OnInitialized();
    }

    protected override async Task OnInitializedAsync()
    {
        // Skip(1) drops the current slug, which the direct LoadAsync call below already loads;
        // each later change reloads with the subscription's cancellation token.
        this.ObserveParameter(() => Slug)
            .Skip(1)
            .SubscribeAsync(async (x, c) =>
             {
                 await LoadAsync(c);
                 await InvokeStateHasChanged();
             })
            .DisposeWith(this);

        AppStore.UserBalance.Where(w => w != null)
                .Subscribe(s =>
                 {
                     // The state update below is not awaited.
                     Currency = s.Currency;

                     InvokeStateHasChanged();
                 })
                .DisposeWith(this);

        await LoadAsync(TokenSource.Token);

        await base.OnInitializedAsync();
    }

    private async Task LoadAsync(CancellationToken cancellationToken)
    {
        try
        {
            IsLoading.TurnOn();

            // The cached entry is keyed by the promotion's Slug, so each slug gets its own entry.
            // The HTTP response is also memory-cached for 60 seconds.
            var dto = await StateService.GetOrAddValue($"{nameof(BonusTemplateDto)}/{Slug}", () => Http.Request("bonuses/get/", "Api")
                                                                                            .AppendPathSegment(Slug)
                                                                                            .ApplyMemoryCaching(new MemoryCacheEntryOptions
                                                                                             {
                                                                                                 AbsoluteExpirationRelativeToNow = TimeSpan.FromSeconds(60)
                                                                                             })
                                                                                            .GetAsync(HttpCompletionOption.ResponseContentRead,
                                                                                                      cancellationToken)
                                                                                            .ReceiveJson<BonusTemplateDto>());

            // A null persisted earlier for this slug arrives here and shows not found.
            if (dto is null)
            {
                NotFound = true;

                return;
            }

            Bonus = dto;
            // A found promotion clears NotFound, so one that follows an unknown slug shows again.
            NotFound = false;

            SetPage();
        }
        catch (FlurlHttpException e) when (e.InnerException is NotFoundException)
        {
            // Only a FlurlHttpException wrapping NotFoundException lands here.
            NotFound = true;

            // A null is persisted under the same slug's key so a later load of that slug returns null
            // and shows not found without calling the API again.
            StateService.Persist($"{nameof(BonusTemplateDto)}/{Slug}", (BonusTemplateDto)null!);
        }
        catch (Exception e)
        {
            // Other failures go to the error handler; NotFound and the cache are left as they
            // were.
            await this.HandleErrorAsync(e);
        }
        finally
        {
            // Runs on every path, including the early return for a null result.
            IsLoading.TurnOff();
        }
    }

    private void SetPage()
    {
        PageInfoDto dto;

        // The meta description drops exact "<p>" and "</p>" tags: "<p>Get 10%</p>" becomes "Get
        // 10%".
        AppStore.SetPage(dto = new PageInfoDto
                               {
                                   Slug = Navigation.CurrentUrl.Path
                                 , Title             = Bonus.Content?.Title!
                                 , MetaDescription   = Bonus.Content?.Description?.Excerpt.Value?.Replace("<p>", string.Empty).Replace("</p>", string.Empty)
                               });

        // Open Graph fields and the primary image are filled only when the description has image
        // media; the title and description are copied from the values set above.
        if (Bonus.Content?.Description?.Image?.Media is not null)
        {
            dto.OgDescription = dto.MetaDescription;
            dto.OgTitle       = dto.Title;
            dto.OgImage       = new ImageFieldDto { Media = Bonus.Content.Description.Image.Media };
            dto.PrimaryImage  = new ImageFieldDto { Media = Bonus.Content.Description.Image.Media };
        }
    }
}
