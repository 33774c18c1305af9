/*
 * Post base that loads a CMS post of type T by PageSlug and Slug, then reloads it when their
 * concatenation changes. Unlike ContentPage, a missing result throws NotFoundException. During
 * initialization that exception propagates, while during a reload it goes to HandleErrorAsync and
 * Page becomes an empty T. The current-page subscription reruns the entity-action hook only for
 * pages that are PostBaseDto.
 */
using System;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using Peldevio.Gambling.Cms.Models;
using Tjt.ExceptionHandling;

namespace Peldevio.Gambling.Public.Themes.Basic.Shared;

public abstract class ContentPost<T> : BasePage where T : PostBaseDto, new()
{
    [Parameter]
    public virtual string? PageSlug { get; set; }
    
    [Parameter]
    public virtual string? Slug { get; set; }
    
    protected T Page { get; set; }

    /// <summary>
    /// Plain concatenation with no separator: PageSlug "news" and Slug "final" give "newsfinal", so
    /// this serves only as a change key, not as a path.
    /// </summary>
    protected virtual string Permalink => PageSlug + Slug;
    
    protected override async Task OnInitAsync()
    {
        await LoadPostAsync();
        
        await base.OnInitAsync();
    }

    protected override Task OnFirstAfterRenderAsync()
    {
        ObserveParameter(() => Permalink)
            .Skip(1)
            .Where(w => !string.IsNullOrEmpty(w))
            .SubscribeAsync(async x =>{
                try
                {
                    IsLoading.TurnOn();

                    await LoadPostAsync();
                }
                catch (Exception e)
                {
                    await HandleErrorAsync(e);
                    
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
        
        ContentStore.CurrentPage.Subscribe(page =>
            {
                SetPageEntityActions<PostBaseDto>(page);
            })
            .DisposeWith(this);
        
        return base.OnFirstAfterRenderAsync();
    }

    protected virtual async Task LoadPostAsync()
    {
        // If either slug is null or empty, no request is made, and the fresh T still goes through
        // the same Id check below.
        if (string.IsNullOrEmpty(Slug) || string.IsNullOrEmpty(PageSlug))
        {
            Page = new T();
        }
        else
        {
            Page = await PageLoader.LoadPostAsync<T>(PageSlug, Slug, TokenSource.Token);
        }
            
        if (Page == null || Page.Id == Guid.Empty)
        {
            Logger.LogWarning("Page not found: " + PageSlug + "/" + Slug);
            
            throw new NotFoundException();
        }
    }
}
