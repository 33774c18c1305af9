/*
 * Shows its child content until the exception notifier reports a not-found or authorization
 * failure, then replaces that content with the matching error page. Two subscriptions made in
 * OnInitialized drive it. The notifier callback sets Exception and re-renders, and the next
 * navigation clears Exception so the new location renders normally. Both subscriptions are
 * disposed together with the component.
 */
using Flurl;
using Flurl.Http;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Tjt;
using Tjt.AspNetCore.Components;
using Tjt.ExceptionHandling;

namespace Peldevio.Gambling.Public.Themes.Basic.Shared.Errors;

public class ErrorRenderer : BaseComponent
{
    [Parameter] public RenderFragment? ChildContent { get; set; }
    
    private Exception? Exception { get; set; }
    
    protected override void OnInitialized()
    {
        Navigation.Location.SubscribeAsync(async _ =>
        {
            // A navigation while no error is showing needs no delay or re-render.
            if (Exception is not null)
            {
                await Task.Delay(200); // Allow any CSS transitions to finish
                
                Exception = null;
                await InvokeAsync(StateHasChanged);
            }
        }).DisposeWith(this);
        
        ExceptionInformer.OnException
            .Subscribe(x =>
            {
                Exception exception = x.Exception;

                // Only two cases pass this check. The exception may itself be a NotFoundException
                // or AuthorizationException. Or it may be a FlurlHttpException wrapping one of
                // them from a GET request. For example, a failed POST whose inner exception is
                // NotFoundException is ignored, and the current content stays.
                if (exception is not (NotFoundException or AuthorizationException) && 
                    !(exception is FlurlHttpException { InnerException: NotFoundException or AuthorizationException } httpException &&
                      httpException.Call?.HttpRequestMessage.Method == HttpMethod.Get))
                {
                    return;
                }
                
                if (exception is FlurlHttpException fe)
                {
                    exception = fe.InnerException!;
                }

                Exception = exception;
                // InvokeAsync runs the re-render on the component's dispatcher, which is needed
                // when the notifier callback arrives off it.
                InvokeAsync(StateHasChanged);
            })
            .DisposeWith(this);
        
        base.OnInitialized();
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        if (Exception is null)
        {
            __builder.AddContent(0, ChildContent);
        }
        else if(Exception is NotFoundException)
        {
            __builder.OpenComponent<PageNotFound>(1);
            __builder.CloseComponent();
        }
        else if(Exception is AuthorizationException)
        {
            __builder.OpenComponent<Unauthorized>(2);
            __builder.CloseComponent();
        }
        else
        {
            __builder.OpenComponent<Unhandled>(3);
            __builder.AddAttribute(4, "Exception", Exception);
            __builder.CloseComponent();
        }
    }
}
