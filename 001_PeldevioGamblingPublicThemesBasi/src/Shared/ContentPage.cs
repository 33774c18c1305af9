/*
 * Page base that loads a CMS page of type T by Slug during initialization and reloads it whenever
 * Permalink later changes to a non-empty value. A missing page sets NotFound instead of throwing.
 * Errors during a reload are alerted, and Page is replaced with an empty T. The page also reruns
 * the entity-action hook whenever the app store reports a new current page.
 */
using System;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using Peldevio.Gambling.Cms.Models;
using Tjt.ExceptionHandling;

namespace Peldevio.Gambling.Public.Themes.Basic.Shared;

public abstract class ContentPage<T> : BasePage where T : PageBaseDto, new()
{
    [Parameter]
    public virtual string? Slug { get; set; }
    
    protected T Page { get; set; }

    /// <summary>
    /// Defaults to Slug, and subclasses can override it to change which value triggers reloads.
    /// </summary>
    protected virtual string? Permalink => Slug;
    
    protected override async Task OnInitAsync()
    {
        await LoadPageAsync();

        await InvokeStateHasChanged();

        await base.OnInitAsync();
    }

    protected override Task OnFirstAfterRenderAsync()
    {
        // Skip(1) drops the first emitted value because OnInitAsync has already loaded the page,
        // and empty values are filtered out, so clearing the slug does not reload.
        ObserveParameter(() => Permalink)
            .Skip(1)
            .Where(w => !string.IsNullOrEmpty(w))
            .SubscribeAsync(async x =>{
                try
                {
                    IsLoading.TurnOn();

                    await LoadPageAsync();
                }
                catch (Exception e)
                {
                    await AlertErrorAsync(e);
                    
                    Page = new T
                    {
                        
                    };
                }
                finally
                {
                    IsLoading.TurnOff();
                }
                
                await InvokeStateHasChanged();
            })
            .DisposeWith(this);
        
        AppStore.CurrentPage.Subscribe(page =>
        {
            SetPageEntityActions<PageBaseDto>(page);
        })
            .DisposeWith(this);
        
        return base.OnFirstAfterRenderAsync();
    }

    protected virtual async Task LoadPageAsync()
    {
        Page = await PageLoader.LoadPageAsync<T>(Slug, null, TokenSource.Token);
        // Cleared for each loaded page, so a slug that follows a missing one shows again.
        NotFound = false;

        if (Page == null || Page.Id == Guid.Empty)
        {
            Logger.LogWarning("Page not found: " + Slug);
            
            NotFound = true;
        }
    }
}
